/*
 * QuizTests play the quiz through the host, with progress written before the run by Saved.Write,
 * and check snapshots and the saved asset record. QuizRuleTests derive from InProcessTest and run
 * in the "InProcess" collection, because the game's state is static. They build the panels as
 * GameObjects, call the game's methods directly and advance time with Frames at 1/30 s per frame.
 * Handlers added to the game's static events are removed in finally blocks, so that a later test
 * does not trigger them. Most host tests take several snapshots; Screen(output, n) counts them
 * from the last.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests
{
    [Fact]
    public void WrongAnswerIsDisabledRightOneShowsTheRewardAndAdvancesThePass()
    {
        using (var game = new HostRun())
        {
            // There are three snapshots: 3 after the wrong answer, 2 on the reward, and 1 on the
            // next question.
            string output = game.Run("tap btn_guideQA", "tap Answer2", "screen", "tap Answer1", "wait 0.5", "screen", "tap btn_next", "screen");
            string[] wrong = HostRun.Screen(output, 3), reward = HostRun.Screen(output, 2), next = HostRun.Screen(output);
            Assert.Equal("22 - 11 = ?", HostRun.Text(wrong, "QA/tx_question"));
            Assert.Contains("Canvas/QA/Answer2 [button, not pressable]", wrong);
            Assert.Contains("Canvas/QA/Answer2/img_error [picture]", wrong);
            // Stars go from 10 to 9 after the wrong pick and to 8 after the right one: each answer
            // spends one.
            Assert.Equal("9", HostRun.Text(wrong, "AssetBar/Stars/tx_desc"));

            Assert.Contains("Canvas/QA/Answer1/img_right [picture]", reward);
            Assert.Equal("第1题", HostRun.Text(reward, "Reward/tx_curLv"));
            Assert.Equal("还差1题解锁新建筑", HostRun.Text(reward, "Reward/tx_condition"));
            Assert.Equal("第2题", HostRun.Text(reward, "Reward/prevItem/tx_desc"));
            Assert.Equal("第6题", HostRun.Text(reward, "Reward/secondItem/tx_desc"));
            Assert.Equal("8", HostRun.Text(reward, "AssetBar/Stars/tx_desc"));

            // Line, not Text, is used because an absent button has no line at all.
            Assert.Null(HostRun.Line(next, "Reward/btn_next"));
            Assert.Equal("第2题", HostRun.Text(next, "QA/tx_title"));
            Assert.Null(HostRun.Line(next, "QA/Answer1/img_right"));
            // The pass is advanced and both values are saved together.
            Assert.Equal((1, 8), ((int)game.Asset()["curCustomsPass"], (int)game.Asset()["star"]));
        }
    }

    // Late questions: the one before question 153's building, question 216's (group 6's second building), and the
    // last one the table counts; answer is the right option of the saved pass's question
    [Theory]
    [InlineData(125, 3, "第153题", "Town/Group5/Build5_1")]
    [InlineData(215, 3, "第252题", "Town/Group6/Build6_2")]
    [InlineData(251, 1, "第252题", "Town/Group7/Build7_1")]
    public void LateRightAnswersOpenTheRewardAndAdvanceThePass(int pass, int answer, string nextBuilding, string unlocked)
    {
        using (var game = new HostRun())
        {
            // The saved pass is the number of questions already answered, so the quiz opens on
            // question pass + 1.
            Saved.Write(game, pass, stars: 10);
            string output = game.Run("tap btn_enterQA", "tap Answer" + answer, "wait 0.5", "screen", "tap btn_next", "screen");
            string[] reward = HostRun.Screen(output, 2), next = HostRun.Screen(output);
            // These passes sit near the end of the building table, where an out-of-range lookup
            // would show as a logged exception.
            Assert.DoesNotContain("[Exception]", output);
            // The reward is for question pass + 1 (e.g. 126 for pass 125), and the next question
            // shown is pass + 2.
            Assert.Equal("第" + (pass + 1) + "题", HostRun.Text(reward, "Reward/tx_curLv"));
            Assert.Equal(nextBuilding, HostRun.Text(reward, "Reward/prevItem/tx_desc"));
            Assert.Equal("第" + (pass + 2) + "题", HostRun.Text(next, "QA/tx_title"));
            // The building unlocked by this answer now appears in the town.
            Assert.NotNull(HostRun.Line(next, unlocked));
            Assert.Equal(pass + 1, (int)game.Asset()["curCustomsPass"]);
        }
    }

    [Fact]
    public void HintClearsTheTwoWrongOptionsNotYetShown()
    {
        using (var game = new HostRun())
        {
            // The hint is the video button tapped after one wrong pick.
            string[] screen = HostRun.Screen(game.Run("tap btn_guideQA", "tap Answer2", "tap btn_watchVideo", "screen"));
            // Answer 1 is right; 2 was picked wrong, so 3 and 4 are the ones cleared
            foreach (int wrong in new[] { 3, 4 })
            {
                Assert.Contains("Canvas/QA/Answer" + wrong + " [button, not pressable]", screen);
                Assert.Contains("Canvas/QA/Answer" + wrong + "/img_error [picture]", screen);
            }
            // The right answer stays pressable and unmarked.
            Assert.Contains("Canvas/QA/Answer1 [button]", screen);
            Assert.Null(HostRun.Line(screen, "Answer1/img_error"));
            // Only the wrong pick cost a star
            Assert.Equal("9", HostRun.Text(screen, "AssetBar/Stars/tx_desc"));
        }
    }

    [Fact]
    public void EveryFifthPassOffersThePackOthersTheDouble()
    {
        using (var game = new HostRun())
        {
            Saved.Write(game, pass: 4, stars: 10);
            // There are two snapshots: 2 on entering at pass 4, and 1 after answering question 5
            // and tapping next.
            string output = game.Run("tap btn_enterQA", "screen", "tap Answer4", "wait 0.5", "tap btn_next", "screen");
            string[] plain = HostRun.Screen(output, 2), reward = HostRun.Screen(output);
            Assert.Equal("第5题", HostRun.Text(plain, "QA/tx_title"));
            // Pass 4's question 5 offers the double and shows a preview.
            Assert.Equal("X2", HostRun.Text(plain, "QA/rewardItem/tx_desc"));
            Assert.NotNull(HostRun.Line(plain, "QA/rewardPreview"));
            // Pass 5: the pack, no preview, and the pack's share drawn and saved
            Assert.Equal("第6题", HostRun.Text(reward, "QA/tx_title"));
            Assert.Equal("???", HostRun.Text(reward, "QA/rewardItem/tx_desc"));
            Assert.Null(HostRun.Line(reward, "QA/rewardPreview"));
            float share = (float)game.Asset()["randomPackReward"];
            // The drawn share lies in 0.1 to 0.9.
            Assert.InRange(share, 0.1f, 0.9f);
            // 0.3 is the share HostRun.AssetRecord writes, so an undrawn value would fail here.
            Assert.NotEqual(0.3f, share);
        }
    }

    [Fact]
    public void RewardPreviewNamesTheQuestionOfTheNextReward()
    {
        using (var game = new HostRun())
        {
            Saved.Write(game, pass: 4, stars: 10);
            string[] screen = HostRun.Screen(game.Run("tap btn_enterQA", "screen"));
            // Entering at pass 4 on question 5, the preview names question 6.
            Assert.Equal("第6题", HostRun.Text(screen, "QA/rewardPreview/tx_desc"));
        }
    }

    [Fact]
    public void LastStarIsSpentThenTheStarRefillOffersThree()
    {
        using (var game = new HostRun())
        {
            // One star at pass 3 allows exactly one answer.
            Saved.Write(game, pass: 3, stars: 1);
            // There are three snapshots: 3 after spending the star, 2 after tapping Answer1 with
            // none left, and 1 after the refill video.
            string output = game.Run("tap btn_enterQA", "tap Answer4", "wait 0.5", "screen", "tap btn_next", "tap Answer1", "screen",
                "tap StarFill/panelRoot/btn_watchVideo", "wait 1", "screen");
            string[] spent = HostRun.Screen(output, 3), offer = HostRun.Screen(output, 2), filled = HostRun.Screen(output);
            // The one star answers
            Assert.NotNull(HostRun.Line(spent, "Reward/btn_next"));
            Assert.Equal("0", HostRun.Text(spent, "AssetBar/Stars/tx_desc"));
            // With none the answer shows nothing and the refill is offered
            Assert.NotNull(HostRun.Line(offer, "StarFill/panelRoot/btn_watchVideo"));
            Assert.Contains("Canvas/QA/Answer1 [button]", offer);
            Assert.Null(HostRun.Line(offer, "Answer1/img_right"));
            Assert.Null(HostRun.Line(offer, "Answer1/img_error"));
            // With no star the answer neither marks anything nor advances, so question 5 stays.
            Assert.Equal("第5题", HostRun.Text(offer, "QA/tx_title"));
            // The video gives three (the surprise offer that may follow is QuizRuleTests')
            Assert.Null(HostRun.Line(filled, "StarFill/panelRoot"));
            Assert.Equal("3", HostRun.Text(filled, "AssetBar/Stars/tx_desc"));
            // Pass 4 comes from the one right answer; stars from 0 plus the refill's 3.
            Assert.Equal((4, 3), ((int)game.Asset()["curCustomsPass"], (int)game.Asset()["star"]));
        }
    }

    [Fact]
    public void TipsEffectsAndSoundsShowAndGo()
    {
        using (var game = new HostRun())
        {
            // Offline, the pack channel can't connect, so each btn_packChat tap shows the tip.
            game.Settings["GAME_OFFLINE"] = "1";
            string output = game.Run("tap btn_packChat", "wait 0.6", "tap btn_packChat", "wait 0.6", "screen", "wait 0.6", "screen",
                "tap btn_guideQA", "tap Answer1", "wait 0.5", "tap btn_openPack", "wait 1", "screen", "wait 1.2", "screen");
            string[] tip = HostRun.Screen(output, 4), tipGone = HostRun.Screen(output, 3);
            string[] fx = HostRun.Screen(output, 2), fxGone = HostRun.Screen(output);
            // A second tip restarts the one second it shows
            Assert.Equal("当前网络无法连接红包频道", HostRun.Text(tip, "Tips/message/tx_msg"));
            Assert.Null(HostRun.Line(tipGone, "Tips/message"));
            // The background plays from the start; the reward pop-up's sound, the pack's ribbons for about 2 s
            Assert.Contains("Managers/Audio [sound Ask]", tip);
            Assert.Contains("Managers/Audio/_combatAudio [sound OpenPanel]", fx);
            // The pack shows five ribbons at 1 s and none at 2.2 s.
            Assert.Equal(5, fx.Count(l => l.StartsWith("Canvas/Fx/ribbon")));
            Assert.DoesNotContain(fxGone, l => l.StartsWith("Canvas/Fx/"));
        }
    }

    [Fact]
    public void ClosingThePopUpPlaysItsSound()
    {
        using (var game = new HostRun())
        {
            // Tapping next closes the reward pop-up, and that close plays this sound.
            string[] screen = HostRun.Screen(game.Run("tap btn_guideQA", "tap Answer1", "wait 0.5", "tap btn_next", "screen"));
            Assert.Contains("Managers/Audio/_uiAudio [sound ClosePanel]", screen);
        }
    }
}

/// <summary>
/// The rules under the quiz, on the game's classes: the every-fifth reward and the star refill's surprise.
/// </summary>
[Collection("InProcess")]
public class QuizRuleTests : InProcessTest
{
    [Theory]
    [InlineData(5, true, "Gold 0.42")]
    [InlineData(7, true, "Star 2")]
    [InlineData(10, false, "")]
    public void EveryFifthPassRewardsThePackOthersTwoStars(int pass, bool right, string popUp)
    {
        // The asset record is static game state; InProcessTest's reset and fresh data folder give
        // each test its own start of 10 stars.
        var asset = RegeditDataCenter.Instance.asset;
        asset.curCustomsPass = pass;
        // 0.42 is set so the pack's pop-up amount is known instead of drawn.
        asset.RandomPackReward = 0.42f;
        var go = new GameObject("QA");
        go.SetActive(false);
        var panel = go.AddComponent<UIAskPanel>();
        string shown = "";
        // "0.##" drops trailing zeros: 0.42f prints "0.42" and 2f prints "2".
        Action<PopAssetType, float, Action> onPopUp = (type, amount, close) => shown = type + " " + amount.ToString("0.##", CultureInfo.InvariantCulture);
        EventManager.OpenPopView.AddEventHandler(onPopUp);
        try
        {
            // The right case of pass 5 yields the pack's gold, of pass 7 two stars; a wrong answer
            // at pass 10 yields no pop-up.
            panel.DisposeSelectedResult(right);
            // Every answer costs a star; the pop-up comes 0.2 s later, and the pass waits for it to close
            Assert.Equal(9, asset.star);
            Assert.Equal("", shown);
            // Ten frames of 1/30 s are about 0.33 s, past the 0.2 s delay.
            Frames(10);
            Assert.Equal(popUp, shown);
            // The pop-up's close action is never invoked here, so the pass stays as set.
            Assert.Equal(pass, asset.curCustomsPass);
        }
        finally
        {
            EventManager.OpenPopView.RemoveEventHandler(onPopUp);
        }
    }

    [Fact]
    public void TheNextBuildingsPreviewShowsThatBuildingsPicture()
    {
        // Pass 5: question 6 unlocks group 2's second building; the town's groups as the scene has them
        RegeditDataCenter.Instance.asset.curCustomsPass = 5;
        var go = new GameObject("Town");
        go.SetActive(false);
        var town = go.AddComponent<ConstructionManager>();
        // Each number is a group's count of buildings, and group ids start at 1; every building
        // gets an Image with its own sprite.
        town.constructionMap = new[] { 1, 7, 1, 4, 2, 2, 1 }.Select((size, g) => new ConstructionUnit
        {
            id = g + 1,
            builds = Enumerable.Range(0, size).Select(i =>
            {
                var build = new GameObject("Build").AddComponent<Image>();
                build.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0, 0));
                return build.gameObject;
            }).ToList(),
        }).ToList();
        var next = town.GetNearestBuildInfo(false);
        Assert.Equal((true, 6, "居民楼"), (next.Item1, next.Item2, next.Item3));
        // Assert.Same checks identity, so the preview must carry that very sprite object, not just
        // an equal one.
        Assert.Same(town.constructionMap[1].builds[1].GetComponent<Image>().sprite, next.Item4);
    }

    /// <summary>
    /// Creates a panel of type T and fills each named public field with a new child Button;
    /// GetField finds only public fields, and a missing name returns null, so SetValue throws.
    /// </summary>
    static T Panel<T>(string name, params string[] buttons) where T : Component
    {
        var panel = new GameObject(name).AddComponent<T>();
        foreach (string button in buttons)
            typeof(T).GetField(button).SetValue(panel, Under<Button>(panel.gameObject, button));
        return panel;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StarRefillVideoGivesThreeThenMostlyTheSurprise(bool surprise)
    {
        var asset = RegeditDataCenter.Instance.asset;
        // Starting from 0 makes the refill's effect exactly 3.
        asset.star = 0;
        var fill = Panel<StarFillPanel>("StarFill", "btn_watchVideo", "btn_close");
        var pop = Panel<PopSurprisePanel>("Surprise", "btn_WatchVideo", "btn_close");
        pop.tx_starCount = new GameObject("tx_starCount").AddComponent<Text>();
        pop.tx_starDesc = new GameObject("tx_starDesc").AddComponent<Text>();
        pop.gameObject.SetActive(false);
        try
        {
            Frames(2);
            // The roll after the video (the stand-in draws from System.Random): 1 in 9, a roll of 1, offers no surprise
            UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(s => (new System.Random(s).Next(1, 10) == 1) != surprise));
            fill.btn_watchVideo.onClick.Invoke();
            // Thirty frames are one second of game time, for the video and the panel's reaction.
            Frames(30);
            Assert.Equal(3, asset.star);
            Assert.False(fill.gameObject.activeSelf);
            Assert.Equal(surprise, pop.gameObject.activeSelf);
            if (!surprise)
                return;
            int more = int.Parse(pop.tx_starCount.text);
            // The surprise offers 3 to 8 more stars.
            Assert.InRange(more, 3, 8);
            Assert.Equal("看完视频可再+" + more, pop.tx_starDesc.text);
            Frames(2);
            pop.btn_WatchVideo.onClick.Invoke();
            Frames(30);
            Assert.Equal(3 + more, asset.star);
            // The extra stars are also written to the saved ASSET_INFO record.
            Assert.Equal(3 + more, (int)Newtonsoft.Json.Linq.JObject.Parse(PlayerPrefs.GetString(RegeditString.ASSET_INFO))["star"]);
            Assert.False(pop.gameObject.activeSelf);
        }
        finally
        {
            // The panels' handlers on the game's static events go with them
            EventManager.OnStarFill.RemoveEventHandler((Action)Delegate.CreateDelegate(typeof(Action), fill, "OnFillStartHandler"));
            // Removal takes effect only where the created delegate is equal to the subscribed one,
            // and delegates are equal when they have the same target instance and method.
            EventManager.OnAgainnStarFill.RemoveEventHandler((Action)Delegate.CreateDelegate(typeof(Action), pop, "OpenView"));
        }
    }
}
