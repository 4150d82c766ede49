using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchShowsTheOpenScreenTheAssetBarAndTheGuide()
    {
        using (var game = new HostRun())
        {
            string output = game.Run("screen", "wait 3", "tap btn_guideQA", "screen");
            string[] start = HostRun.Screen(output, 2), quiz = HostRun.Screen(output);
            Assert.NotNull(HostRun.Line(start, "Canvas/OpenScreen"));
            Assert.Equal("0.000", HostRun.Text(start, "AssetBar/Golds/tx_desc"));
            Assert.Equal("10", HostRun.Text(start, "AssetBar/Stars/tx_desc"));
            Assert.Equal("20", HostRun.Text(start, "AssetBar/Energy/tx_desc"));
            Assert.Equal("0", HostRun.Text(start, "AssetBar/Beans/tx_desc"));
            Assert.Equal("￥0.000元", HostRun.Text(start, "AssetBar/tx_TrueMoney"));
            Assert.Equal("点击开始答题", HostRun.Text(start, "Guide/firstAsk/tx_hint"));
            Assert.Null(HostRun.Line(start, "Town/Group2/Build2_1"));
            // The open screen goes after 3 seconds; the guide's button leads into the quiz and the guide goes
            Assert.Null(HostRun.Line(quiz, "Canvas/OpenScreen"));
            Assert.Null(HostRun.Line(quiz, "Guide/firstAsk/tx_hint"));
            Assert.Equal("第1题", HostRun.Text(quiz, "QA/tx_title"));
        }
    }

    [Fact]
    public void TheGuidesSecondStepEndsItForTheNextStarts()
    {
        using (var game = new HostRun())
        {
            // The first red packet's button leads to the second step
            string output = game.Run("tap btn_guideQA", "tap Answer1", "wait 2", "tap btn_openPack", "tap PackPanel/btn_gain",
                "tap Cash/btn_gain", "screen", "tap btn_guideSlot");
            Assert.Equal("点击领取", HostRun.Text(HostRun.Screen(output), "Guide/slot/tx_hint"));
            Assert.Equal(1, (int)game.Pref("first"));
            Assert.DoesNotContain(HostRun.Screen(game.Run("wait 3", "screen")), l => l.StartsWith("Canvas/Guide"));
        }
    }

    // A time address that fails every second gives no ticks, and no errors
    [Fact]
    public void AStartWithoutTheTimeServerRunsOnQuietly()
    {
        using (var game = new HostRun())
        {
            game.Afternoon();
            game.Settings["TIME_SERVER_URL"] = "http://127.0.0.1:9/";
            string output = game.Run("wait 3", "screen");
            Assert.DoesNotContain("[Exception]", output);
            Assert.Equal("10", HostRun.Text(HostRun.Screen(output), "AssetBar/Stars/tx_desc"));
        }
    }

    [Fact]
    public void SavedProgressIsLoadedOnTheNextStart()
    {
        using (var game = new HostRun())
        {
            Saved.Write(game, pass: 8, stars: 7, golds: 1.5f, energy: 33, beans: 1200);
            string output = game.Run("screen", "tap btn_enterQA", "screen");
            string[] main = HostRun.Screen(output, 2);
            Assert.Equal("1.500", HostRun.Text(main, "AssetBar/Golds/tx_desc"));
            Assert.Equal("7", HostRun.Text(main, "AssetBar/Stars/tx_desc"));
            Assert.Equal("33", HostRun.Text(main, "AssetBar/Energy/tx_desc"));
            Assert.Equal("1200", HostRun.Text(main, "AssetBar/Beans/tx_desc"));
            Assert.Equal("￥0.120元", HostRun.Text(main, "AssetBar/tx_TrueMoney"));
            // Passes 2, 6 and 8 unlock the first three houses; 11 the next
            Assert.NotNull(HostRun.Line(main, "Town/Group2/Build2_3"));
            Assert.Null(HostRun.Line(main, "Town/Group2/Build2_4"));
            Assert.Equal(3, main.Count(l => l.Split(' ')[0].Contains("/Build")));
            // The guide was done before: it doesn't show again
            Assert.Null(HostRun.Line(main, "Guide/firstAsk"));
            string[] quiz = HostRun.Screen(output);
            Assert.Equal("第9题", HostRun.Text(quiz, "QA/tx_title"));
            Assert.Equal("16 x 4 = ?", HostRun.Text(quiz, "QA/tx_question"));
        }
    }
}

/// <summary>
/// The saved progress written between starts.
/// </summary>
static class Saved
{
    /// <summary>
    /// The saved progress of a player who has been through the guide.
    /// </summary>
    public static void Write(HostRun game, int pass, int stars, float golds = 0, int energy = 20, int beans = 0)
    {
        game.SetPrefs(("first", 1), ("ASSET_INFO", HostRun.AssetRecord(pass, stars, energy, beans: beans, golds: golds)));
    }
}

/// <summary>
/// The saved records (RegeditDataCenter) keep Unity's serialized fields and are read back on the next start.
/// </summary>
[Collection("InProcess")]
public class RegeditRecordTests : InProcessTest
{
    static JObject Record(string key)
    {
        return JObject.Parse(PlayerPrefs.GetString(key, "{}"));
    }

