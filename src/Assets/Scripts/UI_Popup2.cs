/*
 * Offers a newly available skin. The opener creates the panel only if none is open, and Init shows
 * the skin's image. Both buttons close the panel and run the callback, and the main button also
 * equips the skin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UI_Popup2 : MonoBehaviour {

    public static void OpenUI_Popup2(int id, Action callback)
    {
        if (UIManager.GetInstance().FindUI<UI_Popup2>(EUIid.UI_Popup2) == null)
        {
            UI_Popup2 ui = UIManager.GetInstance().ShowUI<UI_Popup2>(EUIid.UI_Popup2, Vector3.zero);
            ui.Init(id, callback);
        }
    }

    private Action m_callback;
    private int m_id;
    private void Init(int id, Action callback)
    {
        m_callback = callback;
        skinDB db = GameLocalData.GetskinDBByID(id);
        m_id = id;
        UITools.SetSkinImage(transform.Find("pop/icon").GetComponent<Image>(), db.skin_image);
    }
    /// <summary>
    /// Awake runs inside ShowUI, before Init, so the handlers read m_id and m_callback only when
    /// clicked.
    /// </summary>
    void Awake()
    {
        UITools.SetUIText(transform, EUIid.UI_Popup2);

        UguiClickEventListener.Get(transform.Find("pop/Button").gameObject,0, false).onClick = delegate (GameObject btn) {
            // The skin is equipped before the panel is removed and before the callback reopens the
            // skin check.
            SkinMgr.ChangeSkin(m_id);
            UIManager.GetInstance().DestoryUI(EUIid.UI_Popup2);
            if (m_callback != null)
                m_callback();
        };

        UguiClickEventListener.Get(transform.Find("pop/c").gameObject, 0, false).onClick = delegate (GameObject btn) {
            UIManager.GetInstance().DestoryUI(EUIid.UI_Popup2);
            if (m_callback != null)
                m_callback();
        };

        transform.Find("pop").localScale = Vector3.zero;
        transform.Find("pop").DOScale(Vector3.one, 0.3f);

    }


    void Start ()
    {
		
	}
	
	void Update () {
		
	}
}
