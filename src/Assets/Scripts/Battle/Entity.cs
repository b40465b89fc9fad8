/*
 * Runs one battle actor, player or AI, whose coin count decides its level row, and that row sets
 * its scale, max HP, speed and crash strength through updateLv. Entity contact arrives at
 * OnCollisionEnter on the other actor's "Coin_V" collider and is sorted by the contact normal in
 * local space into rear, front or side hits. Those hits knock the actor back with a 0.4 s tween
 * sized by GetCrashPower2, apply damage through Damge, and hand coins to the other actor 0.8 s
 * later. Triggers pick up coins and props. FixedUpdate counts every timer down by a fixed 0.02 per
 * step, so those timers are in seconds only when the physics step is 0.02 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Utility;

public class Entity : MonoBehaviour
{
    /// <summary>
    /// Weights the enemy's bulk_coefficient in GetCrashPower2 and the enemy volume in
    /// GetCrashPower.
    /// </summary>
    private const float VOLUME_RATIO = 0.33f;   //体积计算修正系数
    /// <summary>
    /// Read only by GetCrashPower, both as a speed floor added to the level speed and as the scale
    /// for the item speed terms.
    /// </summary>
    private const float CHASHHEART_SPEED = 0.2f;   //正撞碰撞计算修正安全速度值，防止速度慢，冲撞力过小
    /// <summary>
    /// Weights speed in both crash power formulas. For example, a CurSpeed of 10 contributes 1.3 to
    /// GetCrashPower2.
    /// </summary>
    private const float SPEED_RATIO = 0.13f;   //速度计算修正系数
    private const float FIX_RATIO = 0.8f;   //等级差异修正系数

    private const float CO_SPEED = 3f; //碰撞的速度

    /// <summary>
    /// Speed from the speed prop. FixedUpdate sets it to 0.75 × level speed while m_ItemSpeedTime
    /// is positive and sets it to 0 otherwise. CurSpeed adds both item speeds.
    /// </summary>
    private float m_Item1Speed = 0;
    private float m_Item2Speed = 0;

    /// <summary>
    /// updateLv overwrites this from m_Lvdata.bulk, so any value set here only matters until Awake
    /// runs. findtar treats it as a diameter.
    /// </summary>
    public float m_Volume = 1f; //体积 乘以公约数1.1后使用 （顺便放大模型）(体积表示碰撞力,半径计算)
    public int m_coin = 0;   //金币
    /// <summary>
    /// Snapshot of the purse taken just before coins are zeroed on death, or before stone damage.
    /// Revive restores m_coin from it.
    /// </summary>
    private int oldcoin = 0;  //记录前一次金币数量
    /// <summary>
    /// Pickup counter for SetGetRich. It wraps back to 0 each time it passes 10.
    /// </summary>
    private int m_getRichCoin = 0;//记录获得金币数量
    public int m_KillNum = 0;//击杀数量

    /// <summary>
    /// Damge clamps this at 0. It is refilled to m_Lvdata.hp + m_bonusHp at init and on Revive.
    /// </summary>
    public int m_Hp = 2;//生命值
    /// <summary>
    /// Outside an init call, updateLv only ever raises this, so a level drop keeps the old cap.
    /// </summary>
    public int m_MaxHp = 0; //记录最大生命数
    /// <summary>
    /// Filled by AddMp (coin pickups) and AddMp2 (the timed trickle). Both stop at MpMax. UseMp
    /// spends all of it at once.
    /// </summary>
    protected float m_Mp = 0;  //能量
    /// <summary>
    /// Boost speed added to CurSpeed. A positive value marks a boost as running and blocks both
    /// energy gain and a second UseMp. It is cleared when MpspeedStart ends or on any entity or
    /// wall collision.
    /// </summary>
    protected float m_MpSpeed = 0;//能量加速

    /// <summary>
    /// Level row chosen from the coin count by GameLocalData.GetLvdbByCoin. It is null only until
    /// the first updateLv in Awake.
    /// </summary>
    public levelDB m_Lvdata;

    /// <summary>
    /// These three prop timers are loaded from propDB.time in OnTriggerEnter and counted down by
    /// 0.02 per FixedUpdate. Die zeroes all of them.
    /// </summary>
    protected float m_MagnetTime = 0;   //使用磁铁时间
    protected float m_ShiledTime = 0;   //使用护盾时间
    protected float m_ItemSpeedTime = 0;  //使用道具无敌时间  
    public bool isdead = false;  //是否死亡

    /// <summary>
    /// Grows by HitBonus when this actor rams another and by KillBonus on each kill.
    /// </summary>
    public int m_bonus = 0; //记录角色的奖励爆炸道具

    /// <summary>
    /// Last actor that touched this one through a Coin_V collider. It is used to debounce repeat
    /// hits and to receive this actor's coins when a knocked-back actor hits a wall.
    /// </summary>
    private Entity m_attacker;
    /// <summary>
    /// Effects are created lazily by CreateEff and then shown or hidden with SetActive instead of
    /// being re-created.
    /// </summary>
    private GameObject m_MagnetEff;//磁铁的特效
    private GameObject m_ShiledEff;//护盾的特效
    private GameObject m_MpaddEff;//能量补充
    private GameObject m_MpMaxEff;//满能量特效
    private GameObject m_MoveEff;//移动特效
    private GameObject m_CrshEff;//撞击特效
    private GameObject m_HeartEff;//对头撞击特效
    private GameObject m_Crown;//冠
    /// <summary>
    /// Child named "shadow" found in Awake. OnDestroy destroys it explicitly.
    /// </summary>
    protected GameObject m_ShadowObj;

    public Rigidbody m_rigidbody;
    /// <summary>
    /// Set after a rear-hit knockback. OnCollisionStay then applies m_StayVelocity once and clears
    /// the flag.
    /// </summary>
    bool isDamage = false;

    /// <summary>
    /// A value of -1 turns off the passive energy trickle. Any value of 0 or more is the
    /// FixedUpdate accumulator. Awake starts players off and AI on, and SetMpAddOn and SetMpAddOff
    /// switch it later.
    /// </summary>
    private float m_MpAddTime = -1;    //能量补充时间

    /// <summary>
    /// Pickup animations currently playing. OnTriggerEnter allows at most 5 at a time, and waittime
    /// removes each entry after 0.8 s.
    /// </summary>
    private List<GameObject> pickuplist = new List<GameObject>();

    /// <summary>
    /// Knockback vector recorded by OnCollisionEnter. It is protected so subclasses can read it.
    /// </summary>
    protected Vector3 m_CrashVelocity;
    /// <summary>
    /// Velocity that OnCollisionStay pushes into the rigidbody after a rear hit if contact
    /// persists.
    /// </summary>
    private Vector3 m_StayVelocity;
    private Vector3 m_CrashForward;

    #region Unity Update Func

    /// <summary>
    /// Lookups must come before updateLv(true): that call sets full HP, scale and, for the player,
    /// the camera distance from the level row chosen by the starting coin count.
    /// </summary>
    protected virtual void Awake()
    {
        // Players start with the passive trickle off (-1); AI start with it running (0).
        if (this is PlayerCtr)
            m_MpAddTime = -1;
        else
            m_MpAddTime = 0;
        m_rigidbody = transform.GetComponent<Rigidbody>();
        // Throws if the prefab lacks a child named "shadow".
        m_ShadowObj = transform.Find("shadow").gameObject;

        if (m_MoveEff == null)
        {
            m_MoveEff = CreateEff("tuowei");
        }

        updateLv(true);
    }

    private GameObject CreateEff(string name)
    {
        // Loads Resources/prefab/Effect/<name> and parents the instance to this actor, so it
        // follows the actor and is destroyed with it.
        return Instantiate(Resources.Load("prefab/Effect/" + name) as GameObject, transform);
    }

    /// <summary>
    /// Debounce window of 0.08 s (four 0.02 steps) set on each accepted entity hit.
    /// </summary>
    float m_tempcdtime = 0;
    /// <summary>
    /// Knockback window of 0.4 s. isCashing reports true while it is positive, and a wall hit
    /// during it counts as damage.
    /// </summary>
    float m_crashtime = 0;
    /// <summary>
    /// Added to m_Lvdata.hp wherever max HP is computed.
    /// </summary>
    public int m_bonusHp = 0;
    /// <summary>
    /// Kept at 0.5 after each energy gain; while positive, FixedUpdate shows the charging effect.
    /// </summary>
    float addmpcd = 0;
    float addtemp = 0;

    /// <summary>
    /// 计算对比上次（当前俩角色位置）碰撞角色位置出现巨大差异的情况
    /// </summary>
    /// <returns></returns>
    private float getAttackerRatio(Transform tran, int type)
    {
        // Type 0 comes from rear hits, so facing never changes their power.
        if (type == 0)
        {
            return 1f;
        }

        Vector3 ve1 = transform.forward;
        Vector3 ve2 = tran.forward;

        // Type 1 (front hit): a same-facing attacker scales power by 0.1, a head-on attacker by 1,
        // and anything else by 0.5. For example, two actors facing each other give a dot of -1 and
        // so a ratio of 1.
        if (type == 1)
        {
            if (Vector3.Dot(ve1.normalized, ve2.normalized) >= 0.7 && Vector3.Dot(ve1.normalized, ve2.normalized) <= 1)
            {
                return 0.1f;
            }
            else if (Vector3.Dot(ve1.normalized, ve2.normalized) <= -0.7 && Vector3.Dot(ve1.normalized, ve2.normalized) >= -1)
            {
                return 1f;
            }
            else
            {
                return 0.5f;
            }
        }
        else
        {
            // Type 2 (side hit): aligned or opposed facings halve the power; a crossing angle
            // keeps it whole.
            if (Vector3.Dot(ve1.normalized, ve2.normalized) >= 0.7 && Vector3.Dot(ve1.normalized, ve2.normalized) <= 1)
            {
                return 0.5f;
            }
            else if (Vector3.Dot(ve1.normalized, ve2.normalized) <= -0.7 && Vector3.Dot(ve1.normalized, ve2.normalized) >= -1)
            {
                return 0.5f;
            }
            else
            {
                return 1f;
            }
        }
    }
    /// <summary>
    /// Same banding as type 1, but it reads the stored collision co and expresses its first contact
    /// normal in tran's local space. A collision must already have reached OnCollisionEnter.
    /// </summary>
    private float getAttackerRatio2(Transform tran)
    {
        if (tran.InverseTransformDirection(co.contacts[0].normal).z >= 0.7 && tran.InverseTransformDirection(co.contacts[0].normal).z <= 1)
        {
            return 0.1f;
        }
        else if (tran.InverseTransformDirection(co.contacts[0].normal).z <= -0.7 && tran.InverseTransformDirection(co.contacts[0].normal).z >= -1)
        {
            return 1f;
        }
        else
        {
            return 0.5f;
        }
    }


    /// <summary>
    /// Last collision passed to OnCollisionEnter, kept for getAttackerRatio2.
    /// </summary>
    public Collision co;
    /// <summary>
    /// The other actor's Entity is always found on the parent of the contacted collider,
    /// contacts[0].otherCollider.transform.parent. Any hierarchy change there breaks every entity
    /// branch below.
    /// </summary>
    protected virtual void OnCollisionEnter(Collision collision)
    {
        co = collision;
        // Only colliders whose name contains "Coin_V" count as another actor. Walls and stones are
        // handled further down.
        if (collision.collider.name.Contains("Coin_V"))
        {
            // Keeps the actor on the ground plane; FixedUpdate repeats this clamp every step.
            if (transform.localPosition.y > 0)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
            }

            // Ignores a repeat hit from the same attacker inside the 0.08 s cooldown. The match is
            // by GameObject name, so two actors with equal names also debounce each other.
            if (m_attacker != null && m_attacker.gameObject.name == collision.contacts[0].otherCollider.transform.parent.gameObject.name && m_tempcdtime > 0)
            {
                return;
            }
            m_tempcdtime = 0.08f;
            isDamage = false;
            staytimes = 0;
            if (this is PlayerCtr)
            {
                MoblieInterFace.PluginVibrate(50);
            }

            // The attacker is recorded only after the debounce check, so the check always compares
            // against the previous hit.
            m_attacker = collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>();
            GameObject obj = CreateEff("pengzhuang");
            obj.transform.parent = null;
            obj.transform.position = collision.contacts[0].point;
            //屁股正撞
            if (transform.InverseTransformDirection(collision.contacts[0].normal).z >= 0.7 && transform.InverseTransformDirection(collision.contacts[0].normal).z <= 1)
            {
                // This branch runs when the contact normal's local z is at least 0.7, i.e. within
                // about 45.6° of this actor's forward axis. It receives the coins this actor
                // loses.
                int temp;
                Debug.DrawLine(transform.position + new Vector3(0, 1, 0), collision.contacts[0].point + new Vector3(0, 1, 0), Color.red, 2.0f);
                if (collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>() is PlayerCtr)
                {
                    UnityEngine.Debug.LogError("被撞屁股，v=" + collision.contacts[0].point + "   ");
                }
                //声音（头撞击）
                if (collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>() is PlayerCtr)
                {
                    com.audio.AudioManager.PlayAudioEffect("strike_back");
                    // The flag stays set for 0.4 s so the rammer's own "strike" sound in its front
                    // or side branch is skipped during the same clash.
                    com.audio.AudioManager.flag = true;
                    MapMgr.GetInstance().waittime(0.4f, () =>
                    {
                        com.audio.AudioManager.flag = false;
                    });
                }
                //NPC撞上主角的屁股 //正撞
                if (!Damge(1, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>()))
                {
                    // Only the rear branch calls Damge, and passing the attacker makes the damage
                    // the attacker's reverse_hp rather than 1.
                    m_rigidbody.velocity = Vector3.zero;
                    // Type 0 keeps the facing ratio at 1. Because GetV3 drops the normal's y part
                    // without renormalising, a tilted contact gives a shorter push.
                    transform.DOMove(transform.position + GetV3(collision.contacts[0].normal.normalized) * GetCrashPower2(true, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 0), 0.4f);
                    m_crashtime = 0.4f;

                    // Unlike the other branches, the recorded velocity follows this actor's
                    // forward rather than the contact normal.
                    m_CrashVelocity = transform.forward * GetCrashPower2(true, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 0);
                    m_StayVelocity = m_CrashVelocity;
                    m_CrashForward = transform.forward;
                    m_CrashPower = GetCrashPower2(true, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 0);

                    if (m_HeartEff == null)
                    {
                        m_HeartEff = CreateEff("beizhuangtuowei");
                    }
                    else
                    {
                        m_HeartEff.SetActive(true);
                    }
                    PlayHit02();//播放对方撞击动画
                    // Takes the reverse_gold share of the purse; that amount is what the attacker
                    // receives below.
                    temp = LostCoin(true);
                    isDamage = true;
                }
                else//若对方死亡，碰撞伤害恒定额外补偿
                {
                    // Death hands over the whole purse, and the snapshot lets Revive give it back.
                    oldcoin = m_coin;
                    temp = m_coin;

                    m_coin = 0;
                }

                // The rammer gets HitBonus whether or not this actor survived.
                collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>().m_bonus += GameLocalData.GetConstantValueI(Constant.HitBonus);
                if (collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>() is PlayerCtr)
                {
                    UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip(string.Format(GameLocalData.GetLocalText(2), GameLocalData.GetConstantValueI(Constant.HitBonus)));
                }

                // The pickup effect size follows the amount: under 10 uses "less", 10 to 19 uses
                // "Medium", and the rest uses "many". For example, 15 coins play the Medium
                // prefab.
                if (temp >= 0 && temp < 10)
                {
                    Instantiate(Resources.Load("prefab/Coin_Golden_pickup_less") as GameObject, collision.contacts[0].otherCollider.transform.parent).transform.localPosition = Vector3.zero;
                }
                else if (temp >= 10 && temp < 20)
                {
                    Instantiate(Resources.Load("prefab/Coin_Golden_pickup_Medium") as GameObject, collision.contacts[0].otherCollider.transform.parent).transform.localPosition = Vector3.zero;
                }
                else
                {
                    Instantiate(Resources.Load("prefab/Coin_Golden_pickup_many") as GameObject, collision.contacts[0].otherCollider.transform.parent).transform.localPosition = Vector3.zero;
                }
                // The attacker receives the lost coins plus HitBonus. For example, losing 15 with
                // a HitBonus of 5 credits 20 after 0.8 s.
                temp += GameLocalData.GetConstantValueI(Constant.HitBonus);
                // The delay lines the credit up with the pickup effect. The null checks guard
                // against the attacker being destroyed in the meantime, and the coroutine dies
                // with this actor.
                StartCoroutine(waittime3(0.8f, () =>
                {
                    if (collision.contacts[0].otherCollider != null && collision.contacts[0].otherCollider.transform.parent.gameObject != null)
                        collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>().AddCoins(temp);
                }));
            }
            else if (transform.InverseTransformDirection(collision.contacts[0].normal).z <= -0.7 && transform.InverseTransformDirection(collision.contacts[0].normal).z >= -1)
            {
                // This branch runs for a local normal z of -0.7 or less.
                if (this is PlayerCtr)
                {
                    if (!com.audio.AudioManager.flag)
                    {
                        com.audio.AudioManager.PlayAudioEffect("strike");
                    }
                }
                Debug.DrawLine(transform.position + new Vector3(0, 1, 0), collision.contacts[0].point + new Vector3(0, 1, 0), Color.red, 2.0f);
                PlayHit03();
                float angle = Vector3.Angle(collision.contacts[0].normal.normalized, transform.forward);

                // A boosting actor is not knocked back by a non-boosting one; it is pushed only
                // when it is not boosting or when the other actor is boosting too.
                if (m_MpSpeed <= 0 || collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>().m_MpSpeed > 0)
                {
                    m_CrashVelocity = GetV3(collision.contacts[0].normal.normalized) * GetCrashPower2(false, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 1);
                    m_StayVelocity = m_CrashVelocity;
                    m_CrashForward = transform.forward;
                    m_CrashPower = GetCrashPower2(false, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 1);
                    transform.DOMove(transform.position + GetV3(collision.contacts[0].normal.normalized) * GetCrashPower2(false, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 1), 0.4f);
                    m_crashtime = 0.4f;
                }
            }
            else//侧撞
            {
                // Side hits use facing type 2, so a glancing crossing blow pushes harder than an
                // aligned one.
                if (this is PlayerCtr)
                {
                    if (!com.audio.AudioManager.flag)
                    {
                        com.audio.AudioManager.PlayAudioEffect("strike");
                    }
                }
                Debug.DrawLine(transform.position + new Vector3(0, 1, 0), collision.contacts[0].point + new Vector3(0, 1, 0), Color.red, 2.0f);
                float angle = Vector3.Angle(collision.contacts[0].normal.normalized, transform.forward);
                PlayHit01();
                if (m_MpSpeed <= 0 || collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>().m_MpSpeed > 0)
                {
                    m_CrashVelocity = GetV3(collision.contacts[0].normal.normalized) * GetCrashPower2(false, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 2);
                    m_StayVelocity = m_CrashVelocity;
                    m_CrashForward = transform.forward;
                    m_CrashPower = GetCrashPower2(false, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 2);
                    transform.DOMove(transform.position + GetV3(collision.contacts[0].normal.normalized) * GetCrashPower2(false, collision.contacts[0].otherCollider.transform.parent.GetComponent<Entity>(), 2), 0.4f);
                    m_crashtime = 0.4f;
                }
            }

            // Ending the boost is deferred so that the other actor's OnCollisionEnter for the same
            // contact still sees this boost in CurSpeed and in its m_MpSpeed test. MpspeedStart
            // still removes its effect later.
            StartCoroutine(waittime3(0.01f, () =>
            {
                if (m_MpSpeed > 0)
                {
                    m_MpSpeed = 0;
                    if (this is PlayerCtr)
                    {
                        int MpMax = GameLocalData.GetConstantValueI(Constant.MpMax);
                        UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetMp(0, MpMax);
                    }
                }
            }));
        }
        else if (collision.collider.name.Contains("wall") || collision.collider.name.Contains("stone"))
        {
            // isstone is set here and read by OnCollisionStay.
            if (collision.collider.name.Contains("stone"))
            {
                isstone = true;
                if (this is PlayerCtr)
                {
                    UnityEngine.Debug.LogError("enter  stone");
                }
            }
            GameObject obj = CreateEff("pengzhuang");
            obj.transform.parent = null;
            obj.transform.position = collision.contacts[0].point;
            // A wall only hurts during the 0.4 s knockback window after an entity hit. The damage
            // is a flat 1, and the coins go to whoever caused the knockback.
            if (isCashing())
            {
                //撞死阻挡物，返被撞角色金币
                if (!Damge(1, null))
                {
                    // Returning here also skips the bounce-back and boost reset at the end of this
                    // branch.
                    if (m_attacker == null)
                    {
                        return;
                    }
                    // The wall hit uses the flank_gold share rather than reverse_gold.
                    int temp = LostCoin(false);
                    if (temp >= 0 && temp < 10)
                    {
                        Instantiate(Resources.Load("prefab/Coin_Golden_pickup_less") as GameObject, m_attacker.transform).transform.localPosition = Vector3.zero;
                    }
                    else if (temp >= 10 && temp < 20)
                    {
                        Instantiate(Resources.Load("prefab/Coin_Golden_pickup_Medium") as GameObject, m_attacker.transform).transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        Instantiate(Resources.Load("prefab/Coin_Golden_pickup_many") as GameObject, m_attacker.transform).transform.localPosition = Vector3.zero;
                    }
                    StartCoroutine(waittime3(0.8f, () =>
                    {
                        if (m_attacker != null && m_attacker.gameObject != null)
                            m_attacker.AddCoins(temp);
                    }));
                }
                else
                {
                    //记录旧金币，阻挡物爽死撞击角色，返撞击角色金币
                    if (m_attacker == null)
                    {
                        return;
                    }
                    // On death the whole purse goes to the rammer, with a snapshot kept for
                    // Revive.
                    oldcoin = m_coin;
                    int temp = m_coin;
                    m_coin = 0;
                    if (temp >= 0 && temp < 10)
                    {
                        Instantiate(Resources.Load("prefab/Coin_Golden_pickup_less") as GameObject, m_attacker.transform).transform.localPosition = Vector3.zero;
                    }
                    else if (temp >= 10 && temp < 20)
                    {
                        Instantiate(Resources.Load("prefab/Coin_Golden_pickup_Medium") as GameObject, m_attacker.transform).transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        Instantiate(Resources.Load("prefab/Coin_Golden_pickup_many") as GameObject, m_attacker.transform).transform.localPosition = Vector3.zero;
                    }
                    StartCoroutine(waittime3(0.8f, () =>
                    {
                        if (m_attacker != null && m_attacker.gameObject != null)
                            m_attacker.AddCoins(temp);
                    }));
                    // Damge was given no enemy, so the kill is credited to the rammer here; Kill
                    // adds KillBonus to its coins and its m_bonus.
                    m_attacker.Kill(gameObject.name);
                }
            }



            //跟AI撞击障碍物弹开后重新寻找目标
            if (this is AIctr)
            {
                float temp = UnityEngine.Random.Range(80f, 100f);
                AIctr ai = this as AIctr;
                // AI drop both targets, bounce 4 units along the wall normal over 0.3 s, then face
                // the world origin once the bounce ends.
                ai.m_ItemTarget = null;
                ai.m_Attacktarget = null;
                transform.DOMove(transform.position + collision.contacts[0].normal.normalized * 4, 0.3f);
                StartCoroutine(waittime3(0.3f, () =>
                {
                    transform.LookAt(Vector3.zero);
                }));
            }
            else
            {
                transform.DOMove(transform.position + collision.contacts[0].normal.normalized * 4, 0.3f);
            }

            // A wall ends a boost at once, unlike the deferred reset after an entity hit.
            if (m_MpSpeed > 0)
            {
                m_MpSpeed = 0;
                if (this is PlayerCtr)
                {
                    int MpMax = GameLocalData.GetConstantValueI(Constant.MpMax);
                    UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetMp(0, MpMax);
                }
            }
        }
    }

    bool isstone = false;

    /// <summary>
    /// Reset to 0 on each accepted entity hit, then counted up by OnCollisionStay.
    /// </summary>
    int staytimes = 0;
    private float temp = 0;

    /// <summary>
    /// Projects onto the ground plane without renormalising. For example, (0.6, 0.8, 0) becomes
    /// (0.6, 0, 0), a vector of length 0.6.
    /// </summary>
    Vector3 GetV3(Vector3 v3)
    {
        return new Vector3(v3.x, 0, v3.z);
    }

    /// <summary>
    /// Distance of the most recent knockback tween.
    /// </summary>
    float m_CrashPower = 0;
    float staytime = 0;
    /// <summary>
    /// After a rear hit, if contact with an actor lasts past the third stay callback, the rigidbody
    /// takes m_StayVelocity once; clearing isDamage limits this to one push per hit.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (collision.collider.name.Contains("Coin_V"))
        {
            staytimes++;
            if (isDamage && staytimes > 3)
            {
                if (this is PlayerCtr)
                {
                    UnityEngine.Debug.LogError("stay");
                }
                m_rigidbody.velocity = m_StayVelocity;
                isDamage = false;
            }
        }

        if (collision.collider.name.Contains("stone") && !isstone)
        {
            if (this is PlayerCtr)
            {
                UnityEngine.Debug.LogError("stay  stone");
            }
        }
    }

    /// <summary>
    /// 掉落金币
    /// </summary>
    /// <param name="lostcoin"></param>
    IEnumerator CreateLostCoin(int lostcoin, Vector3 pos)
    {
        yield return new WaitForSeconds(0.5f);
        int temp = lostcoin;
        int c500 = 0;
        int c100 = 0;
        int c50 = 0;
        int c1 = 0;
        if (temp / 500 > 0)
        {
            c500 = temp / 500;
            temp %= 500;

            if (temp / 100 > 0)
            {
                c100 = temp / 100;
                temp %= 100;

                if (temp / 50 > 0)
                {
                    c50 = temp / 50;
                    temp %= 50;

                    if (temp > 0)
                    {
                        c1 = temp;
                    }
                }
            }
        }
        else if (temp / 100 > 0)
        {
            c100 = temp / 100;
            temp %= 100;

            if (temp / 50 > 0)
            {
                c50 = temp / 50;
                temp %= 50;

                if (temp > 0)
                {
                    c1 = temp;
                }
            }
        }
        else if (temp / 50 > 0)
        {
            c50 = temp / 50;
            temp %= 50;

            if (temp > 0)
            {
                c1 = temp;
            }
        }
        else
        {
            c1 = temp;
        }

        for (int i = 0; i < c500; i++)
        {
            CreateCoin500(pos);
        }

        for (int i = 0; i < c100; i++)
        {
            CreateCoin100(pos);
        }

        for (int i = 0; i < c50; i++)
        {
            CreateCoin50(pos);
        }

        for (int i = 0; i < c1; i++)
        {
            CreateCoin(pos);
        }
    }

    /// <summary>
    /// Reuses a pooled object when the pool holds one under the prefab key, otherwise instantiates
    /// the prefab. The renamed object is what OnTriggerEnter matches: "itemcoin" is worth 1 and
    /// goes back into the pool under the same "Coin_Golden" key.
    /// </summary>
    private void CreateCoin(Vector3 pos)
    {
        GameObject item = Resources.Load("prefab/Coin_Golden") as GameObject;

        GameObject obj = null;
        if (!GameObjectPool.GetInstance().isHaveObj("Coin_Golden"))
        {
            obj = Instantiate(item);
        }
        else
        {
            obj = GameObjectPool.GetInstance().GetObjFormPool("Coin_Golden");
        }
        // Scatters each coin up to 2 units on x and z around pos at ground height.
        float offsetx = UnityEngine.Random.Range(-2.0f, 2.0f);
        float offsetz = UnityEngine.Random.Range(-2.0f, 2.0f);
        obj.transform.localPosition = new Vector3(pos.x + offsetx, 0.0f, pos.z + offsetz);
        obj.name = "itemcoin";
        obj.transform.localScale = Vector3.one;
        // Every spawned coin is registered in MapMgr's list and count; OnTriggerEnter undoes both
        // on pickup.
        MapMgr.GetInstance().m_Coins.Add(obj);
        MapMgr.GetInstance().m_CurCoinNum++;
    }

    /// <summary>
    /// Same pattern for a 50-value coin: it is named "itemcoin3" and pooled as "Coin_B_50".
    /// </summary>
    private void CreateCoin50(Vector3 pos)
    {
        GameObject item = Resources.Load("prefab/Coin_B_50") as GameObject;

        GameObject obj = null;
        if (!GameObjectPool.GetInstance().isHaveObj("Coin_B_50"))
        {
            obj = Instantiate(item);
        }
        else
        {
            obj = GameObjectPool.GetInstance().GetObjFormPool("Coin_B_50");
        }
        float offsetx = UnityEngine.Random.Range(-2.0f, 2.0f);
        float offsetz = UnityEngine.Random.Range(-2.0f, 2.0f);
        obj.transform.localPosition = new Vector3(pos.x + offsetx, 0.0f, pos.z + offsetz);
        obj.name = "itemcoin3";
        obj.transform.localScale = Vector3.one;
        MapMgr.GetInstance().m_Coins.Add(obj);
        MapMgr.GetInstance().m_CurCoinNum++;
    }

    /// <summary>
    /// Same pattern for a 100-value coin: it is named "itemcoin2" and pooled as "Coin_G_100".
    /// </summary>
    private void CreateCoin100(Vector3 pos)
    {
        GameObject item = Resources.Load("prefab/Coin_G_100") as GameObject;

        GameObject obj = null;
        if (!GameObjectPool.GetInstance().isHaveObj("Coin_G_100"))
        {
            obj = Instantiate(item);
        }
        else
        {
            obj = GameObjectPool.GetInstance().GetObjFormPool("Coin_G_100");
        }
        float offsetx = UnityEngine.Random.Range(-2.0f, 2.0f);
        float offsetz = UnityEngine.Random.Range(-2.0f, 2.0f);
        obj.transform.localPosition = new Vector3(pos.x + offsetx, 0.0f, pos.z + offsetz);
        obj.name = "itemcoin2";
        obj.transform.localScale = Vector3.one;
        MapMgr.GetInstance().m_Coins.Add(obj);
        MapMgr.GetInstance().m_CurCoinNum++;
    }

    /// <summary>
    /// Same pattern for a 500-value coin: it is named "itemcoin4" and pooled as "Coin_R_500".
    /// </summary>
    private void CreateCoin500(Vector3 pos)
    {
        GameObject item = Resources.Load("prefab/Coin_R_500") as GameObject;

        GameObject obj = null;
        if (!GameObjectPool.GetInstance().isHaveObj("Coin_R_500"))
        {
            obj = Instantiate(item);
        }
        else
        {
            obj = GameObjectPool.GetInstance().GetObjFormPool("Coin_R_500");
        }

        float offsetx = UnityEngine.Random.Range(-2.0f, 2.0f);
        float offsetz = UnityEngine.Random.Range(-2.0f, 2.0f);
        obj.transform.localPosition = new Vector3(pos.x + offsetx, 0.0f, pos.z + offsetz);
        obj.name = "itemcoin4";
        obj.transform.localScale = Vector3.one;
        MapMgr.GetInstance().m_Coins.Add(obj);
        MapMgr.GetInstance().m_CurCoinNum++;
    }

    /// <summary>
    /// 被撞后按比例扣除金币，返回扣除的数量
    /// </summary>
    private int LostCoin(bool isHeart)
    {
        int lost;
        if (isHeart)
        {
            lost = Mathf.RoundToInt(m_Lvdata.reverse_gold * m_coin);
        }
        else
        {
            lost = Mathf.RoundToInt(m_Lvdata.flank_gold * m_coin);
        }
        if (this is PlayerCtr)
        {
            com.audio.AudioManager.PlayAudioEffect("backside");
        }
        m_coin -= lost;
        updateLv();
        return lost;
    }

    private void OpenBox()
    {
        // Toggles this object's SphereCollider; it throws if the object has none.
        transform.GetComponent<SphereCollider>().enabled = true;
    }

    private void CloseBox()
    {
        transform.GetComponent<SphereCollider>().enabled = false;
    }

    #endregion

    #region Normal Func
    /// <summary>
    /// 计算当前速度
    /// </summary>
    public float CurSpeed
    {
        get
        {
            // GetCrashPower2 reads this on the enemy, so an enemy's boost and speed prop both
            // raise the knockback it deals.
            return m_Lvdata.speed + m_Item1Speed + m_Item2Speed + m_MpSpeed;
        }
    }

    /// <summary>
    /// True during the 0.4 s knockback window.
    /// </summary>
    protected bool isCashing()
    {
        return m_crashtime > 0;
    }
    /// <summary>
    /// 加速计算方法
    /// </summary>
    /// <returns></returns>
    private float getMpSpeedRatio(float speed)
    {
        if (m_MpSpeed > 0)
        {
            return 0;
        }
        if (speed > 0)
        {
            return GameLocalData.GetConstantValueF(Constant.MpAddSpeed);
        }
        return 0;
    }

    /// <summary>
    /// Any positive speed-prop value counts as a flat 0.4.
    /// </summary>
    private float getItem1SpeedRatio(float speed)
    {
        if (speed > 0)
        {
            return 0.4f;
        }
        return 0;
    }

    /// <summary>
    /// 根据等级修正计算伤害力
    /// </summary>
    /// <returns></returns>
    public float GetCrashPower(bool isheart, Entity enemy, float angle)
    {
        float power;
        if (isheart)
        {
            power = (enemy.m_Volume * VOLUME_RATIO) * ((m_Lvdata.speed + CHASHHEART_SPEED) * (1 + getMpSpeedRatio(enemy.m_MpSpeed)) * SPEED_RATIO * (1 + getItem1SpeedRatio(enemy.m_Item1Speed) * CHASHHEART_SPEED) * (1 + enemy.m_Item2Speed * CHASHHEART_SPEED)) * m_Lvdata.correction;
        }
        else
        {
            power = (enemy.m_Volume * VOLUME_RATIO) * (m_Lvdata.speed * (1 + getMpSpeedRatio(enemy.m_MpSpeed)) * SPEED_RATIO * (1 + getItem1SpeedRatio(enemy.m_Item1Speed) * CHASHHEART_SPEED) * (1 + enemy.m_Item2Speed * CHASHHEART_SPEED)) * m_Lvdata.correction;
        }
        if (m_Lvdata.level > enemy.m_Lvdata.level)
        {
            power *= (1 + (m_Lvdata.level_up_correction * (m_Lvdata.level - enemy.m_Lvdata.level)));
        }
        else if (m_Lvdata.level < enemy.m_Lvdata.level)
        {
            power *= (1 + (m_Lvdata.level_down_correction * (m_Lvdata.level - enemy.m_Lvdata.level)));
        }
        if (power >= 25)
        {
            power = 25;
        }
        Debug.LogError("attacker :" + enemy.name + " power :" + power);

        return power;
    }

    /// <summary>
    /// 根据等级修正计算伤害力
    /// </summary>
    /// <returns></returns>
    public float GetCrashPower2(bool isheart, Entity enemy, int type)
    {
        float power = (enemy.m_Lvdata.bulk_coefficient) * VOLUME_RATIO + enemy.CurSpeed * SPEED_RATIO;
        // A higher level than the enemy shrinks the push and a lower level grows it, using this
        // actor's own correction values. A rear hit (isheart) widens the gap by 1.2 levels.
        if (m_Lvdata.level > enemy.m_Lvdata.level)
        {
            if (isheart)
            {
                power *= (1.0f - (m_Lvdata.level_up_correction * (m_Lvdata.level - enemy.m_Lvdata.level + 1.2f)));
            }
            else
            {
                power *= (1.0f - (m_Lvdata.level_up_correction * (m_Lvdata.level - enemy.m_Lvdata.level)));
            }
        }
        else if (m_Lvdata.level < enemy.m_Lvdata.level)
        {
            if (isheart)
            {
                power *= (1f + (m_Lvdata.level_down_correction * (enemy.m_Lvdata.level - m_Lvdata.level + 1.2f)));
            }
            else
            {
                power *= (1f + (m_Lvdata.level_down_correction * (enemy.m_Lvdata.level - m_Lvdata.level)));
            }
        }

        power *= getAttackerRatio(enemy.transform, type);
        // The cap keeps the 0.4 s knockback tween at most 25 units long.
        if (power >= 25)
        {
            power = 25;
        }
        return power;
    }

    /// <summary>
    /// 增加或减少金币并更新其他相关参数
    /// </summary>
    /// <param name="coins"></param>
    public void AddCoins(int coins)
    {
        m_coin += coins;
        if (this is PlayerCtr)
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).PlayTextAnim(coins);
        }
        updateLv();
    }

    /// <summary>
    /// 增加当前角色击杀数量
    /// </summary>
    public void Kill(string name)
    {
        if (this is PlayerCtr)
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip(string.Format(GameLocalData.GetLocalText(1), name,GameLocalData.GetConstantValueI(Constant.KillBonus)));
        }
        m_KillNum++;
        int temp = GameLocalData.GetConstantValueI(Constant.KillBonus);
        m_bonus += temp;
        m_coin += temp;
    }

    /// <summary>
    /// Compares against the MpMax constant, so a bar that overshot still counts as full.
    /// </summary>
    public bool isMaxMp()
    {
        return m_Mp >= GameLocalData.GetConstantValueI(Constant.MpMax);
    }

    /// <summary>
    /// 使用能量来获取动态加速
    /// </summary>
    /// <returns></returns>
    public void UseMp(bool isforce = false)
    {
        int MpMax = GameLocalData.GetConstantValueI(Constant.MpMax);
        if (this is AIctr)
        {
            if (isCashing())
            {
                return;
            }
            if (m_Mp < MpMax && !isforce)
            {
                return;
            }
        }
        if (m_Mp < GameLocalData.GetConstantValueI(Constant.UseMpNeed))
        {
            return;
        }
        if (m_MpSpeed > 0)
        {
            return;
        }
        //添加时间系数影响
        float MpspeedAdd = GameLocalData.GetConstantValueF(Constant.MpspeedAdd);
        // Both boost terms scale with the energy spent. For example, 100 energy with MpspeedAdd
        // 0.1 and MpspeedTime 1 gives a tempspeed of 0.5 and a 4 s boost of speed × (power_speed +
        // 0.5).
        float tempspeed = (m_Mp / 20) * MpspeedAdd;
        float tempss = m_Mp / 25;
        float mpspeedtime = tempss * GameLocalData.GetConstantValueF(Constant.MpspeedTime);
        // Energy is zeroed only after it has fed both formulas, so the UI animation receives 0 as
        // the new bar value.
        m_Mp = 0;
        m_MpSpeed = m_Lvdata.speed * (m_Lvdata.power_speed + tempspeed);
        StartCoroutine(MpspeedStart(mpspeedtime));
        if (this is PlayerCtr)
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).PlayMpAnim(m_Mp, MpMax, mpspeedtime);
        }
    }

    /// <summary>
    /// 增加能量值
    /// </summary>
    public void AddMp()
    {
        if (m_MpSpeed > 0)
        {
            return;
        }
        //添加了时间系数影响
        int MpMax = GameLocalData.GetConstantValueI(Constant.MpMax);
        if (m_Mp >= MpMax)
        {
            m_Mp = MpMax;
            return;
        }
        m_Mp += GameLocalData.GetConstantValueI(Constant.MpCoinAdd);
        if (this is PlayerCtr)
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetMp(m_Mp, MpMax);
        }
        addmpcd = 0.5f;
    }

    /// <summary>
    /// Trickle gain of MpAdd, called from FixedUpdate while m_MpAddTime is 0 or more. Like AddMp,
    /// it is blocked during a boost and clamps only on the next call.
    /// </summary>
    public void AddMp2()
    {
        if (m_MpSpeed > 0) return;

        int MpMax = GameLocalData.GetConstantValueI(Constant.MpMax);
        if (m_Mp >= MpMax)
        {
            addtemp = 0;
            m_Mp = MpMax;
            if (this is PlayerCtr)
            {
                UnityEngine.Debug.LogError(temp);
            }

            return;
        }

        temp += 0.1f;
        m_Mp += GameLocalData.GetConstantValueI(Constant.MpAdd);
        if (this is PlayerCtr)
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetMp(m_Mp, MpMax);
        }
        addmpcd = 0.5f;
    }
    /// <summary>
    /// Plays the accelerate animation and keeps the boost effect for the boost duration, then
    /// clears m_MpSpeed and destroys the effect.
    /// </summary>
    IEnumerator MpspeedStart(float time)
    {
        PlayAnim("accelerate");
        GameObject obj = Resources.Load("prefab/Effect/xulijiasu") as GameObject;
        GameObject eff = Instantiate(obj, transform);
        yield return new WaitForSeconds(time);
        m_MpSpeed = 0;
        Destroy(eff);
    }

    /// <summary>
    /// 扣除HP值
    /// </summary>
    /// <returns></returns>
    public bool Damge(int damage, Entity enemy)
    {
        if (m_ShiledTime > 0)
        {
            return false;
        }
        int old = m_Hp;
        if (enemy != null)
        {
            damage = enemy.m_Lvdata.reverse_hp;
        }
        m_Hp -= damage;
        if (m_Hp <= 0)
        {
            m_Hp = 0;
        }
        if (this is PlayerCtr)
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetHp(m_Hp, m_Lvdata.hp + m_bonusHp, old);
        }

        if (m_Hp <= 0)
        {
            if (enemy != null)
            {
                enemy.Kill(gameObject.name);
            }
            StartCoroutine(Die());
            return true;
        }
        return false;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    private IEnumerator Die()
    {
        transform.Find("Coin_V").gameObject.SetActive(false);
        m_rigidbody.useGravity = false;
        m_rigidbody.velocity = Vector3.zero;
        transform.DOKill();
        isdead = true;
        m_ItemSpeedTime = 0;
        m_MagnetTime = 0;
        m_ShiledTime = 0;
        PlayAnim("dead");
        GameObject obj = Resources.Load("prefab/4020_skill") as GameObject;
        Instantiate(obj, transform);
        if (MapMgr.GetInstance().m_MagnetEntity.Contains(gameObject))
        {
            MapMgr.GetInstance().m_MagnetEntity.Remove(gameObject);
        }
        yield return new WaitForSeconds(0.8f);
        if (this is PlayerCtr && MapMgr.GetInstance().IsCanRevive())
        {
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowIsRevive((isrevive) =>
            {
                if (isrevive)
                {
                    MapMgr.GetInstance().m_ReviveTimes--;
                    this.Revive();
                }
                else
                {
                    MapMgr.GetInstance().setRankID(gameObject);
                    Destroy(gameObject);
                }
            });
        }
        else
        {
            MapMgr.GetInstance().setRankID(this.gameObject);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Back at the origin with the coins from the death snapshot. The first updateLv re-picks the
    /// level from those coins so the HP refill uses that level's hp, and the second updateLv pushes
    /// the refilled HP to the UI.
    /// </summary>
    public void Revive()
    {
        transform.localPosition = Vector3.zero;
        m_coin = oldcoin;
        isdead = false;
        m_rigidbody.useGravity = true;
        transform.Find("Coin_V").gameObject.SetActive(true);
        updateLv();

        m_Hp = m_Lvdata.hp + m_bonusHp;
        updateLv();
    }

    /// <summary>
    /// 更新解锁等级（金币增加必须要调用）
    /// </summary>
    public void updateLv(bool isinit = false)
    {
        int oldlv = 1;
        if (m_Lvdata != null)
        {
            // Lifts the recorded cap to the current level's cap before the row is replaced, so the
            // comparison at 1053 sees the old maximum.
            if (m_MaxHp <= m_Lvdata.hp + m_bonusHp)
            {
                m_MaxHp = m_Lvdata.hp + m_bonusHp;
            }

            oldlv = m_Lvdata.level;
        }
        // A value of 2 stands in before any level row exists.
        int oldmaxhp = m_Lvdata == null ? 2 : m_Lvdata.hp;
        m_Lvdata = GameLocalData.GetLvdbByCoin(m_coin);//获得角色当前等级

        int newmaxhp = m_Lvdata.hp;


        if (this is PlayerCtr)
        {
            if (m_Lvdata.level > oldlv)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip(GameLocalData.GetLocalText(3));
            }
            else if (m_Lvdata.level < oldlv)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip(GameLocalData.GetLocalText(4));
            }
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetNeedCoin();
        }
        m_Volume = m_Lvdata.bulk;
        // Growing plays PlayVolumAnim, which also moves the camera once it finishes. Shrinking or
        // keeping the same size applies the scale and camera settings at once.
        if (m_Volume > transform.localScale.x)
        {
            StartCoroutine(PlayVolumAnim());
        }
        else
        {
            transform.localScale = Vector3.one * m_Lvdata.bulk;
            if (this is PlayerCtr)
            {
                MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>().distance = m_Lvdata.distance;
                MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>().height = m_Lvdata.height;
            }
        }
        // A level whose cap exceeds the recorded maximum heals one point and raises the maximum.
        // For example, hp going from 3 to 4 with no bonus makes m_MaxHp 4 and m_Hp one higher.
        // Falling back a level keeps the maximum.
        if (m_MaxHp < m_Lvdata.hp + m_bonusHp)
        {
            m_Hp++;
            m_MaxHp = m_Lvdata.hp + m_bonusHp;
        }
        if (isinit)
        {
            m_Hp = m_Lvdata.hp + m_bonusHp;
            m_MaxHp = m_Lvdata.hp + m_bonusHp;

            if (this is PlayerCtr)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetNeedCoin();
                //改变摄像机视角
                MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>().distance = m_Lvdata.distance;
                MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>().height = m_Lvdata.height;
            }
        }

        if (this is PlayerCtr)
        {
            UI_Main ui = UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main);
            ui.SetKillNum(m_KillNum);
            // The UI receives -1 as its third argument when the level's base hp rose and 0
            // otherwise.
            if (newmaxhp > oldmaxhp)
            {
                ui.SetHp(m_Hp, m_MaxHp, -1);
            }
            else
            {
                ui.SetHp(m_Hp, m_MaxHp, 0);
            }
        }
    }

    /// <summary>
    /// Pushes current HP against the bonus-inclusive cap to the main UI without changing m_Hp.
    /// </summary>
    public void InitBonusHp()
    {
        UI_Main ui = UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main);
        ui.SetHp(m_Hp, m_Lvdata.hp + m_bonusHp, 0);
    }

    /// <summary>
    /// Treats actors as circles of diameter m_Volume. Any other actor closer than the sum of the
    /// two radii gets its rigidbody velocity set to 10 along world forward and is logged. The
    /// player checks every enemy; an AI checks the player and every other enemy whose name differs
    /// from its own.
    /// </summary>
    public void findtar()
    {
        //自动探测
        if (this is PlayerCtr)
        {
            for (int i = 0; i < MapMgr.GetInstance().m_Enemy.Count; i++)
            {
                if (MapMgr.GetInstance().m_Enemy[i] == null)
                {
                    continue;
                }
                if (Vector3.Distance(MapMgr.GetInstance().m_Enemy[i].transform.position, transform.position) < MapMgr.GetInstance().m_Enemy[i].GetComponent<Entity>().m_Volume / 2 + m_Volume / 2)
                {
                    MapMgr.GetInstance().m_Enemy[i].GetComponent<Rigidbody>().velocity = Vector3.forward * 10f;
                    UnityEngine.Debug.LogError(MapMgr.GetInstance().m_Enemy[i].name);
                }
            }
        }
        else
        {
            if (Vector3.Distance(MapMgr.GetInstance().m_Player.transform.position, transform.position) < MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_Volume / 2 + m_Volume / 2)
            {
                MapMgr.GetInstance().m_Player.GetComponent<Rigidbody>().velocity = Vector3.forward * 10f;
                UnityEngine.Debug.LogError("Player");
            }
            for (int i = 0; i < MapMgr.GetInstance().m_Enemy.Count; i++)
            {
                if (MapMgr.GetInstance().m_Enemy[i] == null || MapMgr.GetInstance().m_Enemy[i].name == name)
                {
                    continue;
                }
                if (Vector3.Distance(MapMgr.GetInstance().m_Enemy[i].transform.position, transform.position) < MapMgr.GetInstance().m_Enemy[i].GetComponent<Entity>().m_Volume / 2 + m_Volume / 2)
                {
                    MapMgr.GetInstance().m_Enemy[i].GetComponent<Rigidbody>().velocity = Vector3.forward * 10f;
                    UnityEngine.Debug.LogError(MapMgr.GetInstance().m_Enemy[i].name);
                }
            }
        }
    }

    /// <summary>
    /// Squashes to 90% of the current scale, overshoots to 120% of the new bulk, and then settles.
    /// For example, going from bulk 1 to 1.5 runs 0.9, 1.8, then 1.5 over 0.45 s, and only then
    /// moves the camera.
    /// </summary>
    IEnumerator PlayVolumAnim()
    {
        transform.DOScale(Vector3.one * transform.localScale.x * 0.9f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        transform.DOScale(Vector3.one * m_Lvdata.bulk * 1.2f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        transform.DOScale(Vector3.one * m_Lvdata.bulk, 0.05f);
        if (this is PlayerCtr)
        {
            MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>().distance = m_Lvdata.distance;
            MapMgr.GetInstance().m_MainCamera.GetComponent<SmoothFollow>().height = m_Lvdata.height;
        }
    }
    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "itemcoin")
        {
            // Extra pickups beyond five still count; they just play no animation.
            if (pickuplist.Count < 5)
            {
                GameObject obj = Instantiate(Resources.Load("prefab/Coin_Golden02") as GameObject, transform);
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<Animator>().Play("pickup");
                pickuplist.Add(obj);
                StartCoroutine(waittime(obj));
            }
            // Returns the coin to the pool under the same key its Create method used, and removes
            // it from MapMgr's tally, before the value is added.
            GameObjectPool.GetInstance().AddObj2Pool(other.gameObject, "Coin_Golden");
            other.gameObject.GetComponent<Coinctr>().isFlying = false;
            MapMgr.GetInstance().m_CurCoinNum--;
            MapMgr.GetInstance().m_Coins.Remove(other.gameObject);
            m_coin += 1;
            SetGetRich();
            AddMp();
            updateLv();
            
            if (this is PlayerCtr)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).PlayTextAnim(1);
                com.audio.AudioManager.PlayAudioEffect("eat_coin");
            }
        }
        else if (other.gameObject.name == "itemcoin2")
        {
            if (pickuplist.Count < 5)
            {
                GameObject obj = Instantiate(Resources.Load("prefab/Coin_Golden02") as GameObject, transform);
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<Animator>().Play("pickup");
                pickuplist.Add(obj);
                StartCoroutine(waittime(obj));
            }
            GameObjectPool.GetInstance().AddObj2Pool(other.gameObject, "Coin_G_100");
            other.gameObject.GetComponent<Coinctr>().isFlying = false;
            MapMgr.GetInstance().m_CurCoinNum--;
            MapMgr.GetInstance().m_Coins.Remove(other.gameObject);
            m_coin += 100;
            SetGetRich();
            AddMp();
            updateLv();
            
            if (this is PlayerCtr)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).PlayTextAnim(100);
            }
        }
        else if (other.gameObject.name == "itemcoin3")
        {
            if (pickuplist.Count < 5)
            {
                GameObject obj = Instantiate(Resources.Load("prefab/Coin_Golden02") as GameObject, transform);
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<Animator>().Play("pickup");
                pickuplist.Add(obj);
                StartCoroutine(waittime(obj));
            }
            GameObjectPool.GetInstance().AddObj2Pool(other.gameObject, "Coin_B_50");
            other.gameObject.GetComponent<Coinctr>().isFlying = false;
            MapMgr.GetInstance().m_CurCoinNum--;
            MapMgr.GetInstance().m_Coins.Remove(other.gameObject);
            m_coin += 50;
            AddMp();
            SetGetRich();
            updateLv();
            
            if (this is PlayerCtr)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).PlayTextAnim(50);
            }
        }
        else if (other.gameObject.name == "itemcoin4")
        {
            if (pickuplist.Count < 5)
            {
                GameObject obj = Instantiate(Resources.Load("prefab/Coin_Golden02") as GameObject, transform);
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<Animator>().Play("pickup");
                pickuplist.Add(obj);
                StartCoroutine(waittime(obj));
            }
            GameObjectPool.GetInstance().AddObj2Pool(other.gameObject, "Coin_R_500");
            other.gameObject.GetComponent<Coinctr>().isFlying = false;
            MapMgr.GetInstance().m_CurCoinNum--;
            MapMgr.GetInstance().m_Coins.Remove(other.gameObject);
            m_coin += 500;
            SetGetRich();
            AddMp();
            updateLv();
            
            if (this is PlayerCtr)
            {
                UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).PlayTextAnim(500);
            }
        }
        else if (other.gameObject.name == "1")
        {
            // The prop's duration comes from propDB row 1, and the prop object is removed from
            // MapMgr's items and destroyed.
            propDB pd = GameLocalData.GetpropDBbyID(1);
            m_MagnetTime = pd.time;
            MapMgr.GetInstance().m_Items.Remove(other.gameObject);
            if (this is PlayerCtr)
            {
                FacebookeventMgr.instance.SetLogEvent(6);
            }
            Destroy(other.gameObject);
        }
        else if (other.gameObject.name == "2")
        {
            propDB pd = GameLocalData.GetpropDBbyID(2);
            m_ShiledTime = pd.time;
            MapMgr.GetInstance().m_Items.Remove(other.gameObject);
            if (this is PlayerCtr)
            {
                FacebookeventMgr.instance.SetLogEvent(7);
            }
            Destroy(other.gameObject);
        }
        else if (other.gameObject.name == "3")
        {
            propDB pd = GameLocalData.GetpropDBbyID(3);

            m_ItemSpeedTime = pd.time;
            MapMgr.GetInstance().m_Items.Remove(other.gameObject);
            if (this is PlayerCtr)
            {
                FacebookeventMgr.instance.SetLogEvent(8);
            }
            Destroy(other.gameObject);
        }
        else if (other.gameObject.name == "stone")
        {
            // UnityEngine.Random.Range with ints excludes the maximum, so the relocation target is
            // an integer from -5 to 4 on each axis.
            int offsetX = UnityEngine.Random.Range(-5, 5);
            int offsetZ = UnityEngine.Random.Range(-5, 5);
            int BreakHp = GameLocalData.GetConstantValueI(Constant.BreakHp);
            oldcoin = m_coin;
            // On survival, running tweens are cancelled so the 1 s relocation is not fought by an
            // earlier knockback.
            if (!Damge(BreakHp, null))
            {
                transform.DOKill();
                transform.DOMove(new Vector3(offsetX, 0, offsetZ), 1f);
            }
        }
        else if (other.gameObject.name.Contains("Flash_warning"))
        {
            // An AI turns to the origin, drops its targets, and force-boosts away. iswarning stays
            // set for 1 s.
            if (this is AIctr)
            {
                transform.LookAt(Vector3.zero);
                AIctr ai = this as AIctr;
                ai.m_ItemTarget = null;
                ai.m_Attacktarget = null;
                ai.iswarning = true;
                UseMp(true);
                StartCoroutine(waittime3(1, () =>
                {
                    ai.iswarning = false;
                }));
            }
        }
    }

    /// <summary>
    /// Frees a pickuplist slot after 0.8 s so new pickup animations can start.
    /// </summary>
    IEnumerator waittime(GameObject go)
    {
        yield return new WaitForSeconds(0.8f);
        pickuplist.Remove(go);
    }

    IEnumerator waittime2(GameObject go)
    {
        yield return new WaitForSeconds(0.8f);
        Destroy(go);
    }

    /// <summary>
    /// Generic delayed callback. It runs as a coroutine on this component, so it is dropped if this
    /// actor is destroyed first.
    /// </summary>
    IEnumerator waittime3(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
    /// <summary>
    /// Attaches go to this actor, plays its pickup animation, and destroys it after 1 s.
    /// </summary>
    IEnumerator eatCoinAin(GameObject go)
    {
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<Animator>().Play("pickup");
        yield return new WaitForSeconds(1);
        Destroy(go);
    }

    #endregion

    public void SetMpAddOff()
    {
        m_MpAddTime = -1;
    }

    public void SetMpAddOn()
    {
        m_MpAddTime = 0;
    }

    protected virtual void FixedUpdate()
    {
        // The accumulator grows by 0.02 per step and calls AddMp2 once it reaches 0.1, which takes
        // five or six steps depending on float rounding, then restarts from 0.
        if (m_MpAddTime >= 0)
        {
            if (m_MpAddTime >= 0.1f)
            {
                AddMp2();
                m_MpAddTime = 0;
            }
            m_MpAddTime += 0.02f;
        }

        // Counts down the entity-hit debounce window.
        if (m_tempcdtime > 0)
        {
            m_tempcdtime -= 0.02f;
        }

        // Shows the charging effect while addmpcd is positive and hides it once it has run out.
        if (addmpcd > 0)
        {
            if (addmpcd <= 0)
            {
                if (m_MpaddEff != null)
                {
                    m_MpaddEff.SetActive(false);
                }
            }
            else
            {
                if (m_MpaddEff == null)
                {
                    m_MpaddEff = CreateEff("xuli");
                }
                m_MpaddEff.SetActive(true);
            }
            addmpcd -= 0.02f;
        }
        else
        {
            if (m_MpaddEff != null && m_MpaddEff.activeSelf)
            {
                m_MpaddEff.SetActive(false);
            }
        }

        // The full-bar effect follows the energy value every step, including any overshoot past
        // MpMax.
        if (m_Mp >= GameLocalData.GetConstantValueI(Constant.MpMax))
        {
            if (m_MpMaxEff == null)
            {
                m_MpMaxEff = CreateEff("xulimax");
            }
            m_MpMaxEff.SetActive(true);
        }
        else
        {
            if (m_MpMaxEff != null && m_MpMaxEff.activeSelf)
            {
                m_MpMaxEff.SetActive(false);
            }
        }

        if (transform.localPosition.y > 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }
        // While the speed prop runs, its bonus is re-derived from the current level's speed every
        // step, so a level change mid-prop changes it.
        if (m_ItemSpeedTime > 0)
        {
            m_Item1Speed = m_Lvdata.speed * 0.75f;
            m_ItemSpeedTime -= 0.02f;
        }
        else
        {
            m_Item1Speed = 0;
            m_ItemSpeedTime = 0;
        }
        //护盾时间为0时遣回护盾
        if (m_ShiledTime > 0)
        {
            m_ShiledTime -= 0.02f;
            //当护盾时间结束时，收回护盾魔法球，AI立刻释放
            if (this is AIctr && m_ShiledTime <= 0)
            {
                UseMp(true);
            }
            if (m_ShiledEff == null)
            {
                m_ShiledEff = CreateEff("baohuzhao");
            }
            else if (!m_ShiledEff.activeSelf)
            {
                m_ShiledEff.SetActive(true);
            }
        }
        else
        {
            if (m_ShiledEff != null && m_ShiledEff.activeSelf)
            {
                m_ShiledEff.SetActive(false);
            }
            m_ShiledTime = 0;
        }

        if (m_crashtime > 0)
        {
            m_crashtime -= 0.02f;
        }
        else
        {
            m_crashtime = 0;
        }

        // While the magnet runs, this actor stays in MapMgr's magnet list; it is removed on expiry
        // and in Die.
        if (m_MagnetTime > 0)
        {
            if (!MapMgr.GetInstance().m_MagnetEntity.Contains(gameObject))
            {
                MapMgr.GetInstance().m_MagnetEntity.Add(gameObject);
            }
            if (m_MagnetEff == null)
            {
                m_MagnetEff = CreateEff("xiteishi");
            }
            else if (!m_MagnetEff.activeSelf)
            {
                m_MagnetEff.SetActive(true);
            }
            m_MagnetTime -= 0.02f;
        }
        else
        {
            if (MapMgr.GetInstance().m_MagnetEntity.Contains(gameObject))
            {
                MapMgr.GetInstance().m_MagnetEntity.Remove(gameObject);
            }
            if (m_MagnetEff != null && m_MagnetEff.activeSelf)
            {
                m_MagnetEff.SetActive(false);
            }
            m_MagnetTime = 0;
        }
    }
    #region 寻路相关
    /// <summary>
    /// Returns the 25 integer XZ cells of a 5×5 block centred on the rounded position, row by row
    /// from (x-2, z+2) towards (x+2, z-2). For example, (10.4, 0, 3.6) yields (8, 6) first and (12,
    /// 2) last. Vector2.y holds z.
    /// </summary>
    private List<Vector2> GetFindPos()
    {
        int curx = Mathf.RoundToInt(transform.position.x);
        int curz = Mathf.RoundToInt(transform.position.z);
        curx -= 2;
        curz += 2;
        List<Vector2> findList = new List<Vector2>();
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                findList.Add(new Vector2(curx + j, curz - i));
            }
        }
        return findList;
    }
    #endregion
    #region 播放动画相关
    /// <summary>
    /// 播放击杀对方动画
    /// </summary>
    private void PlayWinAnim()
    {
        PlayAnim("win");
    }

    public void ShowCrown()
    {
        // The crown is instantiated once under this actor and later only toggled.
        if (m_Crown == null)
        {
            GameObject temp = Resources.Load("prefab/Crown") as GameObject;
            m_Crown = Instantiate(temp, transform);
        }
        else
        {
            if (!m_Crown.activeSelf)
                m_Crown.SetActive(true);
        }
    }

    public void HideCrown()
    {
        if (m_Crown != null && m_Crown.activeSelf)
            m_Crown.SetActive(false);
    }

    /// <summary>
    /// 播放撞击尾部动画
    /// </summary>
    private void PlayHit03()
    {
        PlayAnim("hit03");
    }

    /// <summary>
    /// 播放正面撞击动画
    /// </summary>
    private void PlayHit02()
    {
        PlayAnim("hit02");
    }

    /// <summary>
    /// 播放侧面撞击动画
    /// </summary>
    private void PlayHit01()
    {
        PlayAnim("hit01");
    }

    /// <summary>
    /// 记录捡金币数量，并触发Get rich动画
    /// </summary>
    private void SetGetRich()
    {
        // The animation fires on every eleventh pickup, because the counter resets only after
        // passing 10.
        m_getRichCoin++;
        if (m_getRichCoin > 10)
        {
            m_getRichCoin = 0;
            PlayAnim("Get rich");
        }
    }

    /// <summary>
    /// 播放动画入口
    /// </summary>
    /// <param name="state"></param>
    private void PlayAnim(string state)
    {
        // Drives the Animator on the first child, layer 0. Normalized time 0 restarts the state
        // even if it is already playing.
        transform.GetChild(0).GetComponent<Animator>().Play(state, 0, 0f);
    }
    #endregion

    #region unity funtion
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (this is AIctr)
        {
            UnityEngine.Debug.LogError(m_rigidbody.velocity);
        }
    }

    void OnDestroy()
    {
        // Destroys the shadow found in Awake along with this actor.
        Destroy(m_ShadowObj);
    }
    #endregion
}
