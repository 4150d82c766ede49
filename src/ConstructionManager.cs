/*
 * Unlocks city buildings as the pass level rises and tracks the coins they hold. Start activates
 * every building whose unlock level is at or below the current pass, and each OnCustomPassChanged
 * value equal to an unlock point activates one more; each activation bumps
 * GlobalData.activeBuildngs and refreshes UIMainPanel. Every frame Update totals the coins waiting
 * in buildings and sets GlobalData.isBuildHasMoney. unlockPoints, unlockCondition and
 * constructionName must agree: a level from unlockPoints is looked up by Item3 in unlockCondition
 * and by key in constructionName.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ConstructionManager : MonoBehaviour
{
    public static ConstructionManager Instance;

    public int allMoneyCanGet;

    public List<ConstructionUnit> constructionMap;

    /// <summary>
    /// Each entry is (group, index within group, level); group and index are 1-based into
    /// constructionMap.
    /// </summary>
    public List<Tuple<int, int, int>> unlockCondition = new List<Tuple<int, int, int>>
    {
        new Tuple<int, int, int>(1, 1, 1),
        new Tuple<int, int, int>(2, 1, 2),
        new Tuple<int, int, int>(2, 2, 6),
        new Tuple<int, int, int>(2, 3, 8),
        new Tuple<int, int, int>(2, 4, 11),
        new Tuple<int, int, int>(2, 5, 17),
        new Tuple<int, int, int>(2, 6, 19),
        new Tuple<int, int, int>(2, 7, 24),
        new Tuple<int, int, int>(3, 1, 61),
        new Tuple<int, int, int>(4, 1, 33),
        new Tuple<int, int, int>(4, 2, 46),
        new Tuple<int, int, int>(4, 3, 79),
        new Tuple<int, int, int>(4, 4, 102),
        new Tuple<int, int, int>(5, 1, 126),
        new Tuple<int, int, int>(5, 2, 153),
        new Tuple<int, int, int>(6, 1, 183),
        new Tuple<int, int, int>(6, 2, 216),
        new Tuple<int, int, int>(7, 1, 252),
    };

    /// <summary>
    /// Must stay ascending, since the lookups below take the first point above a level. Level 1 has
    /// a condition but is not listed here, so FindBuildInfo never returns that entry.
    /// </summary>
    public List<int> unlockPoints = new List<int>
    {
        2,6,8,11,17,19,24,33,46,61,79,102,126,153,183,216,252
    };

    public Dictionary<int, string> constructionName = new Dictionary<int, string>
    {
        { 2,"吉祥锦鲤"},{ 6,"居民楼"},{ 8,"居民楼"},{ 11,"居民楼"},{ 17,"居民楼"},{ 19,"超市"},{ 24,"电影院"},{ 61,"花园"},
        { 33,"医院"},{ 46,"礼品店"},{ 79,"面包店"},{ 102,"绿化"},{ 126,"咖啡店"},{ 183,"寿司店"},{ 153,"数码店"},
        { 216,"绿化"},{ 252,"宠物店"},
    };

    public List<Sprite> icons;

    public Sprite GetIcon()
    {
        // Integer Range excludes the top bound, so every icon can come back; an empty list throws
        // on the index.
        return icons[UnityEngine.Random.Range(0, icons.Count)];
    }

    public BuildItem[] buildings;

    private int sum;
    
    public void CheckUnlockState(int value)
    {
        ExeUnitUnlock(value);
    }

    private void Awake()
    {
        EventManager.OnCustomPassChanged.AddEventHandler(CheckUnlockState);
        EventManager.OnAddUpTo80.AddEventHandler(OnAddUpTo80Handler);
        EventManager.OnPassAtLastOneDay.AddEventHandler(ResetBuildLeftMoney);
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        OnActivateBuilds();
    }


    // Update is called once per frame
    private void Update()
    {
        // Each positive nowMoney is truncated before adding, so 2.7 and 3.6 give 5, not 6.
        sum = 0;
        for (int i = 0; i < buildings.Length; i++)
        {
            if (buildings[i].nowMoney > 0)
            {
                sum += (int)buildings[i].nowMoney;
            }
        }

        allMoneyCanGet = sum;

        GlobalData.isBuildHasMoney = BuildHasMoneyCheck();
    }

    public bool hasMoney;

    public bool BuildHasMoneyCheck()
    {
        hasMoney = false;
        for (int i = 0; i < buildings.Length; i++)
        {
            // Only buildings whose parent object is active count; the loop stops at the first
            // match.
            if (buildings[i].buildMoneyLeft > 0 && buildings[i].transform.parent.gameObject.activeSelf)
            {
                hasMoney = true;
                break;
            }
        }

        return hasMoney;
    }

    private void OnAddUpTo80Handler()
    {
        // Clearing the callback first means no earlier completion handler runs when this ad
        // finishes.
        Example.Instance.onRewardVideoComplete = null;
        Example.Instance.ShowRewardAd((int)RewardAdType.Normal);
    }

    public void PutDownGetAllMoney()
    {
        // With nothing to collect the tip shows and the collect loop is skipped.
        if (allMoneyCanGet <= 0)
        {
            EventManager.OnTipMessage.BroadCastEvent("没有金币可以收获");
            return;
        }

        for (int i = 0; i < buildings.Length; i++)
        {
            if (buildings[i].nowMoney > 0)
            {
                buildings[i].OnClick();
            }
        }


        // Each building's OnClick has already added its coins.
        allMoneyCanGet = 0;
    }

    /// <summary>
    /// Runs on OnPassAtLastOneDay and restores each building's money left, which BuildHasMoneyCheck
    /// reads.
    /// </summary>
    private void ResetBuildLeftMoney()
    {
        for (int i = 0; i < buildings.Length; i++)
        {
            buildings[i].ResetBuildMoneyLeft();
        }

        Debug.Log("重置了房子的剩余金钱数量");
    }


    private void OnActivateBuilds()
    {
        Debug.Log("CurCustomsPass:" + RegeditDataCenter.Instance.asset.CurCustomsPass);
        // The bound includes CurCustomsPass: at pass 10 the values 0 to 10 are tried, only 2, 6
        // and 8 activate buildings, and activeBuildngs grows by 3.
        for (int i = 0; i < RegeditDataCenter.Instance.asset.CurCustomsPass + 1; i++)
        {
            ExeUnitUnlock(i);
        }
    }


    /// <summary>
    /// Does nothing unless index is an exact unlock point, so only a pass value landing on a point
    /// unlocks its building.
    /// </summary>
    private void ExeUnitUnlock(int index)
    {
        Tuple<int, int, int> buildinfo = FindBuildInfo(index);
        if (buildinfo != null)
        {
            BuildActivate(buildinfo.Item1, buildinfo.Item2);

            GlobalData.activeBuildngs++;

            UIMainPanel.Instance.OnUodateUnlockHandler();
        }
    }

    private Tuple<int, int, int> FindBuildInfo(int index)
    {
        Tuple<int, int, int> result;
        if (unlockPoints.Contains(index))
        {
            // Contains is checked first, so level 1, which has a condition but is no unlock point,
            // gives null.
            result = unlockCondition.Find(a => a.Item3 == index);
        }
        else
        {
            result = null;
        }


        return result;
    }

    /// <summary>
    /// 传入当前是否是正在显示的台词
    /// </summary>
    public Tuple<bool, int, string, Sprite> GetNearestBuildInfo(bool hasSelf)
    {
        // At pass 5, nowLevel 6 is a point, giving (true, 6, its name, its sprite); hasSelf moves
        // it to 8. At pass 6, nowLevel 7 is no point, giving (false, 8, empty name, null sprite).
        int nowLevel = RegeditDataCenter.Instance.asset.CurCustomsPass + 1;
        if (hasSelf)
        {
            nowLevel = unlockPoints.Find(a => a > nowLevel);
        }

        if (unlockPoints.Contains(nowLevel))
        {
            // CheckBuild looks past the level it is given, so nowLevel - 1 finds nowLevel's own building.
            Sprite sprite = CheckBuild(nowLevel - 1);
            string name = constructionName[nowLevel];
            return new Tuple<bool, int, string, Sprite>(true, nowLevel, name, sprite);
        }
        else
        {
            nowLevel = unlockPoints.Find(a => a > nowLevel);
            return new Tuple<bool, int, string, Sprite>(false, nowLevel, "", null);
        }
    }


    public Tuple<int, string, Sprite> GetNearestBuildInfo(int level)
    {
        // Passing resultLevel - 1 makes GetNearestBuild land on resultLevel itself: level 8 gives
        // point 11 with its name and sprite; from 252 upward the result stays 252.
        var resultLevel = NextUnlockPoint(level);

        Sprite sprite = GetNearestBuild(resultLevel - 1);
        string name = constructionName[resultLevel];
        return new Tuple<int, string, Sprite>(resultLevel, name, sprite);
    }

    public Sprite GetNearestBuild(int level)
    {
        // level must be below the last point, 252; above it Find yields 0, no condition has level
        // 0 and unlock is null.
        int unlockPoint = unlockPoints.Find(a => a > level);
        Tuple<int, int, int> unlock = unlockCondition.Find(a => a.Item3 == unlockPoint);
        return GetActivate(unlock.Item1, unlock.Item2).GetComponentInChildren<Image>().sprite;
    }


    /// <summary>
    /// Looks up the point above level, not level itself; for level 6 it returns the sprite of the
    /// level 8 building. Past the last unlock point, it returns the last building's.
    /// </summary>
    public Sprite CheckBuild(int level)
    {
        int unlockPoint = NextUnlockPoint(level);
        Tuple<int, int, int> unlock = unlockCondition.Find(a => a.Item3 == unlockPoint);
        return GetActivate(unlock.Item1, unlock.Item2).GetComponentInChildren<Image>().sprite;
    }

    // The first unlock point above level; past the last one, the last one.
    private int NextUnlockPoint(int level)
    {
        // The list is ascending, so the last point always matches and 0 is never returned: level 5
        // gives 6, level 300 gives 252.
        return unlockPoints.Find(a => a > level || a == unlockPoints[unlockPoints.Count - 1]);
    }

    private GameObject GetActivate(int group, int index)
    {
        // Converts the 1-based group and index to 0-based; either out of range logs an error and
        // returns null, and nothing is activated here.
        int groupIndex = group - 1;
        int buildingIndex = index - 1;

        if (groupIndex < 0 || groupIndex >= constructionMap.Count)
        {
            Debug.LogError("数组下标错误");
            return null;
        }

        if (buildingIndex < 0 || buildingIndex >= constructionMap[groupIndex].builds.Count)
        {
            Debug.LogError("数组下标错误");
            return null;
        }

        return constructionMap[groupIndex].builds[buildingIndex];
    }

    private void BuildActivate(int group, int index)
    {
        if (GetActivate(group, index) != null)
        {
            GetActivate(group, index).gameObject.SetActive(true);
        }
        else
        {
            // The log prints the 0-based indices.
            Debug.Log("找不到:" + (group - 1) + "//" + (index - 1));
        }
    }


    public void UpdateBuildMaxInfo()
    {
        for (int i = 0; i < buildings.Length; i++)
        {
            buildings[i].UpdateMaxMoneyCanGet();
        }
    }
}


[Serializable]
public class ConstructionUnit
{
    public int id;
    /// <summary>
    /// One group's buildings, addressed 1-based by Item2 of an unlockCondition entry.
    /// </summary>
    public List<GameObject> builds;
}
