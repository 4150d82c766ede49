/*
 * Supplies display names from a fixed pool of 50 and sprites from an inspector-set list, either at
 * random or by a one-based customer number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayerInfoCenter : MonoSingleton<PlayerInfoCenter>
{

    public static List<string> namePool = new List<string>()
    {
       "Player01",
       "Player02",
       "Player03",
       "Player04",
       "Player05",
       "Player06",
       "Player07",
       "Player08",
       "Player09",
       "Player10",
       "Player11",
       "Player12",
       "Player13",
       "Player14",
       "Player15",
       "Player16",
       "Player17",
       "Player18",
       "Player19",
       "Player20",
       "Player21",
       "Player22",
       "Player23",
       "Player24",
       "Player25",
       "Player26",
       "Player27",
       "Player28",
       "Player29",
       "Player30",
       "Player31",
       "Player32",
       "Player33",
       "Player34",
       "Player35",
       "Player36",
       "Player37",
       "Player38",
       "Player39",
       "Player40",
       "Player41",
       "Player42",
       "Player43",
       "Player44",
       "Player45",
       "Player46",
       "Player47",
       "Player48",
       "Player49",
       "Player50"
    };

    public List<Sprite> sprites;
    //随机设置头像跟名称
    public void SetRandomNameAndSprite(Text tx, Image img) {
        // If the drawn name is already shown, nothing changes, not even the sprite, and there is
        // no second draw.
        int nameRandom = UnityEngine.Random.Range(0, namePool.Count);//生成一个名字的下标
        string tempName = namePool[nameRandom];
        if (tx.text == tempName)
        {
            return;
        }
        else {
            // The sprite is drawn apart from the name, so a name and a picture are not paired.
            int spriteRandom = UnityEngine.Random.Range(0, sprites.Count);
            tx.text = tempName;
            img.sprite = sprites[spriteRandom];
            return;
        }

    }
    /// <summary>
    /// 获取customer信息
    /// </summary>
    /// <param name="index">customer序号(从1开始)</param>
    /// <returns>第一个返回序号，第二个返回名字，第三个返回头像</returns>
    public Tuple<int,string,Sprite> GetInfoGroup(int index) {
        // index is one-based and must lie between 1 and the smaller of the two counts; index 3
        // gives Player03 and sprites[2].
        return new Tuple<int, string,Sprite>(index, namePool[index - 1], sprites[index - 1]);
    }
}
