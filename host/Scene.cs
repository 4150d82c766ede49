// The game's one scene, built in code: the objects, components and inspector values that Unity loads from the scene file.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scene as Unity loads it: every object is made under inactive roots and given the values the inspector
/// held, then the roots wake (Awake, OnEnable). Panels that start hidden are inactive and listed in
/// UIRootController.registerList. Prefabs are templates under the inactive root "Prefabs". Sprites, textures and
/// clips are blank placeholders. Children are named after the fields they fill.
/// </summary>
public static class Scene
{
    /// <summary>
    /// One 4x4 sprite, made anew by each Build and shared by every Img and every sprite field the
    /// scene fills.
    /// </summary>
    static Sprite blank;
    /// <summary>
    /// Parents kept while building: canvas is the Canvas root, main is set by MainPanel, and
    /// prefabs is the inactive template root. LimitPack and AdTest add children to main, so they
    /// must run after MainPanel.
    /// </summary>
    static Transform canvas, main, prefabs;
    /// <summary>
    /// Panels made through Hidden are collected here and handed to UIRootController.registerList at
    /// the end of Build.
    /// </summary>
    static List<GameObject> hidden;
    /// <summary>
    /// Set by Managers and read by AdTest, which hands Example its information text; Managers
    /// therefore runs before AdTest.
    /// </summary>
    static Example example;
    /// <summary>
    /// Set by Managers; LevelUp gives it the same tx_timeRemain text as the level-up panel.
    /// </summary>
    static LevelUpDayTimes dayTimes;

