/*
 * Runs one match of the car arena. Awake registers the instance and loads the map prefab in a
 * coroutine, which then opens the main UI and creates the player. StartGame must run after that
 * load, because it reads the player and the wall objects. It resets the per-match data, spawns AI
 * cars one per frame, and starts coroutines for hazard stones, coin and item spawning and a
 * 3-second start delay. Once isPlaying is set, Update counts down m_TimeSec, re-sorts the ranking
 * and checks for game over. Game over stops every coroutine and returns coins to the pool. The
 * local x of wall1 serves as the half-width of the area used for spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapMgr : MonoBehaviour{
	/// <summary>
	/// AI cars of the current match; entries become null once destroyed, so every loop over this
	/// list skips nulls.
	/// </summary>
	public List<GameObject> m_Enemy = new List<GameObject>();
	public GameObject m_Player = null;
	public List<GameObject> m_Coins = new List<GameObject>();
	public List<GameObject> m_Items = new List<GameObject>();
	public List<ItemInfo> m_ItemInfos = new List<ItemInfo>();
	/// <summary>
	/// Only cleared here, in ClearCoins, together with m_Coins.
	/// </summary>
	public Dictionary<Vector2, List<GameObject>> m_CoinsMap = new Dictionary<Vector2, List<GameObject>>();
	public List<GameObject> m_MagnetEntity = new List<GameObject>();
    private List<npcDB> m_NpcInfos = new List<npcDB>();
    /// <summary>
    /// Counts coins made by the parameterless CreateCoin; nothing in this class resets it.
    /// </summary>
    public int createcoins = 0;

    private GameObject m_Scene = null;
	/// <summary>
	/// Id of the current map, starting at 1; read by InitScene, StartMoveWall and CreateStone.
	/// </summary>
	private int m_MapIndex = 1;
	public GameObject m_MainCamera = null;
	public bool isPlaying = false;
	public float m_TimeSec;
	/// <summary>
	/// Coordinates already given to spawned cars, kept per axis; ClearData seeds both lists with 0
	/// so no AI spawns on the x = 0 or z = 0 line through the player's start at the origin.
	/// </summary>
	private List<int> m_posx = new List<int>();
	private List<int> m_posz = new List<int>();

	private GameObject m_wall1 = null;
	private GameObject m_wall2 = null;
	private GameObject m_wall3 = null;
	private GameObject m_wall4 = null;
    private GameObject m_cub1 = null;
    private GameObject m_cub2 = null;
    private GameObject m_cub3 = null;
    private GameObject m_cub4 = null;
    private GameObject m_coinobj = null;
    private GameObject m_coinobj2 = null;
    /// <summary>
    /// Raised for each coin created and reset to 0 only by ClearCoins.
    /// </summary>
    public int m_CurCoinNum = 0;
    /// <summary>
    /// Number of coins per refresh batch in UpdateCoin; StartGame overwrites the default of 100
    /// from the RefeshCoinNum constant.
    /// </summary>
    private int m_CreateCoinNumMax = 100;

    public List<RankData> m_ranklist = new List<RankData>();

    private string m_direction = "";
    /// <summary>
    /// Revives left; StartGame resets it to 1 and IsCanRevive refuses at 0.
    /// </summary>
    public int m_ReviveTimes = 1;

    private List<skinDB> m_Skins = new List<skinDB>();

    /// <summary>
    /// Set in Awake; GetInstance returns null until then.
    /// </summary>
    private static MapMgr instance;
    /// <summary>
    /// Next id handed out by setRankID, rising by one per call; it starts at 100.
    /// </summary>
    private int upNum = 100;

    /// <summary>
    /// Moves to the next map id and wraps to 1 when no map data exists. With maps 1 to 3, index 3
    /// becomes 4, finds nothing and resets to 1. The new map is only loaded by the next InitScene.
    /// </summary>
    public void NextMap()
    {
        m_MapIndex++;
        if(GameLocalData.GetMapdbByID(m_MapIndex) == null)
        {
            m_MapIndex = 1;
        }

    }

    public static MapMgr GetInstance()
    {
        return instance;
    }

    public int coins
    {
        get{
            return m_Coins.Count;
        }
    }

    /// <summary>
    /// Counts the player as 1 without checking it, plus each enemy not yet destroyed; 9 enemies
    /// with 3 destroyed gives 7.
    /// </summary>
    public int GetEntityNum()
    {
        int num = 1;
        for (int i = 0; i < m_Enemy.Count; i++)
        {
            if(m_Enemy[i] != null)
            {
                num += 1;
            }
        }
        return num;
    }

    /// <summary>
    /// Resets per-match lists; the 0 seeds keep later AI spawn coordinates off the origin's axes.
    /// </summary>
    private void ClearData()
    {
        m_posx.Clear();
        m_posz.Clear();
        m_posx.Add(0);
        m_posz.Add(0);
        m_ranklist.Clear();
        m_MagnetEntity.Clear();
        m_NpcInfos.Clear();
    }

    void Awake()
    {
        // Set before InitScene so that code run by the scene load can already reach this instance.
        instance = this;
        m_MainCamera = GameObject.Find("Main Camera");
        InitScene();
        m_coinobj = Resources.Load("prefab/Coin_Golden") as GameObject;
        m_coinobj2 = Resources.Load("prefab/Coin_G_100") as GameObject;
    }
    
	/// <summary>
	/// Assumes LoadScene has finished, since m_Player and the walls must exist.
	/// </summary>
	public void StartGame(){
        m_ReviveTimes = 1;
        ClearData();
        // Works on a copy, because getRandomModel removes entries as it picks them.
        m_Skins = new List<skinDB>(GameLocalData.GetAllskinDB());
        // Bonus HP raises both current and max HP by one before InitBonusHp runs.
        if(PlayerDataMgr.playerData.IsAddHp)
        {
            m_Player.GetComponent<Entity>().m_bonusHp = 1;
            m_Player.GetComponent<Entity>().m_Hp++;
            m_Player.GetComponent<Entity>().m_MaxHp++;
            m_Player.GetComponent<Entity>().InitBonusHp();
        }
        m_ItemInfos = GameLocalData.GetItemList();

        m_NpcInfos = new List<npcDB>(GameLocalData.GetAllnpcDB());
		// ClearData has already run, so RandomPos starts from fresh coordinate lists.
		InitEnemy ();
		// Match countdown in seconds; Update subtracts frame time from it once isPlaying is true.
		m_TimeSec = GameLocalData.GetConstantValueF(Constant.GameTime);
		StartCoroutine (StartMoveWall());
        // Set before UpdateCoin starts, since its refresh loop reads the batch size.
        m_CreateCoinNumMax = GameLocalData.GetConstantValueI(Constant.RefeshCoinNum);
        StartCoroutine(UpdateCoin());
        StartCoroutine(UpdateCoin2());
        StartCoroutine(updateItem());
        // Update does nothing until this sets isPlaying, 3 seconds after start.
        StartCoroutine(waitstart());
    }
    /// <summary>
    /// Draws a skin without replacement, so no two AI cars share a model; needs at least one skin
    /// per AI spawned.
    /// </summary>
    private string getRandomModel()
    {
        int randomnum = Random.Range(0, m_Skins.Count);
        skinDB db = m_Skins[randomnum];
        m_Skins.Remove(db);
        return db.model_name;
    }

    /// <summary>
    /// Draws NPC data without replacement, like getRandomModel.
    /// </summary>
    private npcDB getRandomAIInfo()
    {
        int num = Random.Range(0, m_NpcInfos.Count);
        npcDB db = m_NpcInfos[num];
        m_NpcInfos.Remove(m_NpcInfos[num]);
        return db;
    }
    private IEnumerator waitstart()
    {
        yield return new WaitForSeconds(3);
        isPlaying = true;
    }

    /// <summary>
    /// Loads the map prefab by name and looks up its four walls by fixed child paths. It then waits
    /// one frame before opening the main UI and creating the player.
    /// </summary>
    private IEnumerator LoadScene(string sceneName){
		GameObject obj = Resources.Load("prefab/" + sceneName) as GameObject;
		if(obj){
			m_Scene = GameObject.Instantiate(obj);
			m_wall1 = m_Scene.transform.Find ("Static/Demo_PlayGround/wall1").gameObject;
			m_wall2 = m_Scene.transform.Find ("Static/Demo_PlayGround/wall2").gameObject;
			m_wall3 = m_Scene.transform.Find ("Static/Demo_PlayGround/wall3").gameObject;
			m_wall4 = m_Scene.transform.Find ("Static/Demo_PlayGround/wall4").gameObject;
		}
		yield return null;
		UI_Main.OpenUIMain ();
		InitPlayer ();
	}

    /// <summary>
    /// Destroys any previous map and loads the one for m_MapIndex; GetMapdbByID must return data
    /// for that id.
    /// </summary>
    public void InitScene()
    {
        isPlaying = false;
        if (m_Scene != null)
        {
            Destroy(m_Scene);
        }
        StartCoroutine(LoadScene(GameLocalData.GetMapdbByID(m_MapIndex).name));
    }

    /// <summary>
    /// Replaces any existing player car with the skin selected in SkinMgr and places it at the
    /// origin. It makes the camera follow it, and the prefab must have an "Arrow" child.
    /// </summary>
    public void InitPlayer()
    {
        if (m_Player != null)
        {
            Destroy(m_Player);
        }
        m_Player = CreateCar(SkinMgr.GetNowModelName());
        m_Player.transform.localPosition = Vector3.zero;
        m_Player.name = "Car_Player";
        m_Player.transform.localScale = Vector3.one;
        m_Player.AddComponent<PlayerCtr>();
        m_Player.transform.Find("Arrow").gameObject.SetActive(true);
        m_MainCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = m_Player.transform;
        m_coinobj = Resources.Load("prefab/Coin_Golden") as GameObject;
    }
	
	private Vector3 m_pos = new Vector3(0,-1,0);

	/// <summary>
	/// Destroys leftover AI from a previous match before spawning new ones.
	/// </summary>
	private void InitEnemy(){
		for(int i = 0; i < m_Enemy.Count; i++){
			Destroy(m_Enemy[i]);
		}
		m_Enemy.Clear ();
        StartCoroutine(CreateEnemy());
	}
	/// <summary>
	/// Spawns one AI per frame, rereading the InitAI count each time. Each car gets a random model,
	/// NPC data, position and heading, a UI info entry and a rank entry. Cars at index 0 to 4 keep
	/// AIctr's default type and later ones become LowCollecter; with InitAI = 9, that is 5 default
	/// and 4 low collectors.
	/// </summary>
	private IEnumerator CreateEnemy() {
        for (int i = 0; i < GameLocalData.GetConstantValueI(Constant.InitAI); i++)
        {
            string model = getRandomModel();
            npcDB info = getRandomAIInfo();
            GameObject car = CreateCar(model);
            car.transform.localPosition = RandomPos();
            car.name = "AI" + info.id;
            car.transform.localScale = Vector3.one;
            car.transform.eulerAngles = Randomeeuler();
            AIctr ai = car.AddComponent<AIctr>();
            if(i > 4)
            {
                ai.m_type = AIType.LowCollecter;
            }


            m_Enemy.Add(car);
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).CreateInfo(car);
            m_ranklist.Add(new RankData(car, info.id, info.phase, false));
            yield return null;
        }
        // The player's rank entry is appended after every AI, with id 0 and the player's own phase
        // level.
        m_ranklist.Add(new RankData(m_Player, 0, PlayerDataMgr.GetPhaseLv(), true));
        sortRankList();
    }

    /// <summary>
    /// Gives the matching rank entry a fresh id from upNum: 100, then 101, and so on. Ties are
    /// broken by descending id, so the entry updated most recently ranks first among equal coin
    /// counts.
    /// </summary>
    public void setRankID(GameObject obj)
    {
        for (int i = 0; i < m_ranklist.Count; i++)
        {
            if(obj == m_ranklist[i].obj)
            {
                m_ranklist[i].id = upNum;
                upNum++;
                break;
            }
        }
    }

    /// <summary>
    /// Skips sorting until there are at least 10 entries; with 9 AI plus the player, it starts once
    /// CreateEnemy has finished.
    /// </summary>
    private void sortRankList()
    {
        if (m_ranklist.Count < 10)
            return;

        // Sorts by coins, descending, then by id, descending. For example, 50 coins ranks above
        // 30, and with equal coins, id 101 ranks above 100.
        m_ranklist.Sort(delegate (RankData first, RankData second)
        {
            if ((second.getCoinNum() - first.getCoinNum()) != 0)
            {
                return (second.getCoinNum() - first.getCoinNum());
            }
            
            else
            {
                return second.id - first.id;
            }
        });
        // The top entry gets the crown and every other live entry loses it. For the player, kills
        // are copied and level and volume only ever rise to the highest value seen.
        for (int i = 0; i < m_ranklist.Count; i++)
        {
            if(m_ranklist[i].obj == null)
            {
                continue;
            }
            Entity e = m_ranklist[i].obj.GetComponent<Entity>();
            if (i == 0)
            {
                e.ShowCrown();
            }
            else
            {
                e.HideCrown();
            }
            if (m_ranklist[i].isPlayer)
            {
                m_ranklist[i].kills = e.m_KillNum;
                if(e.m_Lvdata.level > m_ranklist[i].lv)
                {
                    m_ranklist[i].lv = e.m_Lvdata.level;
                }
                if(e.m_Lvdata.bulk > m_ranklist[i].volum)
                {
                    m_ranklist[i].volum = e.m_Lvdata.bulk;
                }
            }
        }
        UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).SetRank(m_ranklist);
    }

	/// <summary>
	/// Picks an int in -30 to 29, since the int Random.Range excludes its max. It draws again
	/// recursively while the value is already in without.
	/// </summary>
	private int RandomNum(List<int> without){
		int x = Random.Range (-30, 30);
		for (int i = 0; i < without.Count; i++) {
			if (x == without [i]) {
				return RandomNum (without);
			}
		}
		return x;
	}
	/// <summary>
	/// X and z are checked separately, so no two cars share an x or a z value.
	/// </summary>
	private Vector3 RandomPos(){
		int x = RandomNum (m_posx);
		int z = RandomNum (m_posz);
		m_posx.Add (x);
		m_posz.Add (z);
		return new Vector3 (x, 0, z);
	}

	/// <summary>
	/// Random heading about the vertical axis only.
	/// </summary>
	private Vector3 Randomeeuler(){
		float  x = Random.Range (0f, 360f);
		return new Vector3 (0,x,0);
	}

    /// <summary>
    /// Returns null when no prefab of that name exists under Resources/prefab.
    /// </summary>
    private GameObject CreateCar(string name)
    {
        GameObject carobj = Resources.Load("prefab/" + name) as GameObject;
        if(carobj != null)
        {
           return GameObject.Instantiate(carobj);
        }
        return null;
    }

	/// <summary>
	/// Parses the map's zoom_coord into waves: '|' separates waves, ';' separates points and ','
	/// separates x from z. "1,2;3,4|5,6" gives a first wave at (1,0,2) and (3,0,4), then one at
	/// (5,0,6). The first wave waits GameTime minus MapScaleDownStartTime: with 180 and 60, it
	/// comes 120 s after StartGame. Each later wave waits MapScaleDownTime more.
	/// </summary>
	private IEnumerator StartMoveWall(){

		mapDB map = GameLocalData.GetMapdbByID(m_MapIndex);
        string[] poss = map.zoom_coord.Split('|');
		List<List<Vector3>> poslist = new List<List<Vector3>>();
		for(int i = 0; i < poss.Length; i++){
			
			List<Vector3> p = new List<Vector3>();
            string[] poss2 = poss[i].Split(';');
            for (int j = 0; j < poss2.Length; j++)
            {
                int x = int.Parse(poss2[j].Split(',')[0]);
                int y = int.Parse(poss2[j].Split(',')[1]);
                p.Add(new Vector3(x, 0, y));
            }
            poslist.Add(p);
        }
        yield return new WaitForSeconds(GameLocalData.GetConstantValueF(Constant.GameTime) - GameLocalData.GetConstantValueF(Constant.MapScaleDownStartTime));
        
        for (int i = 0; i < poslist.Count; i++)
        {
            for (int j = 0; j < poslist[i].Count; j++)
            {
                StartCoroutine(CreateStone(poslist[i][j]));
            }
            yield return new WaitForSeconds(GameLocalData.GetConstantValueF(Constant.MapScaleDownTime));
        }
    }

    /// <summary>
    /// Shows a warning effect and plays a sound at pos, and spawns the map's stone prefab there 3 s
    /// later. After another 0.5 s it turns the collider on the stone's first child from trigger to
    /// solid.
    /// </summary>
    private IEnumerator CreateStone(Vector3 pos)
    {
        mapDB map = GameLocalData.GetMapdbByID(m_MapIndex);
        GameObject stoneobj = Resources.Load("prefab/" + map.zoom_model) as GameObject;
        GameObject stoneobjwarning = GameObject.Instantiate(Resources.Load("prefab/" + "Flash_warning") as GameObject, m_Scene.transform);
        com.audio.AudioManager.PlayAudioEffect("warn");
        stoneobjwarning.transform.position = pos;
        yield return new WaitForSeconds(3);
        GameObject stone1 = GameObject.Instantiate(stoneobj, m_Scene.transform);
        stone1.transform.position = pos;
        yield return new WaitForSeconds(0.5f);
        stone1.transform.GetChild(0).GetComponent<BoxCollider>().isTrigger = false;
    }

    /// <summary>
    /// Moves wall1 toward negative x, wall2 toward positive x, wall3 toward negative z and wall4
    /// toward positive z, each by moveNum. Each corner cube follows the two walls it touches.
    /// </summary>
    private void MoveWall(float moveNum)
	{
        m_wall1.transform.localPosition -= new Vector3(moveNum, 0, 0);
        m_cub1.transform.localPosition -= new Vector3(moveNum, 0, 0);
        m_cub2.transform.localPosition -= new Vector3(moveNum, 0, 0);
        m_wall2.transform.localPosition += new Vector3(moveNum, 0, 0);
        m_cub3.transform.localPosition += new Vector3(moveNum, 0, 0);
        m_cub4.transform.localPosition += new Vector3(moveNum, 0, 0);
        m_wall3.transform.localPosition -= new Vector3(0, 0, moveNum);
        m_cub1.transform.localPosition -= new Vector3(0, 0, moveNum);
        m_cub4.transform.localPosition -= new Vector3(0, 0, moveNum);
        m_wall4.transform.localPosition += new Vector3(0, 0, moveNum);
        m_cub2.transform.localPosition += new Vector3(0, 0, moveNum);
        m_cub3.transform.localPosition += new Vector3(0, 0, moveNum);

    }
    
    /// <summary>
    /// Spawns InitCoinNum coins, one per physics step. After that, every RefeshCoinTime it spawns a
    /// whole batch of m_CreateCoinNumMax coins whenever the count is below MaxCoin. The batch is
    /// not trimmed, so a count of 190 with batch 100 and MaxCoin 200 reaches 290.
    /// </summary>
    private IEnumerator UpdateCoin()
    {
        for(int i = 0; i < GameLocalData.GetConstantValueI(Constant.InitCoinNum); i++)
        {
            CreateCoin();
            yield return new WaitForFixedUpdate();
        }
        
        while (true){
            yield return new WaitForSeconds(GameLocalData.GetConstantValueF(Constant.RefeshCoinTime));
            if (m_Coins.Count < GameLocalData.GetConstantValueI(Constant.MaxCoin))
            {
                for (int i = 0; i < m_CreateCoinNumMax; i++)
                {
                    CreateCoin();
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Spawns RefeshCoin2Num coins of the second kind every RefeshCoin2Time seconds, all in the
    /// same frame.
    /// </summary>
    private IEnumerator UpdateCoin2()
    {
        while (true)
        {
            yield return new WaitForSeconds(GameLocalData.GetConstantValueI(Constant.RefeshCoin2Time));
            for (int i = 0; i < GameLocalData.GetConstantValueI(Constant.RefeshCoin2Num); i++)
            {
                CreateCoin2();
            }
        }
       
    }

    /// <summary>
    /// Places a coin one unit from pos in the direction "w", "a", "s" or "d", but only if the new
    /// spot is inside the wall1 bound, which is used for z as well. With pos (5,0,3), "d" and wall1
    /// at x 20, it checks 6 &gt; -18 and 4 &lt; 18, then places the coin at (6,0,3).
    /// </summary>
    private Vector3 CreateCoin(Vector3 pos, string direction)
    {
        float x = Random.Range(-m_wall1.transform.localPosition.x + 2,
            m_wall1.transform.localPosition.x - 2);
        float z = Random.Range(-m_wall1.transform.localPosition.x + 2,
            m_wall1.transform.localPosition.x - 2);
        Vector3 coinpos = new Vector3(0, -1, 0);
        if(direction == "a" || direction == "d")
        {
            if (pos.x + 1 > -m_wall1.transform.localPosition.x + 2 &&
                pos.x - 1 < m_wall1.transform.localPosition.x - 2)
            {
                if (direction == "d")
                {
                    coinpos = new Vector3(pos.x + 1, 0, pos.z);
                }
                else if(direction == "a")
                {
                    coinpos = new Vector3(pos.x - 1, 0, pos.z);
                }
            }
        }
        if (direction == "w" || direction == "s")
        {
            if (pos.z + 1 > -m_wall1.transform.localPosition.x + 2 &&
                pos.z - 1 < m_wall1.transform.localPosition.x - 2)
            {
                if (direction == "w")
                {
                    coinpos = new Vector3(pos.x, 0, pos.z + 1);
                }
                else if (direction == "s")
                {
                    coinpos = new Vector3(pos.x, 0, pos.z - 1);
                }
            }
        }
        // A y of -1 marks that no coin was placed: the direction was unknown or out of bounds.
        if (coinpos.y < 0)
            return coinpos;
        GameObject coin1;
        if (GameObjectPool.GetInstance().isHaveObj("Coin_Golden"))
        {
            coin1 = GameObjectPool.GetInstance().GetObjFormPool("Coin_Golden");
        }
        else
        {
            coin1 = Instantiate(m_coinobj);
        }
        coin1.transform.localScale = Vector3.one;
        coin1.transform.localPosition = coinpos;
        coin1.name = "itemcoin";
        m_Coins.Add(coin1);
        m_CurCoinNum++;
        return coinpos;
    }

    /// <summary>
    /// Places a gold coin at a random integer spot inside the walls with a 2-unit margin; with
    /// wall1 at x 20, x and z range from -18 to 17. It reuses a pooled coin when one exists.
    /// </summary>
    private GameObject CreateCoin()
    {
        int x = Random.Range((int)-m_wall1.transform.localPosition.x + 2,
            (int)(m_wall1.transform.localPosition.x) - 2);
        int z = Random.Range((int)-m_wall1.transform.localPosition.x + 2,
            (int)(m_wall1.transform.localPosition.x) - 2);
        GameObject coin1;
        if (GameObjectPool.GetInstance().isHaveObj("Coin_Golden"))
        {
            coin1 = GameObjectPool.GetInstance().GetObjFormPool("Coin_Golden");
        }
        else
        {
            coin1 = Instantiate(m_coinobj);
        }
        coin1.transform.localScale = Vector3.one;
        coin1.transform.localPosition = new Vector3(x, 0, z);
        // ClearCoins and CheckCoin choose the pool key from this name.
        coin1.name = "itemcoin";
        m_Coins.Add(coin1);
        m_CurCoinNum++;
        createcoins++;
        return coin1;
    }

    /// <summary>
    /// Same as CreateCoin for the Coin_G_100 prefab under the name "itemcoin2"; it does not count
    /// toward createcoins.
    /// </summary>
    private GameObject CreateCoin2()
    {
        int x = Random.Range((int)-m_wall1.transform.localPosition.x + 2,
            (int)(m_wall1.transform.localPosition.x) - 2);
        int z = Random.Range((int)-m_wall1.transform.localPosition.x + 2,
            (int)(m_wall1.transform.localPosition.x) - 2);
        GameObject coin1;
        if (GameObjectPool.GetInstance().isHaveObj("Coin_G_100"))
        {
            coin1 = GameObjectPool.GetInstance().GetObjFormPool("Coin_G_100");
        }
        else
        {
            coin1 = Instantiate(m_coinobj2);
        }
        coin1.transform.localScale = Vector3.one;
        coin1.transform.localPosition = new Vector3(x, 0, z);
        coin1.name = "itemcoin2";
        m_Coins.Add(coin1);
        m_CurCoinNum++;
        return coin1;
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Returns each live coin to the pool keyed by its name; null or unmatched entries are only
    /// dropped from the list.
    /// </summary>
    private void ClearCoins()
    {
        for (int i = 0; i < m_Coins.Count; i++)
        {
            if (m_Coins[i] != null)
            {
                if(m_Coins[i].name == "itemcoin")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_Golden");
                }
                else if(m_Coins[i].name == "itemcoin2")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_G_100");
                }
                else if (m_Coins[i].name == "itemcoin3")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_B_50");
                }
                else if (m_Coins[i].name == "itemcoin4")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_R_500");
                }
            }
        }
        m_Coins.Clear();
        m_CoinsMap.Clear();
        m_CurCoinNum = 0;
    }

    public void GameOver()
    {
        UI_Main ui = UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main);
        com.audio.AudioManager.PlayAudioEffect("win");
        ui.SetGameOver(m_ranklist);
    }

    /// <summary>
    /// Elapsed match time: with GameTime 180 and m_TimeSec 150, it returns 30.
    /// </summary>
    public float GetGameNowTimeSec()
    {
        return GameLocalData.GetConstantValueF(Constant.GameTime) - m_TimeSec;
    }
    
    /// <summary>
    /// Ends the match when time runs out or the player car is destroyed, and otherwise when every
    /// AI is gone. StopAllCoroutines also cancels spawners, pending stones and waittime callbacks.
    /// </summary>
    private void checkgameover()
    {
        if (m_TimeSec <= 0 || m_Player == null)
        {
            GameOver();
            for (int i = 0; i < m_Enemy.Count; i++)
            {
                if (m_Enemy[i] != null)
                {
                    Destroy(m_Enemy[i]);
                }
            }
            m_Enemy.Clear();
            StopAllCoroutines();
            ClearCoins();
            isPlaying = false;
            return;
        }
        for (int i = 0; i < m_Enemy.Count; i++)
        {
            if (m_Enemy[i] != null)
            {
                return;
            }
        }
        m_Enemy.Clear();
        GameOver();
        StopAllCoroutines();
        ClearCoins();
        isPlaying = false;
    }

    /// <summary>
    /// Drops null coins and coins that have been given a parent from the list. It returns coins
    /// outside the bounds set by wall1's x and wall3's z to the pool.
    /// </summary>
    private void CheckCoin()
    {
        for(int i = 0; i < m_Coins.Count; i++)
        {
            if(m_Coins[i] == null || m_Coins[i].transform.parent != null)
            {
                m_Coins.Remove(m_Coins[i]);
                continue;
            }
            if (m_Coins[i].transform.localPosition.x > m_wall1.transform.localPosition.x||
                m_Coins[i].transform.localPosition.x < -m_wall1.transform.localPosition.x||
                m_Coins[i].transform.localPosition.z > m_wall3.transform.localPosition.z||
                m_Coins[i].transform.localPosition.z < -m_wall3.transform.localPosition.z)
            {
                if (m_Coins[i].name == "itemcoin")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_Golden");
                }
                else if (m_Coins[i].name == "itemcoin2")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_G_100");
                }
                else if (m_Coins[i].name == "itemcoin3")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_B_50");
                }
                else if (m_Coins[i].name == "itemcoin4")
                {
                    GameObjectPool.GetInstance().AddObj2Pool(m_Coins[i], "Coin_R_500");
                }
            }
        }
    }

    /// <summary>
    /// Returns the first entity, AI before player, whose distance to self is below dis plus half
    /// its m_Volume; it is not the nearest one. With dis 3 and volume 2, the limit is 4. Self is
    /// excluded by comparing names.
    /// </summary>
    public GameObject FindTar(GameObject self, float dis)
    {
        for (int i = 0; i < m_Enemy.Count; i++)
        {
            if (m_Enemy[i] == null)
                continue;
            if (m_Enemy[i].name == self.name)
                continue;
            float radius = m_Enemy[i].GetComponent<Entity>().m_Volume;
            if (Vector3.Distance(self.transform.position, m_Enemy[i].transform.position) < dis + radius/2)
            {
                return m_Enemy[i];
            }
        }

        if (m_Player != null)
        {
            if (self.name != m_Player.name){
                float radius = m_Player.GetComponent<Entity>().m_Volume;
                if (Vector3.Distance(self.transform.position, m_Player.transform.position) < dis + radius/2)
                {
                    return m_Player;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Creates InitItemNum items at once, then RefeshItemNum more every RefeshItemTime seconds,
    /// closing each batch with endupdateItem.
    /// </summary>
    private IEnumerator updateItem()
    {
        for (int i = 0; i < GameLocalData.GetConstantValueI(Constant.InitItemNum); i++)
        {
            ItemInfo info = RandomItem();
            CreateItem(info);
        }
        endupdateItem();

        float waittime = GameLocalData.GetConstantValueI(Constant.RefeshItemTime);
        while (true)
        {
            yield return new WaitForSeconds(waittime);
            for (int i = 0; i < GameLocalData.GetConstantValueI(Constant.RefeshItemNum); i++)
            {
                ItemInfo info = RandomItem();
                CreateItem(info);
            }
            endupdateItem();
        }
    }

    /// <summary>
    /// The callback runs in a coroutine on this component, so game over cancels it if it is still
    /// pending.
    /// </summary>
    public void waittime(float time, System.Action callback)
    {
        StartCoroutine(wait(time, callback));
    }

    public System.Collections.IEnumerator wait(float time, System.Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    /// <summary>
    /// Each item not drawn in the batch gets one more miss, and every item's per-batch draw count
    /// goes back to 0.
    /// </summary>
    private void endupdateItem()
    {
        for(int i = 0; i < m_ItemInfos.Count; i++)
            {
            if(m_ItemInfos[i].randomTimes == 0)
            {
                m_ItemInfos[i].unCreateTimes += 1;
            }
            m_ItemInfos[i].randomTimes = 0;
        }
    }

    private GameObject CreateItem(ItemInfo info)
    {
        float x = Random.Range(-m_wall1.transform.localPosition.x + 2,
            m_wall1.transform.localPosition.x - 2);
        float y = Random.Range(-m_wall1.transform.localPosition.x + 2,
            m_wall1.transform.localPosition.x - 2);
        GameObject obj = GameObject.Instantiate(Resources.Load("prefab/Test_Props/" + info.db.model) as GameObject);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(x, 0, y);
        obj.name = info.db.id + "";
        m_Items.Add(obj);
        return obj;
    }

    /// <summary>
    /// Any item missed in SameItemTimes batches is returned first, with its miss count reset.
    /// Otherwise each item whose batch count is at most db.amount gets a slot sized probability
    /// times 100. With 0.3 and 0.5 the slots are [0,30) and [30,80), and a draw from 0 to 79 picks
    /// one. Excluded items get -1 to -1, which no draw can hit. If all are excluded, sum is 0 and
    /// null is returned.
    /// </summary>
    private ItemInfo RandomItem()
    {
        for(int i = 0; i < m_ItemInfos.Count; i++)
        {
            if(m_ItemInfos[i].unCreateTimes >= GameLocalData.GetConstantValueI(Constant.SameItemTimes))
            {
                m_ItemInfos[i].unCreateTimes = 0;
                return m_ItemInfos[i];
            }
        }

        int sum = 0;
        for(int i = 0; i < m_ItemInfos.Count; i++)
        {
            if(m_ItemInfos[i].randomTimes > m_ItemInfos[i].db.amount)
            {
                m_ItemInfos[i].minNum = -1;
                m_ItemInfos[i].maxNum = -1;
            }
            else
            {
                m_ItemInfos[i].minNum = sum;
                m_ItemInfos[i].maxNum = (int)(m_ItemInfos[i].db.probability * 100f) + sum;
                sum = m_ItemInfos[i].maxNum;
            }

        }
        int num = Random.Range(0, sum);
        for(int i = 0; i < m_ItemInfos.Count; i++)
        {
            if(num >= m_ItemInfos[i].minNum && num < m_ItemInfos[i].maxNum)
            {
                m_ItemInfos[i].randomTimes += 1;
                return m_ItemInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Allows a revive only with one left, at most 60 s elapsed and at least 5 entities alive,
    /// counting the player.
    /// </summary>
    public bool IsCanRevive()
    {
        if(m_ReviveTimes <= 0)
        {
            return false;
        }
        if(GetGameNowTimeSec() > 60)
        {
            return false;
        }
        if(GetEntityNum() < 5)
        {
            return false;
        }
        return true;
    }

    // Update is called once per frame
    void Update () {

		// Runs the countdown, ranking and end checks only between the 3-second start delay and
		// game over.
		if (isPlaying) {
            m_TimeSec -= Time.deltaTime;
            sortRankList();
			checkgameover ();
		}
	}
}
