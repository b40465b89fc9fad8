/*
 * Holds one ranking entry, for the player or an NPC, linked to its scene object; getCoinNum
 * refreshes Coin from that object's Entity.
 */
using UnityEngine;

public class RankData
{
    public string Name;
    public int Coin;
    public GameObject obj;//删除控制
    public bool isPlayer;
    public int id;
    public int phase;

    public int kills;
    public int lv;
    public float volum;//体积
    public RankData(GameObject obj, int id,int phase, bool isPlayer = false)
    {
        this.obj = obj;
        if (!isPlayer)
        {
            Name = GameLocalData.GetNpcName(id);
        }
        else
        {
            Name = PlayerDataMgr.playerData.Name;
        }
        this.isPlayer = isPlayer;
        this.id = id;
        this.phase = phase;
    }
    public int getCoinNum()
    {
        // Unity's null check also treats a destroyed object as null, so a removed entry reports 0
        // coins, as a dead one does.
        if (obj != null)
        {
            if(obj.GetComponent<Entity>().isdead)
            {
                Coin = 0;
            }
          else
                Coin = obj.GetComponent<Entity>().m_coin;
            return Coin;
        }
        Coin = 0;
        return 0;
    }
}
