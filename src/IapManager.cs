/*
 * Connects in-app purchases and ad events from PluginManager to the game, and keeps one instance
 * alive across scenes. A purchase looks up a store id by key in GameConfigs and passes it to
 * PluginManager. Purchase and restore results come back through the events hooked up in Awake and
 * all end in SetBuy. SetBuy stores 1 under the id in PlayerPrefs and fires onPurchaseItemsSuccess;
 * for the all-items or no-ads product it also turns ads off.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
public class IapManager : MonoBehaviour
{
    public UnityAction onPurchaseItemsSuccess;//购买物品的回调
    /// <summary>
    /// The first instance wins: later copies destroy their GameObject before subscribing, so the
    /// plugin events are hooked up only once.
    /// </summary>
    void Awake()
    {
        if (_inst != null)
        {
            Destroy(gameObject);
            return;
        }

        _inst = this;
        DontDestroyOnLoad(gameObject);

        InitIapCallback();
    }

    /// <summary>
    /// No handler is removed anywhere in this class; the object stays loaded across scenes, so the
    /// handlers keep receiving events.
    /// </summary>
    void InitIapCallback()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent += OnRestoreSuccess;
        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
        PluginManager.Instance.OnAdsRemoveHandler += OnCloseVedio;
        PluginManager.Instance.OnAdsRewardHandler += OnRewardShowed;
    }

    /// <summary>
    /// With no instance yet, the getter creates a GameObject and adds the component; Awake runs
    /// during AddComponent and sets _inst, so the returned component is the stored one.
    /// </summary>
    public static IapManager instance
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("[IapManager]");
                return go.AddComponent<IapManager>();
            }
            return _inst;
        }
        set
        {
            _inst = value;
        }
    }

    /// <summary>
    /// 检测是否购买了
    /// </summary>
    /// <param name="iapId"></param>
    /// <returns></returns>
    bool IsBuy(string iapId)
    {
        // An id counts as bought when its PlayerPrefs key holds any value other than 0; a missing
        // key reads as 0.
        bool ret = false;
        if (PlayerPrefs.GetInt(iapId, 0) == 0)
        {
            ret = false;
        }
        else
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// 购买全部
    /// </summary>
    public void BuyAll()
    {
        string iapid = GameConfigs.GetIAPID("IAPID_ALL");
        PluginManager.Instance.PurchaseById(iapid, SkuType.Inapp);
    }
    /// <summary>
    /// 购买指定商品
    /// </summary>
    public void BuyItems(string key)
    {
        string iapid = GameConfigs.GetIAPID(key);
        PluginManager.Instance.PurchaseById(iapid, SkuType.Inapp);
    }

    /// <summary>
    /// 购买成功回调
    /// </summary>
    void OnPurchaseSuccess(string iapId)
    {
        Debug.Log("Buy Successful" + iapId);
        SetBuy(iapId);
    }
    /// <summary>
    /// 购买成功后执行的方法
    /// </summary>
    /// <param name="iapId"></param>
    void SetBuy(string iapId)
    {
        PlayerPrefs.SetInt(iapId, 1);
        Debug.Log("IAP :" + iapId + "Value" + PlayerPrefs.GetInt(iapId, 0));
        if (onPurchaseItemsSuccess!=null)
        {
            onPurchaseItemsSuccess();
        }
        // Only these two products switch ads off; any other id just gets its flag and the
        // callback.
        if ((iapId == GameConfigs.GetIAPID("IAPID_ALL")) || (iapId == GameConfigs.GetIAPID("IAPID_NOADS")))
        {
            //remove advertisement
            PluginManager.Instance.IsAdRemovedByIAP = true;
        }
    }
    /// <summary>
    /// 购买恢复
    /// </summary>
    public void Restore()
    {
        PluginManager.Instance.RestoreAllPurchases();
    }
    void OnPurchaseFailed(string iapId)
    {
    }

    void OnPurchaseCancelled(string iapId)
    {
    }

    void OnRestoreFailed(string iapId)
    {
    }

    void OnRestoreQuerySuccess(string[] iapIds)
    {
        // A null or empty list of restored ids changes nothing.
        if (iapIds != null && iapIds.Length > 0)
        {
            for (int i = 0; i < iapIds.Length; i++)
            {
                string id = iapIds[i];
                SetBuy(id);
            }
        }
        else
        {

        }

    }

    void OnRestoreSuccess(string iapId)
    {
    }

    void OnRestoreCancelled(string iapId)
    {
    }

    void OnNoRestore()
    {

    }

    void OnProductRequestBegin()
    {
    }

    void OnProductRequestEnd()
    {
    }

    void OnProductsNotReady()
    {
    }
    /// <summary>
    /// 关闭视频广告,解锁items
    /// </summary>
    /// <param name="adType"></param>
    public void OnCloseVedio(AdType adType)
    {
        Unlock();
    }

    public void OnRewardShowed(string adName, int amount, bool isSkipped)
    {
    }
    void Unlock()
    {
    }

    /// <summary>
    /// Written by the first Awake and read by both Awake and the instance property.
    /// </summary>
    static IapManager _inst = null;
}
