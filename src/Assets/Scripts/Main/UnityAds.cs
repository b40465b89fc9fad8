using UnityEngine;
using UnityEngine.Advertisements;
using System;
public class UnityAds : MonoBehaviour
{
    public static UnityAds instance;
    private string iosid = "YOUR_IOS_GAME_ID";
    private string androidid = "YOUR_ANDROID_GAME_ID";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
#if UNITY_IOS
        Advertisement.Initialize(iosid);
#else
        Advertisement.Initialize(androidid);
#endif
        Debug.Log("初始化");
    }
    private Action<ShowResult> m_callback;
    public void UnityAdsRewardAd(Action<ShowResult> callback)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        m_callback = callback;
        if (Advertisement.IsReady())
        {
            Advertisement.Show(options);
            Debug.Log("UnityAdsShowSuccess");
        }
        else
        {
            Debug.Log("UnityAdsFailed");
            HandleShowResult(ShowResult.Failed);
        }

    }
    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip("The ad was successfully shown.");
                Debug.LogError("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip("The ad was skipped before reaching the end.");
                Debug.LogError("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip("The ad was field");
                Debug.LogError("The ad was field");
                break;
        }

        if (m_callback != null)
            m_callback(result);
    }


    void Update()
    {

    }
}
