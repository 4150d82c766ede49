/*
 * Drives the game through a HostRun host for the town screen. Each test seeds saved prefs, then
 * runs a script of waits, taps and "screen" dumps. It checks the dumped UI lines together with the
 * prefs and asset record the run leaves behind. The cases cover coin bubbles and collecting,
 * upgrade points, the play-time reward steps, and the reset on a new day.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The town and its upgrades, played through the host. Pass 2 unlocks building 2 (Build2_1), whose
/// coin bubble is named 2: it fills by 2 a second up to 100, shows from 50, and holds 400 a day.
/// </summary>
public class TownTests
{

    /// <summary>
    /// The space after the path makes a check for Build2_1 match only that node's own line, not
    /// lines of its children such as Build2_1/2.
    /// </summary>
    static bool Shows(string[] screen, string path) => Array.Exists(screen, l => l.StartsWith("Canvas/" + path + " "));

    [Fact]
    public void TheUnlockedBuildingFillsAndATapCollectsItsCoins()
    {
        using (var game = new HostRun())
        {
            game.SetPrefs(("ASSET_INFO", HostRun.AssetRecord(pass: 2)));
            // The script dumps the screen four times. Screen's second argument counts back from
            // the last dump, so 4 is the first dump and the default is the last.
            string output = game.Run("screen", "wait 30", "screen", "tap 2", "screen", "wait 2", "screen");
            string[] start = HostRun.Screen(output, 4), full = HostRun.Screen(output, 3);
            string[] tapped = HostRun.Screen(output, 2), end = HostRun.Screen(output);
            Assert.True(Shows(start, "Town/Group2/Build2_1"));
            Assert.False(Shows(start, "Town/Group2/Build2_2"));
            // With no time passed the bubble is empty, below its 50 threshold, so it is hidden.
            Assert.False(Shows(start, "Town/Group2/Build2_1/2"));
            // After 30 seconds at 2 a second the bubble holds 60, which is over 50 and under the
            // cap of 100.
            Assert.True(Shows(full, "Town/Group2/Build2_1/2"));

            string flutter = HostRun.Text(tapped, "Tips/Flutter(Clone)/tx_flutter");
            Assert.StartsWith("+", flutter);
            int coins = int.Parse(flutter.Substring(1));
            // The range is 50 to 60 rather than exactly 60, which leaves slack for timing in the
            // run.
            Assert.InRange(coins, 50, 60);
            Assert.False(Shows(tapped, "Town/Group2/Build2_1/2"));
            Assert.Equal(coins.ToString(), HostRun.Text(end, "AssetBar/Beans/tx_desc"));
            Assert.Equal(coins, (int)game.Asset()["goldenBean"]);
            // The day's 400 shrinks by what the tap took, e.g. 400 - 60 = 340.
            Assert.Equal(400 - coins, (int)game.Pref("Build_Now_Left_Money2"));
        }
    }

    [Fact]
    public void CollectAllPaysWhatTheBuildingsHeld()
    {
        using (var game = new HostRun())
        {
            game.SetPrefs(("ASSET_INFO", HostRun.AssetRecord(pass: 2)));
            string[] screen = HostRun.Screen(game.Run("wait 30", "tap mBtnLevelUp", "tap btn_GetAllMoney", "wait 2", "screen"));
            // The amount paid is read back from how far the day's 400 fell.
            int collected = 400 - (int)game.Pref("Build_Now_Left_Money2");
            Assert.InRange(collected, 50, 60);
            Assert.Equal(collected, (int)game.Asset()["goldenBean"]);
            Assert.Equal(collected.ToString(), HostRun.Text(screen, "AssetBar/Beans/tx_desc"));
        }
    }

    [Fact]
    public void UpgradesSpendPointsAndAVideoGivesTenMore()
    {
        using (var game = new HostRun())
        {
            game.SetPrefs(("ASSET_INFO", HostRun.AssetRecord(pass: 2)));
            // The player starts with 10 points. The three upgrades cost one each, and the video
            // plus confirm adds 10.
            string output = game.Run("wait 1.5", "tap mBtnLevelUp", "tap btn_UpLevel1", "tap btn_UpLevel2", "tap btn_UpLevel3",
                "screen", "tap btn_SeeVideo", "tap btn_confirm", "screen");
            string[] upgraded = HostRun.Screen(output, 2), video = HostRun.Screen(output);
            // The counter reads 10 - 3 = 7 after the upgrades.
            Assert.Equal("剩余次数7次", HostRun.Text(upgraded, "LevelUp/tx_CanLevelUp"));
            foreach (int i in new[] { 1, 2, 3 })
                Assert.Equal("+10%", HostRun.Text(upgraded, "LevelUp/levelTip" + i + "/tx_Info2"));
            Assert.Equal(1, (int)game.Pref("single_up_Level"));
            Assert.Equal(1, (int)game.Pref("single_up_speed"));
            Assert.Equal(1, (int)game.Pref("single_up_max"));
            // The town-wide upgrade raises the day's cap of each building by 10%
            Assert.Equal(440, (int)game.Pref("Build_Now_Left_Money2"));

            // The counter reads 7 + 10 = 17 after the video.
            Assert.Equal("剩余次数17次", HostRun.Text(video, "LevelUp/tx_CanLevelUp"));
            Assert.False(Shows(video, "LevelUp/SeeVideoTip"));
            Assert.Equal(17, (int)game.Pref("buildLevelUpTimes"));
        }
    }

    [Fact]
    public void PlayTimeGivesPointsStepByStep()
    {
        using (var game = new HostRun())
        {
            // Three seconds left of the first step (1 minute, 1 point); the next is 3 minutes for 2 points
            game.SetPrefs(("LevelUpTimes_RemainTime", 3));
            // The first wait leaves 1 to 2 seconds on the countdown, and the second wait passes
            // its end.
            string output = game.Run("tap mBtnLevelUp", "wait 1", "screen", "wait 3", "screen");
            string[] before = HostRun.Screen(output, 2), after = HostRun.Screen(output);
            Assert.Equal("剩余次数10次", HostRun.Text(before, "LevelUp/tx_CanLevelUp"));
            Assert.Matches(@"^00:0[1-3]后增加1次升级次数$", HostRun.Text(before, "LevelUp/tx_timeRemain"));
            Assert.Equal("剩余次数11次", HostRun.Text(after, "LevelUp/tx_CanLevelUp"));
            // The next step's countdown has just started from 3 minutes, so it reads 02:xx, or
            // 03:00 at first.
            Assert.Matches(@"^0[23]:[0-5]\d后增加2次升级次数$", HostRun.Text(after, "LevelUp/tx_timeRemain"));
            // The step index moves from 0 to 1 once the first step pays.
            Assert.Equal(1, (int)game.Pref("NowRewardIndex"));
        }
    }

    // Yesterday's state: at step 3 of the play-time points (10 minutes, 3 points), building 2 emptied for the day
    static HostRun NextDay()
    {
        var game = new HostRun();
        // A first login dated yesterday, with today's day marker set, makes this start count as a
        // new day.
        game.SetPrefs(("ASSET_INFO", HostRun.AssetRecord(pass: 2)), ("NowRewardIndex", 3),
            ("LevelUpTimes_RemainTime", 100), ("Build_Now_Left_Money2", 0),
            ("IS_SET_FIRST_Day", DateTime.Today.ToString(CultureInfo.InvariantCulture)),
            ("FirstLoginDate", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture)));
        return game;
    }

    [Fact]
    public void ANewDayRestartsThePlayTimeSteps()
    {
        using (var game = NextDay())
        {
            string[] screen = HostRun.Screen(game.Run("wait 1.5", "tap mBtnLevelUp", "screen"));
            // Back at step 0, the countdown is under one minute after the 1.5 second wait.
            Assert.Matches(@"^00:5\d后增加1次升级次数$", HostRun.Text(screen, "LevelUp/tx_timeRemain"));
            Assert.Equal(0, (int)game.Pref("NowRewardIndex"));
        }
    }

    [Fact]
    public void ANewDayRefillsTheBuildings()
    {
        using (var game = NextDay())
        {
            game.Run("wait 1.5");
            // Building 2 goes from the saved 0 back to its full 400 for the day.
            Assert.Equal(400, (int)game.Pref("Build_Now_Left_Money2"));
        }
    }
}
