using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrashTests
{
    const string Battle = "Canvas/UI_Main/battle/";

    // Starts a match and stays in its 3 s countdown, where no car drives: crashes staged there are left to the game.
    static MapMgr StartMatch(int seed = 7)
    {
        GameSession.Boot("seed " + seed + "\nwait 1\nclick Canvas/UI_Main/start/startbtn\nwait 0.3\n");
        return MapMgr.GetInstance();
    }

    static Entity Place(GameObject car, float x, float z, float yaw, int coins)
    {
        car.transform.position = new Vector3(x, 0, z);
        car.transform.eulerAngles = new Vector3(0, yaw, 0);
        Entity entity = car.GetComponent<Entity>();
        entity.m_coin = coins;
        entity.updateLv();
        return entity;
    }

    static string Anim(Entity car)
    {
        return car.transform.GetChild(0).GetComponent<Animator>().state;
    }

    [Fact]
    public void ARearHitCostsAHeartAndCoinsAndAKnockoutPaysTheKillBonus()
    {
        MapMgr map = StartMatch();
        Entity player = Place(map.m_Player, 0, 0, 0, 40);
        // Rammed from behind: a heart and reverse_gold (30 %) of 40 coins, which reach the attacker 0.8 s later with the hit bonus.
        Entity ai = Place(map.m_Enemy[0], 0, -0.7f, 0, 0);
        string output = GameSession.Run("wait 0.1\n");
        Assert.Contains("CallStatic vibrate(AndroidJavaObject(com.unity3d.player.UnityPlayer.currentActivity), 50)", output);
        Assert.Contains("[audio] backside", output);
        Assert.Equal("hit02", Anim(player));
        Assert.Equal(1, player.m_Hp);
        Assert.Equal(28, player.m_coin);
        Assert.True(GameSession.Active(Battle + "hp1/hp"));
        Assert.False(GameSession.Active(Battle + "hp2/hp"));
        GameSession.Run("wait 0.8\n");
        Assert.Equal(12 + 5, ai.m_coin);
        Assert.Equal(5, ai.m_bonus);

        // The player rams a one-heart car: the kill bonus at once, its 4 coins and the hit bonus later.
        Entity victim = Place(map.m_Enemy[1], 10, -9.3f, 0, 4);
        Place(map.m_Player, 10, -10, 0, player.m_coin);
        output = GameSession.Run("wait 0.1\nshow Canvas/UI_Main\n");
        Assert.Contains("\"You knocked out " + victim.name + "! +20\"", output);
        Assert.Contains("\"Hit bonus +5\"", output);
        GameSession.Run("wait 0.8\n");
        Assert.True(victim == null);
        Assert.Equal(28 + 20 + 4 + 5, player.m_coin);
        Assert.Equal(25, player.m_bonus);
        Assert.Equal("1", GameSession.Text(Battle + "coin"));
    }

    [Fact]
    public void SideHeadOnAndShieldedHitsCostNoHeartAndVibrationCanBeOff()
    {
        try
        {
            UI_Main.s_IsVibrate = false;
            MapMgr map = StartMatch();
            Entity player = Place(map.m_Player, 0, 0, 0, 40);
            Place(map.m_Enemy[0], -0.7f, 0, 90, 0);
            string output = GameSession.Run("wait 0.5\n");
            Assert.Equal("hit01", Anim(player));
            Assert.True(player.transform.position.x > 0.5f);

            Place(map.m_Player, 10, -10, 0, 40);
            Entity ai = Place(map.m_Enemy[1], 10, -9.3f, 180, 0);
            output += GameSession.Run("wait 0.5\n");
            Assert.Equal("hit03", Anim(player));
            Assert.Equal("hit03", Anim(ai));
            Assert.True(ai.transform.position.z - player.transform.position.z > 1.5f);
            Assert.Equal(2, player.m_Hp);
            Assert.Equal(40, player.m_coin);

            Place(map.m_Player, 20, 20, 0, 40);
            Place(map.m_Enemy[2], 20, 19.3f, 0, 0);
            typeof(Entity).GetField("m_ShiledTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, 5f);
            output += GameSession.Run("wait 0.1\n");
            Assert.Equal("hit02", Anim(player));
            Assert.Equal(2, player.m_Hp);
            Assert.DoesNotContain("[android]", output);
        }
        finally
        {
            UI_Main.s_IsVibrate = true;
        }
    }

    [Fact]
    public void KnockedIntoAWallACarLosesAHeartAndTheFlankShareOrAllItsCoins()
    {
        // Side hits push a car about a unit; into a wall it loses a heart and flank_gold (15 %), or dies and loses all.
        MapMgr map = StartMatch();
        Entity player = Place(map.m_Player, 32.2f, -0.4f, 56, 0);
        Entity ai = Place(map.m_Enemy[0], 32.8f, 0, 0, 40);
        Entity killer = Place(map.m_Enemy[1], -32.2f, -0.4f, -56, 0);
        Entity victim = Place(map.m_Enemy[2], -32.8f, 0, 0, 4);
        GameSession.Run("wait 0.4\n");
        Assert.Equal(1, ai.m_Hp);
        Assert.Equal(40 - 6, ai.m_coin);
        Assert.True(victim.isdead);
        Assert.Equal(1, killer.m_KillNum);
        GameSession.Run("wait 0.9\n");
        Assert.Equal(6, player.m_coin);
        Assert.Equal(20 + 4, killer.m_coin);
        Assert.True(victim == null);
    }

    [Fact]
    public void ReviveNeedsATimeLeftTheFirstMinuteAndFiveCars()
    {
        MapMgr map = StartMatch();
        Assert.True(map.IsCanRevive());
        map.m_ReviveTimes = 0;
        Assert.False(map.IsCanRevive());
        map.m_ReviveTimes = 1;
        map.m_TimeSec = 60f;
        Assert.True(map.IsCanRevive());
        map.m_TimeSec = 59.9f;
        Assert.False(map.IsCanRevive());
        map.m_TimeSec = 120f;
        for (int i = 4; i < map.m_Enemy.Count; i++)
        {
            Object.Destroy(map.m_Enemy[i]);
        }
        GameSession.Run("wait 0.02\n");
        Assert.True(map.IsCanRevive());
        Object.Destroy(map.m_Enemy[3]);
        GameSession.Run("wait 0.02\n");
        Assert.False(map.IsCanRevive());
    }

    // The player, with 8 coins and one heart, is hit from behind; the revive panel opens 0.8 s later.
    static Entity KnockOutThePlayer(out MapMgr map)
    {
        map = StartMatch();
        Entity player = Place(map.m_Player, 0, 0, 0, 8);
        Place(map.m_Enemy[0], 0, -0.7f, 0, 0);
        GameSession.Run("wait 0.82\n");
        return player;
    }

    [Fact]
    public void DeathOpensARevivePanelThatAnAdAnswers()
    {
        MapMgr map;
        Entity player = KnockOutThePlayer(out map);
        Assert.True(player.isdead);
        Assert.Equal(0, player.m_coin);
        Assert.Equal("10", GameSession.Text(Battle + "revive/time"));
        GameSession.Run("wait 3\n");
        Assert.Equal("7", GameSession.Text(Battle + "revive/time"));
        Assert.InRange(GameSession.Find(Battle + "revive/circle").GetComponent<Image>().fillAmount, 0.29f, 0.32f);

        string output = GameSession.Run("click " + Battle + "revive/Button2\n");
        Assert.Contains("[ads] rewarded ad played: Finished", output);
        Assert.False(GameSession.Active(Battle + "revive"));
        Assert.False(player.isdead);
        Assert.Equal(1, player.m_Hp);
        Assert.Equal(8, player.m_coin);
        Assert.True(GameSession.Active("Car_Player/Coin_V"));
        Assert.Equal(0, map.m_ReviveTimes);
    }

    [Fact]
    public void DecliningOrRunningOutTheRevivePanelEndsThePlayersMatch()
    {
        MapMgr map;
        KnockOutThePlayer(out map);
        GameSession.Run("click " + Battle + "revive/Button\nwait 2\n");
        Assert.False(GameSession.Active(Battle + "revive"));
        Assert.Null(GameSession.Find("Car_Player"));
        Assert.True(GameSession.Active(Battle + "win"));

        KnockOutThePlayer(out map);
        GameSession.Run("wait 9.9\n");
        Assert.True(GameSession.Active(Battle + "revive"));
        GameSession.Run("wait 0.2\n");
        Assert.False(GameSession.Active(Battle + "revive"));
        Assert.Null(GameSession.Find("Car_Player"));
    }

    [Fact]
    public void OpponentsDriveCollectAndKnockEachOtherOut()
    {
        MapMgr map = StartMatch(12);
        List<Vector3> starts = map.m_Enemy.ConvertAll(car => car.transform.position);
        GameSession.Run("wait 10\n");
        int knockedOut = 0;
        int kills = 0;
        for (int i = 0; i < starts.Count; i++)
        {
            if (map.m_Enemy[i] == null)
            {
                knockedOut++;
                continue;
            }
            Entity ai = map.m_Enemy[i].GetComponent<Entity>();
            Assert.True(Vector3.Distance(starts[i], ai.transform.position) > 5, ai.name);
            Assert.True(ai.m_coin > 0, ai.name);
            kills += ai.m_KillNum;
        }
        Assert.True(knockedOut > 0);
        Assert.True(kills > 0);
    }

    [Fact]
    public void AnOpponentAttacksACarJustAheadOfItWhereverOnTheMap()
    {
        MapMgr map = StartMatch();
        AIctr ai = map.m_Enemy[0].GetComponent<AIctr>();
        Place(map.m_Enemy[0], 0, -2, 0, 0);
        Transform ahead = Place(map.m_Enemy[1], 0, 1, 0, 0).transform;
        Transform behind = Place(map.m_Enemy[2], 0, -5, 0, 0).transform;
        MethodInfo isCanAttack = typeof(AIctr).GetMethod("isCanAttack", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True((bool)isCanAttack.Invoke(ai, new object[] { ahead }));
        Assert.False((bool)isCanAttack.Invoke(ai, new object[] { behind }));
    }

    [Fact]
    public void TheArenaShrinksWithWarningsThenStonesThatHurtCarsAndClearCoinsAndItems()
    {
        string output = GameSession.Boot("seed 12\nwait 1\nclick Canvas/UI_Main/start/startbtn\nwait 59.9\n");
        Assert.DoesNotContain("[audio] warn", output);
        output = GameSession.Run("wait 0.2\n");
        Assert.Equal(24, output.Split("[audio] warn").Length - 1);

        GameSession.Run("wait 2.7\n");
        MapMgr map = MapMgr.GetInstance();
        Entity player = Place(map.m_Player, 30, -4, 0, 40);
        GameObject coin = map.m_Coins.Find(c => c.transform.parent == null);
        coin.transform.position = new Vector3(28, 0, 2);
        GameObject item = map.m_Items[0];
        item.transform.position = new Vector3(32, 0, -2);
        Assert.Equal(2, player.m_Hp);
        GameSession.Run("wait 0.3\n");
        Transform stone = GameSession.Find("Map_01(Clone)/Stone(Clone)").transform;
        Assert.Equal(1, player.m_Hp);
        Assert.DoesNotContain(coin, map.m_Coins);
        Assert.True(item == null);
        Assert.DoesNotContain(item, map.m_Items);
        GameSession.Run("wait 0.5\n");
        Assert.False(stone.GetChild(0).GetComponent<BoxCollider>().isTrigger);
    }
}
