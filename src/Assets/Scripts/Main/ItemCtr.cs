using System.Collections.Generic;
using UnityEngine;

public class ItemCtr : MonoBehaviour
{
    // Start is called before the first frame update

    void Start()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // Any collider whose name contains "stone" removes this item. It leaves m_Items first so
        // the list never holds a destroyed object.
        if(other.name.Contains("stone"))
        {
            MapMgr.GetInstance().m_Items.Remove(this.gameObject);//从地图集合中移除
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
