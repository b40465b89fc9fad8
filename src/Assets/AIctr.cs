using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class AIctr : Entity
{
    public GameObject m_Attacktarget = null;
    public GameObject m_ItemTarget = null;
    public bool iswarning = false;
    float m_SearchRange = 5;
    float m_Time = 10;
    public AIType m_type;
    int m_attackTimes = 0;
    int m_FindItemTimes = 0;
    bool m_tabisAttack = false;
    float m_ThinkCD = 0.2f;
    float m_ThinkingTime = 0;
    int m_changetimes = 0;
    float time = 0;
    int m_changetimesMax;
    bool isleft = false;
    bool start = false;
    private float m_attackOffect = 0f;
    private float NormalAttackCollecttime = 0;
    private float walktime = 0;
    // Start is called before the first frame update
    void Start()
    {
    }
    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
        if (collision.collider.name.Contains("Coin_V"))
        {
            m_attackTimes++;
        }
    }
    void changeAngles()
    {
        float angle;
        if(!isleft){
            angle = Random.Range(20f,100f);
        }else{
            angle = Random.Range(-20f,-100f);
        }
        transform.DOLocalRotate(transform.eulerAngles+new Vector3(0,angle,0),0.2f,RotateMode.Fast);
    }
    void CalculateTimeAndRotateAuto(){
        if(time<=0)time += 0.02f;
        if(time>=1){
            isleft = Random.Range(0,2)==0;
            changeAngles();
            time = 0;
        }
        time += 0.02f;

    }
    

    protected override void FixedUpdate(){
        if(isdead){
            return;
        }
        base.FixedUpdate();
        if(m_Hp<=0)return;
        if(!MapMgr.GetInstance().isPlaying){
        return;
        }
        m_Time += 0.02f;
        if(!iswarning){
            DoAI();
        }
        if(isCashing()){
            return;
        }
        transform.Translate(Vector3.forward*CurSpeed*0.02f);
        if(m_Attacktarget!=null){
            if(m_MpSpeed>0 && m_Attacktarget.GetComponent<Entity>() is PlayerCtr){
                if(!start){
                    start = true;
                    transform.localEulerAngles+= new Vector3(0,m_attackOffect,0);
                    return;
                }
            }else{
                start = false;
                transform.LookAt(new Vector3(m_Attacktarget.transform.position.x,0,m_Attacktarget.transform.position.z));
            }
        }
        else if(m_ItemTarget!=null)
        {
            transform.LookAt(new Vector3(m_ItemTarget.transform.position.x,0,m_ItemTarget.transform.position.z));
            return;
        }else{
            CalculateTimeAndRotateAuto();
        }
    }
    public static Vector3 GetVerticalDir(Vector3 dir)
    {
        if (dir.x == 0) return new Vector3(1, 0, 0);
        return new Vector3(-dir.z / dir.x, 0, 1).normalized;
    }

    void DoAI()
    {

        switch (m_type)
        {
            case AIType.LowAttacker:
                DoCommonAI2();
                break;
            case AIType.LowCollecter:
                DoCommonAI2();
                break;
            case AIType.LowItemCollecter:
                DoLowItemCollecterAI();
                break;
        }
    }
    void DoLowAttackerAI()
    {
        if(m_ItemSpeedTime > 0 && m_ItemSpeedTime <= 1){
            m_Attacktarget = null;
            m_ItemTarget = null;
            return;
        }
        if (m_Attacktarget != null)
        {
            if (m_attackTimes <= 0 && Vector3.Distance(m_Attacktarget.transform.position, transform.position) < m_SearchRange + m_Volume + m_Attacktarget.GetComponent<Entity>().m_Volume)
            {
                return;
            }
            m_Attacktarget = null;
        }
        GameObject target = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
        if (target != null && m_attackTimes <= 0)
        {
            m_Attacktarget = target;
            return;
        }
        for (int i = 0; i < MapMgr.GetInstance().m_Items.Count; i++)
        {
            if (Vector3.Distance(MapMgr.GetInstance().m_Items[i].transform.position, transform.position) < m_SearchRange + m_Volume)
            {
                m_ItemTarget = MapMgr.GetInstance().m_Items[i];
                return;
            }
        }
        if ((m_ItemTarget == null || m_ItemTarget.transform.parent != null))
        {
            for (int i = 0; i < MapMgr.GetInstance().m_Coins.Count; i++)
            {
                int ran = Random.Range(0, MapMgr.GetInstance().m_Coins.Count);
                if (MapMgr.GetInstance().m_Coins[ran] == null)
                {
                    continue;
                }
                if (MapMgr.GetInstance().m_Coins[ran].transform.parent == null)
                {
                    m_ItemTarget = MapMgr.GetInstance().m_Coins[ran];
                    m_FindItemTimes++;
                    if (m_FindItemTimes >= 5)
                    {
                        m_FindItemTimes = 0;
                        m_attackTimes = 0;
                    }
                    return;
                }
            }
        }
    }
    void DoLowCollecterAI()
    {
        UseMp(false);
        if (m_attackTimes > 0)
            m_tabisAttack = false;
        GameObject target;
        if (m_tabisAttack == false)
        {
            if ((m_ItemTarget == null || m_ItemTarget.transform.parent != null))
            {
                for (int i = 0; i < MapMgr.GetInstance().m_Coins.Count; i++)
                {
                    int ran = Random.Range(0, MapMgr.GetInstance().m_Coins.Count);
                    if (MapMgr.GetInstance().m_Coins[ran] == null)
                    {
                        continue;
                    }
                    if (MapMgr.GetInstance().m_Coins[ran].transform.parent == null)
                    {
                        m_ItemTarget = MapMgr.GetInstance().m_Coins[ran];
                        m_FindItemTimes++;
                        if (m_FindItemTimes >= 50)
                        {
                            m_FindItemTimes = 0;
                            m_attackTimes = 0;
                            m_tabisAttack = true;
                        }
                        return;
                    }
                }
            }
            else
            {
                return;
            }

            for (int i = 0; i < MapMgr.GetInstance().m_Items.Count; i++)
            {
                if (Vector3.Distance(MapMgr.GetInstance().m_Items[i].transform.position, transform.position) < m_SearchRange + m_Volume)
                {
                    m_ItemTarget = MapMgr.GetInstance().m_Items[i];
                    return;
                }
            }
        }
        if (m_Attacktarget != null)
        {
            if (Vector3.Distance(m_Attacktarget.transform.position, transform.position) < m_SearchRange + m_Volume + m_Attacktarget.GetComponent<Entity>().m_Volume)
            {
                return;
            }
            m_Attacktarget = null;
        }
        target = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
        if (target != null)
        {
            m_Attacktarget = target;
            return;
        }
    }
    void DoLowItemCollecterAI()
    {
        UseMp(false);
        if(m_ItemSpeedTime > 0 && m_ItemSpeedTime <= 1){
            m_Attacktarget = null;
            m_ItemTarget = null;
            return;
        }
        for (int i = 0; i < MapMgr.GetInstance().m_Items.Count; i++)
        {
            if (Vector3.Distance(MapMgr.GetInstance().m_Items[i].transform.position, transform.position) < m_SearchRange + m_Volume)
            {
                m_ItemTarget = MapMgr.GetInstance().m_Items[i];
                return;
            }
        }
        if (m_Attacktarget != null)
        {
            if (m_attackTimes <= 0 && Vector3.Distance(m_Attacktarget.transform.position, transform.position) < m_SearchRange + m_Volume + m_Attacktarget.GetComponent<Entity>().m_Volume)
            {
                return;
            }
            m_Attacktarget = null;
        }

        GameObject target = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
        if (target != null && m_attackTimes <= 0)
        {
            m_Attacktarget = target;
            return;
        }
        if ((m_ItemTarget == null || m_ItemTarget.transform.parent != null))
        {
            for (int i = 0; i < MapMgr.GetInstance().m_Coins.Count; i++)
            {
                int ran = Random.Range(0, MapMgr.GetInstance().m_Coins.Count);
                if (MapMgr.GetInstance().m_Coins[ran] == null)
                {
                    continue;
                }
                if (MapMgr.GetInstance().m_Coins[ran].transform.parent == null)
                {
                    m_ItemTarget = MapMgr.GetInstance().m_Coins[ran];
                    m_FindItemTimes++;
                    if (m_FindItemTimes >= 5)
                    {
                        m_FindItemTimes = 0;
                        m_attackTimes = 0;
                    }
                    return;
                }
            }
        }




    }

    void DoNormalAttackerAI()
    {
        
        if(m_ItemSpeedTime > 0 && m_ItemSpeedTime <= 1){
            m_Attacktarget = null;
            m_ItemTarget = null;
            return;
        }
        if(NormalAttackCollecttime <= 0){
             if (m_Attacktarget != null)
            {
                if(MapMgr.GetInstance().GetEntityNum() > 3 && m_Attacktarget.GetComponent<Entity>().m_Lvdata.level>m_Lvdata.level){
                    NormalAttackCollecttime = 10f;
                    m_Attacktarget = null;
                    return;
                }
                if (m_attackTimes <= 0 && Vector3.Distance(m_Attacktarget.transform.position, transform.position) < m_SearchRange + m_Volume + m_Attacktarget.GetComponent<Entity>().m_Volume)
                {
                    UseMp(true);
                    return;
                }
                else
                {
                    m_Attacktarget = null;
                }
            }
            GameObject target = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
            if (target != null && m_attackTimes <= 0)
            {
                m_Attacktarget = target;
                return;
            }
        }
        for (int i = 0; i < MapMgr.GetInstance().m_Items.Count; i++)
        {
            if (Vector3.Distance(MapMgr.GetInstance().m_Items[i].transform.position, transform.position) < m_SearchRange + m_Volume)
            {
                m_ItemTarget = MapMgr.GetInstance().m_Items[i];
                return;
            }
        }
        if ((m_ItemTarget == null || m_ItemTarget.transform.parent != null))
        {
            for (int i = 0; i < MapMgr.GetInstance().m_Coins.Count; i++)
            {
                int ran = Random.Range(0, MapMgr.GetInstance().m_Coins.Count);
                if (MapMgr.GetInstance().m_Coins[ran] == null)
                {
                    continue;
                }
                if (MapMgr.GetInstance().m_Coins[ran].transform.parent == null)
                {
                    m_ItemTarget = MapMgr.GetInstance().m_Coins[ran];
                    m_FindItemTimes++;
                    if (m_FindItemTimes >= 5)
                    {
                        m_FindItemTimes = 0;
                        m_attackTimes = 0;
                    }
                    return;
                }
            }
        }
        NormalAttackCollecttime -= 0.02f;
       
    }
    void DoAttackAI()
    {
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if(m_ShiledTime > 0){
            searchEnemy(-1,-1);
            return;
        }else if(m_ItemSpeedTime > 1){
            searchEnemy(-1,-1);
            return;
        }
        else if(m_MagnetTime > 0 ){
            CollectItem();
            UseMp(false);
            return;
        }
        if(!searchEnemy(0,90)){
            if(m_attackTimes>=1 && gameTime>=0 && gameTime <60){
                CollectItem();
                walktime += 0.02f;
                if(walktime>=4){
                    m_attackTimes = 0;
                    walktime = 0;
                }
            }
            else if(m_attackTimes>=1 && gameTime>=60 && gameTime <90){
               DoWalk();
               if(walktime>=4){
                    m_attackTimes = 0;
                    walktime = 0;
                }
            }else{
            GameObject tar = isdangrous();
            if (tar == null)
            {
                CollectItem();
            } else
            {
                m_Attacktarget = tar;
            }
            }
        }else{
             GameObject tar = isdangrous();
            if (tar != null)
            {
                m_Attacktarget = tar;
            }
        }


    }
    void DoCollectAI()
    {
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if(m_ShiledTime > 0){
            if(gameTime >= 0 && gameTime<70){
                CollectItem();
                UseMp(false);
            }
            else
            {
                searchEnemy(-1,-1);
            }
            return;
        }
        else if(m_ItemSpeedTime > 0)
        {
            if(gameTime >= 0 && gameTime<70)
            {
                CollectItem();
                UseMp(false);
            }
            else
            {
                searchEnemy(-1,-1);
            }
            return;
        }else if(m_MagnetTime > 0 ){
            CollectItem();
            UseMp(false);
            return;
        }
        if(gameTime >= 0 && gameTime<90){
            if(m_attackTimes>=1){
               DoWalk();
               if(walktime>=4){
                    m_attackTimes = 0;
                    walktime = 0;
                }
            }else{
                CollectItem();
            }
            UseMp(false);
            return;
        }else
        if(!searchEnemy(90,120)){
            if(m_attackTimes>=1 && gameTime>=90 && gameTime <120){
                if(walktime==0){
                    transform.LookAt(m_CrashVelocity.normalized);
                }
               DoWalk();
               if(walktime>=2){
                    m_attackTimes = 0;
                    walktime = 0;
                }
            }else{
            GameObject tar = isdangrous();
            if (tar == null)
            {
                CollectItem();
            } else
            {
                m_Attacktarget = tar;
            }
            }
        }else{
             GameObject tar = isdangrous();
            if (tar != null)
            {
                m_Attacktarget = tar;
            }
        }


    }
    void DoCommonAI(){
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if(gameTime>=0 && gameTime<10){
            if(!searchEnemy()){
            if(m_attackTimes>=1){
                    if(walktime==0){
                        transform.LookAt(m_CrashVelocity.normalized);
                    }
                    DoWalk();
                    if(walktime>=4){
                            m_attackTimes = 0;
                            walktime = 0;
                    }
            }else
            {
                DoWalk2();
            }
        }
        }else if(gameTime >= 10 && gameTime < 40){
            GameObject tar = isdangrous();
            if (tar != null)
            {
                m_Attacktarget = tar;
            } else
            {
                CollectItem();
            }
            UseMp(false);
        }
        else
        if(gameTime >= 40 && gameTime < 60){
            if(!searchEnemy()){
            if(m_attackTimes>=1){
                    if(walktime==0){
                        transform.LookAt(m_CrashVelocity.normalized);
                    }
                    DoWalk();
                    if(walktime>=4){
                            m_attackTimes = 0;
                            walktime = 0;
                    }
            }else
            {
                DoWalk2();
            }
        }
        }
        else if(gameTime >= 60 && gameTime < 90){
            GameObject tar = isdangrous();
            if (tar != null)
            {
                m_Attacktarget = tar;
            } else
            {
                CollectItem();
            }
            UseMp(false);
        }
        else
        {
            if(!searchEnemy()){
            if(m_attackTimes>=1){
                if(walktime==0){
                    transform.LookAt(m_CrashVelocity.normalized);
                }
               DoWalk();
               if(walktime>=4){
                    m_attackTimes = 0;
                    walktime = 0;
                }
            }else
            {
                DoWalk2();
            }
            }
        }
    }
    void DoCommonAI2(){
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if(m_Time>=10){
            m_Time = 0;
            m_tabisAttack = RandomDoAttackAI();
            m_ThinkCD = 0.2f;
            m_attackTimes = 0;
            m_ThinkingTime = 0;
            m_Attacktarget = null;
            m_ItemTarget = null;
            walktime = 0;
        }
        if(gameTime<90){
            if(m_tabisAttack==true){
                if(!searchEnemy()){
                    if(m_attackTimes>=1){
                        if(walktime==0){
                            transform.LookAt(m_CrashVelocity.normalized);
                        }
                        DoWalk();
                        if(walktime>=4){
                            m_attackTimes = 0;
                            walktime = 0;
                        }
                    }else
                    {
                        DoWalk2();
                    }
                }
                m_ThinkingTime += 0.02f;
            }else{
                GameObject tar = isdangrous();
                if (tar != null)
                {
                    m_ThinkCD = 0.2f;
                    if(m_ThinkingTime>=m_ThinkCD){
                        if(m_attackTimes>=1){
                            if(walktime==0){
                                transform.LookAt(m_CrashVelocity.normalized);
                            }
                            DoWalk();
                            if(walktime>=4){
                                m_attackTimes = 0;
                                walktime = 0;
                            }
                        }else
                        {
                            m_Attacktarget = tar;
                            m_ItemTarget = null;
                        }
                        m_ThinkingTime = 0;
                    }
            
                } else
                {
                    CollectItem();
                }

                if(m_ThinkingTime>=m_ThinkCD){
                    m_ThinkingTime = 0;
                    UseMp(false);
                }
                m_ThinkingTime += 0.02f;
                
            }
        }else{
            searchEnemy2();
            if(m_Attacktarget!=null && m_Attacktarget.GetComponent<Entity>().m_Lvdata.level>m_Lvdata.level){
                if(m_attackTimes>=1){
                        if(walktime==0){
                            transform.LookAt(m_CrashVelocity.normalized);
                            UseMp(true);
                        }
                        DoWalk();
                        if(walktime>=5){
                            m_attackTimes = 0;
                            walktime = 0;
                        }
                }
            }
            
        }

    }

    float Getoffect(float dis){
        int ran = Random.Range(1,101);
        if (ran > 0 && ran <= 20)
            {
                
                return 45;
            }

            if (ran > 20 && ran <= 45)
            {
                
                return 65;
            }

            if (ran > 45 && ran <= 75)
            {
                return 0;
            }else{
            return 15;
            }
    }

    bool RandomDoAttackAI(){
        if(Random.Range(0,6)==0)
        {
            return false;
        }else
        {
            return true;
        }
    }

    float getRandomTime(float min,float max)
    {
        return Random.Range(min,max);
    }
    void DoWalk()
    {
        walktime += 0.02f;
        m_ItemTarget = null;
        m_Attacktarget = null;
    }
    void DoWalk2()
    {
        m_ItemTarget = null;
        m_Attacktarget = null;
    }
    void CollectItem(bool ischange = false)
    {
        m_Attacktarget = null;
        if ((m_ItemTarget == null || m_ItemTarget.transform.parent != null || ischange==true))
        {
            for (int i = 0; i < MapMgr.GetInstance().m_Items.Count; i++)
            {
                if (Vector3.Distance(MapMgr.GetInstance().m_Items[i].transform.position, transform.position) < m_SearchRange + m_Volume / 2)
                {
                    m_ItemTarget = MapMgr.GetInstance().m_Items[i];
                    return;
                }
            }
            for (int i = 0; i < MapMgr.GetInstance().m_Coins.Count; i++)
            {
                int ran = Random.Range(0, MapMgr.GetInstance().m_Coins.Count);
                if (MapMgr.GetInstance().m_Coins[ran] == null)
                {
                    continue;
                }
                if (MapMgr.GetInstance().m_Coins[ran].transform.parent == null)
                {
                    m_ItemTarget = MapMgr.GetInstance().m_Coins[ran];
                    return;
                }
            }
        }
    }

    bool searchEnemy(float min, float max){
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if(m_attackTimes >= 1 && gameTime >= min && gameTime <max){
            m_Attacktarget = null;
            return false;
        }
        if (m_Attacktarget != null)
            {
                if(Vector3.Distance(m_Attacktarget.transform.position, transform.position) >= m_SearchRange + m_Volume/2 + m_Attacktarget.GetComponent<Entity>().m_Volume/2)
                {
                m_Attacktarget = null;
                }
           
            }
        if(m_Attacktarget == null){
            GameObject tar = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
            if (tar != null)
            {
                m_attackTimes = 0;
                m_Attacktarget = tar;
            }
        }

        if(m_Attacktarget!=null){
            if(isCanAttack(m_Attacktarget.transform)){
                UseMp(true);
            }
            return true;
        }else
        {
            return false;
        }
    }

    bool searchEnemy(){
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if(m_attackTimes >= 1){
            m_Attacktarget = null;
            return false;
        }
        if (m_Attacktarget != null)
            {
                if(Vector3.Distance(m_Attacktarget.transform.position, transform.position) >= m_SearchRange + m_Volume/2 + m_Attacktarget.GetComponent<Entity>().m_Volume/2)
                {
                m_Attacktarget = null;
                }
           
            }
        if(m_Attacktarget == null){
            GameObject tar = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
            if (tar != null)
            {
                m_attackTimes = 0;
                m_Attacktarget = tar;
                if(m_ThinkingTime>=m_ThinkCD){
                    UseMp(false);
                    m_ThinkingTime = 0;
                    m_attackOffect = Getoffect(Vector3.Distance(transform.position,tar.transform.position));
                }
            }
        }

        if(m_Attacktarget!=null){
            
            if(isCanAttack(m_Attacktarget.transform)){
                UseMp(true);
            }
            m_ItemTarget = null;
            return true;
        }else
        {
            return false;
        }
    }
    bool searchEnemy2(){
        float gameTime = MapMgr.GetInstance().GetGameNowTimeSec();
        if (m_Attacktarget != null)
            {
                if(Vector3.Distance(m_Attacktarget.transform.position, transform.position) >= m_SearchRange + m_Volume/2 + m_Attacktarget.GetComponent<Entity>().m_Volume/2)
                {
                    m_Attacktarget = null;
                }
            }
        if(m_Attacktarget == null){
            GameObject tar = MapMgr.GetInstance().FindTar(this.gameObject, m_Volume + m_SearchRange);
            if (tar != null)
            {
                m_attackTimes = 0;
                m_Attacktarget = tar;
                if(m_ThinkingTime>=m_ThinkCD){
                    UseMp(false);
                    m_ThinkingTime = 0;
                     m_attackOffect = Getoffect(Vector3.Distance(transform.position,tar.transform.position));
                }
            }
        }

        if(m_Attacktarget!=null){
            if(isCanAttack(m_Attacktarget.transform)){
                UseMp(true);
            }
            m_ItemTarget = null;
            return true;
        }else
        {
            return false;
        }
    }
    bool isCanAttack(Transform tar)
    {
        float tarsize = tar.GetComponent<Entity>().m_Volume;
        if (Vector3.Distance(transform.position, tar.position) < 3 + tarsize / 2+ m_Volume/2)
        {
            float dot = Vector3.Dot(transform.forward,(tar.position - transform.position).normalized);
            if(dot>=0.9f && dot <=1f && Mathf.Abs(transform.localEulerAngles.y-tar.localEulerAngles.y) <=10)
            {
                return true;
            }
        }
        return false;
    }


    GameObject isdangrous()
    {
        List<GameObject> enemy = MapMgr.GetInstance().m_Enemy;
        if (MapMgr.GetInstance().m_Player != null && Vector3.Distance(transform.position, MapMgr.GetInstance().m_Player.transform.position) < 3 + MapMgr.GetInstance().m_Player.GetComponent<Entity>().m_Volume/2+ m_Volume/2)
        {
            return MapMgr.GetInstance().m_Player;
        }

        for (int i = 0; i < enemy.Count; i++)
        {
            if (enemy[i] == null || enemy[i].name == this.name)
            {
                continue;
            }
            float tarsize = enemy[i].GetComponent<Entity>().m_Volume;

            if (enemy[i].GetComponent<AIctr>().m_Attacktarget == this.gameObject && Vector3.Distance(transform.position, enemy[i].transform.position) < 3 + tarsize/2+ m_Volume/2)
            {
                return enemy[i];
            }
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {


    }
}
