/*
 * Holds the program's events as static FEvent fields. Each is created once when the class is first
 * used and is shared by every publisher and subscriber, and its generic arguments fix the payload
 * each raise carries. In the code shown, AskItem raises OnSelectAsk with its answer result and
 * raises OnStarFill when confirmation is refused. AudioPlayManager subscribes to PlayAudio and the
 * two volume events.
 */
using System;
using UnityEngine;

/// <summary>
/// The fields are public and writable. Assigning a new FEvent to one would leave every handler
/// registered on the old instance unreachable through that field.
/// </summary>
public class EventManager
{
    /// <summary>
    /// Raised by AskItem.OnConfirmClick with true for a correct option and false for a wrong one.
    /// </summary>
    public static FEvent<bool> OnSelectAsk = new FEvent<bool>();
    
    /// <summary>
    /// AudioPlayManager handles this by playing the clip mapped to the type; a listed type without
    /// a loaded clip makes that handler throw.
    /// </summary>
    public static FEvent<AudioPlayType> PlayAudio = new FEvent<AudioPlayType>();

    /// <summary>
    /// AudioPlayManager applies the value directly as AudioSource.volume, whose range is 0 to 1,
    /// and stores it in its LocalAudioInfo.
    /// </summary>
    public static FEvent<float> OnBgVolumeChanged = new FEvent<float>();
    /// <summary>
    /// Sets both effect sources at once in AudioPlayManager.
    /// </summary>
    public static FEvent<float> OnEffectVolumeChanged = new FEvent<float>();

    public static FEvent OnAddUpTo80 = new FEvent();

    public static FEvent OnOpenDialView = new FEvent();

    public static FEvent<bool> OnGuildCreated = new FEvent<bool>();

    public static FEvent<Vector2Int> ScreenResolutionEvt = new FEvent<Vector2Int>();

    public static FEvent<FxLayoutType,float> OnPlayerFxLayout = new FEvent<FxLayoutType, float>();

    public static FEvent<QAPopState,int> OnPopQAPanel = new FEvent<QAPopState, int>();
    public static FEvent OnCloseGainPackPanel = new FEvent();
    #region 动画执行事件循环
    public static FEvent OnSingle_up_Level = new FEvent();
    public static FEvent OnSingle_up_speed = new FEvent();
    public static FEvent OnSingle_up_max = new FEvent();
    public static FEvent OnBuildLevelUpChanceChange = new FEvent();
    public static FEvent OnBuildGetMoneyChange = new FEvent();
    public static FEvent OnActiveBuildingsChange = new FEvent();

    public static FEvent<int> OnBuildMoneyAddDoTween = new FEvent<int>();
    #endregion


    public static FEvent OnVideoDiamondCountChange = new FEvent();
    public static FEvent OnDiamondNumberChange = new FEvent();
    public static FEvent OnNextDiamondNeedChange = new FEvent();
    public static FEvent<LimitType,int> OnLimitConditionChange = new FEvent<LimitType, int>();

    public static FEvent<RectTransform> OnDigHoleOnMask = new FEvent<RectTransform>();

    public static FEvent OnOpenNewRedPack = new FEvent();
    public static FEvent OnShowOpenPage = new FEvent();

    public static FEvent<PackItemData, PackDetailPanel.PackDetailState> OnOpenDetail = new FEvent<PackItemData, PackDetailPanel.PackDetailState>();


    public static FEvent OnShakeOpenPack = new FEvent();
    public static FEvent<PackItemData> OnCheckPackRecord = new FEvent<PackItemData>();

    public static FEvent<GuideType> OnTriggerGuide = new FEvent<GuideType>();
    public static FEvent OnChangePageForGuide = new FEvent();

    public static FEvent OnPassAtLastOneDay = new FEvent();
    public static FEvent<bool> OnEnengyFill = new FEvent<bool>();
    public static FEvent OnPackLayoutChange = new FEvent();
    public static FEvent OnPackOpen = new FEvent();
    public static FEvent OnPackValueChange = new FEvent();
    public static FEvent<bool> OnAddGroupItem = new FEvent<bool>();
    public static FEvent OnSpecialPackOpen = new FEvent();
    public static FEvent OnGoldBeanDirectGain = new FEvent();
    /// <summary>
    /// AskItem raises this when UIAskPanel.CanClickConfirm returns false.
    /// </summary>
    public static FEvent OnStarFill = new FEvent();
    public static FEvent OnAgainnStarFill = new FEvent();

    public static FEvent<int> OnCustomPassChanged = new FEvent<int>();
    public static FEvent<float> OnGoldsChanged = new FEvent<float>();
    public static FEvent<int> OnStarChanged = new FEvent<int>();
    public static FEvent<int> OnEnengyChanged = new FEvent<int>();

    public static FEvent<bool> OnAssetBarDisplayChange = new FEvent<bool>();

    public static FEvent OnChangeSignInStateHandler = new FEvent();

    public static FEvent OnOpenGainMoneyPanel = new FEvent();

    public static FEvent OnShowSecondDayAttribute = new FEvent();

    public static FEvent OnOpenLimitPack = new FEvent();

    /// <summary>
    /// Carries an Action that handlers receive with the event, letting the raiser pass a follow-up
    /// callback.
    /// </summary>
    public static FEvent<Action> OnRandomEnterWeb = new FEvent<Action>();

    public static FEvent OnUpdateUnlockTip = new FEvent();

    public static FEvent<bool> OnPackOpenByServer = new FEvent<bool>();
    public static FEvent OnPackAmountChange = new FEvent();
    public static FEvent OnShakeAmountChange = new FEvent();
    public static FEvent<string> OnChangeMotionHandler = new FEvent<string>();
    public static FEvent<string> OnChangeGainPanelMotionHandler = new FEvent<string>();
    public static FEvent<bool> OnAssetLackTip = new FEvent<bool>();
    public static FEvent<float> OnSlotRateChange = new FEvent<float>();
    public static FEvent<float> OnSelectRateChange = new FEvent<float>();
    
    public static FEvent<int> OnGoldenBeanChange = new FEvent<int>();
    public static FEvent<TimeSpan> OnTimeChange = new FEvent<TimeSpan>();

    public static FEvent OnSlotForGuide = new FEvent();
    public static FEvent OnCloseQAPanel = new FEvent();

    /// <summary>
    /// Payload order is PopAssetType, then a float, then an Action callback; raisers and handlers
    /// must agree on it.
    /// </summary>
    public static FEvent<PopAssetType, float,Action> OpenPopView = new FEvent<PopAssetType, float,Action>();

    public static FEvent<string> OnTipMessage = new FEvent<string>();

    public static FEvent<string,Transform> OnTipMessageFlutter = new FEvent<string,Transform>();

    public static FEvent OnClosePopMask = new FEvent();

    public static FEvent OnLoginWeChat = new FEvent();

    /// <summary>
    /// The payload has the same shape as the WeChatShare_Image call in ADStateTest: an int, the
    /// image bytes, then the thumbnail bytes.
    /// </summary>
    public static FEvent<int,byte[],byte[]> OnShareWeChat = new FEvent<int,byte[], byte[]>();
}
