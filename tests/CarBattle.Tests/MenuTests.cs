using System;
using System.IO;
using com.audio;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    const string Menu = "Canvas/UI_Main/";
    const string Skins = "Canvas/UI_Skin/";
    const string Items = "Canvas/UI_Skin/pop/Scroll View/Viewport/Content/";

    static string PlayerCar()
    {
        return GameSession.Find("Car_Player").transform.GetChild(0).name;
    }

    // Boots once so the folder exists, then starts again with these skins saved (owned: chosen, new, popup shown).
    static string BootWithSkins(string commands, params string[] skins)
    {
        GameSession.Boot();
        File.WriteAllLines(Path.Combine(GameSession.s_Folder, "SkinData.txt"), skins);
        return GameSession.Restart(commands);
    }

    static string Skin(int id, bool isNew, bool isChoose, bool isShowedPop)
    {
        return "{\"id\":" + id + ",\"isNew\":" + (isNew ? "true" : "false") + ",\"isChoose\":" + (isChoose ? "true" : "false")
            + ",\"isShowedPop\":" + (isShowedPop ? "true" : "false") + "}";
    }

    [Fact]
    public void AnEmptyNameFallsBackToPlayer01AndIsKept()
    {
        GameSession.Boot("wait 1\ntype " + Menu + "start/playername/InputField Rita\ntype " + Menu + "start/playername/InputField\n");
        Assert.Contains("\"Name\":\"player01\"", File.ReadAllText(Path.Combine(GameSession.s_Folder, "PlayerData.txt")));

        string output = GameSession.Restart("wait 1\nshow " + Menu + "start/playername\n");
        Assert.Contains("input=\"player01\"", output);
    }

    [Fact]
    public void DraggingOnTheMenuTurnsThePlayersCar()
    {
        GameSession.Boot("wait 1\npress " + Menu + "start/bgb 540 960\nmove 560 960\nmove 460 960\n");
        Assert.Equal(270, GameSession.Find("Car_Player").transform.eulerAngles.y, 2);

        GameSession.Run("move 660 1060\nrelease\nwait 0.5\n");
        Assert.Equal(45, GameSession.Find("Car_Player").transform.eulerAngles.y, 2);
    }

    [Fact]
    public void NewSkinPopupsUseTheSkinOrClose()
    {
        string output = BootWithSkins("wait 1\nshow Canvas/UI_Popup2\nclick Canvas/UI_Popup2/pop/Button\nwait 0.5\nshow Canvas/UI_Popup2\n",
            Skin(1, false, true, true), Skin(2, true, false, false), Skin(3, true, false, false));
        Assert.Contains("icon sprite=icon_car_taxi", output);
        Assert.Contains("icon sprite=icon_car_police", output);
        Assert.Equal("car_taxi", PlayerCar());

        GameSession.Run("click Canvas/UI_Popup2/pop/c\n");
        Assert.Null(GameSession.Find("Canvas/UI_Popup2"));
        Assert.Equal("car_taxi", PlayerCar());
        Assert.DoesNotContain("\"isShowedPop\":false", File.ReadAllText(Path.Combine(GameSession.s_Folder, "SkinData.txt")));
    }

    [Fact]
    public void SkinsScreenListsSelectsChoosesAndRefusesAnUnpaidBuy()
    {
        BootWithSkins("wait 1\nclick " + Menu + "start/skinbtn\n", Skin(1, false, true, true), Skin(3, true, false, true));
        Assert.True(GameSession.Active(Items + "1/choose"));
        Assert.True(GameSession.Active(Items + "3/new"));
        Assert.True(GameSession.Active(Items + "2/bg"));
        Assert.False(GameSession.Active("Canvas/UI_Main"));

        GameSession.Run("click " + Items + "3\nclick " + Skins + "pop/choosebtn1\n");
        Assert.NotNull(GameSession.Find(Skins + "car_police(Clone)"));
        Assert.False(SkinMgr.GetSkinDataByID(3).isNew);
        Assert.True(GameSession.Active(Items + "3/choose"));
        Assert.False(GameSession.Active(Items + "1/choose"));
        Assert.Equal("car_police", PlayerCar());

        string output = GameSession.Run("click " + Items + "2\nclick " + Skins + "pop/buybtn\n");
        Assert.Equal("Knock out 3 cars in one match", GameSession.Find(Skins + "pop/con/con").GetComponent<Text>().text);
        Assert.Equal("0/3", GameSession.Find(Skins + "pop/con/num").GetComponent<Text>().text);
        Assert.Contains("[store] declined (unpaid): car_taxi", output);
        Assert.Null(SkinMgr.GetSkinDataByID(2));

        Transform model = GameSession.Find(Skins + "car_taxi(Clone)").transform;
        GameSession.Run("press " + Skins + "bg 500 900\nmove 520 900\nmove 560 900\nmove 600 910\nrelease\nclick " + Skins + "bg\n");
        Assert.Equal(172, model.eulerAngles.y, 2);
        Assert.Equal("standby01", model.GetComponentInChildren<Animator>().state);

        GameSession.Run("click " + Skins + "pop/Button\n");
        Assert.Null(GameSession.Find("Canvas/UI_Skin"));
        Assert.True(GameSession.Active(Menu + "start"));
    }

    [Fact]
    public void SettingsSwitchVibrationEffectsAndMusic()
    {
        try
        {
            GameSession.Boot("wait 1\nclick " + Menu + "start/top/Button1\nclick " + Menu + "operation/vbtn1\nclick " + Menu + "operation/ebtn1\n");
            string output = GameSession.Run("click " + Menu + "operation/mbtn1\nclick " + Menu + "operation/btn\nclick " + Menu + "operation/gcbtn1\n");
            Assert.DoesNotContain("[audio]", output);
            Assert.Contains("[app] OpenURL http://203.0.113.10/policy.htm", output);
            Assert.Contains("[gamecenter] leaderboard", output);
            Assert.True(GameSession.Active(Menu + "operation/vbtn2"));
            Assert.DoesNotContain("[android]", GameSession.Printed(() => MoblieInterFace.PluginVibrate(50)));

            output = GameSession.Restart("wait 1\nclick " + Menu + "start/top/Button1\nclick " + Menu + "operation/ebtn2\nclick " + Menu + "operation/mbtn2\n"
                + "click " + Menu + "operation/vbtn2\nclick " + Menu + "operation/close\n");
            Assert.DoesNotContain("[audio] game_bgm", output);
            Assert.Contains("[audio] click0", output);
            Assert.True(AudioManager.isBGMOpen());
            Assert.Contains("[android]", GameSession.Printed(() => MoblieInterFace.PluginVibrate(50)));
            Assert.False(GameSession.Active(Menu + "operation"));
        }
        finally
        {
            UI_Main.s_IsVibrate = true;
            AudioManager.SetAudioEffectVolumns(1);
            AudioManager.SetAudioBackgroundVolumns(1);
        }
    }

    [Fact]
    public void UnpaidRemoveAdsKeepsTheButtonAndTips()
    {
        string output = GameSession.Boot("wait 1\nclick " + Menu + "start/top/Button2\nwait 0.1\n");
        Assert.Contains("[store] declined (unpaid): com.carbattle.removeads", output);
        Assert.Contains("PaymentDeclined", GameSession.Find(Menu + "tiptext(Clone)").GetComponent<Text>().text);
        Assert.True(GameSession.Active(Menu + "start/top/Button2"));
        Assert.False(PlayerDataMgr.playerData.IsAdsOff);
    }

    [Fact]
    public void PaidRemoveAdsHidesTheButtonForGood()
    {
        try
        {
            UnityPurchasing.SetPaidForTests(true);
            string output = GameSession.Boot("wait 1\nclick " + Menu + "start/top/Button2\n");
            Assert.Contains("[store] paid: com.carbattle.removeads", output);
            Assert.False(GameSession.Active(Menu + "start/top/Button2"));
        }
        finally
        {
            UnityPurchasing.SetPaidForTests(false);
        }
        GameSession.Restart("wait 1\n");
        Assert.False(GameSession.Active(Menu + "start/top/Button2"));
    }

    [Fact]
    public void AdForAnExtraHeartIsKeptForTheNextMatch()
    {
        string output = GameSession.Boot("wait 1\nclick " + Menu + "start/ad2/btn\n");
        Assert.Contains("[ads] rewarded ad played: Finished", output);
        Assert.False(GameSession.Active(Menu + "start/ad2"));

        GameSession.Restart("wait 1\n");
        Assert.False(GameSession.Active(Menu + "start/ad2"));
        Assert.Contains("\"IsAddHp\":true", File.ReadAllText(Path.Combine(GameSession.s_Folder, "PlayerData.txt")));

        GameSession.Run("click " + Menu + "start/startbtn\nwait 0.1\n");
        Assert.Equal(1, GameSession.Find("Car_Player").GetComponent<Entity>().m_bonusHp);
        Assert.False(PlayerDataMgr.playerData.IsAddHp);
    }

    [Fact]
    public void TrackedActionsSendAnalyticsAndLogsAreCollected()
    {
        string output = GameSession.Boot("wait 1\nclick " + Menu + "start/top/Button1\nclick " + Menu + "operation/gcbtn1\nclick " + Menu + "operation/close\n"
            + "click " + Menu + "start/top/Button2\nclick " + Menu + "start/skinbtn\nclick " + Skins + "pop/Button\nclick " + Menu + "start/startbtn\n");
        string[] events =
        {
            "menu {menu_show=1}", "setting {setting_open=1}", "ranking {ranking_open=1}", "remove_ad {remove_ad_click=1}",
            "avatar {skin_open=1}", "level {level_start=1}",
        };
        int at = 0;
        foreach (string e in events)
        {
            at = output.IndexOf("[facebook] event " + e, at, StringComparison.Ordinal);
            Assert.True(at >= 0, e);
        }

        Debug.LogWarning("menu test warning");
        Assert.Contains("<color=#A90404FF>Init</color>", MyDebug.names);
        Assert.Contains("<color=#FFD800FF>menu test warning</color>", MyDebug.names);
    }

    [Fact]
    public void PrototypeCarsWanderInTheSquareAndThePlayerTurnsWithTheMouse()
    {
        Engine.Reset();
        GameStart.CreateTest11Scene();
        string output = GameSession.Run("seed 3\nkey Mouse0 down\nwait 0.2\nkey Mouse0 up\ngui Vibrate\nwait 0.02\n");
        Assert.Equal(70, GameSession.Find("car1").transform.eulerAngles.y, 2);
        Assert.Contains("CallStatic Vibrate(100)", output);

        // Alone, so that no crash throws it out: a wandering car turns back at the walls.
        GameSession.Find("car1").SetActive(false);
        GameSession.Find("car3").SetActive(false);
        GameSession.Find("car4").SetActive(false);
        Transform car = GameSession.Find("car2").transform;
        float heading = car.eulerAngles.y;
        for (int i = 0; i < 100; i++)
        {
            GameSession.Run("wait 0.2\n");
            Assert.InRange(car.position.x, -1f, 13f);
            Assert.InRange(car.position.z, -1f, 13f);
        }
        Assert.NotEqual(heading, car.eulerAngles.y);
    }
}
