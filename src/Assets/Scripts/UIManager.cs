/*
 * Keeps one scene-wide registry of open UI panels. Awake stores the instance, finds the Canvas and
 * UICamera objects by name, runs the table loaders and data managers, and adds the ApplePay
 * component. ShowUI loads a prefab by id, parents it under the Canvas and records it, and FindUI
 * and DestoryUI look up and remove panels by the same id, so at most one panel per id is tracked.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIManager : MonoBehaviour {

    static UIManager instance;

    public static UIManager GetInstance()
    {
        return instance;
    }
    private Dictionary<EUIid, string> UIPathDic = new Dictionary<EUIid, string>
    {
        { EUIid.UI_Main,"UIPrefabs/UI_Main" },
        { EUIid.UI_Popup1,"UIPrefabs/UI_Popup1" },
        { EUIid.UI_Popup2,"UIPrefabs/UI_Popup2" },
        { EUIid.UI_Skin,"UIPrefabs/UI_Skin" },

    };
    private Dictionary<EUIid, GameObject> dicAllUI = new Dictionary<EUIid, GameObject>();

    private Transform m_UIRoot;
    private Camera m_UICamera;

    void Awake()
    {
        // GetInstance returns this field, so a caller that runs before this Awake gets null.
        instance = this;
        m_UIRoot = GameObject.Find("Canvas").transform;
        m_UICamera= GameObject.Find("UICamera").GetComponent<Camera>();
        Screen.SetResolution(1080, 1920, false);

        InitTables();

        PlayerDataMgr.Init();
        SkinMgr.Init();

        GameObject.Find("ApplePay").AddComponent<ApplePay>();
    }

    void InitTables()
    {
        for (int i = 0; i < GameLocalData.s_InitTbls.Length; i++)
        {
            GameLocalData.s_InitTbls[i]();
        }
    }

    public T ShowUI<T>(EUIid uiId, Vector3 vector = default) where T : MonoBehaviour
    {
        GameObject go = Resources.Load(UIPathDic[uiId]) as GameObject;
        if (go == null)
        {
            Debug.LogError(uiId + "is null path = " + UIPathDic[uiId]);
            return null;
        }

        GameObject newgo = Instantiate(go, m_UIRoot);
        newgo.transform.localPosition = vector;
        newgo.transform.localScale = Vector3.one;
        newgo.name = go.name;
        // The script is added at runtime, so its Awake runs here, before the caller's Init.
        newgo.AddComponent<T>();
        // Add throws if the id is already open, which is why the Open helpers check FindUI first.
        dicAllUI.Add(uiId, newgo);
        return newgo.GetComponent<T>();
    }

    public T FindUI<T>(EUIid uiId)
    {
        if (dicAllUI.ContainsKey(uiId))
        {
            return dicAllUI[uiId].GetComponent<T>();
        }
        else
        {
            return default(T);
        }

    }
    public void DestoryUI(EUIid uiId)
    {
        if (dicAllUI.ContainsKey(uiId))
        {
            Destroy(dicAllUI[uiId]);
            dicAllUI.Remove(uiId);
        }
    }

    void Start () {
		
	}
	
	void Update () {
		
	}
}
