/*
 * Keeps the owned skin list and the progress counters as static state and persists them to two
 * local files through LocalFileTool. Init must run first: it loads or creates the counters, loads
 * the skin list or builds it from the unlock rules, then updates the login day. After each game,
 * UpdateCondition accumulates the counters and saves them. CheckUnlockSkin then adds any newly
 * qualified skins. Only one skin is meant to be chosen at a time, and AddSkin and ChangeSkin clear
 * every other choice before setting theirs.
 */
using System;
using System.Collections.Generic;

public class SkinMgr
{
    public static List<SkinData> s_Sdatalist = new List<SkinData>();
    public static SkinConditionData s_SCdata;

    public static void AddSkin(int id)
    {
        // Adding an id that is already owned does nothing. Otherwise the new skin becomes the only
        // chosen one and is flagged new before the list is saved.
        bool isOwned = false;
        for (int i = 0; i < s_Sdatalist.Count; i++)
        {
            if (s_Sdatalist[i].id == id)
            {
                isOwned = true;
                break;
            }
        }
        // The id must exist in the skin table, because the new entry's id is read from the
        // looked-up row.
        skinDB sdb = GameLocalData.GetskinDBByID(id);
        if (!isOwned)
        {
            for (int i = 0; i < s_Sdatalist.Count; i++)
            {
                s_Sdatalist[i].isChoose = false;
            }
            SkinData s = new SkinData();
            s.id = sdb.id;
            s.isChoose = true;
            s.isNew = true;
            s_Sdatalist.Add(s);
            SaveSkinData();
        }
    }
    public static void ChangeSkin(int id)
    {
        // Precondition: the id must already be owned, since GetSkinDataByID returns null
        // otherwise. All choices are cleared first, so the check below finds the target unchosen
        // and always marks and saves it. The player is then rebuilt with the new model.
        for (int i = 0; i < s_Sdatalist.Count; i++)
        {
            s_Sdatalist[i].isChoose = false;
        }

        if (!GetSkinDataByID(id).isChoose)
        {
            GetSkinDataByID(id).isChoose = true;
            SaveSkinData();
        }
        MapMgr.GetInstance().InitPlayer();
    }
    public static void CheckUnlockSkin()
    {
        // Adds each skin whose rule now passes and that is not yet owned, flagged new and
        // unchosen. The list is not saved here, so these entries reach disk on the next
        // SaveSkinData call.
        List<skinDB> SD = GameLocalData.GetAllskinDB();
        for (int i = 0; i < SD.Count; i++)
        {
            if (CheckIsUnlock(SD[i]))
            {
                bool isOwned = false;
                for (int j = 0; j < s_Sdatalist.Count; j++)
                {
                    if (s_Sdatalist[j].id == SD[i].id)
                    {
                        isOwned = true;
                        break;
                    }
                }
                if (!isOwned)
                {
                    SkinData s = new SkinData();
                    s.id = SD[i].id;
                    s.isChoose = false;
                    s.isNew = true;
                    s_Sdatalist.Add(s);
                }
            }
        }
    }
    public static string GetNowModelName()
    {
        // Returns the model of the first chosen skin, or an empty string when none is chosen.
        for (int i = 0; i < s_Sdatalist.Count; i++)
        {
            if (s_Sdatalist[i].isChoose)
            {
                return GameLocalData.GetskinDBByID(s_Sdatalist[i].id).model_name;
            }
        }
        return "";
    }
    public static SkinData GetSkinDataByID(int id)
    {
        for (int i = 0; i < s_Sdatalist.Count; i++)
        {
            if (s_Sdatalist[i].id == id)
            {
                return s_Sdatalist[i];
            }
        }
        return null;
    }
    public static bool CheckSkinPop()
    {
        // True while any owned skin has not yet shown its popup.
        for (int i = 0; i < s_Sdatalist.Count; i++)
        {
            if (!s_Sdatalist[i].isShowedPop)
            {
                return true;
            }
        }
        return false;
    }

