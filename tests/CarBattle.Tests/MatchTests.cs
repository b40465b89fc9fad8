using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class MatchTests
{
    const string Battle = "Canvas/UI_Main/battle/";
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    const string StartMatch = "seed 7\nwait 1\nclick Canvas/UI_Main/start/startbtn\n";

    static object Call(object target, string method, params object[] args)
    {
        Type type = target.GetType();
        while (type.GetMethod(method, Private) == null)
        {
            type = type.BaseType;
        }
        return type.GetMethod(method, Private).Invoke(target, args);
    }

    // The UI_Main's copies of a template (labels, +N texts, tips).
    static List<Transform> Copies(string name)
    {
        Transform ui = GameSession.Find("Canvas/UI_Main").transform;
        return Enumerable.Range(0, ui.childCount).Select(ui.GetChild).Where(child => child.name == name).ToList();
    }

    static List<string> Texts(string name)
    {
        return Copies(name).Select(copy => copy.GetComponent<Text>().text).ToList();
    }

    // A coin made as a car's lost coin of that kind, put at the spot.
    static GameObject DropCoin(Entity car, string kind, Vector3 at)
    {
        Call(car, kind, at);
        GameObject coin = MapMgr.GetInstance().m_Coins.Last();
        coin.transform.position = at;
        return coin;
    }

    static GameObject DropItem(int index, Vector3 at)
    {
        GameObject item = (GameObject)Call(MapMgr.GetInstance(), "CreateItem", MapMgr.GetInstance().m_ItemInfos[index]);
        item.transform.position = at;
        return item;
    }

    static bool Shown(Entity car, string effect)
    {
        Transform child = car.transform.Find(effect + "(Clone)");
        return child != null && child.gameObject.activeSelf;
    }

    [Fact]
    public void StartingAMatchCountsDownAndFillsTheArena()
    {
        GameSession.Boot(StartMatch + "wait 0.1\n");
        MapMgr map = MapMgr.GetInstance();
        Assert.Equal("3", GameSession.Text(Battle + "starttime"));
        GameSession.Run("wait 2\n");
        Assert.Equal("1", GameSession.Text(Battle + "starttime"));
        Assert.False(map.isPlaying);

        GameSession.Run("wait 1\n");
        Assert.Equal("", GameSession.Text(Battle + "starttime"));
        Assert.True(GameSession.Find(Battle + "go").activeSelf);
        Assert.True(map.isPlaying);
        Assert.Equal(9, map.m_Enemy.Select(car => car.transform.GetChild(0).name).Distinct().Count());
        Assert.Equal(9, Copies("info2(Clone)").Select(label => label.Find("Image").GetComponent<Image>().sprite.name).Distinct().Count());
        Assert.Equal(80, map.createcoins);
        Assert.Equal(new[] { "1", "2", "3" }, map.m_Items.Select(item => item.name).OrderBy(name => name));

        GameSession.Run("wait 1\n");
        Assert.False(GameSession.Find(Battle + "go").activeSelf);
        Assert.Equal("01:58", GameSession.Text(Battle + "time"));
        List<RankData> ranks = map.m_ranklist;
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(ranks[i].Name, GameSession.Text(Battle + "rank/rank" + (i + 1) + "/name"));
            Assert.True(ranks[i].Coin >= ranks[i + 1].Coin);
        }
        Assert.Equal((ranks.FindIndex(rank => rank.isPlayer) + 1) + "th", GameSession.Text(Battle + "rank/rank4/Text"));
        Assert.True(ranks[0].obj.transform.Find("Crown(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void HoldingChargesEnergyAndReleasingBurstsForward()
    {
        GameSession.Boot(StartMatch + "press " + Battle + "bgb 500 500\nwait 0.3\nrelease\nwait 0.5\n");
        Slider mp = GameSession.Find(Battle + "mp").GetComponent<Slider>();
        Entity player = MapMgr.GetInstance().m_Player.GetComponent<Entity>();
        Assert.Equal(10, mp.value);
        Assert.Equal(player.m_Lvdata.speed, player.CurSpeed);

        GameSession.Run("press " + Battle + "bgb 500 500\nwait 2\nmove 510 500\nmove 600 500\nwait 0.7\n");
        Assert.Equal(100, mp.value);
        Assert.Equal(90, player.transform.eulerAngles.y, 2);
        Vector3 from = player.transform.position;
        GameSession.Run("release\nwait 0.5\n");
        Assert.Equal(12 * 0.5f, player.transform.position.x - from.x, 2);
        Assert.Equal(50, mp.value, 0);

        GameSession.Run("wait 0.6\n");
        from = player.transform.position;
        GameSession.Run("wait 0.5\n");
        Assert.Equal(6 * 0.5f, player.transform.position.x - from.x, 2);
    }

    [Fact]
    public void CoinsRaiseTheCountLevelSizeAndHearts()
    {
        GameSession.Boot(StartMatch + "wait 0.1\n");
        Entity player = MapMgr.GetInstance().m_Player.GetComponent<Entity>();
        Vector3 at = player.transform.position;
        DropCoin(player, "CreateCoin50", at);
        GameSession.Run("wait 0.5\n");
        Assert.Equal(50, player.m_coin);
        Assert.Contains("+50", Texts("Text(Clone)"));
        Assert.Equal("Lv:3", GameSession.Text(Battle + "lv"));
        Assert.Equal("50/100", GameSession.Text(Battle + "nextlv"));
        Assert.Equal(1.4f, player.transform.localScale.x, 3);
        Assert.Equal(2, player.m_Hp);

        DropCoin(player, "CreateCoin100", at);
        GameSession.Run("wait 0.5\n");
        DropCoin(player, "CreateCoin500", at);
        GameSession.Run("wait 0.5\n");
        DropCoin(player, "CreateCoin", at);
        string output = GameSession.Run("wait 0.5\n");
        Assert.Contains("[audio] eat_coin", output);
        Assert.Contains("+1", Texts("Text(Clone)"));
        Assert.Equal("Lv:6", GameSession.Text(Battle + "lv"));
        Assert.Equal("651/700", GameSession.Text(Battle + "nextlv"));
        Assert.Equal(2f, player.transform.localScale.x, 3);
        Assert.Equal(4, player.m_Hp);
        Assert.True(GameSession.Find(Battle + "hp4/hp").activeInHierarchy);
        Assert.False(GameSession.Find(Battle + "hp5").activeSelf);
    }

    [Fact]
    public void ItemsGiveMagnetShieldAndSpeed()
    {
        GameSession.Boot(StartMatch + "wait 0.1\n");
        MapMgr map = MapMgr.GetInstance();
        Entity player = map.m_Player.GetComponent<Entity>();
        Vector3 at = player.transform.position;
        GameObject near = DropCoin(player, "CreateCoin100", at + new Vector3(4, 0, 0));
        GameObject far = DropCoin(player, "CreateCoin100", at + new Vector3(-7, 0, 0));
        GameObject magnet = DropItem(0, at);
        string output = GameSession.Run("wait 1\n");
        Assert.Contains("[facebook] event item {item_magnet=1}", output);
        Assert.DoesNotContain(magnet, map.m_Items);
        Assert.DoesNotContain(near, map.m_Coins);
        Assert.True(player.m_coin >= 100);
        Assert.Equal(-7, far.transform.position.x - at.x);
        Assert.True(Shown(player, "xiteishi"));

        GameSession.Run("wait 2\n");
        DropItem(1, player.transform.position);
        DropItem(2, player.transform.position);
        output = GameSession.Run("wait 0.02\n");
        Assert.Contains("[facebook] event item {item_shield=1}", output);
        Assert.Contains("[facebook] event item {item_speed=1}", output);
        Vector3 from = player.transform.position;
        GameSession.Run("wait 1\n");
        Assert.Equal(1.75f * player.m_Lvdata.speed, (player.transform.position - from).magnitude, 2);
        int hp = player.m_Hp;
        Assert.False(player.Damge(1, null));
        Assert.Equal(hp, player.m_Hp);
        Assert.True(Shown(player, "baohuzhao"));

        GameSession.Run("wait 5\n");
        Assert.Equal(player.m_Lvdata.speed, player.CurSpeed);
        Assert.False(Shown(player, "baohuzhao"));
        Assert.False(Shown(player, "xiteishi"));
        Assert.DoesNotContain(player.gameObject, map.m_MagnetEntity);
        player.Damge(1, null);
        Assert.Equal(hp - 1, player.m_Hp);
    }

    [Fact]
    public void ACoinFlyingToAMagnetThatIsGoneIsCountedOff()
    {
        // after the first coins are laid, before the next ones
        GameSession.Boot(StartMatch + "wait 2\n");
        MapMgr map = MapMgr.GetInstance();
        Entity player = map.m_Player.GetComponent<Entity>();
        GameObject coin = DropCoin(player, "CreateCoin", player.transform.position + new Vector3(4, 0, 0));
        DropItem(0, player.transform.position);
        GameSession.Run("wait 0.15\n");
        Assert.True(coin.GetComponent<Coinctr>().isFlying);
        int count = map.m_CurCoinNum;
        UnityEngine.Object.Destroy(player.gameObject);
        GameSession.Run("wait 0.1\n");
        Assert.False(coin.GetComponent<Coinctr>().isFlying);
        Assert.DoesNotContain(coin, map.m_Coins);
        Assert.Equal(count - 1, map.m_CurCoinNum);
    }

    [Fact]
    public void ItemDrawFollowsWeightsAmountsAndMisses()
    {
        GameSession.Boot("seed 3\nwait 1\n");
        MapMgr map = MapMgr.GetInstance();
        map.m_ItemInfos = GameLocalData.GetItemList();
        ItemInfo magnet = map.m_ItemInfos[0];
        Func<int[]> ranges = () => map.m_ItemInfos.SelectMany(info => new[] { info.minNum, info.maxNum }).ToArray();

        ItemInfo drawn = (ItemInfo)Call(map, "RandomItem");
        Assert.Equal(new[] { 0, 40, 40, 70, 70, 100 }, ranges());
        Assert.Equal(1, drawn.randomTimes);

        // Drawn past its amount: out of the draw. Missed twice: not forced yet.
        map.m_ItemInfos.ForEach(info => info.randomTimes = 0);
        magnet.randomTimes = magnet.db.amount + 1;
        magnet.unCreateTimes = 2;
        for (int i = 0; i < 20; i++)
        {
            map.m_ItemInfos[1].randomTimes = map.m_ItemInfos[2].randomTimes = 0;
            Assert.NotSame(magnet, Call(map, "RandomItem"));
        }
        Assert.Equal(new[] { -1, -1, 0, 30, 30, 60 }, ranges());

        // A refresh without it is the third miss: the next draw is forced to it.
        magnet.randomTimes = 0;
        Call(map, "endupdateItem");
        Assert.Equal(3, magnet.unCreateTimes);
        Assert.Same(magnet, Call(map, "RandomItem"));
        Assert.Equal(0, magnet.unCreateTimes);
    }

    [Fact]
    public void LevelFollowsTheCoinsDownAsWellAsUp()
    {
        GameSession.Boot("wait 1\n");
        Entity player = MapMgr.GetInstance().m_Player.GetComponent<Entity>();
        SmoothFollow camera = MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>();
        player.m_coin = 9;
        player.updateLv();
        Assert.Equal(1, player.m_Lvdata.level);
        player.m_coin = 10;
        player.updateLv();
        GameSession.Run("wait 0.5\n");
        Assert.Equal(2, player.m_Lvdata.level);
        Assert.Equal(2, player.m_Hp);
        Assert.Equal(1.2f, player.transform.localScale.x, 3);
        Assert.Equal(9, camera.distance);
        Assert.Contains("Level up!", Texts("tiptext(Clone)"));

        // Shrinking is at once; the hearts stay, and the level won back gives none.
        player.m_coin = 9;
        player.updateLv();
        Assert.Equal(1, player.m_Lvdata.level);
        Assert.Equal(1f, player.transform.localScale.x);
        Assert.Equal(8, camera.distance);
        Assert.Contains("Level down!", Texts("tiptext(Clone)"));
        Assert.Equal(2, player.m_MaxHp);
        player.m_coin = 10;
        player.updateLv();
        Assert.Equal(2, player.m_Hp);
    }
}
