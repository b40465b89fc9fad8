/*
 * Static helpers shared by the panels: time formatting, sprite loading from Resources, setting the
 * layer over a hierarchy, and table-driven text. CheckShowPhase and CheckShowSkinPop chain popups
 * together. A pending phase popup is shown first, and its close callback starts the skin popups.
 * Each skin popup calls the check again when it closes, so unseen skins appear one at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
public class UITools
{

    public static string ChangeSecToTime(int sec)
    {
        string str = "";
        // Comparisons are strict, so 60 prints "60s" and 3600 prints "60:00", while 90000 gives
        // "1d 01:00:00".
        if (sec > 86400)
        {
            str = (sec / 86400) + "d " + ((sec / 3600) % 24).ToString("00") + ":" + ((sec / 60) % 60).ToString("00") + ":" + ((sec) % 60).ToString("00");
        }
        else if (sec > 3600)
        {
            str = ((sec / 3600)).ToString("00") + ":" + ((sec / 60) % 60).ToString("00") + ":" + ((sec) % 60).ToString("00");
        }
        else if (sec > 60)
        {
            str = ((sec / 60)).ToString("00") + ":" + ((sec) % 60).ToString("00");
        }
        else
        {
            str = sec + "s";
        }
        return str;
    }

    public static void SetSkinImage(Image go,string name)
    {
        go.sprite = Resources.Load<Sprite>("UI/skin/" + name);
    }

    public static void SetPhase(GameObject go, phaseDB db)
    {
        go.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Phase/"+ db.image);
        go.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Phase/" + db.level);
    }

    public static void CheckShowPhase()
    {
        // ShowPhaseLv lags behind the real phase level until Popup1 updates it, and the popup is
        // built from the db of the level last shown.
        if (PlayerDataMgr.playerData.ShowPhaseLv < PlayerDataMgr.GetPhaseLv())
        {
            UI_Popup1.OpenUI_Popup1(GameLocalData.GetphaseDBByLv(PlayerDataMgr.playerData.ShowPhaseLv), delegate () {
            
                CheckShowSkinPop();
            });
            return;
        }
        if (UIManager.GetInstance().FindUI<UI_Popup1>(EUIid.UI_Popup1) == null)
        {
            CheckShowSkinPop();
        }
    }

    public static void CheckShowSkinPop()
    {
        for (int i = 0; i < SkinMgr.s_Sdatalist.Count; i++)
        {
            if (!SkinMgr.s_Sdatalist[i].isShowedPop)
            {
                // The flag is saved before the popup opens, so later passes of this loop skip this
                // skin even if the popup is dismissed.
                SkinMgr.s_Sdatalist[i].isShowedPop = true;
                SkinMgr.SaveSkinData();
                UI_Popup2.OpenUI_Popup2(SkinMgr.s_Sdatalist[i].id, delegate () {
                    CheckShowSkinPop();
                });

                return;
            }   
        }
    }

    public static void SetLayerWithChild(GameObject go, Layer layer)
    {
        // Breadth-first walk with a queue, so deep hierarchies need no recursion.
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(go.transform);
        while (queue.Count > 0)
        {
            Transform tt = queue.Dequeue();
            tt.gameObject.layer = (int)layer;
            for (int i = 0; i < tt.childCount; i++)
            {
                queue.Enqueue(tt.GetChild(i));
            }
           
        }
    }

    public static void SetUIText(Transform root,EUIid uiid)
    {
        List<wordsDB> list = GameLocalData.GetwordsDBbyID((int)uiid);
        for (int i = 0; i < list.Count; i++)
        {
            // Entries whose path is missing, or whose object has no Text, are logged and skipped.
            if (root.Find(list[i].path)==null || root.Find(list[i].path).GetComponent<Text>()==null)
            {
                Debug.LogError(" path is nul;  path =" + list[i].path);
                continue;
            }
            root.Find(list[i].path).GetComponent<Text>().text = list[i].usa_words;
        }
    }

    public static string GetConditionStr(skinDB db)
    {
        return db.usa_task;
    }
}
