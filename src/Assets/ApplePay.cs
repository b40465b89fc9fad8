using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
public class ApplePay : MonoBehaviour,IStoreListener
{
    private IStoreController m_controller;
    public static ApplePay Instance;
    /// <summary>
    /// 商品ID
    /// </summary>
    private string m_ProductID;
    System.Action<bool> m_callback;

    void Awake()
    {
        Instance = this;
        Init();
    }

    ///初始化商品，添加商品
    public void Init()
    {
        ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        List<shopDB> shopDatasBase = GameLocalData.GetAllShopDB();
        for (int i = 0; i < shopDatasBase.Count; i++)
        {
            configurationBuilder.AddProduct(shopDatasBase[i].app_id.ToLower(), (ProductType)shopDatasBase[i].tpye);

        }
        UnityPurchasing.Initialize(this, configurationBuilder);

    }
    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="ProductID"></param>
    public void Purchase(string ProductID, System.Action<bool> callback)
    {
        m_ProductID = ProductID.ToLower();
        m_callback = callback;
        if (m_controller == null)
        {
            if (m_callback != null)
            {
                m_callback(false);
            }
            return;
        }
        m_controller.InitiatePurchase(m_ProductID);
    }
    //初始化成功返回状态数据
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_controller = controller;
    }
    //初始化失败
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip("applypay InitializeFailed :" + error);
        Debug.LogError("applypay InitializeFailed :" + error);
    }
    //购买失败返回状态数据
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (m_callback != null)
        {
            m_callback(false);
        }
        UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip("OnPurchaseFailed"+"  Product="+i.definition.id + "   errorcode" + "=" + p);
        Debug.LogError("OnPurchaseFailed"+"  Product="+i.definition.id + "   errorcode" + "=" + p);
        
    }
    //购买成功返回状态数据
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (m_ProductID == e.purchasedProduct.definition.id)
        {
            if (m_callback != null)
            {
                m_callback(true);
            }
            UIManager.GetInstance().FindUI<UI_Main>(EUIid.UI_Main).ShowTip("PurchaseSuccess" + "  id = " + e.purchasedProduct.definition.id);
            Debug.LogError("PurchaseSuccess" + "  id = " + e.purchasedProduct.definition.id);
        }
        return PurchaseProcessingResult.Complete;
    }


    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

}
