/*
 * Plays the slot panel through HostRun and reads the results back from screen dumps, the saved
 * asset record and the prefs. Centres and Reels turn the reel lines of a dump into tiles to
 * compare. FreeEnergy runs one launch at a fixed game-server time and returns the free-energy
 * text, the energy and the saved hour record. SlotRuleTests then calls the game's classes in
 * process: the reward lookup, the double's effect on the panel, the energy cap with its events,
 * and the daily limits under a set standard time. These in-process tests change shared statics,
 * such as EventManager's events and TimerCenter.StandardTime, and put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The slot machine, played through the host.
/// </summary>
public class SlotTests
{
    // The centre tile of each reel: the second from the top (Line.curCenter)
    static string[] Centres(string[] screen)
    {
        // For Line1 to Line3, the text after '[reel ' lists the reel's tiles from the top,
        // separated by spaces; for '[reel Star Energy BigRedPack]', index 1 gives Energy.
        return Enumerable.Range(1, 3).Select(k =>
        {
            string line = screen.First(l => l.StartsWith("Canvas/Slot/SlotMachine/Line" + k + " "));
            return line.Substring(line.IndexOf("[reel ") + 6).TrimEnd(']').Split(' ')[1];
        }).ToArray();
    }

    /// <summary>
    /// All reel lines joined with |, so comparing two dumps compares every tile of every reel at
    /// once.
    /// </summary>
    static string Reels(string[] screen) => string.Join("|", screen.Where(l => l.Contains("[reel ")));

    [Fact]
    public void TheRateCyclesOneToThreeAndASpinAtTwoCostsTwoAndPaysTheTablesRewardForTheCentres()
    {
        using (var game = new HostRun())
        {
            // Four dumps: after one, two and three taps of the rate button, then after a fourth
            // tap, a spin and its 3 s.
            string output = game.Run("tap btn_enterSlot", "tap btn_ratioChange", "screen", "tap btn_ratioChange", "screen",
                "tap btn_ratioChange", "screen", "tap btn_ratioChange", "tap btn_startSlot", "wait 3", "screen", "wait 2.5");
            // Counted from the end, dump 4 is the first; the rate starts at 1, and the taps give
            // 2, 3, 1 and then 2.
            Assert.Equal("倍数x2", HostRun.Text(HostRun.Screen(output, 4), "Slot/tx_selectRate"));
            Assert.Equal("所有奖励x2", HostRun.Text(HostRun.Screen(output, 4), "Slot/cg_tip/tx_tipDesc"));
            Assert.Equal("倍数x3", HostRun.Text(HostRun.Screen(output, 3), "Slot/tx_selectRate"));
            Assert.Equal("倍数x1", HostRun.Text(HostRun.Screen(output, 2), "Slot/tx_selectRate"));
            string[] screen = HostRun.Screen(output);
            Assert.Equal("倍数x2", HostRun.Text(screen, "Slot/tx_selectRate"));
            string[] c = Centres(screen);
            string reward = HostRun.Text(screen, "Slot/tx_rewardDesc");
            bool energyWin = c.All(t => t == "Energy");
            // From the starting 20 energy, the spin at rate 2 costs 2 and leaves 18; three Energy
            // centres pay 4 more, for 22.
            Assert.Equal(energyWin ? "22/50" : "18/50", HostRun.Text(screen, "Slot/tx_enengyProgress"));
            var asset = game.Asset();
            Assert.Equal(energyWin ? 22 : 18, (int)asset["enengy"]);
            // Any red pack among the centres takes this branch, whatever the other tiles are.
            if (c.Any(t => t == "BigRedPack" || t == "SmallReadPack"))
            {
                // Every mix with a red pack is in the table and pays gold beans, times the rate
                Assert.StartsWith("金币+", reward);
                // Substring(3) skips the three-character prefix and leaves the number of beans.
                int beans = int.Parse(reward.Substring(3));
                // The range is inclusive, and the whole payout must equal the saved goldenBean
                // count.
                Assert.InRange(beans, 3, 960);
                Assert.Equal(beans, (int)asset["goldenBean"]);
            }
            else if (c.Distinct().Count() == 1)
            {
                var texts = new Dictionary<string, string> { ["Energy"] = "4颗能量", ["Star"] = "4张答题券", ["RewardDouble"] = "下一奖励基数*2" };
                Assert.Equal(texts[c[0]], reward);
            }
            else
            {
                // Any other mix wins nothing and pays no beans.
                Assert.Equal("未中奖", reward);
                Assert.Equal(0, (int)asset["goldenBean"]);
            }
        }
    }

    [Fact]
    public void HoldingStartSpinsOnUntilTappedAgain()
    {
        using (var game = new HostRun())
        {
            // One spin takes 1.9 to 2.5 s: at 3.3 s the second has started, at 4.9 s at the latest it has ended
            string output = game.Run("tap btn_enterSlot", "hold btn_startSlot 1.5", "wait 1.5", "screen",
                "tap btn_startSlot", "wait 5", "screen", "wait 3", "screen");
            string[] auto = HostRun.Screen(output, 3), stopped = HostRun.Screen(output, 2), later = HostRun.Screen(output);
            Assert.Contains(auto, l => l.EndsWith("btn_startSlot/img_auto [picture]"));
            Assert.DoesNotContain(auto, l => l.Contains("btn_startSlot/img_normal"));
            // Each spin costs 1 and an energy win pays 2, so two spins leave an even count
            Assert.Contains(HostRun.Text(auto, "Slot/tx_enengyProgress"), new[] { "18/50", "20/50" });
            Assert.Contains(stopped, l => l.EndsWith("btn_startSlot/img_normal [picture]"));
            Assert.DoesNotContain(stopped, l => l.Contains("btn_startSlot/img_auto"));
            // Three more seconds change neither the energy nor a tile, so no spin started after
            // the stop.
            Assert.Equal(HostRun.Text(stopped, "Slot/tx_enengyProgress"), HostRun.Text(later, "Slot/tx_enengyProgress"));
            Assert.Equal(Reels(stopped), Reels(later));
        }
    }

    [Fact]
    public void TooLittleEnergyForTheRateDoesNotSpin()
    {
        using (var game = new HostRun())
        {
            // 2 energy against a rate of 3, one short of a spin's cost.
            game.SetPrefs(("ASSET_INFO", HostRun.AssetRecord(energy: 2, rate: 3)));
            string output = game.Run("tap btn_enterSlot", "screen", "tap btn_startSlot", "wait 3", "screen");
            string[] before = HostRun.Screen(output, 2), after = HostRun.Screen(output);
            Assert.Equal("倍数x3", HostRun.Text(after, "Slot/tx_selectRate"));
            Assert.Equal("2/50", HostRun.Text(after, "Slot/tx_enengyProgress"));
            // No reward text and unchanged reels show that the spin never ran, and the energy
            // stays saved at 2.
            Assert.Null(HostRun.Text(after, "Slot/tx_rewardDesc"));
            Assert.Equal(Reels(before), Reels(after));
            Assert.Equal(2, (int)game.Asset()["enengy"]);
        }
    }

    [Fact]
    public void AVideoGivesThreeEnergyUntilTheDaysLastIsUsed()
    {
        using (var game = new HostRun())
        {
            // Entering after 1.5 s, one video adds 3 to the starting 20, and the day's count drops
            // from 10 to 9.
            string[] screen = HostRun.Screen(game.Run("wait 1.5", "tap btn_enterSlot", "tap btn_addSlot", "screen"));
            Assert.Equal("23/50", HostRun.Text(screen, "Slot/tx_enengyProgress"));
            Assert.Contains(screen, l => l.StartsWith("Canvas/Slot/btn_addSlot [button]"));
            Assert.Equal(9, (int)game.Pref("LIMIT_STATESlotPanel_AddEnegy"));

            // The day's last video: the button goes
            game.SetPrefs(("LIMIT_STATESlotPanel_AddEnegy", 1));
            screen = HostRun.Screen(game.Run("wait 1.5", "tap btn_enterSlot", "tap btn_addSlot", "screen"));
            // The energy kept from the first launch, 23, plus 3.
            Assert.Equal("26/50", HostRun.Text(screen, "Slot/tx_enengyProgress"));
            Assert.DoesNotContain(screen, l => l.Contains("btn_addSlot"));
            Assert.Equal(0, (int)game.Pref("LIMIT_STATESlotPanel_AddEnegy"));
        }
    }

    // Free energy at game-server time 10:30 (Beijing), the record at savedHour; the local clock is in the afternoon
    // (its hours give nothing), so only the server's time counts
    static (string text, int energy, int record) FreeEnergy(int savedHour)
    {
        using (var game = new HostRun())
        {
            // 02:30 UTC is 10:30 in Beijing, which is UTC+8.
            game.Afternoon(new DateTimeOffset(2030, 1, 2, 2, 30, 0, TimeSpan.Zero));
            // Only todayHoursRecord varies between callers.
            game.SetPrefs(("LOCAL_TIME", "{\"loginTime\":\"\",\"todayFreeAmount\":-1,\"todayHoursRecord\":" + savedHour + "}"));
            string[] screen = HostRun.Screen(game.Run("tap btn_enterSlot", "wait 1.5", "screen"));
            var time = JObject.Parse((string)game.Pref("LOCAL_TIME"));
            return (HostRun.Text(screen, "Slot/FreeTime"), (int)game.Asset()["enengy"], (int)time["todayHoursRecord"]);
        }
    }

    [Fact]
    public void EachHourUntilNoonGivesFiveEnergy()
    {
        var (text, energy, record) = FreeEnergy(9);
        // Hour 9 is saved and hour 10 is now, so one hour's 5 on top of 20 gives 25 and the record
        // moves to 10; the text reads 30:00, the half hour left until 11:00.
        Assert.Equal("免费次数+5 30:00 ", text);
        Assert.Equal(25, energy);
        Assert.Equal(10, record);
    }

    [Fact]
    public void ANewDaysFirstHoursNeverTakeEnergyAway()
    {
        // A record of 11, ahead of the server's hour 10, is set back to 10 without lowering the
        // starting 20.
        var (_, energy, record) = FreeEnergy(11);
        Assert.True(energy >= 20, "energy " + energy);
        Assert.Equal(10, record);
    }
}

/// <summary>
/// The rules under the slot machine, in process: the reward table, the energy cap, the daily limits.
/// </summary>
[Collection("InProcess")]
public class SlotRuleTests : InProcessTest
{
    [Fact]
    public void EveryOrderOfTheCentresFindsTheEntryOfItsPacks()
    {
        // Entry by (big packs, small packs): any order, other tiles count alike
        var byPacks = new Dictionary<(int, int), int>
        {
            // The ids of the reward entries; for example, one big pack and two small in any order
            // is entry 4.
            [(3, 0)] = 1, [(2, 1)] = 2, [(2, 0)] = 3, [(1, 2)] = 4, [(1, 1)] = 5, [(1, 0)] = 6, [(0, 3)] = 7, [(0, 2)] = 8, [(0, 1)] = 9,
        };
        // Four tile types over three centres, so all 64 orders are tried.
        var types = new[] { TileType.BigRedPack, TileType.SmallReadPack, TileType.Energy, TileType.Star };
        foreach (var a in types)
            foreach (var b in types)
                foreach (var c in types)
                {
                    var drawn = new[] { a, b, c };
                    var tiles = drawn.Select(t =>
                    {
                        var tile = new UnityEngine.GameObject("tile").AddComponent<Tile>();
                        tile.TileType = t;
                        return tile;
                    }).ToList();
                    // If the callback never runs, the failure message says so.
                    object result = "not answered";
                    LuckyDrawCenter.FindMatchRessult(tiles, r => result = r);
                    int big = drawn.Count(t => t == TileType.BigRedPack), small = drawn.Count(t => t == TileType.SmallReadPack);
                    // With no pack entry, three Energy expect 11 and three Star expect 13; any
                    // other mix expects no result, and the null from as then matches the null
                    // expected. For Star, BigRedPack, Energy the counts (1, 0) give entry 6.
                    int? expected = byPacks.TryGetValue((big, small), out int id) ? id
                        : drawn.All(t => t == TileType.Energy) ? 11 : drawn.All(t => t == TileType.Star) ? 13 : (int?)null;
                    Assert.True(expected == (result as Tuple<float, int, string>)?.Item2, string.Join(",", drawn) + " gave " + result);
                }
    }

    [Fact]
    public void ADoubleDoublesTheNextPayoutOnceWhateverTheRate()
    {
        // The shared asset record, set to rate 3 for this test.
        var asset = RegeditDataCenter.Instance.asset;
        asset.SelectRate = 3;
        var go = new UnityEngine.GameObject("Slot");
        // Unity defers the panel's Awake until the object turns on, so the panel sees every field
        // already set.
        go.SetActive(false);
        var panel = go.AddComponent<UISlotPanel>();
        panel.slot = Under<SlotMachine>(go, "SlotMachine");
        panel.btn_startSlot = Under<SuperBtn>(go, "btn_startSlot");
        panel.cg_tip = Under<UnityEngine.CanvasGroup>(go, "cg_tip");
        panel.img_progress = Under<UnityEngine.UI.Image>(go, "img_progress");
        // The text fields are public and named like their child objects, so reflection fills them
        // in one loop.
        foreach (string text in new[] { "tx_rewardDesc", "tx_slotRate", "tx_selectRate", "tx_enengyProgress", "tx_tipDesc" })
            typeof(UISlotPanel).GetField(text).SetValue(panel, Under<UnityEngine.UI.Text>(go, text));
        // The machine stays inactive, and the test raises its resultEvent by hand.
        panel.slot.gameObject.SetActive(false);
        go.SetActive(true);
        try
        {
            // The machine's results: a double, then 2 energy, paid at 2 x the rate 3
            panel.slot.resultEvent(Tuple.Create(AssetType.DoubleBuff, 2f), TileType.RewardDouble);
            Assert.Equal(2, asset.SlotRate);
            panel.slot.resultEvent(Tuple.Create(AssetType.Energy, 2f), TileType.Energy);
            // 2 energy × SlotRate 2 × rate 3 = 12, on top of 20.
            Assert.Equal(20 + 2 * 6, asset.Enengy);
            Assert.Equal("12颗能量", panel.tx_rewardDesc.text);
            // The double is used up after one payout.
            Assert.Equal(1, asset.SlotRate);
        }
        finally
        {
            // The panel's handlers on the game's static events go with it
            foreach (var (handlers, method) in new (object, string)[] { (EventManager.OnEnengyChanged, "OnEnengyChangeHandler"),
                (EventManager.OnSelectRateChange, "OnRateChangeHandler"), (EventManager.OnSlotRateChange, "OnSlotRateChangeHandler"),
                (EventManager.OnSlotForGuide, "OnSlotMachineClick"), (EventManager.OnLimitConditionChange, "OnLimitConditionChangeHandler") })
            {
                // Each event has its own generic type, so RemoveEventHandler is looked up per
                // event, and the delegate is built to its parameter type over the panel's own
                // method.
                var remove = handlers.GetType().GetMethod("RemoveEventHandler");
                remove.Invoke(handlers, new object[] { Delegate.CreateDelegate(remove.GetParameters()[0].ParameterType, panel, method) });
            }
        }
    }

    [Fact]
    public void EnergyStopsAtFiftyAndReachingItRaisesTheFillEvent()
    {
        // A record under its own key, so the shared asset is untouched.
        var asset = new Regedit_Asset("SLOT_TEST_ASSET") { enengy = 20 };
        int fills = 0;
        var changes = new List<int>();
        Action<bool> onFill = full => fills++;
        Action<int> onChange = changes.Add;
        EventManager.OnEnengyFill.AddEventHandler(onFill);
        EventManager.OnEnengyChanged.AddEventHandler(onChange);
        try
        {
            asset.Enengy = 49;
            Assert.Equal(0, fills);
            asset.Enengy = 50;
            Assert.Equal(1, fills);
            asset.Enengy = 56;
            // 56 is held at 50, and the change event still fires with 50, as the list shows.
            Assert.Equal(50, asset.Enengy);
            Assert.Equal(new[] { 49, 50, 50 }, changes);
            // Each set saves the record to PlayerPrefs at once.
            Assert.Contains("\"enengy\":50", UnityEngine.PlayerPrefs.GetString("SLOT_TEST_ASSET"));
        }
        finally
        {
            EventManager.OnEnengyFill.RemoveEventHandler(onFill);
            EventManager.OnEnengyChanged.RemoveEventHandler(onChange);
        }
    }

    [Fact]
    public void DailyAllowancesRefillOnANewDaySingleUseRecordsNever()
    {
        // StandardTime is static, so it is restored for later tests.
        string savedTime = TimerCenter.StandardTime;
        try
        {
            var limits = LimitRecordsCenter.Instance;
            var video = LimitType.SlotPanel_AddEnegy;
            TimerCenter.StandardTime = "01/02/2030 10:00:00";
            // A new day starts with 10 videos.
            Assert.Equal(Tuple.Create(true, 10), limits.GetLimitStateTuple(video));
            limits.SetLimitState(video, 4);
            Assert.True(limits.GetSinglCanUse(LimitType.MainPanel_GainPack));
            limits.SetSinglRecord(LimitType.MainPanel_GainPack);
            TimerCenter.StandardTime = "01/02/2030 23:59:59";
            // Later the same day, the count set to 4 still holds.
            Assert.Equal(Tuple.Create(true, 4), limits.GetLimitStateTuple(video));
            limits.SetLimitState(video, -1);
            // -1 leaves the allowance unusable, with 0 left.
            Assert.Equal(Tuple.Create(false, 0), limits.GetLimitStateTuple(video));
            Assert.False(limits.GetSinglCanUse(LimitType.MainPanel_GainPack));
            // Single-use records are kept per type: using the gain pack leaves the shake pack
            // free.
            Assert.True(limits.GetSinglCanUse(LimitType.MainPanel_ShakePack));

            TimerCenter.StandardTime = "01/03/2030 00:00:01";
            // Two seconds later it is a new day: the video allowance is back at 10 and its date
            // key is rewritten, while the single-use record stays used.
            Assert.Equal(Tuple.Create(true, 10), limits.GetLimitStateTuple(video));
            Assert.Equal("01/03/2030", UnityEngine.PlayerPrefs.GetString("LIMIT_DATESlotPanel_AddEnegy"));
            Assert.False(limits.GetSinglCanUse(LimitType.MainPanel_GainPack));
        }
        finally
        {
            TimerCenter.StandardTime = savedTime;
        }
    }
}
