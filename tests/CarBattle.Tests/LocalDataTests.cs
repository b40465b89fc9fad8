using System;
using System.IO;
using Xunit;

public class LocalDataTests
{
    static string NewPersistentFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "carbattle-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        LocalFileTool.s_FileRootPath = folder;
        return folder;
    }

    [Fact]
    public void PlayerDataIsSavedAndReadBack()
    {
        string folder = NewPersistentFolder();
        PlayerDataMgr.Init();
        Assert.Equal("player01", PlayerDataMgr.playerData.Name);
        Assert.False(File.Exists(Path.Combine(folder, "PlayerData.txt")));

        PlayerDataMgr.playerData.Name = "Ana";
        PlayerDataMgr.playerData.Exp = 12;
        PlayerDataMgr.SetIsAddHp(true);
        PlayerDataMgr.playerData = null;
        PlayerDataMgr.Init();

        Assert.Single(File.ReadAllLines(Path.Combine(folder, "PlayerData.txt")));
        Assert.Equal("Ana", PlayerDataMgr.playerData.Name);
        Assert.Equal(12, PlayerDataMgr.playerData.Exp);
        Assert.True(PlayerDataMgr.playerData.IsAddHp);
    }

    [Fact]
    public void LoginDaysCountANewDayOnce()
    {
        NewPersistentFolder();
        SkinMgr.s_SCdata = new SkinConditionData();
        SkinMgr.s_SCdata.LoginTime = DateTime.Now.AddDays(-1).Ticks;
        SkinMgr.s_SCdata.TodayGameTimes = 3;

        SkinMgr.UpdateLoginDay();
        Assert.Equal(2, SkinMgr.s_SCdata.AllloginTimes);
        Assert.Equal(0, SkinMgr.s_SCdata.TodayGameTimes);

        SkinMgr.UpdateLoginDay();
        Assert.Equal(2, SkinMgr.s_SCdata.AllloginTimes);
        Assert.Equal(2, SkinMgr.GetConditionData().AllloginTimes);
    }

    [Theory]
    [InlineData(45, "45s")]
    [InlineData(125, "02:05")]
    [InlineData(3725, "01:02:05")]
    [InlineData(90061, "1d 01:01:01")]
    public void SecondsShowAsTime(int sec, string shown)
    {
        Assert.Equal(shown, UITools.ChangeSecToTime(sec));
    }
}
