/*
 * Runs the game host from scripts. Player writes the saved prefs and the server's user file into
 * the data folder before the game starts. Play or Run feeds the game taps, waits and screen dumps,
 * and each test then reads the last dump, the saved prefs and the server file that the run left
 * behind. Play also adds a one-second wait in front and a dump at the end, and fails the test when
 * the output logged an exception. Shows and HostRun.Text find objects in a dump by their path, so
 * each assertion names the panel object it checks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The cash-out panel (sign-in, condition lines, dial, next-day 0.3 yuan, diamond tiers), the seven-day withdrawal
/// and the gold pig, and the rules under them: tier order, day checks, refusals, failed answers, no network.
/// </summary>
public class CashOutTests
{
    /// <summary>
    /// The path of the tip text. Tests that expect no tip compare it with null, so they rely on
    /// HostRun.Text giving null when that object is not on screen.
    /// </summary>
    const string Tip = "Tips/message/tx_msg";

    /// <summary>
    /// The saved files of a player signed in on an earlier start (uid 10001, account "player"), who first played
    /// daysAgo days ago, with beans gold beans, passes passes and ads2 completed videos on the server; prefs and
    /// user add or replace saved values and server fields.
    /// </summary>
    internal static HostRun Player(int beans = 0, int ads2 = 0, int daysAgo = 0, int passes = 0, object prefs = null, object user = null)
    {
        // The data folder is created before the two files are written, because File.WriteAllText
        // does not create folders.
        var game = new HostRun();
        Directory.CreateDirectory(game.DataDir);
        // The dates are written with the invariant culture so the text does not depend on the
        // machine's settings. With daysAgo 1, FirstLoginDate is a day before now and
        // IS_SET_FIRST_Day is today. RefusalsTakeNothing sets firstTimeOpenGain to 0 for a panel
        // that was never closed.
        var p = new JObject
        {
            ["OpenID"] = "10001",
            ["firstTimeOpenGain"] = 1,
            ["FirstLoginDate"] = DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture),
            ["IS_SET_FIRST_Day"] = DateTime.Today.AddDays(1 - daysAgo).ToString(CultureInfo.InvariantCulture),
            ["ASSET_INFO"] = HostRun.AssetRecord(passes, beans: beans),
        };
        // taked holds one row of four for the normal diamond tiers (taked[0]), then seven rows of
        // three, one for each day of the seven-day withdrawal, so taked[1] is day 1. A new int[]
        // starts all zeros, meaning nothing is taken yet.
        var u = new JObject
        {
            ["account"] = "player",
            ["firstDay"] = DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd"),
            ["ads2"] = ads2,
            ["taked"] = JArray.FromObject(new[] { new int[4] }.Concat(Enumerable.Range(0, 7).Select(_ => new int[3]))),
        };
        if (prefs != null)
            p.Merge(JObject.FromObject(prefs));
        // Arrays are replaced, not merged. With the default Concat handling, a taked given by a
        // test would be appended after the eight empty rows, and taked[1] would still be empty.
        if (user != null)
            u.Merge(JObject.FromObject(user), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), p.ToString());
        File.WriteAllText(Path.Combine(game.DataDir, "server_users.json"), new JObject { ["nextUid"] = 10002, ["users"] = new JObject { ["10001"] = u } }.ToString());
        return game;
    }

    internal static string[] Play(HostRun game, params string[] commands)
    {
        // The opening wait lets start-up finish before the first command. The trailing screen
        // makes the last dump, which Screen(output) returns, the state after all the commands.
        string output = game.Run(new[] { "wait 1" }.Concat(commands).Concat(new[] { "screen" }).ToArray());
        // Any logged exception fails the test, even when the screen would otherwise match.
        Assert.DoesNotContain("[Exception]", output);
        return HostRun.Screen(output);
    }

    // Whether the screen shows something of the object at path or of its children
    internal static bool Shows(string[] screen, string path)
    {
        // Only the first space-separated token, the object path, is searched, and with Contains,
        // so "btn_signIn" also matches a line for btn_signIn/tx_btn_desc.
        return screen.Any(l => l.Split(' ')[0].Contains(path));
    }

    [Fact]
    public void SignInByVideoAdvancesTheSevenDayLine()
    {
        // A bare HostRun, not Player, starts with no saved files: no sign-ins and no videos yet.
        using (var game = new HostRun())
        {
            string output = game.Run("tap btn_openGain", "tap mGONewPlayer/Tier1", "screen", "tap btn_signIn", "screen");
            // Screen(output, 2) is the first of the two dumps, taken before the sign-in tap;
            // Screen(output) is the last one.
            string[] before = HostRun.Screen(output, 2), after = HostRun.Screen(output);
            Assert.Equal("连续<color=red>签到7天</color>   当前进度<color=red>0/7</color>", HostRun.Text(before, "unLockCondition/tx_desc"));
            Assert.Equal("签到", HostRun.Text(before, "btn_signIn/tx_btn_desc"));
            Assert.Equal("连续<color=red>签到7天</color>   当前进度<color=red>1/7</color>", HostRun.Text(after, "unLockCondition/tx_desc"));
            Assert.False(Shows(after, "btn_signIn"));
            // GAIN_MONEY is a JSON object saved as a string pref, so it takes a string cast and a
            // second parse.
            Assert.Equal(1, (int)JObject.Parse((string)game.Pref("GAIN_MONEY"))["signInAmount"]);
            // The video was counted by the server too
            Assert.Equal(1, (int)game.ServerUser("10001")["ads2"]);
        }
    }

    [Fact]
    public void DialPaysOneOfItsRewardsAndClearsTheSignIns()
    {
        // Three sign-ins are saved beforehand, and 2,000,000 beans are enough to open Tier3.
        using (var game = Player(beans: 2000000, prefs: new { GAIN_MONEY = "{\"gainProgress\":0,\"watchVideoAmount\":0,\"signInAmount\":3}" }))
        {
            // The 3.2-second wait lets the dial stop and pay out before the screen dump.
            string[] screen = Play(game, "tap btn_openGain", "tap mGONewPlayer/Tier3", "tap mGONewPlayer/btn_gain", "tap Dial/btn_click", "wait 3.2");
            Assert.True(Shows(screen, "Dial/btn_close"));
            var asset = JObject.Parse((string)game.Pref("ASSET_INFO"));
            // The reward is random, so any of the three tips passes as long as the asset field it
            // names moved. The expected 23 and 13 are the record's starting energy and star plus
            // the 3 the tip names. The bean case only checks that the balance grew.
            switch (HostRun.Text(screen, Tip))
            {
                case "能量+3": Assert.Equal(23, (int)asset["enengy"]); break;
                case "答题能量+3": Assert.Equal(13, (int)asset["star"]); break;
                case "红包+5元": Assert.True((int)asset["goldenBean"] > 2000000); break;
                default: Assert.Fail("no dial reward: " + HostRun.Text(screen, Tip)); break;
            }
            // Whatever the dial paid, the sign-in count is reset to 0.
            Assert.Equal(0, (int)JObject.Parse((string)game.Pref("GAIN_MONEY"))["signInAmount"]);
        }
    }

    [Fact]
    public void NextDayWithdrawalPaysThreeTenthsOfAYuanOnDayTwo()
    {
        // daysAgo 1 makes this day two. The 0.3 yuan takes all 3000 beans, so the balance ends at
        // 0, while 2999 is refused in RefusalsTakeNothing.
        using (var game = Player(beans: 3000, daysAgo: 1))
        {
            string[] screen = Play(game, "tap btn_openGain", "tap mGONewPlayer/Tier0", "wait 1.2", "tap mGONewPlayer/btn_gain");
            Assert.Equal("领取成功", HostRun.Text(screen, Tip));
            Assert.Equal("0", HostRun.Text(screen, "Gain/tx_curMoney"));
            // After the take, the gain button stays on screen but can't be pressed.
            Assert.Contains("btn_gain [button, not pressable]", string.Join("\n", screen));
            Assert.Equal(0, (int)game.Asset()["goldenBean"]);
            // The server records the take; FailedServerAnswersShowATipAndGrantNothing presets this
            // flag to get a refusal.
            Assert.True((bool)game.ServerUser("10001")["nextDayTaken"]);
        }
    }

    [Fact]
    public void DiamondTierWithdrawalSpendsDiamondsAndMovesOn()
    {
        // In these tests the shown diamonds are ads2 minus cost_ads, times 100. Here 5 videos give
        // 500, the first tier spends 100 (cost_ads 1), and 400 remain. 3000 of the 10000 beans are
        // taken.
        using (var game = Player(beans: 10000, ads2: 5))
        {
            string[] screen = Play(game, "tap btn_openGain", "tap mBtnNormal", "tap mBtnClickGetMoney");
            Assert.Equal("提现成功，马上到账", HostRun.Text(screen, Tip));
            Assert.Equal("400", HostRun.Text(screen, "mGONormal/mTextNowDiamond"));
            Assert.Equal("剩余0次", HostRun.Text(screen, "DiamondTiers/Tier0/_mTextTimeRemain"));
            // Once the first tier's only take is used, the selection moves on to Tier1, which
            // needs 200 diamonds.
            Assert.Contains("DiamondTiers/Tier1 [toggle on]", string.Join("\n", screen));
            Assert.Equal("200", HostRun.Text(screen, "mGONormal/mTextNeedCount"));
            Assert.Equal(7000, (int)game.Asset()["goldenBean"]);
            // taked[0] counts takes for each normal tier; only the first one went up.
            Assert.Equal(new[] { 1, 0, 0, 0 }, game.ServerUser("10001")["taked"][0].ToObject<int[]>());
            Assert.Equal(1, (int)game.ServerUser("10001")["cost_ads"]);
        }
    }

    // Day 2 shows the first of the seven days; its first tier costs 100 diamonds
    [Fact]
    public void SevenDayWithdrawalTakesTheShownTier()
    {
        using (var game = Player(beans: 10000, ads2: 5, daysAgo: 1))
        {
            // mBtnSevenDay is tapped without btn_openGain first. Closing and reopening the panel
            // checks that the shown state is the same afterwards.
            string[] screen = Play(game, "tap mBtnSevenDay", "tap SevenDay/mBtnClickGetMoney", "tap SevenDay/mBtnClose", "tap mBtnSevenDay");
            Assert.Contains("Days/Day1 [toggle on]", string.Join("\n", screen));
            Assert.Equal("400", HostRun.Text(screen, "SevenDay/mTextNowDiamond"));
            Assert.Equal("剩余0次", HostRun.Text(screen, "SevenDay/DiamondTiers/Tier0/_mTextTimeRemain"));
            Assert.Equal(7000, (int)game.Asset()["goldenBean"]);
            // The take lands in taked[1], the row for day 1.
            Assert.Equal(new[] { 1, 0, 0 }, game.ServerUser("10001")["taked"][1].ToObject<int[]>());
        }
        // On day 3 the earlier day picked is the day taken from
        using (var game = Player(beans: 10000, ads2: 5, daysAgo: 2))
        {
            string[] screen = Play(game, "tap mBtnSevenDay", "tap Days/Day1", "tap SevenDay/mBtnClickGetMoney", "wait 1");
            Assert.Equal("400", HostRun.Text(screen, "SevenDay/mTextNowDiamond"));
            Assert.Equal(new[] { 1, 0, 0 }, game.ServerUser("10001")["taked"][1].ToObject<int[]>());
        }
    }

    [Fact]
    public void GoldPigSpendsDiamondsForProgressAndLevels()
    {
        // Two taps on the pig spend two videos' diamonds (cost_ads 2, 500 − 200 = 300 left). From
        // a saved progress of 80 they pass a level, so the level is 1 and progress starts again at
        // 0.
        using (var game = Player(ads2: 5, prefs: new { GlodPigCurrentProcess = 80 }))
        {
            string[] screen = Play(game, "tap mBtnGoldPig", "tap mBtnFadePig", "tap mBtnFadePig", "tap mBtnInfo");
            Assert.Equal("1", HostRun.Text(screen, "mTextNowLevel"));
            Assert.Contains("slider_Process [slider 0]", string.Join("\n", screen));
            Assert.Equal("300", HostRun.Text(screen, "mTextNeedDiamond"));
            Assert.StartsWith("当前剩余:300", HostRun.Text(screen, "mTextLeftDiamond"));
            Assert.True(Shows(screen, "mGOInfo/mBtnCloseInfo"));
            Assert.Equal(1, (int)game.Pref("GlodPigNowLevel"));
            Assert.Equal(0, (int)game.Pref("GlodPigCurrentProcess"));
            Assert.Equal(2, (int)game.ServerUser("10001")["cost_ads"]);
            // The next start goes on from there; the close button closes
            string output = game.Run("wait 1", "tap mBtnGoldPig", "tap mBtnFadePig", "screen", "tap GoldPig/mGOContent/mBtnClose", "screen");
            Assert.Contains("slider_Process [slider 0.1]", string.Join("\n", HostRun.Screen(output, 2)));
            Assert.False(Shows(HostRun.Screen(output), "GoldPig/mGOContent"));
        }
    }

    // The unlock conditions of the 20 and 100 yuan tiers, checked in order: only the first unmet one shows; the
    // 200, 300 and 500 yuan tiers need only the balance
    [Theory]
    [InlineData("Tier1", 3, 0, 0, 0, 0, "连续<color=red>签到7天</color>   当前进度<color=red>3/7</color>", false)]
    [InlineData("Tier1", 7, 10, 0, 0, 0, "答题通关800题   当前进度10/800", false)]
    [InlineData("Tier1", 7, 800, 12, 0, 0, "观看广告500次  当前进度12/500", false)]
    [InlineData("Tier1", 7, 800, 500, 199999, 0, "当前可供提现金额不足", false)]
    [InlineData("Tier1", 7, 800, 500, 200000, 0, "等待替换", true)]
    [InlineData("Tier2", 7, 2000, 2000, 1000000, 0, "请先<color=red>完成20额度</color>提现之后进行此提现", false)]
    [InlineData("Tier2", 0, 900, 0, 0, 1, "答题通关1500题   当前进度900/1500", false)]
    [InlineData("Tier2", 0, 1500, 1000, 1000000, 1, "等待替换", true)]
    [InlineData("Tier3", 0, 0, 0, 1999999, 0, null, false)]
    [InlineData("Tier4", 0, 0, 0, 2999999, 0, null, false)]
    [InlineData("Tier5", 0, 0, 0, 5000000, 0, null, true)]
    public void ConditionLinesShowTheFirstUnmetCondition(string tier, int signIns, int passes, int videos, int beans, int progress, string line, bool open)
    {
        // The counters go in as GAIN_MONEY's JSON text. A progress of 1 marks the 20 yuan
        // withdrawal as done, which Tier2 needs before its own lines.
        var gain = new { gainProgress = progress, watchVideoAmount = videos, signInAmount = signIns };
        using (var game = Player(beans: beans, passes: passes, prefs: new { GAIN_MONEY = JsonConvert.SerializeObject(gain) }))
        {
            string[] screen = Play(game, "tap btn_openGain", "tap mGONewPlayer/" + tier);
            // Tier1 opens at 200000 beans, and 199999 gives the balance line. Tier3 and Tier4 show
            // no line (null) and stay closed one bean below 2,000,000 and 3,000,000, while
            // 5,000,000 opens Tier5.
            Assert.Equal(line, HostRun.Text(screen, "unLockCondition/tx_desc"));
            // The dump tells a pressable gain button ("[button]") apart from a refused one
            // ("[button, not pressable]").
            Assert.Contains("mGONewPlayer/btn_gain [button" + (open ? "]" : ", not pressable]"), string.Join("\n", screen));
        }
    }

    // A later withdraw tier can't be taken while an earlier one has takes left; a later day not before its day
    [Theory]
    [InlineData("tap btn_openGain|tap mBtnNormal|tap Gain/mGONormal/DiamondTiers/Tier2", "请先完成<color=red>0.3</color>元的提现")]
    [InlineData("tap mBtnSevenDay|tap SevenDay/DiamondTiers/Tier1", "请先完成<color=red>0.3</color>元的提现")]
    [InlineData("tap mBtnSevenDay|tap Days/Day2", null)]
    public void LaterTiersWaitForEarlierOnes(string taps, string tip)
    {
        // 2,000,000 beans and 50 videos cover any tier, so only the order rule can refuse. On day
        // two Day1 is the open day, and Day2 is still ahead.
        using (var game = Player(beans: 2000000, ads2: 50, daysAgo: 1))
        {
            string[] screen = Play(game, taps.Split('|'));
            // The last word of the taps is the tapped object's path: its toggle turns on even
            // though the take is refused.
            Assert.Contains(taps.Split(' ').Last() + " [toggle on]", string.Join("\n", screen));
            Assert.Equal(tip, HostRun.Text(screen, Tip));
            // No withdraw button may end in a plain "[button]", so none can be pressed.
            Assert.DoesNotContain(screen, l => l.Contains("mBtnClickGetMoney") && l.EndsWith("[button]"));
        }
    }

    // The day checks: the client's day count since the first start (RecordTimeManager), the day change (sign-in
    // button back, daily counters reset) and the server's visit day, on which the 0.3 yuan opens only on day 2
    [Theory]
    [InlineData(0, "次日提现", false, "剩余4次", "第二天登陆可领取")]
    [InlineData(1, "正常提现", true, "剩余5次", null)]
    [InlineData(2, "正常提现", true, "剩余5次", "第二天登陆可领取")]
    public void DayChecks(int daysAgo, string normalTab, bool signInAgain, string videoCount, string tip)
    {
        // remainClickCountDiamond1 is preset to 4. It stays 4 on the first day and is back at 5
        // once a day has passed.
        using (var game = Player(beans: 3000, daysAgo: daysAgo, prefs: new { remainClickCountDiamond1 = 4 }))
        {
            string[] screen = Play(game, "tap btn_openGain", "tap mGONewPlayer/Tier0", "wait 1.2");
            Assert.Equal(normalTab, HostRun.Text(screen, "mTextNormalDes"));
            Assert.Equal(signInAgain, Shows(screen, "btn_signIn"));
            Assert.Equal(videoCount, HostRun.Text(screen, "mTextCount1"));
            Assert.Equal(tip, HostRun.Text(screen, Tip));
            // The gain button is pressable only in the case with no tip, which is day two.
            Assert.Contains("mGONewPlayer/btn_gain [button" + (tip == null ? "]" : ", not pressable]"), string.Join("\n", screen));
        }
    }

    // Too few diamonds or beans, or a withdrawal before the panel was ever closed: a tip, nothing taken
    [Theory]
    [InlineData("tap btn_openGain|tap mBtnNormal|tap mBtnClickGetMoney", 0, 3000, 1, "钻石不足,看视频可获得")]
    [InlineData("tap btn_openGain|tap mBtnNormal|tap mBtnClickGetMoney", 5, 2999, 1, "金币不足,答题可获得")]
    [InlineData("tap btn_openGain|tap mBtnNormal|tap mBtnClickGetMoney", 5, 3000, 0, "金币不足,答题可获得")]
    [InlineData("tap mBtnSevenDay|tap SevenDay/mBtnClickGetMoney", 0, 3000, 1, "钻石不足,看视频可获得")]
    [InlineData("tap mBtnGoldPig|tap mBtnFadePig", 0, 0, 1, "钻石不足,看视频可获得")]
    public void RefusalsTakeNothing(string taps, int ads2, int beans, int openedBefore, string tip)
    {
        // In the third case the 3000 beans would be enough, yet firstTimeOpenGain 0 still brings
        // the beans tip.
        using (var game = Player(beans: beans, ads2: ads2, daysAgo: 1, prefs: new { firstTimeOpenGain = openedBefore }))
        {
            string[] screen = Play(game, taps.Split('|'));
            Assert.Equal(tip, HostRun.Text(screen, Tip));
            Assert.Equal(beans, (int)game.Asset()["goldenBean"]);
            Assert.Equal(0, (int)game.ServerUser("10001")["cost_ads"]);
            // The pig progress pref does not exist unless it was written, so a missing value
            // counts as 0.
            Assert.Equal(0, game.Pref("GlodPigCurrentProcess")?.Value<int>() ?? 0);
        }
    }

    // The server says no: its tip, nothing granted
    [Fact]
    public void FailedServerAnswersShowATipAndGrantNothing()
    {
        // The 0.3 yuan already taken (on another device)
        using (var game = Player(beans: 3000, daysAgo: 1, user: new { nextDayTaken = true }))
        {
            string[] screen = Play(game, "tap btn_openGain", "tap mGONewPlayer/Tier0", "wait 1.2", "tap mGONewPlayer/btn_gain");
            Assert.Equal("已经领取过", HostRun.Text(screen, Tip));
            Assert.Equal(3000, (int)game.Asset()["goldenBean"]);
        }
        // All of the day's tiers already taken: the server refuses another
        var taken = new[] { new int[4], new[] { 1, 1, 1 } }.Concat(Enumerable.Range(0, 6).Select(_ => new int[3]));
        // The user merge replaces taked as a whole, so row 1 is [1, 1, 1] and the other seven rows
        // stay empty.
        using (var game = Player(beans: 10000, ads2: 50, daysAgo: 1, user: new { taked = taken }))
        {
            string[] screen = Play(game, "tap mBtnSevenDay", "tap SevenDay/mBtnClickGetMoney");
            Assert.Contains("Days/Day1 [toggle on]", string.Join("\n", screen));
            Assert.Equal("服务器开小差了", HostRun.Text(screen, Tip));
            Assert.Equal(10000, (int)game.Asset()["goldenBean"]);
            // A refused answer costs no diamonds either: cost_ads stays 0.
            Assert.Equal(0, (int)game.ServerUser("10001")["cost_ads"]);
        }
    }

    // Without a network the cash-out screens say so instead of opening
    [Theory]
    [InlineData("btn_openGain", "Canvas/Gain/")]
    public void NoNetworkTip(string tap, string panel)
    {
        using (var game = Player(beans: 3000, ads2: 5))
        {
            // The setting is made before Run, so the game starts offline. Run is called directly,
            // without Play's exception check.
            game.Settings["GAME_OFFLINE"] = "1";
            string[] screen = HostRun.Screen(game.Run("wait 1", "tap " + tap, "screen"));
            Assert.Equal("当前网络无法连接红包频道", HostRun.Text(screen, Tip));
            // No line may start with the panel's path, so no part of the panel is on screen.
            Assert.DoesNotContain(screen, l => l.StartsWith(panel));
        }
    }
}
