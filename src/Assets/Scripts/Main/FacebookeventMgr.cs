/*
 * Sends Facebook app events. Awake publishes this component as the shared instance. If the SDK is
 * not initialized yet, Awake initializes it and OnInitComplete signals app activation afterwards;
 * if it is already initialized, Awake signals activation at once.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookeventMgr : MonoBehaviour
{
    public static FacebookeventMgr instance;

    void Awake()
    {
        instance = this;

        if (!FB.IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
        else
        {

            FB.ActivateApp();
        }
    }
    void OnInitComplete()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            Debug.LogError("facebook sdk init success");
        }
        else
        {
            Debug.LogError("Failed to Initialize the Facebook SDK");
        }
    }
    void OnHideUnity(bool isGameShown)
    {

    }
    /// <summary>
    /// 埋点
    /// </summary>
    /// <param name="id"></param>
    public void SetLogEvent(int id)
    {
        // Reads the buryJson row for the id, such as an EFacebookEventType constant; an unknown id
        // sends nothing. The row's bury_content becomes the only parameter key, always with the
        // string value "1".
        buryDB data = GameLocalData.GetburyDBbyID(id);
        if (data == null)
            return;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(data.bury_content, "1");
        logEvent(data.bury_name, dic);
    }
    public void logEvent(string eventname, Dictionary<string, object> parameters)
    {
        FB.LogAppEvent(eventname,parameters:parameters);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
