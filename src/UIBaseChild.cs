/*
 * Binds child objects into a lookup table, and buttons to methods by name, once when Awake runs.
 * InitUI walks every child transform, inactive ones included, and files each one by a name prefix.
 * Subclasses change the prefix and the button key through Prefix and ButtonKey. _Get returns a
 * stored object cast to the requested type, or logs why the lookup failed. A button's name carries
 * a method name after a colon, and BindButton finds that method by reflection on the runtime type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UIBaseChild : MonoBehaviour
{
    public Dictionary<string, UnityEngine.Object> itemsDic = new Dictionary<string, UnityEngine.Object>();    //用字典存储所有子物体的组件
    /// <summary>
    /// Guards InitUI so that repeated Awake calls don't add duplicate keys, which Dictionary.Add
    /// would reject.
    /// </summary>
    private bool isInit;
    /// <summary>
    /// Name prefix of the children bound here: "_m" for items, "m" for panels (UIBase).
    /// </summary>
    protected virtual string Prefix { get { return "_m"; } }
    /// <summary>
    /// Key a bound button is stored under; items keep the whole object name.
    /// </summary>
    protected virtual string ButtonKey(string objName) { return objName; }
    public void Awake()
    {
        if (!isInit)
        {
            InitUI();
            isInit = true;
        }
    }
    private void InitUI()
    {
        string objName = "";
        // The true argument includes inactive children, and the root transform itself is also in
        // the array.
        Transform[] objs = this.GetComponentsInChildren<Transform>(true);
        foreach (Transform item in objs)
        {
            objName = item.gameObject.name;
            // A "." name binds the click handler without storing the button; only "_mBtn" names
            // ("mBtn" in panels) are stored.
            if (objName.StartsWith(Prefix + "Btn")|| objName.StartsWith("."))
            {
                if (item.GetComponent<Button>() != null)
                {
                    BindButton(item.GetComponent<Button>());
                    if (objName.StartsWith(Prefix + "Btn"))
                    {
                        itemsDic.Add(ButtonKey(objName), item.GetComponent<Button>());
                    }
                }
                    
            }
            else if (objName.StartsWith(Prefix + "GO"))
            {
                // GO entries store the GameObject itself rather than a component.
                itemsDic.Add(objName, item.gameObject);
            }
            else if (objName.StartsWith(Prefix + "Text"))
            {
                // A prefixed child without the matching component is skipped silently.
                if (item.GetComponent<Text>() != null)
                {
                    itemsDic.Add(objName, item.GetComponent<Text>());
                }
                    
            }
            else if (objName.StartsWith(Prefix + "Img"))
            {
                if (item.GetComponent<Image>() != null)
                {
                    itemsDic.Add(objName, item.GetComponent<Image>());
                }
                    
            }
            else if (objName.StartsWith(Prefix + "Toggle"))
            {
                if (item.GetComponent<Toggle>() != null)
                {
                    itemsDic.Add(objName, item.GetComponent<Toggle>());
                }
                    
            }
            else if (objName.StartsWith(Prefix + "Slider"))
            {
                if (item.GetComponent<Slider>() != null)
                {
                    itemsDic.Add(objName, item.GetComponent<Slider>());
                }
                    
            }
            else if (objName.StartsWith(Prefix + "ScrollRect"))
            {
                if (item.GetComponent<ScrollRect>() != null)
                {
                    itemsDic.Add(objName, item.GetComponent<ScrollRect>());
                }
                    
            }
        }
    }
    //获得单个组件 没有该组件返回空
    public T _Get<T>(string name) where T : UnityEngine.Object
    {
        if (itemsDic.ContainsKey(name))
            return (T)itemsDic[name];
        else
        {
             // The log tells apart an uninitialised instance, an empty table and a missing name,
             // and all three cases return null.
             if (!isInit)
                Debug.LogError($"{GetType().Name}未初始化,请检查是否先调用了基类的Awake方法");
            else if (itemsDic.Count == 0)
                Debug.LogError("字典中没东西");
            else
                Debug.LogError($"在{GetType().Name}面板下找不到组件:{name}");
        }
        return null;
    }
    private void BindButton(Button button)
    {
        //按钮名称格式：功能:方法名
        string methodName = button.name.Split(':')[1];
        //先查找公有方法，如果获取不到，再查找非公有的实例方法
        Type type = GetType();
        // Without flags, GetMethod finds public instance or static methods, and the second lookup
        // adds non-public instance ones. Both throw on overloaded names.
        MethodInfo method = type.GetMethod(methodName);
        if (method == null)
        {
            var flag = BindingFlags.NonPublic | BindingFlags.Instance;
            method = type.GetMethod(methodName, flag);
        }
        if (method != null)
            button.onClick.AddListener(() => method.Invoke(this, null));
    }
   
}
