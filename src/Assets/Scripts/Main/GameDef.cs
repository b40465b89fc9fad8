using UnityEngine;

public class GameDef
{
    
}

/// <summary>
/// UI ids; the value is wordsJson's key
/// </summary>
public enum EUIid
{
    /// <summary>
    /// Each value must equal the key column of the wordsDB rows for that UI, because GetwordsDBbyID
    /// filters on it.
    /// </summary>
    UI_Main = 1,
    UI_Popup1 = 2,
    UI_Popup2 = 3,
    UI_Skin = 4,
}

/// <summary>
/// constantsJson ids
/// </summary>
public enum Constant
{
    /// <summary>
    /// Values are constantsDB ids. Read each one with the getter that matches its row type (1 int,
    /// 2 float, 3 string, 4 comma-separated floats); any other getter returns 0 or null.
    /// </summary>
    HitBonus = 1,
    MpMax = 2,
    KillBonus = 3,
    MpAddSpeed = 4,
    UseMpNeed = 5,
    MpspeedAdd = 6,
    MpspeedTime = 7,
    MpCoinAdd = 8,
    MpAdd = 9,
    BreakHp = 10,
    GameTime = 11,
    RefeshCoinNum = 12,
    InitAI = 13,
    MapScaleDownStartTime = 14,
    MapScaleDownTime = 15,
    InitCoinNum = 16,
    RefeshCoinTime = 17,
    MaxCoin = 18,
    RefeshCoin2Time = 19,
    RefeshCoin2Num = 20,
    InitItemNum = 21,
    RefeshItemTime = 22,
    RefeshItemNum = 23,
    SameItemTimes = 24,
}

/// <summary>
/// Layers of GameObject.layer
/// </summary>
public enum Layer
{
    /// <summary>
    /// Must equal the layer index in the project settings; 5 is Unity's built-in UI layer.
    /// </summary>
    UI = 5,
}

/// <summary>
/// skinJson task_type, in the order of SkinConditionData's fields; 0 is no condition
/// </summary>
public enum ConditionType
{
    /// <summary>
    /// Numbering starts at 1 because a task_type of 0 means no condition.
    /// </summary>
    OneGameKills = 1,
    AllKills = 2,
    OneGameCoin = 3,
    AllCoin = 4,
    HeightestCoin = 5,
    ConsecutiveWin = 6,
    AllWin = 7,
    AllloginTimes = 8,
    OneGameLv = 9,
    OneGameVolum = 10,
    Phase = 11,
    TodayGameTimes = 12,
    AllGameTimes = 13,
}

public enum AIType
{
    LowAttacker = 0,
    LowCollecter = 1,
    LowItemCollecter = 2,
}

/// <summary>
/// buryJson ids; 6, 7 and 8 are the items (magnet, shield, speed)
/// </summary>
public static class EFacebookEventType
{
    /// <summary>
    /// Values are buryDB ids passed to FacebookeventMgr.SetLogEvent.
    /// </summary>
    public const int Start = 1;
    public const int Level = 2;
    public const int LevelReborn = 3;
    public const int LevelDouble = 4;
    public const int Setting = 5;
    public const int RemoveAd = 9;
    public const int Avatar = 10;
    public const int Ranking = 11;
}
