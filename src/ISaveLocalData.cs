/// <summary>
/// Local records that write themselves to PlayerPrefs.
/// </summary>
public interface ISaveLocalData
{
    void SaveLocalData();
}

/// <summary>
/// Objects sent as JSON; Json gives SerializableToJson().
/// </summary>
public interface IObjectToJson
{
    string Json { get; }
    string SerializableToJson();
}

/// <summary>
/// JSON text read back as T; Obj gives SerializableToObject().
/// </summary>
public interface IJsonToObject<T>
{
    T Obj { get; }
    T SerializableToObject();
}
