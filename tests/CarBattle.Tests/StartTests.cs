using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheMenuAndKeepsItsData()
    {
        string output = GameSession.Boot("wait 1\nshow Canvas/UI_Main/start\n");
        Assert.Contains("[store] initialize", output);
        Assert.Contains("num \"0\"", output);
        Assert.Contains("input=\"player01\"", output);
        Assert.True(File.Exists(Path.Combine(GameSession.s_Folder, "PlayerData.txt")));
        Assert.NotNull(GameSession.Find("Car_Player"));

        GameSession.Run("type Canvas/UI_Main/start/playername/InputField Rita\n");
        output = GameSession.Restart("wait 1\nshow Canvas/UI_Main/start/playername\n");
        Assert.Contains("input=\"Rita\"", output);
    }
}
