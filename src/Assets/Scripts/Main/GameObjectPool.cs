/*
 * Keeps GameObjects in lists keyed by a name so they can be handed out again instead of created
 * anew. AddObj2Pool files an object under a name and parks it under the pool's transform.
 * GetObjFormPool hands out the oldest object for that name and moves it to the pool's parent, or
 * returns null when none is held. ClearPool destroys what is still held, and GetInstance returns
 * null until Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject对象池
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    private static GameObjectPool instance;

    private Dictionary<string, List<GameObject>> m_PoolMap = new Dictionary<string, List<GameObject>>();

    public static GameObjectPool GetInstance()
    {
       
        return instance;
    }
    void Awake()
    {
        instance = this;
    }

    public void AddObj2Pool(GameObject obj, string name)
    {
        if (m_PoolMap.ContainsKey(name))
        {
            m_PoolMap[name].Add(obj);
        }
        else
        {
            m_PoolMap.Add(name, new List<GameObject>());
            m_PoolMap[name].Add(obj);
        }

        // Assigning parent keeps the world position, so the local position is reset to put the
        // object at the pool's origin.
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
    }



    public GameObject GetObjFormPool(string name)
    {
        if (m_PoolMap.ContainsKey(name) && m_PoolMap[name].Count > 0)
        {
            // Oldest first: objects leave in the order they were added.
            GameObject go = m_PoolMap[name][0];
            m_PoolMap[name].RemoveAt(0);
            go.transform.parent = this.transform.parent;

            return go;
        }
        else
        {
            return null;
        }
    }

    public bool isHaveObj(string name)
    {
        if (m_PoolMap.ContainsKey(name) && m_PoolMap[name].Count > 0)
        {
            return true;
        }
        return false;
    }

    public void ClearPool()
    {
        foreach (List<GameObject> objL in m_PoolMap.Values)
        {
            for (int i = 0; i < objL.Count; i++)
            {
                GameObject.Destroy(objL[i]);
            }
        }

        m_PoolMap.Clear();
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
