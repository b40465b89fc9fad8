using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheMenuAndReadsItsDataBack()
    {
        string output = GameSession.Boot("wait 1\nshow Canvas/UI_Main/start\n");
        Assert.Contains("[store] initialize", output);
        Assert.Contains("num \"0\"", output);
        Assert.Contains("input=\"player01\"", output);
        Assert.Contains("Text \"Bronze I\"", output);
        Assert.NotNull(GameSession.Find("Car_Player"));
        foreach (string file in new[] { "PlayerData.txt", "SkinData.txt", "SkinConditionData.txt" })
        {
            Assert.True(File.Exists(Path.Combine(GameSession.s_Folder, file)));
        }

        File.WriteAllText(Path.Combine(GameSession.s_Folder, "PlayerData.txt"), "{\"Name\":\"Rita\",\"HighestScore\":42,\"Exp\":12}");
        output = GameSession.Restart("wait 1\nshow Canvas/UI_Main/start\n");
        Assert.Contains("num \"42\"", output);
        Assert.Contains("input=\"Rita\"", output);
        Assert.Contains("Text (1) \"12/20\"", output);
    }
}
