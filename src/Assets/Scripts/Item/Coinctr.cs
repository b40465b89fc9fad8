/*
 * Pulls a coin toward a nearby magnet and recycles it. Every fifth frame, Update looks for a
 * magnet close enough and marks the coin as flying toward it. FixedUpdate then moves the coin
 * toward that magnet. The coin goes back to the "Coin_Golden" pool when it touches a "stone" or
 * its magnet disappears.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 金币
/// </summary>
public class Coinctr : MonoBehaviour
{
    public bool isFlying;
    public Transform target;
    /// <summary>
    /// Counts Update calls, so the magnet check runs on ticks 0, 5, 10 and so on.
    /// </summary>
    long m_Ticks;

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("stone"))
        {
            isFlying = false;
            // Pooling, decrementing the coin count and removing from the coin list happen together
            // so MapMgr's bookkeeping stays consistent.
            GameObjectPool.GetInstance().AddObj2Pool(gameObject, "Coin_Golden"); 
            MapMgr.GetInstance().m_CurCoinNum--;
            MapMgr.GetInstance().m_Coins.Remove(gameObject);
        }
    }

    private void Start()
    {
        
    }

    private void FixedUpdate()
    {
        if (isFlying)
        {
            if (target != null)
            {
                transform.LookAt(target);
                // After LookAt, forward points at the target, so the coin moves 0.2 units closer
                // each fixed step.
                transform.Translate(Vector3.forward * 0.02f * 10);
            }
            else
            {
                // The target became null or was destroyed, so the coin is recycled the same way as
                // on a stone hit.
                isFlying = false;
                GameObjectPool.GetInstance().AddObj2Pool(gameObject, "Coin_Golden"); 
                MapMgr.GetInstance().m_CurCoinNum--;
                MapMgr.GetInstance().m_Coins.Remove(gameObject);
            }
        }
    }

    private void Update()
    {
        if (m_Ticks % 5 == 0)
        {
            if (!isFlying)
            {
                // Coins that have a parent are never attracted.
                if (transform.parent == null)
                {
                    for (int i = 0; i < MapMgr.GetInstance().m_MagnetEntity.Count; i++)
                    {
                        if (MapMgr.GetInstance().m_MagnetEntity[i] != null)
                        {
                            // Magnet reach is 5 plus half the magnet's x scale; for example, a
                            // scale of 2 gives a radius of 6.
                            if (Vector3.Distance(MapMgr.GetInstance().m_MagnetEntity[i].transform.position, transform.position) < 5 + MapMgr.GetInstance().m_MagnetEntity[i].transform.localScale.x / 2f)
                            {
                                isFlying = true;
                                // The loop does not break, so the last magnet in range wins.
                                target = MapMgr.GetInstance().m_MagnetEntity[i].transform;
                            }
                        }
                    } 
                }
            }
        }
        m_Ticks++;
    }
}
