using UnityEngine;

public class SingleShow : MonoSingleton<SingleShow>
{
    public int mShowNumber = 0;

    private void Init()
    {
        base.Init();
        Debug.Log("Call Init");
    }

    /// <summary>
    /// Derived singletons must call base.Awake so that the MonoSingleton base class still runs its
    /// own Awake logic.
    /// </summary>
    protected override void  Awake()
    {
        //在子类重写中要调用父类相应方法
        base.Awake();
        Debug.Log("Call Awake");
    }
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("mShowNumber:" + mShowNumber);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
