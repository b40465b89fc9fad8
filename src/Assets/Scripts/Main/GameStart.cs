using System;
using UnityEngine;
using UnityStandardAssets.Utility;

/// <summary>
/// 启动: builds what the Unity scene held, then hands over to the console player
/// </summary>
public class GameStart
{
    static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "test11")
        {
            CreateTest11Scene();
        }
        else
        {
            CreateMainScene();
        }
        ConsolePlayer.Run(Console.In);
    }

    public static void CreateMainScene()
    {
        new GameObject("Canvas", typeof(RectTransform));
        new GameObject("UICamera").AddComponent<Camera>();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<SmoothFollow>();
        new GameObject("ApplePay");

        GameObject main = new GameObject("Main");
        // the pool keeps its objects here, out of the arena
        main.transform.position = new Vector3(0, -100, 0);
        main.AddComponent<UIManager>();
        main.AddComponent<GameObjectPool>();
        main.AddComponent<FacebookeventMgr>();
        main.AddComponent<GameCenter>();
        main.AddComponent<GoogleAds>();
        main.AddComponent<UnityAds>();
        main.AddComponent<MyDebug>();
        main.AddComponent<MapMgr>();
    }

    public static void CreateTest11Scene()
    {
        for (int i = 1; i <= 4; i++)
        {
            GameObject car = new GameObject("car" + i);
            car.transform.position = new Vector3(3 * i - 1.5f, 0, 3 * i - 1.5f);
            car.transform.eulerAngles = new Vector3(0, 90 * i, 0);
            car.AddComponent<Rigidbody>();
            car.AddComponent<SphereCollider>();
            car.AddComponent<test11>().isPlayer = i == 1;
        }
        new GameObject("VibrateTest").AddComponent<VibrateTest>();
    }
}
