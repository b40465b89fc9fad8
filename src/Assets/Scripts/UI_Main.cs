/*
 * Drives the main game screen: a start menu, a settings panel, the in-battle HUD, the revive
 * prompt and the results list. Awake caches template objects, hides them and wires every button
 * and drag pad. The start button clears per-entity widgets, starts the countdown and the game;
 * game code then calls CreateInfo, SetHp, SetRank, SetMp and the other setters. FixedUpdate places
 * each tracked entity's label, arrow and health bar every physics step. SetGameOver stores the
 * player's star award in m_star, which the win buttons later pass to PlayStarAnim before Init
 * returns to the start menu. Update runs the revive countdown and refreshes the timer each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Main : MonoBehaviour
{
    /// <summary>
    /// Hidden template cloned by CreateInfo for each entity's overhead label, which shows its coin
    /// count.
    /// </summary>
    private GameObject m_infoObj;

    /// <summary>
    /// Maps a tracked entity to its widgets in fixed order: [0] overhead label, [1] off-screen
    /// arrow tip, [2] health bar. FixedUpdate and the start button both index the list this way.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> m_InfoDic =
        new Dictionary<GameObject, List<GameObject>>();

    private GameObject m_info2Obj;
    private GameObject m_TipObj;

    /// <summary>
    /// Screen position where the current drag began; shared by the start-menu and battle drag pads.
    /// </summary>
    private float m_oldx;

    private float m_oldy;

    private Camera m_maincam;

    private Camera uicam;

    private GameObject m_text;

    /// <summary>
    /// Color slot for the next CreateInfo call, reset to 0 when a new game starts.
    /// </summary>
    private int index = 0;

    private GameObject m_tipText;

    private bool isshowing;

    private GameObject m_revivePanel;

    /// <summary>
    /// Seconds left on the revive prompt. A value of zero or below means no countdown is running,
    /// which is why the buttons set it to -1 to stop Update from resolving the prompt again.
    /// </summary>
    private float m_reviveOverTime = 10f;

    /// <summary>
    /// Receives true if the player revives through the ad and false on decline or timeout.
    /// </summary>
    private Action<bool> m_reviveCallBack;

    private GameObject m_OperationPanel;

    /// <summary>
    /// Static, so the vibration choice outlives this panel and is shared by anything that reads it.
    /// </summary>
    public static bool s_IsVibrate = true;

    List<GameObject> m_rankobjs = new List<GameObject>();

    /// <summary>
    /// Stars the player earned in the last finished game, set in SetGameOver and read by both win
    /// buttons and PlayStarAnim.
    /// </summary>
    int m_star = 0;

    float locktime = 0;

    private bool animation;

    /// <summary>
    /// Clones the label, arrow and health-bar templates for one entity, gives the health bar the
    /// entity's flag sprite, tints the arrow by creation order, and registers all three for
    /// FixedUpdate. Adding the same entity twice throws, because Dictionary.Add rejects duplicate
    /// keys.
    /// </summary>
    public void CreateInfo(GameObject entity)
    {
        // The numeric id follows a two-character name prefix; an entity named "ab12" gives id 12,
        // and a name whose rest is not an integer throws a FormatException.
        int id = int.Parse(entity.name.Remove(0, 2));

        GameObject go = Instantiate(m_infoObj, transform);
        go.transform.localScale = new Vector3(1, 1, 1);

        GameObject go2 = Instantiate(m_TipObj, transform);

        GameObject go3 = Instantiate(m_info2Obj, transform);

        Sprite sp = Resources.Load<Sprite>("UI/Flag/" + GameLocalData.GetNpcFlag(id));

        go3.transform.Find("Image").GetComponent<Image>().sprite = sp;
        m_InfoDic.Add(entity, new List<GameObject>() {go, go2, go3});

        // Both the arrow image and its inner image get the same tint; the tenth and later entities
        // (index 10 and up) get white from getcolor.
        go2.transform.Find("Image").GetComponent<Image>().color = getcolor(index);
        go2.transform.Find("Image/Image").GetComponent<Image>().color = getcolor(index);
        index++;
    }

    /// <summary>
    /// Creates and initialises the screen only if the UI manager does not already hold one, so Init
    /// runs once on first open here.
    /// </summary>
    public static void OpenUIMain()
    {
        if (UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main) == null)
        {
            UIManager.GetInstance().ShowUI<UI_Main>(EUIid.UI_Main).Init();
        }
    }

    /// <summary>
    /// Every template and panel is hidden at startup; they appear only when clones are made or game
    /// events call the show methods.
    /// </summary>
    private void Awake()
    {
        UITools.SetUIText(this.transform, EUIid.UI_Main);

        AudioManager.PlayBackground("game_bgm");
        transform.Find("battle/go").gameObject.SetActive(false);

        m_info2Obj = transform.Find("battle/info2").gameObject;
        m_info2Obj.SetActive(false);

        m_text = transform.Find("battle/Text").gameObject;
        m_text.SetActive(false);

        m_tipText = transform.Find("battle/tiptext").gameObject;
        m_tipText.SetActive(false);

        uicam = GameObject.Find("UICamera").GetComponent<Camera>();
        m_maincam = GameObject.Find("Main Camera").GetComponent<Camera>();

        m_infoObj = transform.Find("battle/info").gameObject;
        m_infoObj.SetActive(false);

        m_TipObj = transform.Find("battle/tip").gameObject;
        m_TipObj.SetActive(false);

        m_revivePanel = transform.Find("battle/revive").gameObject;
        m_revivePanel.SetActive(false);

        transform.Find("battle").gameObject.SetActive(false);

        m_OperationPanel = transform.Find("operation").gameObject;
        m_OperationPanel.SetActive(false);

        UguiClickEventListener.Get(transform.Find("operation/btn").gameObject).onClick = (btn) =>
        {
            Application.OpenURL("http://203.0.113.10/policy.htm");
        };

        // Declining revive stops the countdown first, then reports false and closes the prompt.
        UguiClickEventListener.Get(transform.Find("battle/revive/Button").gameObject).onClick = (btn) =>
        {
            m_reviveOverTime = -1;
            if (m_reviveCallBack != null)
            {
                m_reviveCallBack(false);
            }

            m_revivePanel.SetActive(false);
        };

        UguiClickEventListener.Get(transform.Find("battle/revive/Button2").gameObject).onClick = (btn) =>
        {
            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.LevelReborn);
            // On a finished rewarded ad, the callback fires only if the prompt is still open, so a
            // timeout that already reported false is not followed by a true. Skipped or failed ads
            // leave the prompt and countdown running.
            UnityAds.instance.UnityAdsRewardAd((rt) =>
            {
                switch (rt)
                {
                    case ShowResult.Finished:
                        m_reviveOverTime = -1;
                        if (m_reviveCallBack != null && m_revivePanel.activeSelf)
                        {
                            m_reviveCallBack(true);
                        }

                        m_revivePanel.SetActive(false);

                        break;
                    case ShowResult.Skipped:
                    case ShowResult.Failed:

                        break;
                }
            });
        };

        // Starting a game destroys all widgets from the previous round, slides the start menu
        // away, shows the battle HUD, runs the 3-2-1 countdown and tells the map manager to begin.
        // The extra-health bonus is cleared here, so it applies at most to one game.
        UguiClickEventListener.Get(transform.Find("start/startbtn").gameObject).onClick = (btn) =>
        {
            foreach (List<GameObject> v in m_InfoDic.Values)
            {
                Destroy(v[0]);
                Destroy(v[1]);
                Destroy(v[2]);
            }

            m_InfoDic.Clear();
            transform.Find("start").DOLocalMoveX(1080, 0.2f);

            index = 0;
            transform.Find("battle").gameObject.SetActive(true);

            StartCoroutine(waitstart());
            MapMgr.GetInstance().StartGame();
            PlayerDataMgr.SetIsAddHp(false);

            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.Level);
        };

        // Advances to the next map and returns to the start menu; Init draws the bar at the final
        // experience, then PlayStarAnim redraws it from the pre-award value and animates the stars
        // in.
        UguiClickEventListener.Get(transform.Find("battle/win/Button").gameObject).onClick = (btn) =>
        {
            MapMgr.GetInstance().NextMap();
            MapMgr.GetInstance().InitScene();
            Init();
            StartCoroutine(PlayStarAnim(m_star));
        };

        // Doubling only happens after a finished ad. SetGameOver already added m_star once, so
        // after doubling only half is added again: 5 stars become m_star 10 and Exp gains 5 more,
        // 10 in total.
        UguiClickEventListener.Get(transform.Find("battle/win/Button1").gameObject).onClick = (btn) =>
        {
            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.LevelDouble);
            UnityAds.instance.UnityAdsRewardAd((rt =>
                {
                    if (rt != ShowResult.Finished)
                    {
                        return;
                    }
                    m_star = m_star * 2;
                    MapMgr.GetInstance().NextMap();
                    MapMgr.GetInstance().InitScene();
                    Init();
                    PlayerDataMgr.playerData.Exp += m_star / 2;
                    PlayerDataMgr.SavePlayerData();
                    StartCoroutine(PlayStarAnim(m_star));
                })
            );
        };

        // Records the drag origin that onDrag measures from; the stick is relative to where the
        // finger first moved, not to the previous frame.
        UguiEventListener.Get(transform.Find("battle/bgb").gameObject).onBeginDrag = (btn, eData) =>
        {
            m_oldx = eData.position.x;
            m_oldy = eData.position.y;
        };

        // Holding the battle pad turns on energy gain; releasing it calls UseMp(false) and turns
        // the gain off.
        UguiEventListener.Get(transform.Find("battle/bgb").gameObject).onPress = (btn, bo) =>
        {
            if (bo) //start
            {
                if (MapMgr.GetInstance().m_Player)
                    MapMgr.GetInstance().m_Player.GetComponent<Entity>().SetMpAddOn();
            }
            else //cancle
            {
                if (MapMgr.GetInstance().m_Player)
                {
                    MapMgr.GetInstance().m_Player.GetComponent<PlayerCtr>().UseMp(false);
                    MapMgr.GetInstance().m_Player.GetComponent<Entity>().SetMpAddOff();
                }
            }
        };

        UguiEventListener.Get(transform.Find("start/bgb").gameObject).onBeginDrag = (btn, eData) =>
        {
            m_oldx = eData.position.x;
            m_oldy = eData.position.y;
        };

        // Turns the drag vector into a yaw angle measured clockwise from screen-up. Vector3.Angle
        // only returns 0 to 180, so leftward drags are mirrored: dragging right gives 90, dragging
        // left gives 360 - 90 = 270, dragging down gives 180.
        UguiEventListener.Get(transform.Find("start/bgb").gameObject).onDrag = (btn, eData) =>
        {
            Vector3 ov = new Vector3(eData.position.x, eData.position.y, 0) - new Vector3(m_oldx, m_oldy, 0);
            float rot = Vector3.Angle(ov, new Vector3(0, 1, 0));
            if (ov.x < 0)
            {
                rot = 360 - Vector3.Angle(ov, new Vector3(0, 1, 0));
            }

            if (MapMgr.GetInstance().m_Player)
            {
                MapMgr.GetInstance().m_Player.transform.eulerAngles = new Vector3(0, rot, 0);
            }
        };

        // Same stick logic as the start-menu pad, so the player can be turned on either screen.
        UguiEventListener.Get(transform.Find("battle/bgb").gameObject).onDrag = (btn, eData) =>
        {
            Vector3 ov = new Vector3(eData.position.x, eData.position.y, 0) - new Vector3(m_oldx, m_oldy, 0);
            float rot = Vector3.Angle(ov, new Vector3(0, 1, 0));
            if (ov.x < 0)
            {
                rot = 360 - Vector3.Angle(ov, new Vector3(0, 1, 0));
            }

            if (MapMgr.GetInstance().m_Player)
            {
                MapMgr.GetInstance().m_Player.transform.eulerAngles = new Vector3(0, rot, 0);
            }
        };

        UguiClickEventListener.Get(transform.Find("start/top/Button1").gameObject).onClick = (btn) =>
        {
            m_OperationPanel.SetActive(true);
            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.Setting);
        };

        // Buys the item with shop id 1; on success ads are switched off in saved data, the button
        // hides and banner ads are destroyed. A failed purchase changes nothing.
        UguiClickEventListener.Get(transform.Find("start/top/Button2").gameObject).onClick = (btn) =>
        {
            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.RemoveAd);

            shopDB ap = GameLocalData.GetShopDBbyID(1);
            ApplePay.Instance.Purchase(ap.app_id, issuccess =>
            {
                if (issuccess)
                {
                    PlayerDataMgr.playerData.IsAdsOff = true;
                    PlayerDataMgr.SavePlayerData();
                    transform.Find("start/top/Button2").gameObject.SetActive(false);
                    GoogleAds.Instance.DestroyAds();
                }
            });
        };

        UguiClickEventListener.Get(transform.Find("start/top/Button3").gameObject).onClick = (btn) =>
        {
        };

        // A finished rewarded ad grants extra health for the next game and hides the offer; skip
        // or failure keeps it offered.
        UguiClickEventListener.Get(transform.Find("start/ad2/btn").gameObject).onClick = (btn) =>
        {
            UnityAds.instance.UnityAdsRewardAd((rt) =>
            {
                switch (rt)
                {
                    case ShowResult.Finished:
                        PlayerDataMgr.SetIsAddHp(true);
                        transform.Find("start/ad2").gameObject.SetActive(false);

                        break;
                    case ShowResult.Skipped:
                    case ShowResult.Failed:

                        break;
                }
            });
        };

        UguiClickEventListener.Get(transform.Find("start/skinbtn").gameObject).onClick = (btn) =>
        {
            UI_Skin.OpenUISkin();
            gameObject.SetActive(false);

            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.Avatar);
        };

        UguiClickEventListener.Get(transform.Find("operation/gcbtn1").gameObject).onClick = (btn) =>
        {
            FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.Ranking);
            GameCenter.instance.OpenRank();
        };

        // Each setting is a pair of buttons of which one is visible; the pair is first set from
        // the stored state, and each click swaps the pair and writes the new state.
        transform.Find("operation/vbtn1").gameObject.SetActive(s_IsVibrate);
        transform.Find("operation/vbtn2").gameObject.SetActive(!s_IsVibrate);

        UguiClickEventListener.Get(transform.Find("operation/vbtn1").gameObject).onClick = (btn) =>
        {
            transform.Find("operation/vbtn1").gameObject.SetActive(false);
            transform.Find("operation/vbtn2").gameObject.SetActive(true);
            s_IsVibrate = false;
        };

        UguiClickEventListener.Get(transform.Find("operation/vbtn2").gameObject).onClick = (btn) =>
        {
            transform.Find("operation/vbtn1").gameObject.SetActive(true);
            transform.Find("operation/vbtn2").gameObject.SetActive(false);
            s_IsVibrate = true;
        };

        transform.Find("operation/ebtn1").gameObject.SetActive(AudioManager.isEffOpen());
        transform.Find("operation/ebtn2").gameObject.SetActive(!AudioManager.isEffOpen());

        UguiClickEventListener.Get(transform.Find("operation/ebtn1").gameObject).onClick = (btn) =>
        {
            transform.Find("operation/ebtn1").gameObject.SetActive(false);
            transform.Find("operation/ebtn2").gameObject.SetActive(true);
            AudioManager.SetAudioEffectVolumns(0);
        };

        UguiClickEventListener.Get(transform.Find("operation/ebtn2").gameObject).onClick = (btn) =>
        {
            transform.Find("operation/ebtn1").gameObject.SetActive(true);
            transform.Find("operation/ebtn2").gameObject.SetActive(false);
            AudioManager.SetAudioEffectVolumns(1);
        };

        transform.Find("operation/mbtn1").gameObject.SetActive(AudioManager.isBGMOpen());
        transform.Find("operation/mbtn2").gameObject.SetActive(!AudioManager.isBGMOpen());

        UguiClickEventListener.Get(transform.Find("operation/mbtn1").gameObject).onClick = (btn) =>
        {
            transform.Find("operation/mbtn1").gameObject.SetActive(false);
            transform.Find("operation/mbtn2").gameObject.SetActive(true);
            AudioManager.SetAudioBackgroundVolumns(0);
        };

        UguiClickEventListener.Get(transform.Find("operation/mbtn2").gameObject).onClick = (btn) =>
        {
            transform.Find("operation/mbtn1").gameObject.SetActive(true);
            transform.Find("operation/mbtn2").gameObject.SetActive(false);
            AudioManager.SetAudioBackgroundVolumns(1);
        };

        UguiClickEventListener.Get(transform.Find("operation/close").gameObject, 0, true).onClick = (btn) =>
        {
            m_OperationPanel.SetActive(false);
        };

        transform.Find("start/playername/InputField").GetComponent<InputField>().onValueChanged
            .AddListener(saveName);
    }

    /// <summary>
    /// Saves on every text change; an empty field stores the default name so the saved name is
    /// never empty.
    /// </summary>
    private void saveName(string name)
    {
        if (name == "")
            PlayerDataMgr.playerData.Name = "player01";
        else
            PlayerDataMgr.playerData.Name = name;
        PlayerDataMgr.SavePlayerData();
        Debug.LogError("        name change    :" + name);
    }

    /// <summary>
    /// Resets the start menu: slides it back, hides battle and results, destroys previous result
    /// rows, and shows high score, name, phase and experience progress toward the next phase.
    /// </summary>
    public void Init()
    {
        Debug.LogError("Init");
        transform.Find("start").DOLocalMoveX(0, 0.2f);
        transform.Find("start").gameObject.SetActive(true);
        transform.Find("battle").gameObject.SetActive(false);
        transform.Find("battle/win").gameObject.SetActive(false);
        cleardata();
        transform.Find("start/coinNum/num").GetComponent<Text>().text = PlayerDataMgr.playerData.HighestScore + "";

        transform.Find("start/playername/InputField").GetComponent<InputField>().text = PlayerDataMgr.playerData.Name;

        transform.Find("start/score/scor1/Text").GetComponent<Text>().text =
            GameLocalData.GetphaseName(PlayerDataMgr.playerData.Exp);

        // Progress is experience over the next phase's star threshold, clamped to 1; exp 30 with a
        // next threshold of 50 shows 0.6 and "30/50". At the top phase the current phase's
        // threshold is used instead.
        int exp = PlayerDataMgr.playerData.Exp;
        phaseDB db = GameLocalData.GetphaseDBByExp(exp);

        phaseDB nextdb = GameLocalData.GetphaseDBByLv(db.id + 1);
        int nextlvexp = nextdb == null ? db.star : nextdb.star;
        float value = (float) exp / nextlvexp;
        if (value >= 1)
        {
            value = 1;
        }

        transform.Find("start/score/Slider").GetComponent<Slider>().value = value;
        transform.Find("start/score/Text (1)").GetComponent<Text>().text = exp + "/" + nextlvexp;

        // The extra-health offer is hidden while the bonus is already owned.
        transform.Find("start/ad2").gameObject.SetActive(!PlayerDataMgr.playerData.IsAddHp);
        UITools.SetPhase(transform.Find("start/score/scor1").gameObject, db);
        UITools.CheckShowPhase();
        SkinMgr.CheckUnlockSkin();
        FacebookeventMgr.instance.SetLogEvent(EFacebookEventType.Start);
        transform.Find("start/mask").gameObject.SetActive(false);

        transform.Find("start/top/Button2").gameObject.SetActive(!PlayerDataMgr.playerData.IsAdsOff);
    }

    /// <summary>
    /// Animates stars flying into the phase bar after a win. Experience was already raised in
    /// SetGameOver, so the bar restarts at Exp minus m_star and counts up one step per arriving
    /// star. At most 20 stars are spawned, and the mask blocks input until the last star arrives.
    /// </summary>
    IEnumerator PlayStarAnim(int starNum)
    {
        transform.Find("start/mask").gameObject.SetActive(true);
        if (starNum >= 20)
            starNum = 20;


        int exp = PlayerDataMgr.playerData.Exp;
        exp = exp - m_star;

        phaseDB nowdb = GameLocalData.GetphaseDBByExp(exp);
        int lv = nowdb.id;

        phaseDB nextdb = GameLocalData.GetphaseDBByLv(lv + 1);
        // When there is no following phase, the current phase's star count is the denominator.
        int nextlvexp = nextdb == null ? nowdb.star : nextdb.star;
        float value = (float) exp / nextlvexp;
        if (value >= 1)
        {
            value = 1;
        }

        transform.Find("start/score/Slider").GetComponent<Slider>().value = value;

        transform.Find("start/score/Text (1)").GetComponent<Text>().text = exp + "/" + nextlvexp;

        GameObject go = transform.Find("start/score/im").gameObject;

        List<GameObject> stars = new List<GameObject>();
        // Stars spawn one per frame at random offsets, first under the start button, then
        // reparented beside the bar's icon.
        for (int i = 0; i < starNum; i++)
        {
            GameObject ob = Instantiate(go, transform.Find("start/startbtn"));
            ob.SetActive(true);
            ob.transform.localPosition = new Vector3(UnityEngine.Random.Range(-250f, 250f), UnityEngine.Random.Range(-100f, 100f), 0);
            ob.transform.parent = go.transform.parent;
            ob.name = (i + 1).ToString();
            stars.Add(ob);
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < stars.Count; i++)
        {
            int index = i + 1;
            // Each star flies to the icon; its index is copied into a loop-local variable so each
            // completion callback sees its own number rather than the final loop value.
            stars[i].transform.DOLocalMove(go.transform.localPosition, 0.5f).OnComplete(() =>
            {
                float value2 = (float) (exp + index) / nextlvexp;
                int d = nextlvexp;
                if (value2 >= 1)
                {
                    // Once the count reaches the current threshold, lv is advanced, which is
                    // shared by all callbacks, and the following phase's threshold becomes the
                    // denominator, so later stars measure against the new level.
                    phaseDB db2 = GameLocalData.GetphaseDBByLv(++lv + 1);
                    nextlvexp = db2 == null ? nowdb.star : db2.star;

                    value2 = (float) (exp + index) / nextlvexp;
                    d = nextlvexp;
                }

                transform.Find("start/score/Text (1)").GetComponent<Text>().text = exp + index + "/" + d;

                if (value2 >= 1)
                {
                    value2 = 1;
                }

                transform.Find("start/score/Slider").GetComponent<Slider>().value = value2;

                Debug.LogError("index = " + index);
                // The last arriving star resets the start menu through Init and lifts the input
                // mask.
                if (index == stars.Count)
                {
                    Init();
                    transform.Find("start/mask").gameObject.SetActive(false);
                }

                Destroy(stars[index - 1]);
            });
        }
    }

    #region battleUI

    /// <summary>
    /// Pulses the image between scale 1.5 and 1 every half second with no end; it runs until
    /// stopped or the object is disabled.
    /// </summary>
    IEnumerator f1Anim()
    {
        GameObject go = transform.Find("battle/mp/f1/Image").gameObject;
        while (true)
        {
            go.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
            yield return new WaitForSeconds(0.5f);
            go.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Shows the start hint prefab below centre for three seconds.
    /// </summary>
    IEnumerator showFinger()
    {
        GameObject hp = Instantiate(Resources.Load("prefab/start01") as GameObject, transform);
        hp.transform.localPosition = new Vector3(0, -400, 0);
        yield return new WaitForSeconds(3);
        Destroy(hp);
    }

    /// <summary>
    /// Counts 3, 2, 1 at one-second steps, then shows the "go" banner for half a second.
    /// </summary>
    IEnumerator waitstart()
    {
        StartCoroutine(showFinger());
        for (int i = 0; i < 3; i++)
        {
            transform.Find("battle/starttime").GetComponent<Text>().text = (3 - i).ToString();
            yield return new WaitForSeconds(1);
        }

        transform.Find("battle/starttime").GetComponent<Text>().text = "";
        transform.Find("battle/go").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        transform.Find("battle/go").gameObject.SetActive(false);
    }

    public void SetKillNum(int num)
    {
        transform.Find("battle/coin").GetComponent<Text>().text = num + "";
    }

    /// <summary>
    /// Shows one heart slot per max health point, up to five, and fills the first hp of them. An
    /// oldhp below zero marks a newly gained max slot and plays an effect on the last slot; a
    /// positive oldhp above hp shakes the lost hearts, starting from the highest.
    /// </summary>
    public void SetHp(int hp, int maxhp, int oldhp = 0)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < maxhp)
            {
                transform.Find("battle/hp" + (i + 1)).gameObject.SetActive(true);
                if (oldhp < 0 && i == maxhp - 1)
                {
                    Instantiate(Resources.Load("prefab/Effect/HPstart") as GameObject,
                        transform.Find("battle/hp" + (i + 1)));
                }
            }
            else
            {
                transform.Find("battle/hp" + (i + 1)).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < maxhp; i++)
        {
            if (i < hp)
                transform.Find("battle/hp" + (i + 1)).Find("hp").gameObject.SetActive(true);
            else
                transform.Find("battle/hp" + (i + 1)).Find("hp").gameObject.SetActive(false);
        }

        if (oldhp > 0)
        {
            if (hp < oldhp)
            {
                int num = (oldhp - hp);
                for (int i = 0; i < num; i++)
                {
                    // Hearts are shaken from oldhp downward: oldhp 4 and hp 2 shake hp4 and hp3.
                    StartCoroutine(PlayHpAction(transform.Find("battle/hp" + (oldhp - i)).gameObject));
                }

            }
        }
    }


    /// <summary>
    /// Same fill rule as SetHp for an entity's overhead bar, which holds up to four slots and has
    /// no animation.
    /// </summary>
    public void SetHp2(int hp, int maxhp, GameObject go)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i < maxhp)
                go.transform.Find("hp" + (i + 1)).gameObject.SetActive(true);
            else
                go.transform.Find("hp" + (i + 1)).gameObject.SetActive(false);
        }

        for (int i = 0; i < maxhp; i++)
        {
            if (i < hp)
                go.transform.Find("hp" + (i + 1)).Find("hp").gameObject.SetActive(true);
            else
                go.transform.Find("hp" + (i + 1)).Find("hp").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called every frame from Update; the timer turns red at 30 seconds or less, and the large
    /// warning timer appears at 10 seconds or less.
    /// </summary>
    public void SetTime()
    {
        if (MapMgr.GetInstance().m_TimeSec <= 30)
        {
            transform.Find("battle/time").GetComponent<Text>().color = Color.red;
        }
        else
        {
            transform.Find("battle/time").GetComponent<Text>().color = Color.white;
        }

        if (MapMgr.GetInstance().m_TimeSec <= 10)
        {
            transform.Find("battle/t2").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("battle/t2").gameObject.SetActive(false);
        }

        transform.Find("battle/time").GetComponent<Text>().text =
            UITools.ChangeSecToTime((int) MapMgr.GetInstance().m_TimeSec);

        transform.Find("battle/t2/time2").GetComponent<Text>().text =
            UITools.ChangeSecToTime((int) MapMgr.GetInstance().m_TimeSec);
    }

    public void ShowWin()
    {
        transform.Find("battle/win").gameObject.SetActive(true);
    }

    public void ShowFailed()
    {
        transform.Find("battle/flied").gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the three top rows from the first three list entries, so the list needs at least three
    /// items. Coins of 1000 or more are shown in thousands: 2500 becomes "2.5k".
    /// </summary>
    public void SetRank(List<RankData> list)
    {
        transform.Find("battle/rank/rank1/name").GetComponent<Text>().text = list[0].Name;
        transform.Find("battle/rank/rank1/coin").GetComponent<Text>().text =
            list[0].Coin >= 1000 ? (float) list[0].Coin / 1000 + "k" : list[0].Coin + "";
        transform.Find("battle/rank/rank1/light").gameObject.SetActive(list[0].isPlayer);

        transform.Find("battle/rank/rank2/name").GetComponent<Text>().text = list[1].Name;
        transform.Find("battle/rank/rank2/coin").GetComponent<Text>().text =
            list[1].Coin >= 1000 ? (float) list[1].Coin / 1000 + "k" : list[1].Coin + "";
        transform.Find("battle/rank/rank2/light").gameObject.SetActive(list[1].isPlayer);

        transform.Find("battle/rank/rank3/name").GetComponent<Text>().text = list[2].Name;
        transform.Find("battle/rank/rank3/coin").GetComponent<Text>().text =
            list[2].Coin >= 1000 ? (float) list[2].Coin / 1000 + "k" : list[2].Coin + "";
        transform.Find("battle/rank/rank3/light").gameObject.SetActive(list[2].isPlayer);

        // When the player is not in the top three, a fourth row shows the player's place with a
        // "th" suffix; the search stops at the first entry marked as the player.
        if (!list[0].isPlayer && !list[1].isPlayer && !list[2].isPlayer)
        {
            transform.Find("battle/rank/rank4").gameObject.SetActive(true);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].isPlayer)
                {
                    transform.Find("battle/rank/rank4/light").gameObject.SetActive(true);
                    transform.Find("battle/rank/rank4/Text").GetComponent<Text>().text = (i + 1).ToString() + "th";
                    transform.Find("battle/rank/rank4/name").GetComponent<Text>().text = list[i].Name;
                    transform.Find("battle/rank/rank4/coin").GetComponent<Text>().text =
                        list[i].Coin >= 1000 ? (float) list[i].Coin / 1000 + "k" : list[i].Coin + "";
                    break;
                }
            }
        }
        else
        {
            transform.Find("battle/rank/rank4").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Kills any running bar tween first so PlayMpAnim cannot overwrite this immediate value
    /// afterwards.
    /// </summary>
    public void SetMp(float mp, float maxmp)
    {
        transform.Find("battle/mp").GetComponent<Slider>().DOKill();
        transform.Find("battle/mp").GetComponent<Slider>().value = mp;
        transform.Find("battle/mp").GetComponent<Slider>().maxValue = maxmp;
    }

    public void PlayMpAnim(float mp, float maxmp, float time)
    {
        transform.Find("battle/mp").GetComponent<Slider>().DOValue(mp / maxmp, time);
    }

    /// <summary>
    /// Refreshes the level label, coin progress toward the next level, and moves the player's coin
    /// display to the height stored for the current level.
    /// </summary>
    public void SetNeedCoin()
    {
        int lv = MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_Lvdata.level;
        transform.Find("battle/nextlv").GetComponent<Text>().text = GetNextLvNeedCoinNum();
        transform.Find("battle/lv").GetComponent<Text>().text = "Lv:" + GameLocalData.GetLvdbByLv(lv).level;
        transform.Find("battle/selfinfo/coin").GetComponent<Text>().text =
            MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_coin + "";

        transform.Find("battle/selfinfo").localPosition =
            new Vector3(0,
                MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_Lvdata.display_coin_height
                , 0);
    }
    #endregion

    void Start()
    {
    }

    /// <summary>
    /// Fixed palette for the first ten tracked entities; any other index, including 10 and above,
    /// gets white.
    /// </summary>
    private Color getcolor(int i)
    {
        switch (i)
        {
            case 0:
                return new Color(0.5803922f, 0, 0.827451f);
            case 1:
                return new Color(0.254902f, 0.4117647f, 1);
            case 2:
                return new Color(0.2352941f, 0.6901961f, 0.4431373f);
            case 3:
                return new Color(1f, 0.5490196f, 0f);
            case 4:
                return new Color(1f, 0.3882353f, 0.2784314f);
            case 5:
                return new Color(0f, 0, 0);
            case 6:
                return new Color(0.5019608f, 0.5019608f, 0.5019608f);
            case 7:
                return new Color(0.8039216f, 0.3607843f, 0.3607843f);
            case 8:
                return new Color(0.8235294f, 0.4117647f, 0.1176471f);
            case 9:
                return new Color(0.7411765f, 0.7176471f, 0.4196079f);
        }

        return Color.white;
    }

    /// <summary>
    /// For each tracked entity, refreshes coin text and the health bar, pins the bar just below the
    /// entity, and either pins the label above it when on screen or shows an edge arrow with coin
    /// count and distance when off screen.
    /// </summary>
    private void FixedUpdate()
    {
        foreach (GameObject v in m_InfoDic.Keys)
        {
            GameObject nameObj = m_InfoDic[v][0];
            GameObject arrowObj = m_InfoDic[v][1];
            GameObject hpObj = m_InfoDic[v][2];
            // Unity's null check also catches destroyed objects, so entities destroyed in play
            // simply have their widgets hidden, not removed.
            if (v != null)
            {
                Entity entity = v.GetComponent<Entity>();

                nameObj.transform.Find("coin").GetComponent<Text>().text = entity.m_coin + "";

                SetHp2(entity.m_Hp, entity.m_MaxHp, hpObj);

                // The label anchor sits the entity's m_Volume above its position and the health
                // bar 0.1 below; both are converted to screen space and then into UI world space
                // through the UI camera.
                Vector3 t = RectTransformUtility.WorldToScreenPoint(m_maincam,
                    v.transform.position + new Vector3(0, entity.m_Volume, 0));

                Vector3 t2 =
                    RectTransformUtility.WorldToScreenPoint(m_maincam, v.transform.position + new Vector3(0, -0.1f, 0));

                Vector3 v2;
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(nameObj.GetComponent<RectTransform>(),
                        t2, uicam, out v2))
                {
                    hpObj.transform.position = v2;
                    hpObj.SetActive(true);
                }

                // Counts as on screen with a 60-pixel margin on every side, so the label stays
                // until the entity is clearly off the edge.
                if (t.y > -60 && t.y < Screen.height + 60 && t.x > -60 && t.x < Screen.width + 60)
                {
                    arrowObj.SetActive(false);
                    Vector3 r2;

                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(nameObj.GetComponent<RectTransform>(),
                            t, uicam, out r2))
                    {
                        nameObj.transform.position = r2;
                        nameObj.SetActive(true);
                    }
                }
                else
                {
                    nameObj.SetActive(false);
                    arrowObj.SetActive(true);

                    //计算距离

                    GameObject player = MapMgr.GetInstance().m_Player;
                    // Without a player the arrow stays visible but is not moved or updated this
                    // step.
                    if (player == null)
                    {
                        continue;
                    }

                    Vector3 dir = v.transform.position - player.transform.position;
                    float dis = Vector3.Distance(player.transform.position, v.transform.position);
                    // Places the arrow by the ground-plane direction from player to entity, using
                    // x for horizontal and z for vertical, scaled by 540 and 960 in panel units.
                    arrowObj.transform.localPosition = new Vector3(dir.normalized.x * 540, dir.normalized.z * 960, 0);

                    // Angle from the backward axis mirrored for negative x gives a full 0 to 360
                    // range; an entity straight ahead gives 180, plus 180 yields 360, the same as
                    // no turn.
                    float rot = Vector3.Angle(dir, Vector3.back);

                    //角度计算
                    if (dir.x < 0)
                    {
                        rot = 360 - Vector3.Angle(dir, Vector3.back);
                    }

                    arrowObj.transform.eulerAngles = new Vector3(0, 0, rot + 180);

                    // Subtracting the arrow's own z rotation leaves the coin text unrotated, so it
                    // stays readable whichever way the arrow points.
                    arrowObj.transform.Find("Image/Text").eulerAngles = arrowObj.transform.eulerAngles -
                                                                                  new Vector3(0, 0,
                                                                                      arrowObj.transform.eulerAngles.z);

                    arrowObj.transform.Find("Image/Text").GetComponent<Text>().text = entity.m_coin.ToString();

                    arrowObj.transform.Find("Text").GetComponent<Text>().text = (int) dis + "m";
                }
            }
            else
            {
                nameObj.SetActive(false);
                arrowObj.SetActive(false);
                hpObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves the info's inner image by how far the info lies beyond the ±540 by ±960 area, toward
    /// its inside; x = -600 gives an offset of 60 and x = 600 gives -60. Inside the area the image
    /// is hidden.
    /// </summary>
    private void SetTip(GameObject info)
    {
        float x;
        if (info.transform.localPosition.x < -540)
        {
            x = Mathf.Abs(info.transform.localPosition.x + 540);
        }
        else if (info.transform.localPosition.x > 540)
        {
            x = 540 - info.transform.localPosition.x;
        }
        else
        {
            x = 0;
        }

        float y;
        if (info.transform.localPosition.y < -960)
        {
            y = Mathf.Abs(info.transform.localPosition.y + 960);
        }
        else if (info.transform.localPosition.y > 960)
        {
            y = 960 - info.transform.localPosition.y;
        }
        else
        {
            y = 0;
        }

        if (x != 0 || y != 0)
        {
            info.transform.Find("Image").gameObject.SetActive(true);
            info.transform.Find("Image").localPosition = new Vector3(x, y, 0);
        }
        else
        {
            info.transform.Find("Image").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a floating coin gain and refreshes level and coin displays.
    /// </summary>
    public void PlayTextAnim(int addnum)
    {
        StartCoroutine(PlayAddText(addnum));
        SetNeedCoin();
    }

    /// <summary>
    /// Rises 100 units over 0.8 seconds, starts shrinking after 0.1 seconds and is destroyed after
    /// 0.6 seconds, before the rise ends.
    /// </summary>
    IEnumerator PlayAddText(int addnum)
    {
        GameObject go = Instantiate(m_text, transform);
        go.GetComponent<Text>().text = "+" + addnum;

        go.transform.DOLocalMoveY(go.transform.localPosition.y + 100f, 0.8f);
        go.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        go.transform.DOScale(Vector3.zero, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Destroy(go);
    }

    public void ShowTip(String str)
    {
        StartCoroutine(showTip(str));
    }

    /// <summary>
    /// Holds the message for half a second, then lifts and fades it over 0.3 seconds before
    /// destroying it.
    /// </summary>
    IEnumerator showTip(String str)
    {
        GameObject go = Instantiate(m_tipText, transform);
        go.GetComponent<Text>().text = str;
        go.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        go.transform.DOLocalMoveY(go.transform.localPosition.y + 50f, 0.3f);
        go.transform.GetComponent<Text>().DOFade(0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        Destroy(go);
    }

    /// <summary>
    /// Returns the player's coin count over the next level's gold requirement, or over "Max" when
    /// no next level exists; also sets the experience slider, clamped to 1.
    /// </summary>
    private string GetNextLvNeedCoinNum()
    {
        int lv = MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_Lvdata.level;
        int num = MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_coin;
        levelDB db = GameLocalData.GetLvdbByLv(lv + 1);
        float value = (float) num / (db == null ? 0f : db.gold);
        if (value >= 1)
        {
            value = 1;
        }

        transform.Find("battle/exp").GetComponent<Slider>().value = value;

        if (db == null)
        {
            return num + "/" + "Max";
        }
        else
        {
            return num + "/" + db.gold;
        }
    }

    /// <summary>
    /// Wobbles a heart slot between about +20 and -20 degrees in 5-degree steps per frame for 0.4
    /// seconds, then drops a copy of its fill image and removes it after 0.2 seconds.
    /// </summary>
    IEnumerator PlayHpAction(GameObject go)
    {
        GameObject hp = Instantiate(go.transform.Find("hp").gameObject, go.transform);
        hp.SetActive(true);
        float time = 0f;
        bool add = true;
        while (true)
        {
            // Euler z wraps to 0-360, so tilts between 20 and 180 count as past the positive limit
            // and between 180 and 340 as past the negative limit, each reversing direction.
            if (go.transform.eulerAngles.z > 20f && go.transform.eulerAngles.z < 180f)
            {
                add = false;
            }
            else if (go.transform.eulerAngles.z < 340f && go.transform.eulerAngles.z > 180f)
            {
                add = true;
            }

            if (add)
            {
                go.transform.eulerAngles += new Vector3(0, 0, 5);
            }
            else
            {
                go.transform.eulerAngles += new Vector3(0, 0, -5);
            }

            // The wobble is time-bounded, not step-bounded, and ends with the rotation reset to
            // zero.
            time += Time.deltaTime;
            if (time >= 0.4f)
            {
                go.transform.eulerAngles = Vector3.zero;
                break;
            }

            yield return null;
        }

        hp.transform.DOLocalMoveY(-50, 0.2f);
        yield return new WaitForSeconds(0.2f);
        Destroy(hp);
    }

    /// <summary>
    /// Copies the player's bonus value into the HUD counter.
    /// </summary>
    void setBonus()
    {
        transform.Find("battle/bonusbg/bonusnum").GetComponent<Text>().text =
            MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_bonus + "";
    }

    /// <summary>
    /// Builds the results list in place order and applies the player's outcome: stars from the
    /// competitive table by place, a possible new high score, saved data, leaderboard scores, skin
    /// unlock progress and fireworks on first place.
    /// </summary>
    public void SetGameOver(List<RankData> list)
    {
        transform.Find("battle/win").gameObject.SetActive(true);
        GameObject go = transform.Find("battle/win/items/item").gameObject;
        go.SetActive(false);
        int rank = 0;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject itemGo = Instantiate(go, go.transform.parent);
            // Rows start off screen on the left, 98 units apart; PlayGameOverAnim slides them in.
            itemGo.transform.localPosition = new Vector3(-1100, go.transform.localPosition.y - i * 98, 0);
            itemGo.SetActive(true);
            //原位置24   出现在-1100 需要走 1124的距离
            if (i == 0)
            {
                itemGo.transform.Find("r1").gameObject.SetActive(true);
                itemGo.transform.Find("r2").gameObject.SetActive(false);
                itemGo.transform.Find("r3").gameObject.SetActive(false);
                itemGo.transform.Find("r4").gameObject.SetActive(false);
            }
            else if (i == 1)
            {
                itemGo.transform.Find("r1").gameObject.SetActive(false);
                itemGo.transform.Find("r2").gameObject.SetActive(true);
                itemGo.transform.Find("r3").gameObject.SetActive(false);
                itemGo.transform.Find("r4").gameObject.SetActive(false);
            }
            else if (i == 2)
            {
                itemGo.transform.Find("r1").gameObject.SetActive(false);
                itemGo.transform.Find("r2").gameObject.SetActive(false);
                itemGo.transform.Find("r3").gameObject.SetActive(true);
                itemGo.transform.Find("r4").gameObject.SetActive(false);
            }
            else
            {
                itemGo.transform.Find("r1").gameObject.SetActive(false);
                itemGo.transform.Find("r2").gameObject.SetActive(false);
                itemGo.transform.Find("r3").gameObject.SetActive(false);
                itemGo.transform.Find("r4").gameObject.SetActive(true);
                itemGo.transform.Find("r4").GetComponent<Text>().text = (i + 1) + "th";
            }

            itemGo.transform.Find("coinnum").GetComponent<Text>().text = list[i].Coin.ToString();
            itemGo.transform.Find("name").GetComponent<Text>().text = list[i].Name;
            // A zero coin count marks the entry as dead.
            itemGo.transform.Find("dead").gameObject.SetActive(list[i].Coin == 0);

            int starnum = GameLocalData.GetcompetitiveDBByOrder(i + 1).star_number;
            itemGo.transform.Find("starnum").GetComponent<Text>().text = starnum + "";

            UITools.SetPhase(itemGo.transform.Find("Image").gameObject, GameLocalData.GetphaseDBByLv(list[i].phase));

            if (list[i].isPlayer)
            {
                itemGo.transform.Find("bg3").gameObject.SetActive(true);
                itemGo.transform.Find("bg2").gameObject.SetActive(false);

                // Experience is awarded here, before any animation, which is why PlayStarAnim
                // later subtracts m_star to show the starting value.
                rank = i + 1;
                m_star = starnum;

                PlayerDataMgr.playerData.Exp += starnum;

                if (list[i].Coin > PlayerDataMgr.playerData.HighestScore)
                {
                    PlayerDataMgr.playerData.HighestScore = list[i].Coin;
                }

                PlayerDataMgr.SavePlayerData();
                GameCenter.instance.SetScore(PlayerDataMgr.playerData.HighestScore,
                    "grp.ccumulated.goldcois");

                // Skin unlock conditions receive this round's kills, coins, win flag, level and
                // volume.
                SkinMgr.UpdateCondition(list[i].kills, list[i].getCoinNum(), rank == 1, list[i].lv, list[i].volum);

                GameCenter.instance.SetScore(SkinMgr.s_SCdata.AllKills, "grp.kill");

                if (rank == 1)
                {
                    transform.Find("battle/win/Fireworks").gameObject.SetActive(true);
                    AudioManager.PlayAudioEffect("win");
                }
                else
                {
                    transform.Find("battle/win/Fireworks").gameObject.SetActive(false);
                }
            }
            else
            {
                itemGo.transform.Find("bg3").gameObject.SetActive(false);
                itemGo.transform.Find("bg2").gameObject.SetActive(true);
            }

            // Rows are kept so Init can destroy them through cleardata when returning to the start
            // menu.
            m_rankobjs.Add(itemGo);
        }

        transform.Find("battle/win/rank").GetComponent<Text>().text = "第" + rank + "名";
        // An interstitial ad is requested only while ads are still enabled for the player.
        if (PlayerDataMgr.playerData.IsAdsOff == false)
        {
            GoogleAds.Instance.RequestInterstitial();
        }

        StartCoroutine(PlayGameOverAnim());
    }

    /// <summary>
    /// Pushes the coin panel 800 left and both buttons 1800 right, waits two seconds, slides rows
    /// in 0.1 seconds apart, then brings the buttons to fixed x positions and the coin panel back
    /// to its saved x.
    /// </summary>
    IEnumerator PlayGameOverAnim()
    {
        float coinX = transform.Find("battle/win/coin").localPosition.x;
        transform.Find("battle/win/coin").localPosition = transform.Find("battle/win/coin").localPosition +
                                                          new Vector3(-800, 0, 0);
        transform.Find("battle/win/Button1").localPosition = transform.Find("battle/win/Button1").localPosition +
                                                              new Vector3(1800, 0, 0);
        transform.Find("battle/win/Button").localPosition = transform.Find("battle/win/Button").localPosition +
                                                            new Vector3(1800, 0, 0);

        yield return new WaitForSeconds(2f);
        for (int i = 0; i < m_rankobjs.Count; i++)
        {
            m_rankobjs[i].transform.DOLocalMoveX(24, 0.2f);
            yield return new WaitForSeconds(0.1f);
        }

        transform.Find("battle/win/Button1").DOLocalMoveX(-21, 0.2f);
        transform.Find("battle/win/Button").DOLocalMoveX(-16.12f, 0.2f);
        transform.Find("battle/win/coin").DOLocalMoveX(coinX, 0.2f);
    }

    /// <summary>
    /// Destroys all result rows and empties the list so the next game builds a fresh list.
    /// </summary>
    void cleardata()
    {
        for (int i = 0; i < m_rankobjs.Count; i++)
        {
            Destroy(m_rankobjs[i]);
        }

        m_rankobjs.Clear();
    }

    /// <summary>
    /// Opens the revive prompt with a ten-second countdown; the circle starts empty and Update
    /// fills it and reports false on timeout.
    /// </summary>
    public void ShowIsRevive(Action<bool> callback)
    {
        m_reviveCallBack = callback;
        m_reviveOverTime = 10f;
        m_revivePanel.SetActive(true);
        m_revivePanel.transform.Find("circle").GetComponent<Image>().fillAmount = 0f;
        StartCoroutine(reviveTime());
    }

    /// <summary>
    /// Only updates the number text each second; the timeout itself comes from Update.
    /// </summary>
    IEnumerator reviveTime()
    {
        for (int i = 0; i < 10; i++)
        {
            m_revivePanel.transform.Find("time").GetComponent<Text>().text = (10 - i).ToString();
            yield return new WaitForSeconds(1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the countdown runs, the circle fill is the elapsed share of ten seconds: 4 seconds
        // left gives (10 - 4) / 10 = 0.6.
        if (m_reviveOverTime > 0)
        {
            m_reviveOverTime -= Time.deltaTime;
            m_revivePanel.transform.Find("circle").GetComponent<Image>().fillAmount = (10 - m_reviveOverTime) / 10;
            // The first frame that reaches zero reports false and closes the prompt; the field
            // stays at or below zero, so later frames skip this block.
            if (m_reviveOverTime <= 0)
            {
                if (m_reviveCallBack != null)
                {
                    m_reviveCallBack(false);
                }

                m_revivePanel.SetActive(false);
            }
        }

        SetTime();
    }
}
