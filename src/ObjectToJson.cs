/// <summary>
/// Gives request types a Json property that serializes the object itself through
/// JsonTools.WriteObject.
/// </summary>
public abstract class ObjectToJson : IObjectToJson
{
    public string Json
    {
        get { return SerializableToJson(); }
    }

    public string SerializableToJson()
    {
        return JsonTools.WriteObject(this);
    }
}
