using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests
{
    static GameObject NewUI(string name)
    {
        Engine.Reset();
        return new GameObject(name, typeof(RectTransform));
    }

    [Fact]
    public void ClickReachesTheListenerOnlyWhileActive()
    {
        GameObject button = NewUI("Button");
        int clicks = 0;
        UguiClickEventListener.Get(button).onClick = go => clicks++;

        GameSession.Run("click Button\nwait 0.1\n");
        Assert.Equal(1, clicks);

        button.SetActive(false);
        string output = GameSession.Run("click Button\n");
        Assert.Equal(1, clicks);
        Assert.Contains("refused: Button is not active", output);
    }

    [Fact]
    public void PressDragReleaseArriveInOrder()
    {
        GameObject pad = NewUI("Pad");
        List<string> events = new List<string>();
        UguiEventListener listener = UguiEventListener.Get(pad);
        listener.onPress = (go, down) => events.Add("press " + down);
        listener.onBeginDrag = (go, data) => events.Add("begin " + data.position.x);
        listener.onDrag = (go, data) => events.Add("drag " + data.position.x);
        listener.onEndDrag = (go, data) => events.Add("end");
        listener.onClick = go => events.Add("click");

        GameSession.Run("press Pad 10 10\nmove 20 10\nmove 30 10\nrelease\n");

        Assert.Equal(new[] { "press True", "begin 20", "drag 20", "drag 30", "end", "press False" }, events);
    }

    [Fact]
    public void DelayedDestroysRemoveTheirObjectOnTime()
    {
        Engine.Reset();
        GameObject effect = new GameObject("Effect");
        effect.AddComponent<DelayDesdory>().time = 0.5f;
        GameObject coin = new GameObject("Coin");
        coin.AddComponent<CoinAnim2>();

        GameSession.Run("wait 0.4\n");
        Assert.True(effect != null);
        GameSession.Run("wait 0.2\n");
        Assert.True(effect == null);
        Assert.True(coin != null);
        GameSession.Run("wait 0.5\n");
        Assert.True(coin == null);
    }

    [Fact]
    public void PoolHandsBackWhatWasPutIn()
    {
        Engine.Reset();
        GameObjectPool pool = new GameObject("Pool").AddComponent<GameObjectPool>();
        GameObject first = new GameObject("first");
        GameObject second = new GameObject("second");
        Assert.False(pool.isHaveObj("coin"));

        pool.AddObj2Pool(first, "coin");
        pool.AddObj2Pool(second, "coin");
        Assert.True(pool.isHaveObj("coin"));
        Assert.Same(first, pool.GetObjFormPool("coin"));
        Assert.Same(second, pool.GetObjFormPool("coin"));

        Assert.False(pool.isHaveObj("coin"));
        Assert.Null(pool.GetObjFormPool("coin"));
    }

    [Fact]
    public void MyDebugCollectsLoggedErrors()
    {
        Engine.Reset();
        new GameObject("Debug").AddComponent<MyDebug>();

        Debug.LogError("engine test error");

        // The game keeps the message (coloured) in names and its stack trace in messages.
        int at = MyDebug.names.IndexOf("<color=#A90404FF>engine test error</color>");
        Assert.True(at >= 0);
        Assert.Contains(nameof(MyDebugCollectsLoggedErrors), MyDebug.messages[at]);
    }
}