    static string[] Names(JToken record)
    {
        return ((JObject)record).Properties().Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void RecordsSaveTheirFieldsAndReadBackOnTheNextStart()
    {
        var data = RegeditDataCenter.Instance;
        Assert.Equal((10, 20, 0), (data.asset.star, data.asset.enengy, data.asset.curCustomsPass));
        data.asset.star = 7;
        data.asset.curCustomsPass = 12;
        data.asset.golds = 1.25f;
        // A setter saves the whole record; a pack saves its container
        data.asset.RandomPackReward = 0.42f;
        data.limitState.jsonList[1].SetValueAdd();
        data.localTime.TodayFreeAmount = 2;
        data.weChat.Name = "Lin";
        data.weChat.OpenID = "oid-1";

        // Fields only: no properties, keys or links; a private field isn't saved
        Assert.Equal(new[] { "buildLevelUpTimes", "curCustomsPass", "enengy", "goldenBean", "golds", "randomPackReward", "selectRate", "slotRate", "star" },
            Names(Record(RegeditString.ASSET_INFO)));
        Assert.Equal(new[] { "curMoney", "headimgurl", "nickname", "totalMoney" }, Names(Record(RegeditString.LOCAL_WECHAT)));
        JObject limit = Record(RegeditString.LOCAL_LIMIT);
        Assert.Equal(new[] { "hasFour", "isLoop", "jsonList", "lastDate", "lastGainDate" }, Names(limit));
        Assert.Equal(new[] { "id", "isGained", "watchVideoCount" }, Names(limit["jsonList"][1]));

        // The next start
        Player.Reset();
        PlayerPrefs.Reload();
        data = RegeditDataCenter.Instance;
        Assert.Equal((7, 12, 1.25f, 0.42f), (data.asset.star, data.asset.curCustomsPass, data.asset.golds, data.asset.randomPackReward));
        Assert.Equal(new[] { 0, 1, 0 }, data.limitState.jsonList.Select(p => p.watchVideoCount));
        Assert.Equal(2, data.localTime.todayFreeAmount);
        Assert.Equal("Lin", data.weChat.Name);
        // The OpenID comes back from its own key (the open screen restores it)
        Assert.Equal("", data.weChat.OpenID);
        Assert.Equal("oid-1", PlayerPrefs.GetString("OpenID"));

        // Read-back records save under their own keys again
        data.asset.RandomPackReward = 0.5f;
        data.limitState.jsonList[0].SetGainState(true);
        Assert.Equal(0.5f, (float)Record(RegeditString.ASSET_INFO)["randomPackReward"]);
        Assert.Equal(12, (int)Record(RegeditString.ASSET_INFO)["curCustomsPass"]);
        Assert.True((bool)Record(RegeditString.LOCAL_LIMIT)["jsonList"][0]["isGained"]);
        Assert.Equal(1, (int)Record(RegeditString.LOCAL_LIMIT)["jsonList"][1]["watchVideoCount"]);
    }
}

namespace Panels
{
    /// <summary>
    /// A panel declared in a namespace, its button named after its method.
    /// </summary>
    public class CountingPanel : UIBase
    {
        public int clicks;

        void OnCount()
        {
            clicks++;
        }
    }
}

/// <summary>
/// The scene's wiring: panels bind their buttons by name, and let go of the game's events when the scene goes.
/// </summary>
[Collection("InProcess")]
public class SceneRuleTests : InProcessTest
{
    [Fact]
    public void APanelsButtonCallsItsMethodInAnyNamespace()
    {
        var go = new GameObject("Panel");
        go.SetActive(false);
        var button = Under<Button>(go, "mBtnCount:OnCount");
        var panel = go.AddComponent<Panels.CountingPanel>();
        go.SetActive(true);
        button.onClick.Invoke();
        Assert.Equal(1, panel.clicks);
        Assert.Same(button, panel._Get<Button>("mBtnCount"));
    }

    [Fact]
    public void PanelsOfAnUnloadedSceneNoLongerAnswerTheGameEvents()
    {
        var tips = new GameObject("Tips");
        tips.SetActive(false);
        var tip = tips.AddComponent<UITipView>();
        tip.messageTrans = Under<Transform>(tips, "message");
        tip.tx_msg = Under<Text>(tips, "tx_msg");
        var surprise = new GameObject("Surprise");
        surprise.SetActive(false);
        var pop = surprise.AddComponent<PopSurprisePanel>();
        pop.tx_starCount = Under<Text>(surprise, "tx_starCount");
        pop.tx_starDesc = Under<Text>(surprise, "tx_starDesc");
        var videos = new GameObject("VideoDiamonds");
        videos.SetActive(false);
        var count = Under<Text>(videos, "mTextCount1");
        Under<Text>(videos, "mTextCount2");
        videos.AddComponent<VideoDiamondCountController>();
        tips.SetActive(true);
        surprise.SetActive(true);
        videos.SetActive(true);
        surprise.SetActive(false);

        Player.Reset();
        EventManager.OnTipMessage.BroadCastEvent("later");
        EventManager.OnAgainnStarFill.BroadCastEvent();
        GlobalData.ClickVideoDiamondcount_1 = 4;
        Assert.Equal("", tip.tx_msg.text);
        Assert.False(surprise.activeSelf);
        Assert.Equal("", pop.tx_starCount.text);
        Assert.Equal("", count.text);
    }
}
