/*
 * Holds the session's single PlayerData and saves it as one JSON line in PlayerData.txt through
 * LocalFileTool. Init must run before any other member: it loads the saved object, or starts from
 * PlayerData's defaults when the file is missing or empty. Every setter changes one field and
 * rewrites the whole file.
 */
using UnityEngine;

public class PlayerDataMgr
{
    #region 属性
    static PlayerData playerdata;
    public static PlayerData playerData
    {
        get { return playerdata; }
        set { playerdata = value; }
    }
    /// <summary>
    /// 获取玩家等级阶段
    /// </summary>
    /// <returns></returns>
    public static int GetPhaseLv()
    {
        // Maps Exp through the phaseJson star thresholds; Exp below the lowest star gives null,
        // and the id access then throws.
        return GameLocalData.GetphaseDBByExp(playerdata.Exp).id;
    }
    public static phaseDB GetPhaseDb()
    {
        return GameLocalData.GetphaseDBByExp(playerdata.Exp);
    }
    #endregion
    #region 方法
    public static void Init()
    {
        var data = LocalFileTool.GetData<PlayerData>("PlayerData.txt");
        if (data == null)
        {
            playerdata = new PlayerData();
        }
        else
        {
            playerdata = data;
        }
    }
    #region set方法
    public static void SetIsAddHp(bool isAddHp)
    {
        playerdata.IsAddHp = isAddHp;
        SavePlayerData();
    }
    public static void SetShowPhaseLv(int lv)
    {
        playerdata.ShowPhaseLv = lv;
        SavePlayerData();
    }
    public static void AddShowPhaseLv()
    {
        playerdata.ShowPhaseLv += 1;
        SavePlayerData();
    }
    public static void SavePlayerData()
    {
        LocalFileTool.SaveData2Json("PlayerData.txt", PlayerDataMgr.playerData);
    }
    #endregion
    #endregion
}
