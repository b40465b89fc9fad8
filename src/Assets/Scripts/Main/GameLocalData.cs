/*
 * Loads the game's configuration tables from JSON text assets and answers lookups on them. Running
 * each action in s_InitTbls registers a resource file under a row type's name. The first
 * GetDataList request for that type reads every registered file, parses it with LitJson into a
 * List of that type and caches the merged list, and later requests return the cached list. Lookups
 * then scan the cached lists linearly, by id, level, order, key or a coin or star threshold.
 * LitJson fills the row classes from JSON keys that match their field names.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// One buryJson row; FacebookeventMgr.SetLogEvent sends bury_name as the event name and
/// bury_content as its single parameter key.
/// </summary>
[Serializable]
public class buryDB
{
    public int id;
    public string bury_name;
    public string bury_content;
}
[Serializable]
public class competitiveDB
{
    public int id;
    public int order;
    public int star_number;
}
/// <summary>
/// The type field chooses how constants is read: 1 int, 2 float, 3 plain string, 4 comma-separated
/// floats. A getter called for a row of another type returns 0 or null instead of parsing.
/// </summary>
[Serializable]
public class constantsDB
{
    public int id;
    public string constants;
    public int type;
}
/// <summary>
/// GetLvdbByCoin picks among these rows by gold, and GetLvdbByLv picks by level.
/// </summary>
[Serializable]
public class levelDB
{
    public int id;
    public int level;
    public int gold;
    public float flank_gold;
    public float reverse_gold;
    public int hp;
    public int flank_hp;
    public int reverse_hp;
    public float bulk;
    public float bulk_coefficient;
    public float distance;
    public float height;
    public float correction;
    public float speed;
    public float level_up_correction;
    public float level_down_correction;
    /// <summary>
    /// 冲刺速度（状态）
    /// </summary>
    public float power_speed;
    /// <summary>
    /// 显示硬币高度（示意图）
    /// </summary>
    public int display_coin_height;
}
[Serializable]
public class mapDB
{
    public int id;
    public string name;
    public string model;
    public string coord;
    public string zoom_model;
    public string zoom_coord;
}
[Serializable]
public class npcDB
{
    public int id;
    public int phase;
    public string cn_name;
    public string usa_name;
    public string cn_flag_image;
    public string usa_flag_image;
}
[Serializable]
public class phaseDB
{
    public int id;
    public int phase;
    public int level;
    public string cn_name;
    public string usa_name;
    public int star;
    public string image;
}
[Serializable]
public class propDB
{
    public int id;
    public string name;
    public bool bool_prop;
    public float probability;
    public int amount;
    public float time;
    public string model;
}
[Serializable]
public class shopDB
{
    public int id;
    public string name;
    public string app_id;
    public double price;
    /// <summary>
    /// 1.去广告,2.skin
    /// </summary>
    public int tpye;

}
[Serializable]
public class skinDB
{
    public int id;
    public string model_name;
    public string skin_image;
    public string task;
    public string usa_task;
    /// <summary>
    /// （1,排名，2金币，3高度）
    /// </summary>
    public int task_type;
    public double task_value;
}
[Serializable]
public class system_wordsDB
{
    public int id;
    public string cn_words;
    public string usa_words;
}
[Serializable]
public class wordsDB
{
    public int id;
    /// <summary>
    /// //界面key对应ui id
    /// </summary>
    public int key;
    /// <summary>
    /// //路径
    /// </summary>
    public string path;
    public string cn_words;
    public string usa_words;
}

/// <summary>
/// Pairs a propDB with counters; GetItemList sets only db, so minNum, maxNum, randomTimes and
/// unCreateTimes start at 0 for the caller to fill.
/// </summary>
public class ItemInfo
{

    public int minNum;
    public int maxNum;
    public int randomTimes;
    public int unCreateTimes;

    public propDB db;
}


public class GameLocalData
{
    /// <summary>
    /// Each action only records a file name; no file is read until its type is first requested. So
    /// these must all run before any lookup, or GetDataList finds no file and returns null. Running
    /// them twice records each file twice, and that type's first load would then append its rows
    /// twice.
    /// </summary>
    public static Action[] s_InitTbls =
{
        () => LoadData<propDB>("propJson"),
        () => LoadData<levelDB>("levelJson"),
        () => LoadData<npcDB>("npcJson"),
        () => LoadData<constantsDB>("constantsJson"),
        () => LoadData<mapDB>("mapJson"),
        () => LoadData<competitiveDB>("competitiveJson"),
        () => LoadData<phaseDB>("phaseJson"),
        () => LoadData<skinDB>("skinJson"),
                () => LoadData<shopDB>("shopJson"),
        () => LoadData<buryDB>("buryJson"),
        () => LoadData<wordsDB>("wordsJson"),
        () => LoadData<system_wordsDB>("system_wordsJson"),

    };

    /// <summary>
    /// Parsed tables keyed by row type; each value is a List of that type stored as object and cast
    /// back by GetDataList.
    /// </summary>
    static Dictionary<System.Type, System.Object> GameDataBaseDic = new Dictionary<System.Type, System.Object>();
    /// <summary>
    /// Maps a row type name to the resource file names registered for it, in registration order;
    /// one type may have several files.
    /// </summary>
    static Dictionary<string, List<string>> GameDataBaseFileDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// 加载数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="fileName"></param>
    static void LoadData<T>(string fileName)
    {
        string typeName = typeof(T).Name;

        if (!GameDataBaseFileDic.ContainsKey(typeName))
        {
            GameDataBaseFileDic[typeName] = new List<string>();
        }
        GameDataBaseFileDic[typeName].Add(fileName);

    }
    /// <summary>
    /// 从字典获取数据，没有则加载
    /// </summary>
    /// <typeparam name="T"></typeparam>
    static void LoadDataDataFromDict<T>()
    {
        Type _type = typeof(T);
        string typeName = typeof(T).Name;

        if (GameDataBaseFileDic.ContainsKey(typeName))
        {
            for (int i = 0; i < GameDataBaseFileDic[typeName].Count; i++)
            {
                string fileName = GameDataBaseFileDic[typeName][i];

                // Resources.Load looks under a Resources folder, so a file name such as levelJson
                // maps to Resources/Json/levelJson. A missing asset is logged and skipped, and
                // later files for the type still load.
                var textAsset = Resources.Load<TextAsset>("Json/" + fileName);
                if (textAsset == null)
                {
                    Debug.LogError("TextAsset path :Json/" + fileName + "is Null");
                    continue;
                }
                // Each file must hold a JSON array of rows; rows from later files are appended
                // after earlier ones.
                List<T> jsonObjs = LitJson.JsonMapper.ToObject<List<T>>(textAsset.text);
                if (GameDataBaseDic.ContainsKey(_type))
                {
                    (GameDataBaseDic[_type] as List<T>).AddRange(jsonObjs);
                }
                else
                    GameDataBaseDic.Add(_type, jsonObjs);
            }
        }
    }
    static List<T> GetDataList<T>()
    {
        Type _type = typeof(T);
        // The cached list itself is returned, so a caller that modifies it changes the table for
        // every later lookup.
        if (GameDataBaseDic.ContainsKey(_type))
        {
            return (List<T>)GameDataBaseDic[_type];
        }
        else
        {
            LoadDataDataFromDict<T>();
            if (GameDataBaseDic.ContainsKey(_type))
            {
                return (List<T>)GameDataBaseDic[_type];
            }
            // Null when no file was registered or found for the type; the lookups below read Count
            // on the result without checking.
            return null;
        }
    }
    #region 常量
    /// <summary>
    /// Matches the row whose id equals the enum's numeric value, for example Constant.GameTime
    /// matches id 11; returns null when absent.
    /// </summary>
    static constantsDB getConstantByID(Constant co)
    {
        List<constantsDB> sources = GetDataList<constantsDB>();
        for (int i = 0; i < sources.Count; i++)
        {
            if (sources[i].id == (int)co)
            {
                return sources[i];
            }
        }
        return null;
    }
    public static int GetConstantValueI(Constant co)
    {
        constantsDB db = getConstantByID(co);
        if (db != null)
        {
            if (db.type == 1)
            {
                // Example: a type 1 row with constants "30" gives 30; text that int.Parse rejects
                // throws rather than returning 0.
                return int.Parse(db.constants);
            }
        }

        return 0;
    }
    public static float GetConstantValueF(Constant co)
    {
        constantsDB db = getConstantByID(co);
        if (db != null)
        {
            if (db.type == 2)
            {
                // InvariantCulture keeps "0.5" parsing as one half on devices whose locale uses a
                // comma as the decimal separator.
                return float.Parse(db.constants, CultureInfo.InvariantCulture);
            }
        }
        return 0;
    }
    public static float[] GetConstantValueA(Constant co)
    {
        constantsDB db = getConstantByID(co);
        if (db != null)
        {
            if (db.type == 4)
            {
                // Example: "1,2.5,4" yields [1, 2.5, 4]; because the comma separates values,
                // decimals must use a point.
                string[] parts = db.constants.Split(',');
                float[] values = new float[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                }

                return values;
            }
        }

        return null;
    }
    public static string GetConstantValueS(Constant co)
    {
        constantsDB db = getConstantByID(co);
        if (db != null)
        {
            if (db.type == 3)
            {
                return db.constants;
            }
        }

        return null;
    }

    #endregion

    #region propDB

    public static List<propDB> GetpropDBList()
    {
        return GetDataList<propDB>();
    }
    public static propDB GetpropDBbyID(int id)
    {
        // Returns the first row with a matching id; ids are not checked for duplicates, so a
        // repeated id returns its earliest row.
        List<propDB> allpropDB = GetpropDBList();
        for (int i = 0; i < allpropDB.Count; i++)
        {
            if (allpropDB[i].id == id)
            {
                return allpropDB[i];
            }
        }
        return null;
    }
    public static List<ItemInfo> GetItemList()
    {
        List<ItemInfo> allItemInfos = new List<ItemInfo>();
        List<propDB> allpropDB = GetpropDBList();
        for (int i = 0; i < allpropDB.Count; i++)
        {
            ItemInfo info = new ItemInfo();
            info.db = allpropDB[i];
            allItemInfos.Add(info);
        }
        return allItemInfos;
    }
    #endregion

    #region levelDB
    public static levelDB GetLvdbByCoin(int coin)
    {
        List<levelDB> alllvDB = GetDataList<levelDB>();
        // Scans from the last row back and returns the first row whose gold the coin count
        // reaches. With golds 0, 10, 30 in file order, coin 15 skips the 30 row and returns the 10
        // row; a coin count below every gold returns null.
        for (int i = alllvDB.Count - 1; i >= 0; i--)
        {
            if (coin >= alllvDB[i].gold)
            {
                return alllvDB[i];
            }
        }
        return null;
    }
    public static levelDB GetLvdbByLv(int lv)
    {
        List<levelDB> alllvDB = GetDataList<levelDB>();
        for (int i = 0; i < alllvDB.Count; i++)
        {
            if (alllvDB[i].level == lv)
            {
                return alllvDB[i];
            }
        }
        return null;
    }
    #endregion
    #region mapDB
    /// <summary>
    /// Matches the id column, not a position in the list.
    /// </summary>
    public static mapDB GetMapdbByID(int index)
    {
        List<mapDB> mapdb = GetDataList<mapDB>();
        for (int i = 0; i < mapdb.Count; i++)
        {
            if (mapdb[i].id == index)
            {
                return mapdb[i];
            }
        }
        return null;
    }
    #endregion
    #region npcDB
    /// <summary>
    /// 获取npc列表
    /// </summary>
    /// <returns></returns>
    public static List<npcDB> GetAllnpcDB()
    {
        return GetDataList<npcDB>();
    }
    /// <summary>
    /// 获取npcName
    /// </summary>
    /// <returns></returns>
    public static string GetNpcName(int id)
    {
        // Both name and flag read the usa_ columns. An id with no npc row makes GetnpcDBByID
        // return null, and this member access then throws.
        return GetnpcDBByID(id).usa_name;
    }
    public static string GetNpcFlag(int id)
    {
        return GetnpcDBByID(id).usa_flag_image;
    }
    /// <summary>
    /// 获取npcDB
    /// </summary>
    /// <returns></returns>
    public static npcDB GetnpcDBByID(int id)
    {
        List<npcDB> allnpc = GetAllnpcDB();
        for (int i = 0; i < allnpc.Count; i++)
        {
            if (allnpc[i].id == id)
            {
                return allnpc[i];
            }
        }
        return null;
    }
    #endregion



    #region 竞技场
    public static competitiveDB GetcompetitiveDBByOrder(int order)
    {
        var competitive = GetDataList<competitiveDB>();
        for (int i = 0; i < competitive.Count; i++)
        {
            if (competitive[i].order == order)
                return competitive[i];
        }
        return null;
    }
    #endregion

    #region 等级db
    /// <summary>
    /// 根据等级查询
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static phaseDB GetphaseDBByLv(int lv)
    {
        // Compares against the id column, not the level column.
        var source = GetDataList<phaseDB>();
        for (int i = 0; i < source.Count; i++)
        {
            if (source[i].id == lv)
                return source[i];
        }
        return null;
    }
    /// <summary>
    /// 根据经验查询
    /// </summary>
    /// <param name="exp"></param>
    /// <returns></returns>
    public static phaseDB GetphaseDBByExp(int exp)
    {
        var source = GetDataList<phaseDB>();
        // Same backward threshold scan as GetLvdbByCoin, on star: with stars 0, 5, 12, exp 7
        // returns the star 5 row; exp below every star returns null.
        for (int i = source.Count-1; i >= 0; i--)
        {
            if (exp >= source[i].star)
                return source[i];
        }
        return null;
    }
    /// <summary>
    /// 获取称号
    /// </summary>
    /// <param name="exp"></param>
    /// <returns></returns>
    public static string GetphaseName(int exp)
    {
        // Repeats the GetphaseDBByExp scan but returns only usa_name, or null below the lowest
        // star.
        var source = GetDataList<phaseDB>();
        for (int i = source.Count - 1; i >= 0; i--)
        {
            if (exp >= source[i].star)
                return source[i].usa_name;
        }
        return null;
    }
    #endregion

    #region skinDB
    public static skinDB GetskinDBByID(int id)
    {
        var source = GetDataList<skinDB>();
        for (int i = 0; i < source.Count; i++)
        {
            if (source[i].id == id)
                return source[i];
        }
        return null;
    }
    public static List<skinDB> GetAllskinDB()
    {
        return GetDataList<skinDB>();
    }
    #endregion
    #region shopDB
    public static List<shopDB> GetAllShopDB()
    {
        return GetDataList<shopDB>();
    }
    public static shopDB GetShopDBbyID(int id)
    {
        var source = GetDataList<shopDB>();
        for (int i = 0; i < source.Count; i++)
        {
            if (source[i].id == id)
                return source[i];
        }
        return null;
    }
    #endregion
    #region burydb
    public static buryDB GetburyDBbyID(int id)
    {
        var source = GetDataList<buryDB>();
        for (int i = 0; i < source.Count; i++)
        {
            if (source[i].id == id)
                return source[i];
        }
        return null;
    }
    #endregion
    #region 多语言
    public static List<wordsDB> GetwordsDBbyID(int uiid)
    {
        var source = GetDataList<wordsDB>();
        // Collects every row for the UI id in file order; an id with no rows gives an empty list,
        // not null.
        List<wordsDB> ui = new List<wordsDB>();
        for (int i = 0; i < source.Count; i++)
        {
            if (source[i].key == uiid)
                ui.Add(source[i]);
        }
        return ui;
    }
    public static string GetLocalText(int id)
    {
        var source = GetDataList<system_wordsDB>();
        for (int i = 0; i < source.Count; i++)
        {
            if (source[i].id == id)
                return source[i].usa_words;
        }
        // A missing id yields an empty string, not null.
        return "";
    }
    #endregion
}
