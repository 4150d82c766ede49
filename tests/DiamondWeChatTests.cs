using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Diamonds by video (the diamond buttons and their refill, the video and gain panels, the two daily counters) and
/// the WeChat sign-in with its user data.
/// </summary>
public class DiamondWeChatTests
{
    [Fact]
    public void VideosBringDiamondsAndSpendButtonsAndDailyCounts()
    {
        using (var game = CashOutTests.Player())
        {
            string output = game.Run("wait 1", "tap mBtnDiamond1", "screen", "tap mBtnSeeVideo", "screen",
                "tap GainDiamond/mGOContent/mBtnClose", "tap mBtnVideo1", "tap mBtnSeeVideo", "tap GainDiamond/mGOContent/mBtnClose", "screen",
                "wait 60", "screen");
            string[] video = HostRun.Screen(output, 4), gained = HostRun.Screen(output, 3), counted = HostRun.Screen(output, 2), refilled = HostRun.Screen(output);
            Assert.Equal("再拥有100颗就能提现", HostRun.Text(video, "DiamondVideo/mGOContent/mTextNextDiamond"));
            Assert.Equal("100颗", HostRun.Text(gained, "GainDiamond/mGOContent/mTextDiamondGet"));
            Assert.False(CashOutTests.Shows(gained, "DiamondVideo/mGOContent"));
            // One diamond button spent, the other video from the daily counter
            Assert.Equal(2, counted.Count(l => l.Contains("Diamonds/mBtnDiamond")));
            Assert.Equal("剩余4次", HostRun.Text(counted, "mTextCount1"));
            Assert.Equal("剩余3次", HostRun.Text(counted, "mTextCount2"));
            Assert.Equal(4, (int)game.Pref("remainClickCountDiamond1"));
            Assert.Equal(2, (int)game.ServerUser("10001")["ads2"]);
            // A spent diamond button comes back after a minute
            Assert.Equal(3, refilled.Count(l => l.Contains("Diamonds/mBtnDiamond")));
            Assert.Equal(3, (int)game.Pref("NowVideoDiamondCount"));
        }
    }

    [Fact]
    public void DailyCounterAtZeroRefusesTheVideo()
    {
        using (var game = CashOutTests.Player(prefs: new { remainClickCountDiamond2 = 0 }))
        {
            string[] screen = CashOutTests.Play(game, "tap mBtnVideo2");
            Assert.Equal("次数不足，明天再来吧", HostRun.Text(screen, "Tips/message/tx_msg"));
            Assert.False(CashOutTests.Shows(screen, "DiamondVideo/mGOContent"));
        }
    }

    [Fact]
    public void SignInIsKeptForTheNextStart()
    {
        using (var game = new HostRun())
        {
            // Signed in after the video was preloaded (3 s after start): the first video is the user's on the server
            game.Run("wait 3.5", "tap btn_openGain", "wait 0.5", "tap btn_back", "tap mBtnDiamond1", "tap mBtnSeeVideo", "wait 1");
            Assert.Equal("10001", (string)game.Pref("OpenID"));
            Assert.Equal("player", (string)game.ServerUser("10001")["account"]);
            Assert.Equal(1, (int)game.ServerUser("10001")["ads2"]);
            string users = Path.Combine(game.DataDir, "server_users.json");
            var server = JObject.Parse(File.ReadAllText(users));
            server["users"]["10001"]["ads2"] = 2;
            File.WriteAllText(users, server.ToString());
            // Another WeChat account on the phone now: the saved sign-in stands, no new sign-in
            game.Settings["WECHAT_ACCOUNT"] = "someone";
            string[] screen = CashOutTests.Play(game, "tap mBtnGoldPig");
            Assert.StartsWith("当前剩余:200", HostRun.Text(screen, "mTextLeftDiamond"));
            Assert.Single(JObject.Parse(File.ReadAllText(users))["users"]);
            Assert.Equal("10001", (string)game.Pref("OpenID"));
        }
    }

    // Each way in signs a new phone in as the account's server user and opens its panel with that user's data
    [Theory]
    [InlineData("tap btn_openGain|tap mBtnNormal", "Gain/mGONormal/mTextNowDiamond", "300")]
    [InlineData("tap mBtnSevenDay", "SevenDay/mTextNowDiamond", "300")]
    [InlineData("tap mBtnGoldPig", "GoldPig/mGOContent/mTextLeftDiamond", "当前剩余:300")]
    [InlineData("tap mBtnInvite", "Share/mGOContent/mBtnShare:OnClickShare", null)]
    [InlineData("tap btn_packChat", "PackChat/btn_sendLog", null)]
    public void EachSignInPathOpensItsPanelWithTheServersData(string taps, string path, string text)
    {
        using (var game = CashOutTests.Player(ads2: 4, user: new { cost_ads = 1 }))
        {
            File.Delete(Path.Combine(game.DataDir, "PlayerPrefs.json"));
            string[] screen = CashOutTests.Play(game, taps.Split('|'));
            Assert.True(CashOutTests.Shows(screen, path));
            if (text != null)
                Assert.StartsWith(text, HostRun.Text(screen, path));
            Assert.Equal("10001", (string)game.Pref("OpenID"));
            Assert.Equal("player", (string)JObject.Parse((string)game.Pref("LOCAL_WECHAT"))["nickname"]);
            Assert.Single(JObject.Parse(File.ReadAllText(Path.Combine(game.DataDir, "server_users.json")))["users"]);
        }
    }

    // The server refuses the WeChat code: its tip, no sign-in saved, no panel
    [Fact]
    public void RefusedSignInShowsATip()
    {
        using (var game = new HostRun())
        {
            game.Settings["WECHAT_ACCOUNT"] = ".";
            string[] screen = CashOutTests.Play(game, "tap mBtnGoldPig");
            Assert.Equal("微信登录失败，请稍后再试", HostRun.Text(screen, "Tips/message/tx_msg"));
            Assert.False(CashOutTests.Shows(screen, "GoldPig/mGOContent"));
            Assert.Null(game.Pref("OpenID"));
        }
    }
}

/// <summary>
/// The daily video counters of a running game.
/// </summary>
[Collection("InProcess")]
public class DiamondRuleTests : InProcessTest
{
    [Fact]
    public void ANewDayRefillsTheDailyVideoCountsOfARunningGame()
    {
        var go = new UnityEngine.GameObject("VideoDiamonds");
        go.SetActive(false);
        var count = Under<UnityEngine.UI.Text>(go, "mTextCount1");
        Under<UnityEngine.UI.Text>(go, "mTextCount2");
        go.AddComponent<VideoDiamondCountController>();
        go.SetActive(true);
        GlobalData.ClickVideoDiamondcount_1 = 0;
        GlobalData.ClickVideoDiamondcount_2 = 0;
        EventManager.OnPassAtLastOneDay.BroadCastEvent();
        Assert.Equal((5, 3), (GlobalData.ClickVideoDiamondcount_1, GlobalData.ClickVideoDiamondcount_2));
        Assert.Equal("剩余5次", count.text);
        Assert.Equal(5, UnityEngine.PlayerPrefs.GetInt("remainClickCountDiamond1"));
    }
}