    public static void InitSkinData()
    {
        // Builds the first skin list from every skin unlocked now. Skin 1 starts chosen, not new
        // and with its popup already shown; the rest start new and unchosen.
        List<skinDB> SD = GameLocalData.GetAllskinDB();

        for (int i = 0; i < SD.Count; i++)
        {
            if (CheckIsUnlock(SD[i]))
            {
                SkinData s = new SkinData();
                s.id = SD[i].id;
                s.isChoose = false;
                s.isNew = true;
                if (s.id == 1)
                {
                    s.isChoose = true;
                    s.isNew = false;
                    s.isShowedPop = true;
                }
                s_Sdatalist.Add(s);
            }
        }
        SaveSkinData();
    }
    public static bool CheckIsUnlock(skinDB db)
    {
        // task_type 0 means no condition. Other values are cast to ConditionType, and the matching
        // counter must reach task_value. For example, a rule on AllWin with task_value 10 passes
        // once AllWin is 10 or more.
        if (db.task_type == 0)
        {
            return true;
        }
        else
        {
            return GetDataValue((ConditionType)db.task_type)>=db.task_value;
        }
    }

    public static double GetDataValue(ConditionType type)
    {
        // Every counter is widened to double so OneGameVolum compares alongside the ints. A type
        // with no case yields 0.
        switch (type)
        {
            case ConditionType.OneGameKills:
                return s_SCdata.OneGameKills;
            case ConditionType.AllKills:
                return s_SCdata.AllKills;
            case ConditionType.OneGameCoin:
                return s_SCdata.OneGameCoin;
            case ConditionType.AllCoin:
                return s_SCdata.AllCoin;
            case ConditionType.HeightestCoin:
                return s_SCdata.HeightestCoin;
            case ConditionType.ConsecutiveWin:
                return s_SCdata.ConsecutiveWin;
            case ConditionType.AllWin:
                return s_SCdata.AllWin;
            case ConditionType.AllloginTimes:
                return s_SCdata.AllloginTimes;
            case ConditionType.OneGameLv:
                return s_SCdata.OneGameLv;
            case ConditionType.OneGameVolum:
                return s_SCdata.OneGameVolum;
            case ConditionType.Phase:
                return s_SCdata.Phase;
            case ConditionType.TodayGameTimes:
                return s_SCdata.TodayGameTimes;
            case ConditionType.AllGameTimes:
                return s_SCdata.AllGameTimes;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Records one finished game: per-game fields are overwritten, totals accumulate, a win extends
    /// the streak and a loss resets it to 0.
    /// </summary>
    public static void UpdateCondition(int OneGameKills, int OneGameCoin, bool iswin, int OneGameLv, double OneGameVolum)
    {
        s_SCdata.OneGameKills = OneGameKills;
        s_SCdata.AllKills += OneGameKills;
        s_SCdata.OneGameCoin = OneGameCoin;
        s_SCdata.AllCoin += OneGameCoin;
        s_SCdata.HeightestCoin = PlayerDataMgr.playerData.HighestScore;
        if (iswin)
        {
            s_SCdata.ConsecutiveWin++;
            s_SCdata.AllWin++;
        }
        else { s_SCdata.ConsecutiveWin = 0; }
        // Runs before UpdateTodayGameTimes. It resets the daily count on a new day and stamps
        // LoginTime with now, so the following call sees the same day and only adds this game.
        UpdateLoginDay();
        s_SCdata.OneGameLv = OneGameLv;
        s_SCdata.OneGameVolum = OneGameVolum;
        s_SCdata.Phase = PlayerDataMgr.GetPhaseLv();
        UpdateTodayGameTimes();
        s_SCdata.AllGameTimes++;
        // Each helper above also saves, so the file is written several times per game.
        SaveConditionData();
    }


    public static void UpdateTodayGameTimes2()
    {
        DateTime dt = DateTime.Now;
        DateTime oldDT = new DateTime(s_SCdata.LoginTime);
        // A new day is detected only when the date moved forward: a later day in the same month, a
        // later month in the same year, or a later year. For example, 31 January to 1 February
        // resets through the month branch, while a clock set back never resets.
        if (dt.Day > oldDT.Day && dt.Month == oldDT.Month && dt.Year == oldDT.Year)
        {
            //日期为天不相同
            s_SCdata.TodayGameTimes = 0;
        }
        else if (dt.Month > oldDT.Month && dt.Year == oldDT.Year)
        {
            //日期为月不相同
            s_SCdata.TodayGameTimes = 0;
        }
        else if (dt.Year > oldDT.Year)
        {
            //日期为年不相同
            s_SCdata.TodayGameTimes = 0;
        }

        // Stamps now without counting a game, so the next check compares against this moment.
        s_SCdata.LoginTime = dt.Ticks;
        SaveConditionData();
    }
    public static void UpdateTodayGameTimes()
    {
        DateTime dt = DateTime.Now;
        DateTime oldDT = new DateTime(s_SCdata.LoginTime);
        if (dt.Day > oldDT.Day && dt.Month == oldDT.Month && dt.Year == oldDT.Year)
        {
            //日期为天不相同
            s_SCdata.TodayGameTimes = 0;
        }
        else if (dt.Month > oldDT.Month && dt.Year == oldDT.Year)
        {
            //日期为月不相同
            s_SCdata.TodayGameTimes = 0;
        }
        else if (dt.Year > oldDT.Year)
        {
            //日期为年不相同
            s_SCdata.TodayGameTimes = 0;
        }
        // Counts this game after any reset, so the first game of a day leaves TodayGameTimes at 1.
        s_SCdata.TodayGameTimes++;
        s_SCdata.LoginTime = dt.Ticks;
        SaveConditionData();
    }
    public static void UpdateLoginDay()
    {
        DateTime dt = DateTime.Now;
        DateTime oldDT = new DateTime(s_SCdata.LoginTime);
        // Each new day adds one to AllloginTimes, which starts at 1 through its initializer, and
        // also clears today's game count.
        if (dt.Day > oldDT.Day && dt.Month == oldDT.Month && dt.Year == oldDT.Year)
        {
            //日期为天不相同
            s_SCdata.AllloginTimes += 1;
            s_SCdata.TodayGameTimes = 0;
        }
        else if (dt.Month > oldDT.Month && dt.Year == oldDT.Year)
        {
            //日期为月不相同
            s_SCdata.AllloginTimes += 1;
            s_SCdata.TodayGameTimes = 0;
        }
        else if (dt.Year > oldDT.Year)
        {
            //日期为年不相同
            s_SCdata.AllloginTimes += 1;
            s_SCdata.TodayGameTimes = 0;
        }

        s_SCdata.LoginTime = dt.Ticks;
        SaveConditionData();
    }
    public static void Init()
    {
        // Must run before any other member, since the rest read s_SCdata without null checks. A
        // fresh record is stamped with now so the login check below does not count an extra day.
        s_SCdata = GetConditionData();
        if (s_SCdata == null)
        {
            s_SCdata = new SkinConditionData();
            s_SCdata.LoginTime = DateTime.Now.Ticks;
        }
        s_Sdatalist = GetSkinDataList();
        // A missing or empty saved list is rebuilt from the unlock rules and saved.
        if (s_Sdatalist == null || s_Sdatalist.Count == 0) { InitSkinData(); }
        UpdateLoginDay();
        UpdateTodayGameTimes2();
    }
    public static void SaveConditionData()
    {
        LocalFileTool.SaveData2Json("SkinConditionData.txt", s_SCdata);
    }
    public static SkinConditionData GetConditionData()
    {
        return LocalFileTool.GetData<SkinConditionData>("SkinConditionData.txt");
    }
    public static void SaveSkinData()
    {
        List<string> ss = new List<string>();
        for (int i = 0; i < s_Sdatalist.Count; i++)
        {
            ss.Add(LocalFileTool.ToJsonStr(s_Sdatalist[i]));
        }
        // Each skin is serialized to its own JSON string. An empty list writes nothing, leaving
        // any earlier file in place.
        if (ss.Count > 0)
        {
            LocalFileTool.SaveDataStr("SkinData.txt", ss);
        }


    }
    public static List<SkinData> GetSkinDataList()
    {
        return LocalFileTool.GetDataList<SkinData>("SkinData.txt");
    }
}
