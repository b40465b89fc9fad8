/*
 * Skin gallery. SetList builds one cell per skin from a hidden template, showing flags for skins
 * that have SkinData and a bg overlay for those without. m_choose holds the id being viewed, and
 * setChoose drives the buy and choose buttons, the 3D preview model and the unlock condition for
 * it. Owned skins are equipped through saveChoose, and unowned ones are bought through ApplePay,
 * after which the list is rebuilt. Dragging on the background turns the preview, and tapping it
 * plays an animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Skin : MonoBehaviour{

    public static void OpenUISkin()
    {
        UI_Skin ui = UIManager.GetInstance().ShowUI<UI_Skin>(EUIid.UI_Skin, Vector3.zero);
        ui.Init();
    }

    public void Init()
    {
        SetList();
    }

    private List<GameObject> m_Items = new List<GameObject>();
    private int m_choose;
    void SetList()
    {
        // Earlier clones are destroyed first, so rebuilding after a purchase does not duplicate
        // cells.
        for (int i = 0; i < m_Items.Count; i++)
        {
            Destroy(m_Items[i]);
        }
        m_Items.Clear();
        GameObject item = transform.Find("pop/Scroll View/Viewport/Content/item").gameObject;
        item.SetActive(false);
        List<skinDB> dblist = GameLocalData.GetAllskinDB();

        for (int i = 0; i < dblist.Count; i++)
        {
            GameObject go = GameObject.Instantiate(item, item.transform.parent);
            go.SetActive(true);
            // The cell's name carries the skin id, which the click handler parses back and
            // saveChoose matches against.
            go.name = dblist[i].id.ToString();
            SkinData data = SkinMgr.GetSkinDataByID(dblist[i].id);
            UITools.SetSkinImage(go.transform.Find("Image").GetComponent<Image>(), dblist[i].skin_image);
            // Non-null data marks an owned skin: its choose and new flags are shown and the bg
            // overlay is hidden.
            if (data!=null)
            {
                go.transform.Find("light").gameObject.SetActive(data.isChoose);
                go.transform.Find("choose").gameObject.SetActive(data.isChoose);
                go.transform.Find("new").gameObject.SetActive(data.isNew);
                go.transform.Find("bg").gameObject.SetActive(false);
                if (data.isChoose)
                {
                    // This overwrites m_choose with the equipped skin's id, so the preview opens
                    // on it. The button fields are already set, because Awake ran first.
                    m_choose = dblist[i].id;
                    setChoose();
                }
            }    
            else
            {
                go.transform.Find("light").gameObject.SetActive(false);
                go.transform.Find("choose").gameObject.SetActive(false);
                go.transform.Find("new").gameObject.SetActive(false);
                go.transform.Find("bg").gameObject.SetActive(true);
            }


            UguiClickEventListener.Get(go, 0, false).onClick = delegate (GameObject btn) {
                // A tap clears the highlight on all cells, hides this cell's new badge and saves
                // isNew as false.
                for (int j = 0; j < m_Items.Count; j++)
                {
                    m_Items[j].transform.Find("light").gameObject.SetActive(false);
                }
                go.transform.Find("new").gameObject.SetActive(false);
                go.transform.Find("light").gameObject.SetActive(true);
                m_choose = int.Parse(go.name);
                setChoose();
                saveNewFlag();
            };
            m_Items.Add(go);
        }

       
    }

    private GameObject m_buybtn;
    private GameObject m_choosebtn1;
    private GameObject m_choosebtn2;
    private GameObject m_ModelObj;
    private float m_oldx;
    private float m_oldy;
    private void setChoose()
    {
        SkinData data = SkinMgr.GetSkinDataByID(m_choose);
        // An owned skin hides the buy button and the condition panel, and shows choosebtn2 if
        // equipped or choosebtn1 if not. An unowned skin shows the buy button and the condition
        // panel, and neither choose button.
        if (data != null)
        {
            m_buybtn.SetActive(false);
            if(data.isChoose)
            {
                m_choosebtn1.SetActive(false);
                m_choosebtn2.SetActive(true);
            }
            else
            {
                m_choosebtn1.SetActive(true);
                m_choosebtn2.SetActive(false);
            }

            transform.Find("pop/con").gameObject.SetActive(false);
        }
        else
        {
            m_buybtn.SetActive(true);
            transform.Find("pop/con").gameObject.SetActive(true);
            m_choosebtn1.SetActive(false);
            m_choosebtn2.SetActive(false);
        }
        SetModel();
        setCondition(GameLocalData.GetskinDBByID(m_choose));
    }

    void SetModel()
    {
        // Only one preview exists at a time: the previous one is destroyed before the next is
        // made.
        if (m_ModelObj != null)
        {
            Destroy(m_ModelObj);
            m_ModelObj = null;
        }
        m_ModelObj = CreateCar(GameLocalData.GetskinDBByID(m_choose).model_name);
        m_ModelObj.transform.parent = transform;
        m_ModelObj.transform.localScale = new Vector3(300, 300, 300);
        m_ModelObj.transform.localPosition = new Vector3(0, 300, -600);
        m_ModelObj.transform.localEulerAngles = new Vector3(0, 180, 0);
        m_ModelObj.GetComponent<Rigidbody>().isKinematic = true;
        m_ModelObj.GetComponentInChildren<Animator>().Play("enter");
 
        // Sets Layer.UI on every descendant, not only the root.
        UITools.SetLayerWithChild(m_ModelObj, Layer.UI);
    }

    private GameObject CreateCar(string name)
    {
        GameObject go = Resources.Load("prefab/" + name) as GameObject;
        if (go != null)
        {
            return Instantiate(go);
        }
        return null;
    }

    private void saveNewFlag()
    {
        // isNew is written back only when it was true, so repeated taps do not save again.
        if (SkinMgr.GetSkinDataByID(m_choose) != null)
        {
            if (SkinMgr.GetSkinDataByID(m_choose).isNew)
            {
                SkinMgr.GetSkinDataByID(m_choose).isNew = false;
                SkinMgr.SaveSkinData();
            }
        }
    }

    private void saveChoose()
    {
        // Equips the skin in SkinMgr, then moves the choose mark to the cell whose name equals
        // m_choose.
        SkinMgr.ChangeSkin(m_choose);
        for (int i = 0; i < m_Items.Count; i++)
        {
            if (m_Items[i].name == m_choose.ToString())
            {
                m_Items[i].transform.Find("choose").gameObject.SetActive(true);
            }
            else
            {
                m_Items[i].transform.Find("choose").gameObject.SetActive(false);
            }
        }
    }

    private void setCondition(skinDB db)
    {
        // Progress reads the counter for the skin's task type against task_value. For example, a
        // counter of 3 with task_value 10 shows "3/10" and sets the slider to 0.3.
        double number = SkinMgr.GetDataValue((ConditionType)db.task_type);
        transform.Find("pop/con/num").GetComponent<Text>().text = number + "/" + db.task_value;
        transform.Find("pop/con/con").GetComponent<Text>().text = UITools.GetConditionStr(db);
        transform.Find("pop/con/Slider").GetComponent<Slider>().value = (float)(number/db.task_value);
    }

    void Awake()
    {
        // Awake runs inside ShowUI, before Init, so these button fields exist when SetList calls
        // setChoose.
        UITools.SetUIText(transform, EUIid.UI_Skin);
        m_buybtn = transform.Find("pop/buybtn").gameObject;
        m_choosebtn1 = transform.Find("pop/choosebtn1").gameObject;
        m_choosebtn2 = transform.Find("pop/choosebtn2").gameObject;

        UguiClickEventListener.Get(transform.Find("pop/Button").gameObject,0, true).onClick = delegate (GameObject btn) {
            UIManager.GetInstance().DestoryUI(EUIid.UI_Skin);
            // The main panel is re-activated when this screen closes.
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).gameObject.SetActive(true);
        };

        UguiClickEventListener.Get(m_buybtn, 0, false).onClick = delegate (GameObject btn) {
            // The skin's model_name is used as the purchase identifier, and the callback reports
            // success as a bool.
            ApplePay.Instance.Purchase(GameLocalData.GetskinDBByID(m_choose).model_name,(bool issuccess) =>
            {
                if (issuccess)
                {
                    // SetList resets m_choose to the equipped skin, so the bought id is kept in m
                    // and restored afterwards.
                    int m=m_choose;
                    SkinMgr.AddSkin(m_choose);
                    SetList();
                    for (int i = 0; i < m_Items.Count; i++)
                    {
                        m_Items[i].transform.Find("light").gameObject.SetActive(false);
                    }
                    m_choose = m;
                    setChoose();
                    // The bought skin is then selected, shown as owned and equipped.
                    saveChoose();
                }
            });
        };

        UguiClickEventListener.Get(transform.Find("bg").gameObject, 0, false).onClick = delegate (GameObject btn)
        {
            if (m_ModelObj != null)
            {
                m_ModelObj.GetComponentInChildren<Animator>().Play("standby01");
            }
        };

        UguiEventListener.Get(transform.Find("bg").gameObject, 0, false).onBeginDrag = delegate (GameObject btn, PointerEventData edata)
        {
            // Drag start records the pointer, and each drag event compares its position with the
            // last recorded point.
            m_oldx = edata.position.x;
            m_oldy = edata.position.y;
        };
        UguiEventListener.Get(transform.Find("bg").gameObject, 0, false).onDrag = delegate (GameObject obj, PointerEventData edata)
        {

            if (m_ModelObj!=null)
            {
                // Angle between the drag step and +x. Only steps within 60 degrees of horizontal
                // turn the model: a step of (10, 3) is about 17 degrees and turns it by -4 degrees
                // of yaw, while a step of (2, 10) is about 79 degrees and is ignored.
                float angle = Vector3.Angle(new Vector3(edata.position.x, edata.position.y, 0) - new Vector3(m_oldx, m_oldy,0), new Vector3(1, 0, 0));

                if (edata.position.x - m_oldx > 0)
                {
                    if (angle < 60 || angle > 120)
                    {
                        m_ModelObj.transform.eulerAngles += new Vector3(0, -4f, 0);
                    }
                }
                else if (edata.position.x - m_oldx < 0)
                {
                    if (angle < 60 || angle > 120)
                    {
                        m_ModelObj.transform.eulerAngles += new Vector3(0, 4f, 0);
                    }
                }
                // The reference point moves on every event, so rotation follows each small step
                // rather than the total drag.
                m_oldx = edata.position.x;
                m_oldy = edata.position.y;
            }
        };

        UguiClickEventListener.Get(m_choosebtn1,0, false).onClick = delegate (GameObject btn) {
            saveChoose();
            m_choosebtn2.SetActive(true);
            m_choosebtn1.SetActive(false);
        };
    }

    void Start ()
    {
		
	}
	
	void Update () {
		
	}
}
