/*
 * Data contracts for the game's HTTP exchange. Request classes derive from ObjectToJson so they
 * can be serialized into a body, while response classes are plain serializable fields read back
 * from JSON. MessageTemplate wraps a server reply whose data field is AES-encrypted text, and both
 * its Json property and MessageDecrypt pass that text through AESHelper.Decrypt, which needs the
 * session key to be set up first. JsonToObject lazily parses whatever JSON a subclass stores in
 * jsonStr.
 */
using System;
using System.Collections.Generic;


public class JsonToObject<T> : IJsonToObject<T>
{
    /// <summary>
    /// Excluded from serialization so the raw text is not written back out along with the object.
    /// </summary>
    [NonSerialized]
    protected string jsonStr = string.Empty;

    public T Obj
    {
        // Parses the JSON again on every access, so the result is a new object each time.
        get { return SerializableToObject(); }
    }

    public T SerializableToObject()
    {
        // Until a subclass sets jsonStr, this returns default(T), which is null for reference
        // types, instead of parsing.
        if (jsonStr == string.Empty)
        {
            return default(T);
        }
        else
        {
            return JsonTools.ReadObject<T>(jsonStr);
        }
    }
}

[Serializable]
public class MessageTemplate<T>
{
    public int status;
    public T data;
    public string msg;
}

[Serializable]
public class MessageTemplate : IObjectToJson
{
    public int status;
    public string data;
    public string msg;

    public string Json
    {
        get { return SerializableToJson(); }
    }

    public string SerializableToJson()
    {
        // Returns the decrypted plaintext of data alone; status and msg are not included.
        return AESHelper.Decrypt(data);
    }

    public static T MessageDecrypt<T>(string json) where T : IObjectToJson
    {
        // Decrypts the whole json argument first and then parses the resulting plaintext as T.
        return JsonTools.ReadObject<T>(AESHelper.Decrypt(json));
    }
}

/// <summary>
/// //资金变动增加
/// </summary>
[Serializable]
public class MovementOfFunds_Require : ObjectToJson
{
    //当该参数为1时，取赛季金币的新增/减少的函数，为0时，取永久金币的函数
    public int value_1;
}

[Serializable]
public class MovementOfFunds_Respones
{
    public int goldCount;
}

/// <summary>
/// 空类型
/// </summary>
[Serializable]
public class EmptyObject : ObjectToJson
{
    public EmptyObject()
    {
    }
}

/// <summary>
/// 土地解锁/允许
/// </summary>
[Serializable]
public class UpdateLandUnlock_Respones
{
    public bool isSucces;
    public int goldNum;
}

/// <summary>
/// 获取角色等级列表 level 为0 获取最大等级
/// </summary>
[Serializable]
public class AcquireRoleBuyRecord_Require : ObjectToJson
{
    public int level;

    public AcquireRoleBuyRecord_Require(int level)
    {
        this.level = level;
    }
}

[Serializable]
public class AcquireRoleBuyRecord_Respones
{
    public int amount;
}

[Serializable]
public class AcquireRoleLevelMax_Respones
{
    public int levelMax;
}

/// <summary>
/// 更换角色坐标
/// </summary>
public class ChangeRolePosition_Require : ObjectToJson
{
    public int origin;
    public int target;
    public ChangeRolePosition_Require(int origin, int target)
    {
        this.origin = origin;
        this.target = target;
    }
}

[Serializable]
public class ChangeRolePosition_Respones
{
    public bool isSucces;
    public int goldCount;
}

/// <summary>
/// 合并角色
/// </summary>
public class MergeRole_Require:ObjectToJson
{
    public int origin;
    public int target;
    public MergeRole_Require(int origin, int target)
    {
        this.origin = origin;
        this.target = target;
    }
}

public class MergeRole_Respones
{
    public bool isSucces;
    public int goldCount;
}

/// <summary>
/// 获取土地信息
/// </summary>
[Serializable]
public class GridInfo
{
    public int index;
    public int level;
    public bool isOpen;
    public int LandPrice;
}
[UnityEngine.SerializeField]
public class AcquireLandInfo_Respones
{
    public List<GridInfo> grids;
}

/// <summary>
/// 获取所有角色购买记录
/// </summary>
[Serializable]
public class RoleBuyRecord
{
    public int level;
    public int amount;
}

[Serializable]
public class GainAllBuyRecord_Respones
{
    public List<RoleBuyRecord> records;
}

/// <summary>
/// 变更当前关卡进度
/// </summary>
public class CustomPassChanged : ObjectToJson
{
    public bool isSucces;

    public CustomPassChanged(bool isSucces)
    {
        this.isSucces = isSucces;
    }
}
