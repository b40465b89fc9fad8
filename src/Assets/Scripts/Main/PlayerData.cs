using UnityEngine;

/// <summary>
/// Field names are the keys stored in PlayerData.txt, so renaming one changes the save format.
/// </summary>
public class PlayerData
{
    public string Name = "player01";
    public int ShowPhaseLv = 2;//菜单上显示的的等级
    public int HighestScore;//最高分
    public bool IsAddHp;//是否添加血量
    public int Exp;//经验
    public bool IsAdsOff;//是否已经关闭广告
}