    /// <summary>
    /// Returns the Canvas root. The canvas children are created in call order, and that order is
    /// the hierarchy order Commands.Find walks. Many names repeat (btn_close, btn_gain), so for a
    /// bare name the panel built first wins.
    /// </summary>
    public static GameObject Build()
    {
        // The rect covers the whole 4x4 texture, and the pivot (0, 0) is its bottom-left corner.
        blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0, 0));
        // A new list on each Build, so registerList holds only this build's hidden panels.
        hidden = new List<GameObject>();
        // Root objects are plain GameObjects without a RectTransform and start inactive. Managers
        // and Canvas are activated at the end; Prefabs never is.
        GameObject managers = Root("Managers"), ui = Root("Canvas");
        canvas = ui.transform;
        prefabs = Root("Prefabs").transform;
        // Runs before any panel, because LevelUp and AdTest write into the dayTimes and example
        // components it creates.
        Managers(managers);

        // The root controller sits on the Canvas root itself, next to its own Animator.
        var rootCtrl = ui.AddComponent<UIRootController>();
        rootCtrl.motion = ui.AddComponent<Animator>();
        // Town is the first canvas child, so its objects come before every panel in hierarchy
        // order.
        Town();
        var mainPanel = MainPanel();
        var assets = AssetBar();
        // The argument is evaluated first, so GainDiamond is created, and placed under the canvas,
        // before DiamondVideo, which keeps a reference to it.
        mainPanel.diamondVideoPanel = DiamondVideo(GainDiamond());
        // The diamond counter gets the same DiamondVideoPanel that the main panel holds.
        Diamonds(mainPanel.diamondVideoPanel);
        VideoDiamonds();
        // The main panel gets the GameObjects of these panels, not their components; LevelUp and
        // QA start hidden and registered, while Slot stays active.
        mainPanel.levelUpPanel = LevelUp().gameObject;
        mainPanel.qaPanel = QA().gameObject;
        mainPanel.slotPanel = Slot().gameObject;
        Reward();
        StarFill();
        Surprise();
        // The Animator returned here is the one that GainPanelMotion reads each frame to show or
        // hide the cash-out panel.
        rootCtrl.gainPanelMotion = Gain();
        Dial();
        mainPanel.sevenDayPanel = SevenDay();
        GoldPig();
        Share();
        // PackDetail is created first, as the argument, so PackDetail precedes PackChat among the
        // canvas children.
        mainPanel.packPanel = PackChat(PackDetail()).gameObject;
        PackRecords();
        LimitPack();
        SpecialPack();
        GainPack();
        // The asset bar keeps the new-player red packet panel, which is hidden and registered.
        assets.newRedPackPanel = NewRedPack();
        AdTest();
        Fx();
        Tips();
        Guide();
        // The opening screen is built active, near the end of the canvas list, so it comes after
        // almost every panel in hierarchy order.
        var open = Add<OpenScreenPanel>(canvas, "OpenScreen");
        open.openImg = open.gameObject.AddComponent<RawImage>();
        // With this 4x4 texture, the screen command reports the object as "[picture 4x4]".
        open.openImg.texture = new Texture2D(4, 4);

        // The asset tip image starts inactive; its start and end markers are empty RectTransforms
        // under the canvas.
        rootCtrl.btn_assetTip = Img(canvas, "btn_assetTip", false).transform;
        rootCtrl.assetTipStart = Go("assetTipStart", canvas).transform;
        rootCtrl.assetTipEnd = Go("assetTipEnd", canvas).transform;
        // The same list object that Hidden has filled during this Build.
        rootCtrl.registerList = hidden;

        // Managers wakes before the Canvas, so the services exist when the UI components wake.
        managers.SetActive(true);
        // Activating the root wakes only the active descendants; inactive children such as the
        // hidden panels stay asleep until something activates them.
        ui.SetActive(true);
        return ui;
    }

    // The singletons and services with no UI of their own
    static void Managers(GameObject m)
    {
        // The service components share the one Managers object, so each can be fetched from the
        // others with GetComponent.
        m.AddComponent<RegeditDataCenter>();
        // Loaded from Resources by the name QAJson.
        m.AddComponent<JsonDataCenter>().QAJson = Resources.Load<TextAsset>("QAJson");
        m.AddComponent<TimerCenter>();
        m.AddComponent<Network>().weChat = blank;
        m.AddComponent<LimitRecordsCenter>();
        // One blank sprite per entry of PlayerInfoCenter.namePool, so both lists have the same
        // length.
        m.AddComponent<PlayerInfoCenter>().sprites = Enumerable.Repeat(blank, PlayerInfoCenter.namePool.Count).ToList();
        m.AddComponent<SDKLogManager>();
        // Kept for AdTest, which sets example.information.
        example = m.AddComponent<Example>();
        m.AddComponent<WeChatComponent>();
        m.AddComponent<RecordTimeManager>();
        m.AddComponent<LongTimeNoOperation>();
        m.AddComponent<ExampleTest>();
        // Kept for LevelUp, which shares its tx_timeRemain text with it.
        dayTimes = m.AddComponent<LevelUpDayTimes>();
        // One clip for each AudioPlayType, in its order
        Add<AudioPlayManager>(m.transform, "Audio").audios = Enum.GetNames(typeof(AudioPlayType))
            .Select(n => AudioClip.Create(n, 1, 1, 44100, false)).ToList();
    }

    // The buildings of the town: the groups and places of ConstructionManager.unlockCondition; each building's coin
    // bubble (BuildItem) is named by its id, 1 to 18
    static void Town()
    {
        // Only one icon, the blank sprite.
        var town = Add<ConstructionManager>(canvas, "Town");
        town.icons = new List<Sprite> { blank };
        town.constructionMap = new List<ConstructionUnit>();
        var items = new List<BuildItem>();
        // Building counts per group; they sum to 18, which gives the ids 1 to 18. For example,
        // group 2's first building Build2_1 gets id 2, its last Build2_7 gets id 8, and group 7's
        // only building gets id 18.
        int[] groupSizes = { 1, 7, 1, 4, 2, 2, 1 };
        for (int g = 1; g <= groupSizes.Length; g++)
        {
            // The unit's id is the group number, 1 to 7.
            var unit = new ConstructionUnit { id = g, builds = new List<GameObject>() };
            var group = Go("Group" + g, town.transform).transform;
            for (int i = 1; i <= groupSizes[g - 1]; i++)
            {
                // Each building image starts inactive, so its coin bubble is not visible, and so
                // not found by Commands.Find, until the building is activated.
                var build = Img(group, "Build" + g + "_" + i, false);
                unit.builds.Add(build.gameObject);
                // Named by the id about to be assigned: items.Count + 1 before the item is added.
                // The first building's bubble is named "1".
                var coins = Btn(build.transform, (items.Count + 1).ToString());
                var item = coins.gameObject.AddComponent<BuildItem>();
                // The id is an inspector value too: a locked building, not yet awake, is reset by it
                item._buildId = items.Count + 1;
                item.btn_click = coins;
                item.img_icon = coins.GetComponent<Image>();
                item.picture = blank;
                // Empty begin and end markers and a pop image, all inside the coin button.
                item.begin = Go("begin", coins.transform).transform;
                item.end = Go("end", coins.transform).transform;
                item.pop = Img(coins.transform, "pop").transform;
                items.Add(item);
            }
            town.constructionMap.Add(unit);
        }
        // In id order, so building id n sits at index n - 1.
        town.buildings = items.ToArray();
    }

    // The main screen; the panels it opens are set by Build
    static UIMainPanel MainPanel()
    {
        // Sets the static main, which LimitPack and AdTest later use as a parent.
        var p = Add<UIMainPanel>(canvas, "Main");
        main = p.transform;
        // The sprite for after the change is the blank placeholder.
        p.changeAffter_img = blank;
        p.btns_clickWeb = new List<Button>();
        p.tx_wait = Txt(main, "tx_wait");
        p.btn_enterQA = Btn(main, "btn_enterQA");
        p.btn_enterSlot = Btn(main, "btn_enterSlot");
        // The energy point is an image inside the slot button.
        p.energy_point = Img(p.btn_enterSlot.transform, "energy_point").gameObject;
        p.btn_packChat = Btn(main, "btn_packChat");
        p.tophand_Obj = Img(p.btn_packChat.transform, "tophand").gameObject;
        // The second pack-chat button starts inactive.
        p.btn_packChat_1 = Btn(main, "btn_packChat_1", null, false);
        p.btn_enterWeb = Btn(main, "btn_enterWeb");
        // The web view toolbar starts inactive, with its close button inside it.
        p.webViewToolBar = Go("webViewToolBar", main, false);
        p.btn_closeWebView = Btn(p.webViewToolBar.transform, "btn_closeWebView");
        p.timeTip = Go("timeTip", main);
        p.tx_timeRemain = Txt(p.timeTip.transform, "tx_timeRemain");
        p.btn_GetMoneyTip = Btn(main, "btn_GetMoneyTip");
        // The tip's fixed text is the inspector value.
        Txt(p.btn_GetMoneyTip.transform, "tx_tip", "明日可提现");
        Img(p.btn_GetMoneyTip.transform, "img_icon");
        // A debug button, hidden
        p.giveMoney = Btn(main, "btn_giveMoney", null, false);
        // The panel's own handlers, bound by name (UIBase)
        foreach (string name in new[] { "mBtnSevenDay:OnClickShowSevenDay", "mBtnGoldPig:OnClickOpenFadePig",
            "mBtnInvite:OnClickOpenShare", "mBtnGetMoney:OnClickGetMoneyTip", "mBtnLevelUp:OnClick_levelUpButton" })
            Btn(main, name);

        // Item with an empty description and a Button on its own image; UIMain_Pack is pointed at
        // that same item.
        var daily = Item(main, "DailyPack", "", true);
        daily.gameObject.AddComponent<UIMain_Pack>().item = daily;
        var shake = Item(main, "Shake", "", true);
        shake.gameObject.AddComponent<UIMain_Shake>().item = shake;
        // The fly button has an Animation, and both of its reward sprites are the blank
        // placeholder.
        var fly = Add<FlyButtonController>(main, "FlyButton");
        fly.gameObject.AddComponent<Animation>();
        fly.sp_normalReward = fly.sp_twoReward = blank;
        Btn(fly.transform, "btn_HongBao");
        var free = Add<FlotVideo>(main, "FreeVideo");
        // The free video's watch button is its only child.
        free.btn_watch = Btn(free.transform, "btn_watch");
        return p;
    }

    // The asset bar: gold, stars, energy, gold beans and their money
    static UIAssetPanel AssetBar()
    {
        // The asset bar is an active canvas child built right after Main.
        var bar = Add<UIAssetPanel>(canvas, "AssetBar");
        var t = bar.transform;
        // Each asset is an Item: an image with ItemInfo and a tx_desc child, without a button.
        bar.gold = Item(t, "Golds");
        bar.star = Item(t, "Stars");
        bar.enengy = Item(t, "Energy");
        bar.goldenBean = Item(t, "Beans");
        bar.tx_TrueMoney = Txt(t, "tx_TrueMoney");
        bar.btn_openGain = Btn(t, "btn_openGain");
        bar.btn_openNewPack = Btn(t, "btn_openNewPack");
        bar.btn_setting = Btn(t, "btn_setting");
        // Both fields share one 4x4 texture.
        bar.tx1 = bar.tx2 = new Texture2D(4, 4);
        return bar;
    }

    static void Diamonds(DiamondVideoPanel diamondVideo)
    {
        // The diamond counter is active and points at the same video panel as the main panel.
        var mag = Add<DiamondCountMag>(canvas, "Diamonds");
        mag.diamondVideoPanel = diamondVideo;
        // Three buttons named mBtnDiamond1 to mBtnDiamond3, all bound by name to OnClickDiamond.
        // "tap mBtnDiamond2" matches the part before ':'.
        mag.diamondBtns = Enumerable.Range(1, 3).Select(i => Btn(mag.transform, "mBtnDiamond" + i + ":OnClickDiamond").gameObject).ToArray();
    }

    static void VideoDiamonds()
    {
        // Two buttons, mBtnVideo1 and mBtnVideo2, bound to OnClickDiamond1 and OnClickDiamond2,
        // each with its own count text.
        var t = Add<VideoDiamondCountController>(canvas, "VideoDiamonds").transform;
        for (int i = 1; i <= 2; i++)
            Txt(Btn(t, "mBtnVideo" + i + ":OnClickDiamond" + i).transform, "mTextCount" + i);
    }

    static DiamondVideoPanel DiamondVideo(GainDiamondPanel gainDiamond)
    {
        // Active panel whose mask and content start hidden; it keeps the GainDiamond panel it is
        // given.
        var panel = Add<DiamondVideoPanel>(canvas, "DiamondVideo");
        panel.gainDiamondPanel = gainDiamond;
        var content = Content(panel.transform, true);
        Txt(content, "mTextNextDiamond");
        Btn(content, "mBtnSeeVideo:OnClickSeeVideo");
        Btn(content, "mBtnClose:Close");
        return panel;
    }

    static GainDiamondPanel GainDiamond()
    {
        var panel = Add<GainDiamondPanel>(canvas, "GainDiamond");
        // No mask here, only the inactive content.
        var content = Content(panel.transform, false);
        Txt(content, "mTextDiamondGet");
        Txt(content, "mTextNextDiamond");
        Btn(content, "mBtnClose:Close");
        return panel;
    }

    // The town's coin total and the three building upgrades
    static LevelUpPanel LevelUp()
    {
        // Hidden and registered, so it stays asleep until activated.
        var p = Hidden<LevelUpPanel>("LevelUp");
        var t = p.transform;
        // The coin total starts as "0"; the other texts start empty.
        p.tx_totalCount = Txt(t, "tx_totalCount", "0");
        p.tx_trueCount = Txt(t, "tx_trueCount");
        p.full_gameObject = Img(t, "full").gameObject;
        p.btn_GetAllMoney = Btn(t, "btn_GetAllMoney");
        p.tx_GetAllMoneyTip = Txt(t, "tx_GetAllMoneyTip");
        p.tx_CanLevelUp = Txt(t, "tx_CanLevelUp");
        p.btn_UpLevel1 = Btn(t, "btn_UpLevel1");
        p.btn_UpLevel2 = Btn(t, "btn_UpLevel2");
        p.btn_UpLevel3 = Btn(t, "btn_UpLevel3");
        // Three tips, levelTip1 to levelTip3, each an image with two info texts and a
        // BuildLevelUpItem.
        p.levelTips = Enumerable.Range(1, 3).Select(i =>
        {
            var tip = Img(t, "levelTip" + i);
            Txt(tip.transform, "tx_Info1");
            Txt(tip.transform, "tx_Info2");
            return tip.gameObject.AddComponent<BuildLevelUpItem>();
        }).ToArray();
        // A new Material with no shader argument.
        p.lightMat = new Material();
        p.btn_SeeVideo = Btn(t, "btn_SeeVideo");
        // One Text object shared by the panel and LevelUpDayTimes, so both write the same label.
        p.tx_timeRemain = dayTimes.tx_timeRemain = Txt(t, "tx_timeRemain");
        // The video confirmation tip starts inactive and becomes the panel's video_Panel.
        var tip10 = Add<SeeVideoTip>(t, "SeeVideoTip", false);
        tip10.btn_confirm = Btn(tip10.transform, "btn_confirm");
        tip10.btn_cancel = Btn(tip10.transform, "btn_cancel");
        tip10.btn_close = Btn(tip10.transform, "btn_close");
        p.video_Panel = tip10.gameObject;
        p.btn_GoToMakeMoney = Btn(t, "btn_GoToMakeMoney");
        p.btn_GoToTownMakeMoney = Btn(t, "btn_GoToTownMakeMoney");
        // Two inactive MakeMoney panels, each with its own close button.
        p.makeMoney_Panel = MakeMoney(t, "MakeMoney");
        p.townMakeMoney_Panel = MakeMoney(t, "TownMakeMoney");
        // The inspector handler only deactivates the panel.
        Btn(t, "btn_close", () => p.gameObject.SetActive(false));
        return p;
    }

    static GameObject MakeMoney(Transform parent, string name)
    {
        // Starts inactive inside its parent panel.
        var p = Add<MakeMoney_Panel>(parent, name, false);
        p.onClick_Close = Btn(p.transform, "onClick_Close");
        return p.gameObject;
    }

    static UIAskPanel QA()
    {
        // Hidden and registered.
        var p = Hidden<UIAskPanel>("QA");
        var t = p.transform;
        p.tx_title = Txt(t, "tx_title");
        p.tx_question = Txt(t, "tx_question");
        p.rewardItem = Item(t, "rewardItem");
        p.rewardPreview = Item(t, "rewardPreview");
        // Four answer buttons, Answer1 to Answer4. Each object carries both the Button and the
        // AskItem, and its right and error marks start inactive.
        p.askList = Enumerable.Range(1, 4).Select(i =>
        {
            var b = Btn(t, "Answer" + i);
            var ask = b.gameObject.AddComponent<AskItem>();
            ask.btn_confirm = b;
            ask.tx_ask = Txt(b.transform, "tx_ask");
            ask.img_right = Img(b.transform, "img_right", false);
            ask.img_error = Img(b.transform, "img_error", false);
            return ask;
        }).ToList();
        p.btn_watchVideo = Btn(t, "btn_watchVideo");
        p.btn_close = Btn(t, "btn_close");
        return p;
    }

    // The slot machine page: shown by scale (UIMainPanel), so it stays active
    static UISlotPanel Slot()
    {
        // Made first, so that its Start adds the start button's press listener before UISlotPanel's spin
        var motion = Add<SuperButtonMotion>(null, "btnController");
        // Active, unlike most panels; Build stores its GameObject in mainPanel.slotPanel.
        var p = Add<UISlotPanel>(canvas, "Slot");
        var t = p.transform;
        p.tx_enengyProgress = Txt(t, "tx_enengyProgress");
        p.img_progress = Img(t, "img_progress");
        p.tx_selectRate = Txt(t, "tx_selectRate");
        p.tx_slotRate = Txt(t, "tx_slotRate");
        p.tx_rewardDesc = Txt(t, "tx_rewardDesc");
        // A CanvasGroup with alpha 0: Commands.Visible stops at such an object, so the tip and its
        // text are not shown until the alpha rises.
        p.cg_tip = Add<CanvasGroup>(t, "cg_tip");
        p.cg_tip.alpha = 0;
        p.tx_tipDesc = Txt(p.cg_tip.transform, "tx_tipDesc");
        // The reel machine holds three lines, Line1 to Line3, with idx 0 to 2.
        p.slot = Add<SlotMachine>(t, "SlotMachine");
        p.slot.lines = Enumerable.Range(1, 3).Select(k =>
        {
            var line = Add<Line>(p.slot.transform, "Line" + k);
            line.idx = k - 1;
            // Seven tiles per reel, Tile0 to Tile6. The screen command skips their images and
            // lists their TileType from top to bottom.
            line.items = Enumerable.Range(0, 7).Select(i => Img(line.transform, "Tile" + i).gameObject.AddComponent<Tile>()).ToArray();
            return line;
        }).ToArray();
        // The controller was made as a root; here it moves under the Slot panel, and false keeps
        // its local position, rotation and scale.
        motion.transform.SetParent(t, false);
        p.btnController = motion;
        // The start button is an image with SuperBtn, not a Button, so its press comes from
        // SuperBtn rather than onClick.
        p.btn_startSlot = Img(p.btnController.transform, "btn_startSlot").gameObject.AddComponent<SuperBtn>();
        // Two state images, normal and auto, in that order.
        p.btn_startSlot.imgs = new[] { Img(p.btn_startSlot.transform, "img_normal"), Img(p.btn_startSlot.transform, "img_auto") };
        p.btn_ratioChange = Btn(t, "btn_ratioChange");
        p.btn_addSlot = Btn(t, "btn_addSlot");
        p.btn_close = Btn(t, "btn_close");
        // The FreeTime text is also the tx_desc of its own FreeTimeSlot.
        var free = Txt(t, "FreeTime");
        free.gameObject.AddComponent<FreeTimeSlot>().tx_desc = free;
        // Display of another player: head, name, money and ratio.
        var other = Add<OtherPlayerDisplay>(t, "OtherPlayer");
        other.img_head = Img(other.transform, "img_head");
        other.tx_name = Txt(other.transform, "tx_name");
        other.tx_money = Txt(other.transform, "tx_money");
        other.tx_ratio = Txt(other.transform, "tx_ratio");
        return p;
    }

    // The reward pop-up after a right answer (it hides itself in Awake); its envelope and unlock tip open from it
    static void Reward()
    {
        // Built active among the canvas children, unlike the registered panels.
        var p = Add<UISubPanel>(canvas, "Reward");
        var t = p.transform;
        p.mask = Img(t, "mask").gameObject;
        p.tx_curLv = Txt(t, "tx_curLv");
        p.tx_condition = Txt(t, "tx_condition");
        p.tx_conditionDesc = Txt(t, "tx_conditionDesc");
        p.img_bar = Img(t, "img_bar");
        // Built with a button, so prevItem.btn_click exists for the listener added at the end.
        p.prevItem = Item(t, "prevItem", "", true);
        p.secondItem = Item(t, "secondItem");
        p.btn_next = Btn(t, "btn_next");
        p.btn_back = Btn(t, "btn_back");
        // The close-view button starts inactive.
        p.btn_closeView = Btn(t, "btn_closeView", null, false);

        // Sub-panel inside Reward, inactive until opened.
        var pack = Add<PackPanel>(t, "PackPanel", false);
        pack.tx_money = Txt(pack.transform, "tx_money");
        pack.btn_gain = Btn(pack.transform, "btn_gain");
        pack.btn_close = Btn(pack.transform, "btn_close");
        p.packSubPanel = pack;
        // The listener calls pack.Open directly, so the pack panel must exist before this button
        // is made.
        Btn(t, "btn_openPack", pack.Open);

        // The unlock tip is a second inactive sub-panel.
        var tip = Add<UnlockTipSubPanel>(t, "UnlockTip", false);
        tip.tx_name = Txt(tip.transform, "tx_name");
        tip.img_build = Img(tip.transform, "img_build");
        tip.btn_gain = Btn(tip.transform, "btn_gain");
        tip.btn_close = Btn(tip.transform, "btn_close");
        p.tipBuildPanel = tip;
        // Would fail if prevItem were built without a button, because btn_click would then be
        // null.
        p.prevItem.btn_click.onClick.AddListener(tip.Open);
    }

    static void StarFill()
    {
        // The buttons live under panelRoot rather than directly under the panel.
        var p = Hidden<StarFillPanel>("StarFill");
        p.panelRoot = Go("panelRoot", p.transform).transform;
        p.btn_watchVideo = Btn(p.panelRoot, "btn_watchVideo");
        p.btn_close = Btn(p.panelRoot, "btn_close");
    }

    static void Surprise()
    {
        // Hidden and registered; the clone template, star parent and target position are empty
        // markers.
        var p = Hidden<PopSurprisePanel>("Surprise");
        var t = p.transform;
        p.tx_starCount = Txt(t, "tx_starCount");
        p.tx_starDesc = Txt(t, "tx_starDesc");
        p.go_clone = Go("go_clone", t).transform;
        p.starParent = Go("starParent", t).transform;
        p.targetPos = Go("targetPos", t).transform;
        p.btn_WatchVideo = Btn(t, "btn_WatchVideo");
        p.btn_close = Btn(t, "btn_close");
    }

    // The cash-out panel: its animator shows it, so it stays active
    static Animator Gain()
    {
        // Active but scaled to zero. Visible skips it and all its children until GainPanelMotion
        // sets its scale to one.
        var p = Add<UIGainPanel>(canvas, "Gain");
        var t = p.transform;
        t.localScale = Vector3.zero;
        // The motion and its Animator share the panel's object, and Build hands that Animator to
        // the root controller.
        var motion = p.gameObject.AddComponent<GainPanelMotion>();
        motion.animator = p.gameObject.AddComponent<Animator>();
        p.tx_curMoney = Txt(t, "tx_curMoney");
        p.tx_tip = Txt(t, "tx_tip");
        p.btn_back = Btn(t, "btn_back");
        p.btn_back2 = Btn(t, "btn_back2");
        p.btn_wechatTip = Btn(t, "btn_wechatTip");
        var newTab = Btn(t, "mBtnNewPlayer:OnClickNewPlayer").transform;
        // The new-player tab's selection mark starts active and the normal tab's starts inactive,
        // so the new-player tab starts selected.
        Img(newTab, "mGONowSelect");
        Txt(newTab, "tx_desc", "新人专享");
        var normalTab = Btn(t, "mBtnNormal:OnClickNormal").transform;
        Img(normalTab, "mGONormalSelect", false);
        Txt(normalTab, "mTextNormalDes");

        var fresh = Go("mGONewPlayer", t).transform;
        // Six tiers, Tier0 to Tier5, each with a fixed amount text and an inactive selected mark.
        // They come before the diamond tiers (also Tier0 to Tier3) in hierarchy order, so "tap
        // Tier0" takes this one and "tap DiamondTiers/Tier0" takes the other.
        string[] amounts = { "0.3元", "20元", "100元", "200元", "300元", "500元" };
        p.toggles = Enumerable.Range(0, amounts.Length).Select(i =>
        {
            var b = Btn(fresh, "Tier" + i);
            Img(b.transform, "selected", false);
            Txt(b.transform, "tx_amount", amounts[i]);
            return b;
        }).ToList();
        var cond = Add<GainMoney_UnLockCondition>(fresh, "unLockCondition");
        // Three empty position markers, pos0 to pos2.
        cond.posList = Enumerable.Range(0, 3).Select(i => Go("pos" + i, cond.transform).transform).ToList();
        cond.point = Img(cond.transform, "point").transform;
        cond.tx_desc = Txt(cond.transform, "tx_desc");
        // The object is named btn_signIn, but it fills the btn_click field.
        cond.btn_click = Btn(cond.transform, "btn_signIn");
        cond.tx_btn_desc = Txt(cond.btn_click.transform, "tx_btn_desc");
        p.unLockCondition = cond;
        p.btn_gain = Btn(fresh, "btn_gain");

        var normal = Go("mGONormal", t).transform;
        Txt(normal, "mTextNowDiamond");
        Txt(normal, "mTextNeedCount");
        Btn(normal, "mBtnClickGetMoney:OnClickDiamondSwitch");
        // The diamond toggles call the panel's handler with the toggle's object when they turn on.
        p.diamondToggles = Tiers<DiamondToggleItem>(normal, p.OnToggleSwitchChangeNeedCountText);
        return motion.animator;
    }

    static void Dial()
    {
        // Hidden and registered; the dial is an image transform.
        var p = Hidden<DialPanel>("Dial");
        p.dial = Img(p.transform, "dial").transform;
        p.btn_click = Btn(p.transform, "btn_click");
        p.btn_close = Btn(p.transform, "btn_close");
    }

    static SevenDayPanel SevenDay()
    {
        var p = Hidden<SevenDayPanel>("SevenDay");
        var t = p.transform;
        // All seven day toggles share this group, so turning one on turns the others off.
        var days = Add<ToggleGroup>(t, "Days");
        p.dayToggles = Enumerable.Range(1, 7).Select(d =>
        {
            var day = Tgl(days, "Day" + d, p.OnToggleDayValueChange);
            // The day number is put into the text, so each toggle shows its own day.
            Txt(day.transform, "tx_day", "第" + d + "天");
            return day;
        }).ToArray();
        Txt(t, "mTextNowDiamond");
        Txt(t, "mTextNeedCount");
        // The four diamond tiers go in a second group, separate from the days.
        p.diamondToggles = Tiers<SevenDayToggleItem>(t, p.OnToggleSwitchChangeNeedCountText);
        Btn(t, "mBtnClickGetMoney:OnClickDiamondSwitch");
        Btn(t, "mBtnClose:Close");
        return p;
    }

    static void GoldPig()
    {
        // Active, but its mask and content start hidden.
        var p = Add<GlodPigPanel>(canvas, "GoldPig");
        var content = Content(p.transform, true);
        Txt(content, "mTextNowLevel");
        // A bare Slider; the screen command shows its value with at most two decimals.
        p.slider_Process = Add<Slider>(content, "slider_Process");
        Txt(content, "mTextLeftDiamond");
        Txt(content, "mTextNeedDiamond");
        Txt(content, "mTextPossiable");
        Btn(content, "mBtnFadePig:OnClickFadePig");
        Btn(content, "mBtnInfo:OnClickShowInfo");
        Btn(content, "mBtnClose:HideUI");
        // The info box starts inactive, with its own close button inside.
        Btn(Go("mGOInfo", content, false).transform, "mBtnCloseInfo:CloseInfo");
    }

    // The invite share; CodeInfo makes its picture
    static void Share()
    {
        var p = Add<SharePanel>(canvas, "Share");
        var content = Content(p.transform, true);
        // The CodeInfo sits on the panel and draws into the RawImage inside the content.
        p.gameObject.AddComponent<CodeInfo>().finalImage = Add<RawImage>(content, "finalImage");
        Btn(content, "mBtnShare:OnClickShare");
        Btn(content, "mBtnInstallID:OnClickGetInstallID");
        Btn(content, "mBtnClose:HideUI");
    }

    // The red-packet channel; the packs (PackGroup) and chat lines (LogItem) are prefabs
    static SendPackPanel PackChat(PackDetailPanel detail)
    {
        // Hidden and registered.
        var p = Hidden<SendPackPanel>("PackChat");
        var t = p.transform;
        p.tx_run = Txt(t, "tx_run");
        p.tx_moneyState = Txt(t, "tx_moneyState");
        p.itemRoot = Go("itemRoot", t).transform;
        // The chat's items are laid out by this VerticalLayoutGroup.
        p.layoutCmp = p.itemRoot.gameObject.AddComponent<VerticalLayoutGroup>();
        // The only InputField in the scene, so "type inputField TEXT" reaches it once the panel is
        // visible.
        p.inputField = Add<InputField>(t, "inputField");
        p.btn_sendLog = Btn(t, "btn_sendLog");
        p.btn_extract = Btn(t, "btn_extract");
        p.btn_back = Btn(t, "btn_back");
        // Broadcasts OnOpenDetail with no pack and the Send state.
        Btn(t, "btn_sendPack", () => EventManager.OnOpenDetail.BroadCastEvent(null, PackDetailPanel.PackDetailState.Send));

        // Made under the inactive Prefabs root, so the template never wakes or shows.
        var log = Add<LogItem>(prefabs, "LogItem");
        log.img_head = Img(log.transform, "img_head");
        log.tx_name = Txt(log.transform, "tx_name");
        log.tx_log = Txt(log.transform, "tx_log");
        p.item_log = log;

        var group = Add<PackItemGroup>(prefabs, "PackGroup");
        group.layoutCmp = group.gameObject.AddComponent<VerticalLayoutGroup>();
        // The record template is active, but its parent Prefabs root is not.
        group.item_records = Record(prefabs, "PackRecord", true);
        group.sp_gainBg = group.sp_gainPack = group.sp_unGainBg = group.sp_unGainPack = blank;
        // One child, the card: the records are added after it
        var card = Go("card", group.transform).transform;
        group.tx_packTitle = Txt(card, "tx_packTitle");
        group.tx_packName = Txt(card, "tx_packName");
        // The state text starts with a fixed value.
        group.tx_packState = Txt(card, "tx_packState", "已领取");
        group.img_red = Img(card, "img_red");
        group.img_myBg = Img(card, "img_myBg");
        group.img_myHead = Img(group.img_myBg.transform, "img_myHead");
        group.tx_myName = Txt(group.img_myBg.transform, "tx_myName");
        group.img_otherBg = Img(card, "img_otherBg");
        group.img_otherHead = Img(group.img_otherBg.transform, "img_otherHead");
        group.tx_otherName = Txt(group.img_otherBg.transform, "tx_otherName");
        group.btn_open = Btn(card, "btn_open");
        p.item_group = group.gameObject;
        return p;
    }

    // A pack's detail; its operator button, in a container of its own, opens or sends a pack and hides that container
    static PackDetailPanel PackDetail()
    {
        // Hidden and registered; detailState holds the money text and the detail button.
        var p = Hidden<PackDetailPanel>("PackDetail");
        var t = p.transform;
        p.img_head = Img(t, "img_head");
        p.tx_name = Txt(t, "tx_name");
        p.detailState = Go("detailState", t);
        p.tx_money = Txt(p.detailState.transform, "tx_money");
        p.btn_detail = Btn(p.detailState.transform, "btn_detail");
        // The Operator container is active, and the PackOperator button inside it starts inactive.
        var op = Btn(Go("Operator", t).transform, "PackOperator", null, false);
        p.pack = op.gameObject.AddComponent<PackOperator>();
        p.pack.btn_click = op;
        p.pack.tx_operatorDesc = Txt(op.transform, "tx_operatorDesc");
        p.pack.tx_all = Txt(op.transform, "tx_all");
        p.pack.tx_amount = Txt(op.transform, "tx_amount");
        Btn(t, "mBtnClose:OnClickCloseView");
        return p;
    }

    static void PackRecords()
    {
        // Hidden and registered.
        var p = Hidden<PackRecordsPanel>("PackRecords");
        var t = p.transform;
        p.img_selfHead = Img(t, "img_selfHead");
        p.tx_selfName = Txt(t, "tx_selfName");
        p.tx_money = Txt(t, "tx_money");
        p.selfRecord = Record(t, "selfRecord", false);
        // Twelve rows, record1 to record12, all inactive like selfRecord.
        p.records = Enumerable.Range(1, 12).Select(i => Record(t, "record" + i, false)).ToList();
        p.btn_close = Btn(t, "btn_close");
    }

    static PackGainRecordItem Record(Transform parent, string name, bool active)
    {
        // The record component sits on the named object, with its head, name, description and
        // money as children.
        var r = Add<PackGainRecordItem>(parent, name, active);
        r.img_head = Img(r.transform, "img_head");
        r.tx_name = Txt(r.transform, "tx_name");
        r.tx_desc = Txt(r.transform, "tx_desc");
        r.tx_money = Txt(r.transform, "tx_money");
        return r;
    }

    // The gift packs; their countdown tip with the button that opens them is on the main screen
    static void LimitPack()
    {
        // Hidden and registered.
        var p = Hidden<UILimitPackPanel>("LimitPack");
        var t = p.transform;
        p.tx_time = Txt(t, "tx_time");
        // One pack button per entry of LimitPackTable.limitPackDatas, named Pack1 upward.
        p.packs = Enumerable.Range(1, LimitPackTable.limitPackDatas.Count).Select(i =>
        {
            var b = Btn(t, "Pack" + i);
            var pack = b.gameObject.AddComponent<UIPackItem>();
            pack.btn_click = b;
            // Two reward items per pack, energy and star, in that order.
            pack.items = new List<ItemInfo> { Item(b.transform, "energy"), Item(b.transform, "star") };
            pack.tx_conditionState = Txt(b.transform, "tx_conditionState");
            pack.tx_btnState = Txt(b.transform, "tx_btnState");
            // The lock container and its description text are active from the start.
            pack.unlockConditino = Go("unlockConditino", b.transform);
            pack.tx_btnLockDesc = Txt(pack.unlockConditino.transform, "tx_btnLockDesc");
            return pack;
        }).ToList();
        p.btn_close = Btn(t, "btn_close");
        // The countdown tip is added under main, after the main panel's own children.
        p.tip = Go("LimitTip", main);
        p.tx_tipTime = Txt(p.tip.transform, "tx_tipTime");
        p.btn_open = Btn(p.tip.transform, "btn_open");
    }

    static void SpecialPack()
    {
        // Hidden and registered, with an open and a close button.
        var p = Hidden<SpecialPackPanel>("SpecialPack");
        p.btn_open = Btn(p.transform, "btn_open");
        p.btn_close = Btn(p.transform, "btn_close");
    }

    // The red packets of gold beans (Bean) and of cash (Cash)
    static void GainPack()
    {
        // Both sub-panels are active inside this hidden panel, so they show when it does.
        var p = Hidden<GainPackPanel>("GainPack");
        var bean = Add<GainBeanSunPanel>(p.transform, "Bean");
        bean.tx_desc = Txt(bean.transform, "tx_desc");
        bean.btn_gain = Btn(bean.transform, "btn_gain");
        bean.btn_directGain = Btn(bean.transform, "btn_directGain");
        p.bean = bean;
        var cash = Add<GainCashSubPanel>(p.transform, "Cash");
        var ct = cash.transform;
        cash.tx_title = Txt(ct, "tx_title");
        cash.tx_add = Txt(ct, "tx_add");
        cash.tx_residue = Txt(ct, "tx_residue");
        cash.tx_condition = Txt(ct, "tx_condition");
        cash.tx_tip = Txt(ct, "tx_tip");
        cash.btn_gain = Btn(ct, "btn_gain");
        p.cash = cash;
        p.btn_close = Btn(p.transform, "btn_close");
    }

    static NewRedPackPanel NewRedPack()
    {
        // Hidden and registered; Build gives it to the asset bar.
        var p = Hidden<NewRedPackPanel>("NewRedPack");
        p.tx_curMoney = Txt(p.transform, "tx_curMoney");
        p.tx_nedMoney = Txt(p.transform, "tx_nedMoney");
        p.btn_gain = Btn(p.transform, "btn_gain");
        p.btn_close = Btn(p.transform, "btn_close");
        return p;
    }

    // The ad test panel (a debug panel, opened from the main screen); Example writes its state text
    static void AdTest()
    {
        // Hidden and registered.
        var p = Hidden<ADStateTest>("AdTest");
        var t = p.transform;
        Txt(t, "mTextAdState");
        // The information text belongs to Example, on Managers, not to the panel.
        example.information = Txt(t, "information");
        // Eleven buttons, each named mBtnX:OnClickX, so the handler named after the colon matches
        // the button name.
        foreach (string name in new[] { "LoadChaPing", "ShowChaPing", "CloseChaPing", "LoadBannerAd", "ShowBannerAd",
            "CloseBannerAd", "LoadFadeAd", "ShowFadeAd", "ShareImg", "ShareWeb", "ShareText" })
            Btn(t, "mBtn" + name + ":OnClick" + name);
        // Both handlers only toggle the panel's active state; the open button sits on the main
        // screen.
        Btn(t, "btn_close", () => p.gameObject.SetActive(false));
        Btn(main, "btn_adTest", () => p.gameObject.SetActive(true));
    }

    static void Fx()
    {
        // Active, but every skeleton and ribbon under it starts inactive.
        var fx = Add<FxController>(canvas, "Fx");
        var t = fx.transform;
        fx.skeleton_gold = Add<SkeletonGraphic>(t, "skeleton_gold", false);
        fx.skeleton_long_gold = Add<SkeletonGraphic>(t, "skeleton_long_gold", false);
        fx.skeleton_sea_gold = Add<SkeletonGraphic>(t, "skeleton_sea_gold", false);
        // Five ribbons, ribbon1 to ribbon5.
        fx.ribbons = Enumerable.Range(1, 5).Select(i => Img(t, "ribbon" + i, false).gameObject).ToList();
        var combine = Add<CombineFx>(t, "combineFx_gold");
        combine.spine_gold = Add<SkeletonGraphic>(combine.transform, "spine_gold", false);
        combine.spine_light = Add<SkeletonGraphic>(combine.transform, "spine_light", false);
        combine.spine_yanhua = Add<SkeletonGraphic>(combine.transform, "spine_yanhua", false);
        combine.img_desc = Img(combine.transform, "img_desc");
        // Alpha 0, so the screen command skips this image as transparent.
        combine.img_desc.color = new Color(1, 1, 1, 0);
        combine.sps = new List<Sprite> { blank };
        fx.combineFx_gold = combine;
    }

    // The tip line and the floating texts (Flutter, a prefab)
    static void Tips()
    {
        // The message image holds the tip text, and target is an empty marker.
        var tips = Add<UITipView>(canvas, "Tips");
        tips.messageTrans = Img(tips.transform, "message").transform;
        tips.tx_msg = Txt(tips.messageTrans, "tx_msg");
        tips.target = Go("target", tips.transform).transform;
        // A template under the inactive Prefabs root, with one text child.
        tips.flut = Go("Flutter", prefabs);
        Txt(tips.flut.transform, "tx_flutter");
    }

    // The newcomer's guide over the main screen; its steps show as the guide triggers them
    static void Guide()
    {
        // The controller sits on the guide's own object.
        var guide = Add<UIRookieGuide>(canvas, "Guide");
        var ctrl = guide.mCtrl = guide.gameObject.AddComponent<RookieGuideCtrl>();
        // Both guide steps start inactive.
        ctrl.firstAsk = Go("firstAsk", guide.transform, false);
        var t = ctrl.firstAsk.transform;
        Txt(t, "tx_hint", "点击开始答题");
        // The cast holds because Go always adds a RectTransform.
        ctrl.hole_changePage = (RectTransform)Go("hole_changePage", t).transform;
        ctrl.img_guideIcon_first = Img(t, "img_guideIcon_first");
        ctrl.trans_first_start = Go("trans_first_start", t).transform;
        ctrl.trans_first_end = Go("trans_first_end", t).transform;
        // The first step's button, btn_guideQA, fills the btn_enterSlot field.
        ctrl.btn_enterSlot = Btn(t, "btn_guideQA");
        // The second step reuses t for its own children.
        ctrl.slot = Go("slot", guide.transform, false);
        t = ctrl.slot.transform;
        Txt(t, "tx_hint", "点击领取");
        ctrl.hole_slotPage = (RectTransform)Go("hole_slotPage", t).transform;
        ctrl.img_guideIcon_slot = Img(t, "img_guideIcon_slot");
        // The field names are used as they stand.
        ctrl.trans_sloat_start = Go("trans_sloat_start", t).transform;
        ctrl.trans_slot_end = Go("trans_slot_end", t).transform;
        ctrl.btn_slot = Btn(t, "btn_guideSlot");
    }

    // The two diamond tier lists (cash-out and seven-day): toggles in one group, each with a money and a times text
    static T[] Tiers<T>(Transform parent, Action<GameObject> onSelected) where T : Component
    {
        // One group per list, named DiamondTiers, so "DiamondTiers/Tier2" picks a tier by path.
        var group = Add<ToggleGroup>(parent, "DiamondTiers");
        return Enumerable.Range(0, 4).Select(i =>
        {
            // Four toggles, Tier0 to Tier3.
            var toggle = Tgl(group, "Tier" + i, onSelected);
            Txt(toggle.transform, "_mTextMoneyNeed");
            Txt(toggle.transform, "_mTextTimeRemain");
            // The T component goes on the toggle's own object.
            return toggle.gameObject.AddComponent<T>();
        }).ToArray();
    }

    // A panel's hidden mask (mGOMask) and content (mGOContent)
    static Transform Content(Transform panel, bool mask)
    {
        // The mask is added only when asked for, and it is inactive.
        if (mask)
            Img(panel, "mGOMask", false);
        // The content starts inactive, so the panel shows nothing until the content is activated.
        return Go("mGOContent", panel, false).transform;
    }

    static GameObject Root(string name)
    {
        // A plain Transform, with no RectTransform.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Go(string name, Transform parent, bool active = true)
    {
        // The RectTransform is added first, so every object Go makes can be cast to RectTransform.
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.SetActive(active);
        // false keeps the local values, and a null parent leaves the object a root.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        // The component goes on a fresh object of the given name.
        return Go(name, parent, active).AddComponent<T>();
    }

    // A panel that starts hidden: UIRootController wakes it
    static T Hidden<T>(string name) where T : Component
    {
        // Always under the canvas, inactive.
        var panel = Add<T>(canvas, name, false);
        // Added in creation order, which is the order registerList keeps.
        hidden.Add(panel.gameObject);
        return panel;
    }

    static Text Txt(Transform parent, string name, string text = "")
    {
        // Text objects are always active.
        var t = Add<Text>(parent, name);
        // The inspector text; empty by default, which the screen command does not show.
        t.text = text;
        return t;
    }

    static Image Img(Transform parent, string name, bool active = true)
    {
        // Every image gets the blank sprite.
        var image = Add<Image>(parent, name, active);
        image.sprite = blank;
        return image;
    }

    // onClick: a handler the inspector hangs on the button
    static Button Btn(Transform parent, string name, UnityAction onClick = null, bool active = true)
    {
        // The Button sits on the image's object, so Show lists it as a button rather than a
        // separate picture.
        var button = Img(parent, name, active).gameObject.AddComponent<Button>();
        // Added while the object is still asleep, before any component's Awake.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    // onSelected: the handler the inspector hangs on the toggle, called with the toggle when it turns on
    static Toggle Tgl(ToggleGroup group, string name, Action<GameObject> onSelected)
    {
        // Toggle images are always active.
        var toggle = Img(group.transform, name).gameObject.AddComponent<Toggle>();
        toggle.group = group;
        // The lambda captures the toggle, so the handler gets that toggle's own object; turning
        // off calls nothing.
        toggle.onValueChanged.AddListener(on => { if (on) onSelected(toggle.gameObject); });
        return toggle;
    }

    // An item (icon, text, optional button on itself): the asset bar's entries, rewards and previews
    static ItemInfo Item(Transform parent, string name, string desc = "", bool button = false)
    {
        // The item is its own image, and img_content points back at it.
        var image = Img(parent, name);
        var item = image.gameObject.AddComponent<ItemInfo>();
        item.img_content = image;
        // Two sprite slots, both blank.
        item.sprites = new List<Sprite> { blank, blank };
        item.tx_desc = Txt(item.transform, "tx_desc", desc);
        if (button)
            item.btn_click = image.gameObject.AddComponent<Button>();
        return item;
    }
}

/// <summary>
/// Stands in for the cash-out panel's animator controller: its clips bring the panel in on "gainOpen" and take it
/// out on "gainClose".
/// </summary>
public class GainPanelMotion : MonoBehaviour
{
    /// <summary>
    /// Set by Gain to the Animator on the same object.
    /// </summary>
    public Animator animator;

    /// <summary>
    /// Runs every frame while the object is active, and the cash-out panel always is.
    /// </summary>
    private void Update()
    {
        // Scale is one only while the last trigger is GainOpen. Any other trigger, or none, gives
        // zero, which hides the panel from Commands.Visible.
        transform.localScale = animator.lastTrigger == MotionKey.GainOpen ? Vector3.one : Vector3.zero;
    }
}
