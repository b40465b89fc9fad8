/*
 * Phase-up popup. The static opener creates the panel only when none is open. Init records the
 * shown level and starts a two-step icon animation. The button closes the panel and then runs the
 * caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class UI_Popup1 : MonoBehaviour {

    public static void OpenUI_Popup1(phaseDB db,Action callback)
    {
        if (UIManager.GetInstance().FindUI<UI_Popup1>(EUIid.UI_Popup1) == null)
        {
            UI_Popup1 UI = UIManager.GetInstance().ShowUI<UI_Popup1>(EUIid.UI_Popup1, Vector3.zero);
            UI.Init(db,callback);
        }
    }

    private Action m_callback;
    private void Init(phaseDB db,Action callback)
    {
        m_callback = callback;

        phaseDB olddb = PlayerDataMgr.GetPhaseDb();
        phaseDB newdb = db;
        PlayerDataMgr.SetShowPhaseLv(olddb.id);
        // playAnim shows its first argument, the caller's db, and then its second, the player's
        // current phase.
        StartCoroutine(playAnim(newdb, olddb));
    }

    IEnumerator playAnim(phaseDB old, phaseDB now)
    {
        UITools.SetPhase(transform.Find("pop/icon").gameObject, old);
        // Timeline: hold for 0.7 s, shrink to zero over 0.3 s, swap the sprite, then jump to scale
        // 2 and ease back to 1 over 0.3 s.
        yield return new WaitForSeconds(0.7f);
        transform.Find("pop/icon").DOScale(Vector3.zero, 0.3f);
        yield return new WaitForSeconds(0.3f);
        UITools.SetPhase(transform.Find("pop/icon").gameObject, now);
        transform.Find("pop/icon").localScale = new Vector3(2, 2, 2);
        transform.Find("pop/icon").DOScale(Vector3.one, 0.3f);
    }
    void Awake()
    {
        UITools.SetUIText(transform, EUIid.UI_Popup1);
        UguiClickEventListener.Get(transform.Find("pop/Button").gameObject,0, false).onClick = delegate (GameObject btn) {
            // The panel is removed before the callback runs, so a chained popup can open, since
            // the openers check FindUI for null.
            UIManager.GetInstance().DestoryUI(EUIid.UI_Popup1);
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
