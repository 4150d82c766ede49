/*
 * Each test starts the host through HostRun in a fresh data folder and sends it a script of typed
 * commands. It then checks the printed `screen` snapshots, the `[ad]` log lines, and the
 * PlayerPrefs and server records left in the folder. HostRun.Screen counts snapshots from the end,
 * so the numbers follow the order of the script's "screen" commands: with four snapshots, 4 is the
 * first and 1, the default, is the last. Some tests run the host twice on one HostRun. They edit
 * saved files between the runs so that the second start reads prepared state. Count, at the end,
 * matches lines by the end of their object path, as HostRun.Line does.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The red-packet channel, the gift packs and the main screen's bonuses, played through the host.
/// </summary>
public class PackTests
{
    /// <summary>
    /// Fixes number formatting and TimeSpan parsing so they don't follow the test machine's locale;
    /// without it 0.05 could print as "0,05" and fail the text comparisons.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    [Fact]
    public void PacksAppearOverTimeAndOneOpensByVideoWithItsDetailAndRecords()
    {
        using (var game = new HostRun())
        {
            // There are five snapshots: 5 after the 15 s wait (the pack list), 4 with the pack
            // opened, 3 on the detail after the operator tap, 2 on the records, and 1 after
            // opening a pack again.
            string output = game.Run("tap btn_packChat", "wait 15", "screen", "tap card/btn_open", "screen", "wait 0.5", "tap PackOperator",
                "wait 1", "screen", "tap btn_detail", "screen", "tap PackRecords/btn_close", "tap PackDetail/mBtnClose", "tap card/btn_open", "screen");
            // A new pack every 7 to 14 seconds
            Assert.True(Count(HostRun.Screen(output, 5), "card/tx_packTitle") >= 2);
            // On the opened card the operator shows its text but no money yet; Text returns null
            // when the line is absent or has no quoted text.
            string[] open = HostRun.Screen(output, 4);
            Assert.Equal("开红包", HostRun.Text(open, "PackOperator/tx_operatorDesc"));
            Assert.Null(HostRun.Text(open, "detailState/tx_money"));
            // The regex accepts any slot id after "reward video" but requires the signed-in user
            // 10001.
            Assert.Matches(@"\[ad\] show reward video \S+ for user '10001'", output);
            // The opened pack's detail brings an interstitial
            Assert.Contains("[ad] show express interstitial ad", output.Substring(output.IndexOf("> tap PackOperator")));

            // The server's total, in thousandths of a yuan, is the money shown
            float money = (int)game.ServerUser("10001")["packTotal"] / 1000f;
            // The range bounds a single opening, e.g. a packTotal of 50 thousandths is 0.05 yuan.
            Assert.InRange(money, 0.01f, 0.12f);
            string[] detail = HostRun.Screen(output, 3);
            // The detail prints three decimals (0.05 becomes "0.050"), while the chat's state line
            // below uses the shortest form ("0.05").
            Assert.Equal(money.ToString("F3", Inv) + "元", HostRun.Text(detail, "PackDetail/detailState/tx_money"));
            Assert.Equal("剩余奖金: 10000 元 我的奖金 : " + money.ToString(Inv) + " 元", HostRun.Text(detail, "PackChat/tx_moneyState"));
            string[] records = HostRun.Screen(output, 2);
            Assert.Equal(money.ToString("F3", Inv) + "元", HostRun.Text(records, "PackRecords/selfRecord/tx_money"));
            Assert.Equal("player", HostRun.Text(records, "PackRecords/selfRecord/tx_name"));
            // A pack opened again shows its operator again
            Assert.Equal("开红包", HostRun.Text(HostRun.Screen(output), "PackOperator/tx_operatorDesc"));
        }
    }

    [Fact]
    public void OwnPackChatAndSendingAPackByVideo()
    {
        using (var game = new HostRun())
        {
            // There are three snapshots: 3 after sending with an empty input, 2 after typing,
            // sending and sending a pack, and 1 after the pack's video and 3 s.
            string output = game.Run("tap btn_packChat", "tap btn_sendLog", "screen", "type inputField hello", "tap btn_sendLog",
                "key A", "tap btn_sendPack", "screen", "tap PackOperator", "wait 3", "screen");
            // An empty input sends nothing
            Assert.Equal(0, Count(HostRun.Screen(output, 3), "LogItem(Clone)/tx_log"));
            string[] send = HostRun.Screen(output, 2);
            Assert.Equal("hello", HostRun.Text(send, "LogItem(Clone)/tx_log"));
            Assert.Equal("player", HostRun.Text(send, "LogItem(Clone)/tx_name"));
            // The card title is matched on the line's end, quote included, so a longer title that
            // merely contains it would not pass.
            Assert.Contains(send, l => l.EndsWith("card/tx_packTitle \"player的红包\""));
            Assert.Equal("发红包", HostRun.Text(send, "PackOperator/tx_operatorDesc"));
            // The sent pack uses one of the day's five
            string[] sent = HostRun.Screen(output);
            Assert.Equal("剩余4次", HostRun.Text(sent, "Main/Shake/tx_desc"));
            // Once the pack is sent by video the operator no longer shows text; Text gives null.
            Assert.Null(HostRun.Text(sent, "PackOperator/tx_operatorDesc"));
            // The server's ads2 counter records the one video watched.
            Assert.Equal(1, (int)game.ServerUser("10001")["ads2"]);
        }
    }

    [Fact]
    public void TakingOutNeedsThreeTenthsOfAYuanAndEmptiesTheServerTotal()
    {
        using (var game = new HostRun())
        {
            // This run creates the server's record of user 10001; without it o["users"] would be
            // null in the edit below and the indexer would throw.
            game.Run("tap btn_packChat");
            // 290 thousandths is 0.29 yuan, just under the limit, so the first extract is refused.
            game.Edit("server_users.json", o => o["users"]["10001"]["packTotal"] = 290);
            // Opening one pack between the two extracts adds at least 0.01 yuan (10 thousandths),
            // taking 290 to 300 or more, so the second extract succeeds.
            string output = game.Run("tap btn_packChat", "tap btn_extract", "screen", "tap card/btn_open", "tap PackOperator",
                "wait 1", "tap PackDetail/mBtnClose", "tap btn_extract", "screen");
            Assert.Equal("红包最低提现额度为0.3元", HostRun.Text(HostRun.Screen(output, 2), "Tips/message/tx_msg"));
            // After taking out, the player's share reads zero with three decimals.
            Assert.Equal("剩余奖金: 10000 元 我的奖金 : 0.000 元", HostRun.Text(HostRun.Screen(output), "PackChat/tx_moneyState"));
            Assert.Equal(0, (int)game.ServerUser("10001")["packTotal"]);
        }
    }

    [Fact]
    public void GiftPackCountsDownAndGivesEnergyAndStarsAfterTenVideos()
    {
        using (var game = new HostRun())
        {
            // Each of the ten Pack1 taps watches one video, bringing the condition to 10/10; the
            // eleventh tap claims.
            var commands = new[] { "wait 1.5", "tap LimitTip/btn_open", "screen" }.Concat(Enumerable.Repeat("tap Pack1", 10))
                .Concat(new[] { "screen", "tap Pack1", "screen", "wait 2", "screen" });
            string output = game.Run(commands.ToArray());
            // The first snapshot (start) is taken right after the tip opens, the second (ready)
            // after ten videos, the third (claimed) after the claim; the last follows 2 s later.
            string[] start = HostRun.Screen(output, 4), ready = HostRun.Screen(output, 3), claimed = HostRun.Screen(output, 2);
            Assert.Equal("0/20", HostRun.Text(start, "Pack2/tx_conditionState"));
            Assert.Equal("答题50解锁", HostRun.Text(start, "Pack2/unlockConditino/tx_btnLockDesc"));
            Assert.Equal("10/10", HostRun.Text(ready, "Pack1/tx_conditionState"));
            Assert.Equal("领取", HostRun.Text(ready, "Pack1/tx_btnState"));
            Assert.Equal("已领取", HostRun.Text(claimed, "Pack1/tx_btnState"));
            // A claimed pack's button stays listed but is no longer pressable.
            Assert.Contains("Canvas/LimitPack/Pack1 [button, not pressable]", claimed);
            // 20 + 50 energy, held at the cap of 50
            Assert.Equal("50", HostRun.Text(claimed, "AssetBar/Energy/tx_desc"));
            // Stars reach 30 from the 10 the run starts with.
            Assert.Equal("30", HostRun.Text(claimed, "AssetBar/Stars/tx_desc"));
            Assert.Equal("领取成功", HostRun.Text(claimed, "Tips/message/tx_msg"));
            // LOCAL_LIMIT is itself a JSON string inside PlayerPrefs, so it is parsed a second
            // time; jsonList[0] is Pack1's record.
            var pack1 = JObject.Parse((string)game.Pref("LOCAL_LIMIT"))["jsonList"][0];
            Assert.True((bool)pack1["isGained"]);
            Assert.Equal(10, (int)pack1["watchVideoCount"]);
            // The countdown runs on, second by second
            double gone = TimeSpan.Parse(HostRun.Text(start, "LimitTip/tx_tipTime"), Inv).TotalSeconds
                - TimeSpan.Parse(HostRun.Text(HostRun.Screen(output), "LimitPack/tx_time").Replace("倒计时", "").Trim(), Inv).TotalSeconds;
            // The start tip's time minus the last countdown, with its prefix removed, is the time
            // elapsed between the two snapshots: the ten taps, the claim and the 2 s wait, so 2 to
            // 6 s.
            Assert.InRange(gone, 2, 6);
        }
    }

    // The gift packs' countdown: four hours on the first launch, then two-hour windows counted from the saved lastDate,
    // what is left of one or, past it, a fresh one; the time address answers one fixed moment
    [Theory]
    [InlineData(null, "04:00:00", true)]
    [InlineData(30, "01:30:00", false)]
    [InlineData(180, "02:00:00", true)]
    public void GiftPackCountdownStartsFromTheSavedWindow(int? minutesAgo, string shown, bool newWindow)
    {
        // This fixed moment is what the time address answers, so the saved lastDate and the
        // expected one can be compared exactly.
        var now = new DateTimeOffset(2030, 1, 2, 8, 0, 0, TimeSpan.Zero);
        // The saved value is in Unix milliseconds as a string; e.g. 30 minutes ago is 1,800,000 ms
        // before now, leaving 1:30 of a two-hour window, while 180 minutes is past it.
        string saved = now.AddMinutes(-(minutesAgo ?? 0)).ToUnixTimeMilliseconds().ToString();
        using (var game = new HostRun())
        {
            // It is called before any Run, so Run finds the clock set and does not replace it with
            // the current time.
            game.Afternoon(now);
            if (minutesAgo != null)
            {
                // This first run writes LOCAL_LIMIT; without it the parse in the edit would get
                // null and throw.
                game.Run("wait 1.5");
                game.Edit("PlayerPrefs.json", o =>
                {
                    // The record is parsed, changed and written back as a string, the form in
                    // which the game stores it.
                    var limit = JObject.Parse((string)o["LOCAL_LIMIT"]);
                    limit["lastDate"] = saved;
                    o["LOCAL_LIMIT"] = limit.ToString();
                });
            }
            string[] screen = HostRun.Screen(game.Run("wait 1.5", "screen"));
            double left = TimeSpan.Parse(HostRun.Text(screen, "LimitTip/tx_tipTime"), Inv).TotalSeconds;
            // The countdown may have run for up to 2 s since the window began, so the range allows
            // shown minus 2 s up to shown.
            Assert.InRange(left, TimeSpan.Parse(shown, Inv).TotalSeconds - 2, TimeSpan.Parse(shown, Inv).TotalSeconds);
            var limit = JObject.Parse((string)game.Pref("LOCAL_LIMIT"));
            Assert.False((bool)limit["hasFour"]);
            // A fresh window (the first launch, or 180 minutes ago) saves the fixed moment; a
            // running one (30 minutes) keeps the saved value.
            Assert.Equal(newWindow ? now.ToUnixTimeMilliseconds().ToString() : saved, (string)limit["lastDate"]);
        }
    }

    [Fact]
    public void DailyPackGivesBeansThreeTimesADay()
    {
        using (var game = new HostRun())
        {
            // One use opens the daily pack, watches its video and takes the gift directly.
            var once = new[] { "tap DailyPack", "tap SpecialPack/btn_open", "wait 1", "tap btn_directGain" };
            // There are three snapshots: 3 before any use, 2 after three uses, and 1 after a
            // fourth tap.
            var commands = new[] { "wait 3", "screen" }.Concat(once).Concat(once).Concat(once).Concat(new[] { "screen", "tap DailyPack", "screen" });
            string output = game.Run(commands.ToArray());
            Assert.Equal("剩余3次", HostRun.Text(HostRun.Screen(output, 3), "Main/DailyPack/tx_desc"));
            Assert.Equal("剩余0次", HostRun.Text(HostRun.Screen(output, 2), "Main/DailyPack/tx_desc"));
            // Splitting on the log text gives one piece more than its occurrences: three videos
            // make four pieces.
            Assert.Equal(3, output.Split("[ad] show reward video").Length - 1);
            string[] spent = HostRun.Screen(output);
            Assert.Equal("今日次数已用完", HostRun.Text(spent, "Tips/message/tx_msg"));
            Assert.Equal(0, Count(spent, "SpecialPack/btn_open"));
            // Three gifts of 59 to 99 beans each give 177 to 297.
            Assert.InRange((int)game.Asset()["goldenBean"], 3 * 59, 3 * 99);
            // The saved count of the day's remaining uses is 0 after three.
            Assert.Equal(0, (int)game.Pref("LIMIT_STATEMainPanel_GainPack"));
        }
    }

    [Fact]
    public void FloatingRedPacketGivesBeansTwiceThenAVideoPack()
    {
        using (var game = new HostRun())
        {
            // Tapped before its first idle move (3 s), which would count as a tap; after the first time tick (1 s), before
            // which the day's counts are not yet dated
            string output = game.Run("wait 1.5", "tap btn_HongBao", "tap btn_directGain", "tap btn_HongBao", "tap btn_directGain", "wait 3", "screen",
                "tap btn_HongBao", "screen", "tap Bean/btn_gain", "wait 1");
            // Each direct gift uses one of the five shakes
            Assert.Equal("剩余3次", HostRun.Text(HostRun.Screen(output, 2), "Main/Shake/tx_desc"));
            string[] third = HostRun.Screen(output);
            Assert.Contains("Canvas/GainPack/Bean/btn_gain [button]", third);
            // The bean amount is read from the text with its unit removed, e.g. "120金币" gives 120.
            int videoPack = int.Parse(HostRun.Text(third, "GainPack/Bean/tx_desc").Replace("金币", ""));
            Assert.InRange(videoPack, 80, 160);
            Assert.Contains("[ad] show reward video", output);
            // Removing the video pack leaves the two direct gifts, together 100 to 120 beans.
            Assert.InRange((int)game.Asset()["goldenBean"] - videoPack, 100, 120);
            // The tap count starts again at 0 once the video pack has been given.
            Assert.Equal(0, (int)game.Pref("ClickFlyButtonTime"));
        }
        // Idle moves count too: two earlier taps and the first idle move (3 s) make the next tap the video pack
        using (var game = new HostRun())
        {
            // A saved count of 2 plus the idle move at 3 s reaches the third, so the tap at 3.5 s
            // opens the video pack.
            game.SetPrefs(("ClickFlyButtonTime", 2));
            string[] screen = HostRun.Screen(game.Run("wait 3.5", "tap btn_HongBao", "screen"));
            Assert.Contains("Canvas/GainPack/Bean/btn_gain [button]", screen);
        }
    }

    // The envelope after the first right answer pays beans for its first ten openings, cash after; the unlock tip pays 150
    [Theory]
    [InlineData(0, "金币红包", "+2500金币", 2650, 1)]
    [InlineData(10, "现金红包", "+1.", 150, 10)]
    public void EnvelopeAndCashRedPacketAndTheUnlockTip(int opened, string title, string added, int beans, int openedAfter)
    {
        using (var game = new HostRun())
        {
            // The folder does not exist before the first run, so it is made before the file is
            // written.
            Directory.CreateDirectory(game.DataDir);
            // The whole PlayerPrefs file holds only the count of envelopes opened: 0 gives the
            // bean envelope, 10 the cash one.
            File.WriteAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"), "{\"ShowGainRedPackRewardTime\":" + opened + "}");
            // There are two snapshots: 2 on the envelope's gain panel, and 1 after the cash is
            // taken and the unlock tip claimed.
            string output = game.Run("tap btn_enterQA", "tap Answer1", "wait 2", "tap btn_openPack", "tap PackPanel/btn_gain", "screen",
                "tap Cash/btn_gain", "tap prevItem", "tap UnlockTip/btn_gain", "wait 1", "screen");
            string[] cash = HostRun.Screen(output, 2);
            Assert.Equal(title, HostRun.Text(cash, "GainPack/Cash/tx_title"));
            Assert.StartsWith(added, HostRun.Text(cash, "GainPack/Cash/tx_add"));
            // In both cases the cash envelope's gold ends between 1 and 2 yuan.
            float golds = (float)JObject.Parse((string)game.Pref("ASSET_INFO"))["golds"];
            Assert.InRange(golds, 1f, 2f);
            if (opened >= 10)
                Assert.Equal("再赚" + (100 - golds).ToString("F2", Inv) + "元即可提现", HostRun.Text(cash, "GainPack/Cash/tx_condition"));
            Assert.Equal(0, Count(HostRun.Screen(output), "UnlockTip/btn_gain"));
            // 2500 from the bean envelope plus 150 from the tip makes 2650; the cash case has only
            // the tip's 150.
            Assert.Equal(beans, (int)game.Asset()["goldenBean"]);
            // The count rises from 0 to 1 but stays at 10.
            Assert.Equal(openedAfter, (int)game.Pref("ShowGainRedPackRewardTime"));
        }
    }

    [Fact]
    public void FreeVideoIsCreditedToThePlayer()
    {
        using (var game = new HostRun())
        {
            string output = game.Run("tap btn_packChat", "tap PackChat/btn_back", "tap btn_watch", "wait 1");
            Assert.Contains("[ad] show reward video YOUR_REWARD_AD_SLOT_ID for user '10001'", output);
            // The free video is counted both on the server (ads2) and in the saved GAIN_MONEY
            // record.
            Assert.Equal(1, (int)game.ServerUser("10001")["ads2"]);
            Assert.Equal(1, (int)JObject.Parse((string)game.Pref("GAIN_MONEY"))["watchVideoAmount"]);
        }
    }

    [Fact]
    public void NewRedPackPanelAndTheWebPage()
    {
        using (var game = new HostRun())
        {
            // There are three snapshots: 3 on the panel after tapping gain, 2 with the web page
            // open, and 1 after it closes.
            string output = game.Run("tap btn_openNewPack", "tap NewRedPack/btn_gain", "screen", "tap NewRedPack/btn_close",
                "tap btn_enterWeb", "screen", "tap btn_closeWebView", "screen");
            string[] panel = HostRun.Screen(output, 3);
            Assert.Equal("0.00元", HostRun.Text(panel, "NewRedPack/tx_curMoney"));
            Assert.Equal("再赚100.00元即可提现", HostRun.Text(panel, "NewRedPack/tx_nedMoney"));
            // With no money the gain tap shows a tip instead of signing in.
            Assert.Equal("未完成可提现条件", HostRun.Text(panel, "Tips/message/tx_msg"));
            string[] web = HostRun.Screen(output, 2);
            Assert.Contains(web, l => l.EndsWith("[web page https://links.example/api/index/sample]"));
            // The asset bar's gain button is hidden while the page shows and is back once it
            // closes.
            Assert.Equal(0, Count(web, "AssetBar/btn_openGain"));
            Assert.Contains("[ad] show express interstitial ad YOUR_INSERT_BANNER_AD_SLOT_ID", output);
            string[] closed = HostRun.Screen(output);
            Assert.DoesNotContain(closed, l => l.Contains("[web page"));
            Assert.Equal(1, Count(closed, "AssetBar/btn_openGain"));

            // With 100 yuan its button signs in and leads to the cash-out panel, and the panel closes
            game.SetPrefs(("ASSET_INFO", HostRun.AssetRecord(golds: 100)));
            string[] gain = HostRun.Screen(game.Run("tap btn_openNewPack", "tap NewRedPack/btn_gain", "wait 1", "screen"));
            Assert.Equal(0, Count(gain, "NewRedPack/btn_gain"));
            Assert.Equal(1, Count(gain, "Gain/btn_back"));
            // Signing in saves the user id as OpenID.
            Assert.Equal("10001", (string)game.Pref("OpenID"));
        }
    }

    [Fact]
    public void WithdrawalCountdownRunsToMidnightThenOffersTheWithdrawal()
    {
        using (var game = new HostRun())
        {
            string[] screen = HostRun.Screen(game.Run("wait 2", "screen"));
            // The seconds left to the runs' local midnight; the remainder by one day turns an
            // exact midnight into 0 instead of 86,400.
            double left = (game.Now.Date.AddDays(1) - game.Now).TotalSeconds % (24 * 3600);
            double shown = TimeSpan.Parse(HostRun.Text(screen, "Main/timeTip/tx_timeRemain"), Inv).TotalSeconds;
            // Ten seconds either way allows for the time between the host's snapshot and this
            // computation.
            Assert.InRange(shown - left, -10, 10);
            Assert.Equal("明日可提现", HostRun.Text(screen, "btn_GetMoneyTip/tx_tip"));

            // A countdown saved a day earlier has already run out on the next start.
            game.Edit("PlayerPrefs.json", o => o["CountDownTime"] = DateTime.Today.AddDays(-1).ToString(Inv));
            screen = HostRun.Screen(game.Run("wait 2", "screen"));
            Assert.Null(HostRun.Text(screen, "Main/timeTip/tx_timeRemain"));
            Assert.Equal("立即提现", HostRun.Text(screen, "btn_GetMoneyTip/tx_tip"));
        }
    }

    static int Count(string[] screen, string pathEnd)
    {
        // A line's path is its text up to the first space; no match gives 0.
        return screen.Count(l => l.Split(' ')[0].EndsWith(pathEnd));
    }
}
