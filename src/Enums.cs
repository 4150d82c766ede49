/// <summary>
/// Slot tiles. LuckyDrawCenter.Sort puts the lower value first, so the packs lead:
/// BigRedPack, SmallReadPack, then the rest (Other last).
/// </summary>
public enum TileType
{
    BigRedPack,
    SmallReadPack,
    RewardDouble,
    Energy,
    FreeTicket,
    Star,
    Other,
}

/// <summary>
/// Other is the greatest; FindMaxPriority keeps the lowest value found.
/// </summary>
public enum TilePriority
{
    BigRedPack,
    SmallReadPack,
    Other,
}

public enum AssetType
{
    Gold,
    Star,
    Energy,
    DoubleBuff,
    FreeTicket,
}

/// <summary>
/// Float: rewards[0] swung by floatRange; Random: one entry picked at random.
/// </summary>
public enum RewardType
{
    Float,
    Random,
}

/// <summary>
/// The names are PlayerPrefs keys (LimitRecordsCenter): never rename a member.
/// </summary>
public enum LimitType
{
    MainPanel_Build,
    MainPanel_GainPack,
    MainPanel_ShakePack,
    SlotPanel_AddEnegy,
    MainPanel_Build_1,
    MainPanel_Build_2,
    MainPanel_Build_3,
    MainPanel_Build_4,
    MainPanel_Build_5,
    MainPanel_Build_6,
    MainPanel_Build_7,
    MainPanel_Build_8,
    MainPanel_Build_9,
    MainPanel_Build_10,
    MainPanel_Build_11,
    MainPanel_Build_12,
    MainPanel_Build_13,
    MainPanel_Build_14,
    MainPanel_Build_15,
    MainPanel_Build_16,
}

public enum QAPopState
{
    PopSinglePack,
    PopDoublePack,
    PopDirectGain,
    PopDirectGain_2,
}

public enum PopAssetType
{
    Star,
    Gold,
}

public enum GuideType
{
    FirstLogin,
    GainMoney,
}

public enum FxLayoutType
{
    Normal_Gold,
    SmallGold,
    BigGold,
    SmallLongGold,
    BigLongGold,
    ColouredRibbon,
    GoldSea,
    CombineFx_Gold,
    Random,
}

/// <summary>
/// AudioPlayManager maps audios[i] to value i, and plays audios[0] as the background too.
/// </summary>
public enum AudioPlayType
{
    Ask,
    ChangeScene,
    ClosePanel,
    OpenPanel,
    Gold,
    Spin,
}

public enum SceneType
{
    QAPanel,
    SlotPanel,
}

public enum PanelType
{
    Pack,
    QA,
    Slot,
}

/// <summary>
/// State of the slot start button (SuperButtonMotion).
/// </summary>
public enum SlotButtonState
{
    Press,
    PutUp,
}
