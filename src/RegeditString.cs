/// <summary>
/// 本地 key 存储类
/// </summary>
public class RegeditString
{

    //收益
    public const string GAIN_MONEY = "GAIN_MONEY";
    //资金
    public const string ASSET_INFO = "ASSET_INFO";
    //本地时间
    public const string LOCAL_TIME = "LOCAL_TIME";
    //红包限制
    public const string LOCAL_LIMIT = "LOCAL_LIMIT";

    public const string LOCAL_WECHAT = "LOCAL_WECHAT";

    /// <summary>
    /// The default read value marks a missing key. A stored string equal to "NULL" also counts as
    /// missing.
    /// </summary>
    public const string NULL = "NULL";

}
