using UnityEngine;

/// <summary>
/// Singleton of a scene component. Instance is the scene's T, found even while its object is
/// inactive, or a new GameObject carrying T where the scene has none. Subclasses that declare
/// their own Awake hide this one, so Instance never waits for Awake.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;
    private bool _isInit;

    public static T Instance
    {
        get
        {
            // A destroyed instance reads as false too, so the next scene's one is taken
            if (!_instance)
            {
                T found = Object.FindObjectOfType<T>(true);
                if (!found)
                    found = new GameObject(typeof(T).Name).AddComponent<T>();
                Register(found);
            }
            return _instance;
        }
    }

    private static void Register(T instance)
    {
        _instance = instance;
        if (!instance._isInit)
        {
            instance._isInit = true;
            instance.Init();
        }
    }

    protected virtual void Awake()
    {
        if (!_instance)
            Register((T)this);
    }

    /// <summary>
    /// Runs once, when the instance is first registered or taken.
    /// </summary>
    protected virtual void Init()
    {
    }
}
