/*
 * Static table of limited gift packs, each holding asset and amount pairs, an id, an unlock
 * condition and a daily claim cap. Three packs are defined: they grow from 50 energy and 20 stars
 * to 250 energy and 60 stars, with caps of 10, 20 and 40.
 */
using System.Collections.Generic;

public class LimitPackData
{
    /// <summary>
    /// AssetType , value
    /// </summary>
    public List<System.Tuple<AssetType, float>> items;

    public int id; //购买的ID，通过id可以读取限时礼包的次数
    public int openCondition; //开启礼包的条件，0=仅是开启任何时候都能领取
    public int limitConditon; //每日的礼包领取上线
}

public class LimitPackTable
{
    /// <summary>
    /// A shared mutable static list, so changes made through it are seen by every reader.
    /// </summary>
    public static List<LimitPackData> limitPackDatas = new List<LimitPackData>()
    {
        new LimitPackData{items =new List<System.Tuple<AssetType, float>> {
                new System.Tuple<AssetType, float> (AssetType.Energy,50)
                ,new System.Tuple<AssetType, float> (AssetType.Star, 20)},
                id=1,
                openCondition=00,
                limitConditon=10,
        },
            new LimitPackData{items =new List<System.Tuple<AssetType, float>> {
                new System.Tuple<AssetType, float> (AssetType.Energy, 100)
                , new System.Tuple<AssetType, float> (AssetType.Star, 40)},
                id=2,
                openCondition=50,
                limitConditon=20,
        } ,new LimitPackData{items =new List<System.Tuple<AssetType, float>> {
                new System.Tuple<AssetType, float> (AssetType.Energy, 250)
                , new System.Tuple<AssetType, float>(AssetType.Star, 60)},
                id=3,
                openCondition=100,
                limitConditon=40,
        }
    }
    ;

}
