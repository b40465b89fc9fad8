using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    const string Menu = "Canvas/UI_Main/";
    const string Win = "Canvas/UI_Main/battle/win/";
    const string Progress = "Canvas/UI_Main/start/score/Text (1)";

    static string Saved(string file)
    {
        return File.ReadAllText(Path.Combine(GameSession.s_Folder, file));
    }

    // A new folder (with this PlayerData.txt), start, countdown over.
    static Entity StartMatch(string playerData = "{}")
    {
        GameSession.Boot();
        File.WriteAllText(Path.Combine(GameSession.s_Folder, "PlayerData.txt"), playerData);
        GameSession.Restart("seed 3\nwait 1\nclick " + Menu + "start/startbtn\nwait 4\n");
        return MapMgr.GetInstance().m_Player.GetComponent<Entity>();
    }

    static string TimeUp()
    {
        MapMgr.GetInstance().m_TimeSec = 0.01f;
        return GameSession.Run("wait 0.1\n");
    }

    // The player's results row (rows are copies of the hidden template, child 0) and its place.
    static int PlayerRow(out Transform row)
    {
        Transform items = GameSession.Find(Win + "items").transform;
        int i = 1;
        while (!items.GetChild(i).Find("bg3").gameObject.activeSelf)
        {
            i++;
        }
        row = items.GetChild(i);
        return i;
    }

    [Fact]
    public void TimeUpRanksTheCarsAndSavesStarsScoreAndCounters()
    {
        Entity player = StartMatch();
        player.AddCoins(120);
        player.m_KillNum = 3;
        string output = TimeUp();
        Transform row;
        Assert.Equal(1, PlayerRow(out row));
        Assert.Equal("120", row.Find("coinnum").GetComponent<Text>().text);
        Assert.Equal("10", row.Find("starnum").GetComponent<Text>().text);
        Assert.True(GameSession.Active(Win + "Fireworks"));
        Assert.Contains("[gamecenter] score grp.ccumulated.goldcois = 120", output);
        Assert.Contains("[gamecenter] score grp.kill = 3", output);
        Assert.Contains("[admob] interstitial shown", output);
        Assert.Contains("\"HighestScore\":120,\"IsAddHp\":false,\"Exp\":10", Saved("PlayerData.txt"));
        foreach (string c in new[] { "\"AllKills\":3", "\"AllCoin\":120", "\"AllWin\":1", "\"OneGameLv\":4", "\"AllGameTimes\":1" })
        {
            Assert.Contains(c, Saved("SkinConditionData.txt"));
        }
    }

    [Fact]
    public void MatchEndsWhenThePlayerIsOutOrIsTheLastCar()
    {
        Entity player = StartMatch("{\"HighestScore\":50}");
        player.AddCoins(30);
        player.Damge(9, null);
        string output = GameSession.Run("wait 1\nclick " + Menu + "battle/revive/Button\nwait 0.1\n");
        Transform row;
        Assert.Equal("第" + PlayerRow(out row) + "名", GameSession.Text(Win + "rank"));
        Assert.True(row.Find("dead").gameObject.activeSelf);
        Assert.Contains("[gamecenter] score grp.ccumulated.goldcois = 50", output);

        StartMatch("{\"IsAdsOff\":true}").AddCoins(5);
        MapMgr.GetInstance().m_Enemy.ForEach(car => car.GetComponent<Entity>().Damge(9, null));
        output = GameSession.Run("wait 1\n");
        Assert.Equal(1, PlayerRow(out row));
        Assert.True(MapMgr.GetInstance().m_TimeSec > 100);
        Assert.DoesNotContain("[admob]", output);
    }

    [Fact]
    public void ContinueFliesTheStarsInOnTheNextMapAndShowsThePopups()
    {
        Entity player = StartMatch("{\"Exp\":15}");
        player.AddCoins(50);
        player.m_KillNum = 3;
        TimeUp();
        GameSession.Run("wait 3\nclick " + Win + "Button\nwait 0.3\n");
        Assert.NotNull(GameObject.Find("Map_02(Clone)"));
        Assert.Null(GameObject.Find("Map_01(Clone)"));
        Assert.Equal("15/20", GameSession.Text(Progress));
        Assert.True(GameSession.Active(Menu + "start/score/10"));
        Assert.True(GameSession.Active(Menu + "start/mask"));

        GameSession.Run("wait 1\n");
        Assert.Equal("25/35", GameSession.Text(Progress));
        Assert.Equal(25f / 35f, GameSession.Find(Menu + "start/score/Slider").GetComponent<Slider>().value, 3);
        Assert.False(GameSession.Active(Menu + "start/score/10"));
        Assert.Equal("3", GameSession.Find("Canvas/UI_Popup1/pop/icon/Image").GetComponent<Image>().sprite.name);

        GameSession.Run("click Canvas/UI_Popup1/pop/Button\n");
        Assert.Equal("icon_car_taxi", GameSession.Find("Canvas/UI_Popup2/pop/icon").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void DoubleStarsAdGivesTwiceTheStars()
    {
        StartMatch().AddCoins(50);
        TimeUp();
        // No ad to show: a tip, and the results stay with the stars once.
        Advertisement.SetReadyForTests(false);
        GameSession.Run("wait 3\nclick " + Win + "Button1\n");
        Advertisement.SetReadyForTests(true);
        Assert.Equal("The ad was field", GameSession.Text(Menu + "tiptext(Clone)"));
        Assert.True(GameSession.Active(Win + "Button1"));
        Assert.Contains("\"Exp\":10", Saved("PlayerData.txt"));

        string output = GameSession.Run("click " + Win + "Button1\nwait 1.5\n");
        Assert.Contains("[ads] rewarded ad played: Finished", output);
        Assert.Contains("\"Exp\":20", Saved("PlayerData.txt"));
        Assert.Equal("20/35", GameSession.Text(Progress));
        Assert.NotNull(GameObject.Find("Map_02(Clone)"));
    }

    [Fact]
    public void AdHeartGivesOnlyTheNextMatchOneMoreHeart()
    {
        GameSession.Boot("seed 3\nwait 1\nclick " + Menu + "start/ad2/btn\nclick " + Menu + "start/startbtn\nwait 4\n");
        Entity player = MapMgr.GetInstance().m_Player.GetComponent<Entity>();
        Assert.True(GameSession.Active(Menu + "battle/hp2/hp"));
        Assert.False(player.Damge(1, null));
        Assert.False(GameSession.Active(Menu + "battle/hp2/hp"));
        Assert.True(GameSession.Active(Menu + "battle/hp1/hp"));

        TimeUp();
        GameSession.Run("wait 3\nclick " + Win + "Button\nwait 1.5\n");
        Assert.True(GameSession.Active(Menu + "start/ad2"));
        GameSession.Run("click " + Menu + "start/startbtn\nwait 0.1\n");
        Assert.Equal(1, MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_Hp);
        Assert.False(GameSession.Active(Menu + "battle/hp2"));
    }

    [Fact]
    public void PrototypeCarsBounceOffEachOtherWhenTheyHit()
    {
        Engine.Reset();
        GameStart.CreateTest11Scene();
        GameSession.Find("car3").SetActive(false);
        GameSession.Find("car4").SetActive(false);
        Transform back = GameSession.Find("car1").transform;
        Transform front = GameSession.Find("car2").transform;
        // Just ahead of the player's car, the same way, slower: the player runs into its back.
        front.position = new Vector3(3f, 0f, 1.5f);
        front.eulerAngles = new Vector3(0f, 90f, 0f);
        front.GetComponent<test11>().speed = 1f;
        GameSession.Run("seed 1\nwait 0.3\n");
        Assert.InRange(front.GetComponent<Rigidbody>().velocity.x, 8f, 10f);
        Assert.InRange(back.GetComponent<Rigidbody>().velocity.x, -3f, -2f);
        GameSession.Run("wait 0.5\n");
        Assert.True(front.position.x - back.position.x > 3f);
    }

    [Fact]
    public void RankListSortsByCoinsThenIdOnlyFromTenEntries()
    {
        GameSession.Boot("seed 3\nwait 1\nclick " + Menu + "start/startbtn\nwait 0.5\n");
        MapMgr map = MapMgr.GetInstance();
        List<RankData> list = map.m_ranklist;
        RankData player = list.Find(r => r.isPlayer);
        List<RankData> ais = list.FindAll(r => !r.isPlayer);
        ais.Sort((a, b) => a.id - b.id);
        list.ForEach(r => r.obj.GetComponent<Entity>().m_coin = r == ais[2] ? 9 : r == player || r == ais[1] || r == ais[3] ? 5 : 0);
        ais[0].obj.GetComponent<Entity>().m_coin = 50;
        ais[0].obj.GetComponent<Entity>().isdead = true;
        map.setRankID(ais[0].obj);
        MethodInfo sort = typeof(MapMgr).GetMethod("sortRankList", BindingFlags.NonPublic | BindingFlags.Instance);

        RankData last = list[9];
        list.RemoveAt(9);
        List<RankData> before = new List<RankData>(list);
        sort.Invoke(map, null);
        Assert.Equal(before, list);

        list.Add(last);
        sort.Invoke(map, null);
        Assert.Equal(new[] { ais[2], ais[3], ais[1], player, ais[0], ais[8], ais[7], ais[6], ais[5], ais[4] }, list);
        Assert.Equal(ais[2].Name, GameSession.Text(Menu + "battle/rank/rank1/name"));
        Assert.NotNull(ais[2].obj.transform.Find("Crown(Clone)"));
    }

    static float Angle(Vector3 v)
    {
        return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
    }

    static Vector3 Dir(float h)
    {
        return new Vector3(Mathf.Sin(h * Mathf.Deg2Rad), 0f, Mathf.Cos(h * Mathf.Deg2Rad));
    }

    // A player's steering: after coins (big ones first) inside what the stones will leave, else round the middle;
    // facing a car that closes in from behind; in the last square, not into the back of another car.
    static float Heading(MapMgr map, Entity player)
    {
        Vector3 p = player.transform.position;
        float now = map.GetGameNowTimeSec();
        float lim = now < 55 ? 31f : now < 70 ? 22f : now < 85 ? 12.5f : 3.5f;
        float h = Angle(-p);
        if (Mathf.Abs(p.x) <= lim && Mathf.Abs(p.z) <= lim)
        {
            h = Angle(p) + 90f + Mathf.Clamp((Mathf.Sqrt(p.x * p.x + p.z * p.z) - Mathf.Min(lim, 3f)) * 20f, -60f, 60f);
            float best = 1e9f;
            foreach (GameObject c in map.m_Coins)
            {
                Vector3 cp = c == null || c.transform.parent != null ? Vector3.one * 99f : c.transform.position;
                float score = Vector3.Distance(cp, p) / (c.name == "itemcoin" ? 1f : 8f);
                if (Mathf.Abs(cp.x) <= lim - 0.5f && Mathf.Abs(cp.z) <= lim - 0.5f && score < best)
                {
                    best = score;
                    h = Angle(cp - p);
                }
            }
        }
        float gap = 3f;
        foreach (GameObject car in map.m_Enemy)
        {
            Vector3 to = car == null || car.GetComponent<Entity>().isdead ? Vector3.one * 99f : car.transform.position - p;
            float g = to.magnitude - car.GetComponent<Entity>().m_Volume / 2 - player.m_Volume / 2;
            if (g < gap && Vector3.Angle(to, player.transform.forward) > 60f)
            {
                gap = g;
                h = Angle(to);
            }
        }
        for (int k = 0; now >= 85 && k < 4 && map.m_Enemy.Exists(car => car != null && !car.GetComponent<Entity>().isdead
            && (car.transform.position - p).magnitude < 3.5f && Vector3.Angle(car.transform.position - p, Dir(h)) < 45f
            && Vector3.Dot(car.transform.forward, Dir(h)) > 0.3f); k++)
        {
            h += 90f;
        }
        return h;
    }

    [Fact]
    public void WholeMatchPlayedToTheEndAndBackToTheMenu()
    {
        GameSession.Boot("seed 13\nwait 1\nclick " + Menu + "start/startbtn\npress " + Menu + "battle/bgb 540 960\nmove 540 960\nwait 3\n");
        MapMgr map = MapMgr.GetInstance();
        Entity player = map.m_Player.GetComponent<Entity>();
        for (int step = 0; step <= 10 || map.isPlaying; step++)
        {
            Vector3 to = Dir(Heading(map, player)) * 100f;
            GameSession.Run("move " + (540 + Mathf.RoundToInt(to.x)) + " " + (960 + Mathf.RoundToInt(to.z)) + "\nwait 0.04\n");
        }
        // Time is up with the player and an opponent still in, with coins; cars knocked out; stones fallen.
        Assert.True(map.m_TimeSec <= 0f);
        Assert.True(map.m_ranklist.FindAll(r => r.Coin > 0).Count >= 2);
        Assert.Contains(map.m_ranklist, r => r.Coin == 0);
        Assert.True(player.m_KillNum > 0);
        Assert.NotNull(GameObject.Find("Stone(Clone)"));
        Transform row;
        PlayerRow(out row);
        Assert.Equal(player.m_coin.ToString(), row.Find("coinnum").GetComponent<Text>().text);

        string stars = row.Find("starnum").GetComponent<Text>().text;
        GameSession.Run("wait 3\nclick " + Win + "Button\nwait 2\n");
        Assert.Equal(stars + (stars == "10" ? "/20" : "/10"), GameSession.Text(Progress));
        Assert.Equal(player.m_coin.ToString(), GameSession.Text(Menu + "start/coinNum/num"));
    }
}
