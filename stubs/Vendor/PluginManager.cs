// Stand-in for the vendor ads / in-app purchase SDK's PluginManager (global namespace). Nothing is
// ever paid or filled here: ads do not fill (ShowAd is false, a reward video is not rewarded), the
// network check answers at once, purchases and restores end without anything bought. Only a
// test's own call to the test-facing methods below (CompletePurchase, CompleteRestore,
// CompleteRewardAd, FillAd/CloseAd) makes a purchase, restore or reward succeed or an ad show. The instance is made on first use
// and dropped by Host.Reset. When the app comes back from a pause (Host.ApplicationPause(false)) it
// sends OnApplicationWillEnterForeground to [GlobalManager], as the SDK does on the phone.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PluginManager
{
    private static PluginManager s_Instance;

    // Hooked when the stand-in assembly loads: the resume message goes out even before the game
    // first asks for the SDK.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void HookHost()
    {
        Host.OnFrame += AnswerPendingRewardAds;
        Host.OnReset += () => s_Instance = null;
        Host.OnApplicationPaused += SendEnterForeground;
    }

    public static PluginManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new PluginManager();
            }
            return s_Instance;
        }
    }

    private readonly AdsPlugin m_AdsPlugin;
    private readonly InternalSdk m_InternalSdk = new InternalSdk();
    private readonly List<Action<bool>> m_PendingRewardCallbacks = new List<Action<bool>>();
    private readonly List<AdType> m_Fills = new List<AdType>();
    private bool m_AdShowing;

    private PluginManager()
    {
        m_AdsPlugin = new AdsPlugin(this);
    }

    /// <summary>
    /// Ads are off because a purchase removed them.
    /// </summary>
    public bool IsAdRemovedByIAP { get; set; }

    public AdsPlugin adsPlugin
    {
        get { return m_AdsPlugin; }
    }

    public InternalSdk internalSDk
    {
        get { return m_InternalSdk; }
    }

    /// <summary>
    /// First build index of the scenes where the app may show an ad on resume (the host may
    /// change it).
    /// </summary>
    public int showBannerSceneIdx { get; set; } = 1;

    /// <summary>
    /// True while a purchase or restore is being processed.
    /// </summary>
    public bool isIap { get; private set; }

    /// <summary>
    /// Raised just before an ad closes.
    /// </summary>
    public event Action<AdType> OnAdsWillRemoveHandler;

    /// <summary>
    /// Raised when an ad has closed.
    /// </summary>
    public event Action<AdType> OnAdsRemoveHandler;

    /// <summary>
    /// Raised when an ad was asked for and could not show.
    /// </summary>
    public event Action<AdType> OnAdsFailedHandler;

    /// <summary>
    /// Raised when a reward video was watched: (item name, amount, skipped).
    /// </summary>
    public event Action<string, int, bool> OnAdsRewardHandler;

    public event Action<string> OnPurchaseSuccessEvent;
    public event Action<string[]> OnRestoreQuerySuccessEvent;
    public event Action<string> OnRestoreSuccessEvent;
    public event Action OnStartIapEvent;
    public event Action OnEndIapEvent;

    /// <summary>
    /// Host/test-facing: product ids of every purchase asked for, in order.
    /// </summary>
    public readonly List<string> purchasesAsked = new List<string>();

    /// <summary>
    /// Host/test-facing: how many times a restore was asked for.
    /// </summary>
    public int restoresAsked;

    /// <summary>
    /// Host/test-facing: how many times the rate-us page was asked for.
    /// </summary>
    public int rateUsCalls;

    /// <summary>
    /// Host/test-facing: how many reward videos were asked for (ShowInterstitialRewardAd and
    /// ShowRewardAdOrShowCrossIfRewardNotReady).
    /// </summary>
    public int rewardAdsAsked;

    /// <summary>
    /// Whether a full-screen ad is showing now: from a filled ad's show until it closes (CloseAd,
    /// CompleteRewardAd).
    /// </summary>
    public bool CheckScreenAdIsShowed()
    {
        return m_AdShowing;
    }

    /// <summary>
    /// Starts buying a product: recorded, OnStartIapEvent, then the purchase ends unpaid
    /// (OnEndIapEvent, no OnPurchaseSuccessEvent).
    /// </summary>
    public void PurchaseById(string iapId, SkuType skuType)
    {
        purchasesAsked.Add(iapId);
        isIap = true;
        OnStartIapEvent?.Invoke();
        isIap = false;
        OnEndIapEvent?.Invoke();
    }

    /// <summary>
    /// Asks the store for earlier purchases: recorded, OnStartIapEvent, then the store reports
    /// none (OnRestoreQuerySuccessEvent with an empty list) and OnEndIapEvent.
    /// </summary>
    public void RestoreAllPurchases()
    {
        restoresAsked++;
        isIap = true;
        OnStartIapEvent?.Invoke();
        OnRestoreQuerySuccessEvent?.Invoke(new string[0]);
        isIap = false;
        OnEndIapEvent?.Invoke();
    }

    /// <summary>
    /// Checks the network: connected, answered at once.
    /// </summary>
    public void AddNetworkCheckCallBack(Action<bool> callback)
    {
        callback?.Invoke(true);
    }

    /// <summary>
    /// Shows a rewarded interstitial. None fills: on the next frame the callback gets false
    /// (OnAdsFailedHandler(Reward) is raised), unless a test's CompleteRewardAd comes first.
    /// </summary>
    public void ShowInterstitialRewardAd(Action<bool> onResult)
    {
        rewardAdsAsked++;
        if (onResult != null)
        {
            m_PendingRewardCallbacks.Add(onResult);
        }
    }

    /// <summary>
    /// Shows a reward video, or a cross-promotion if none is ready: unless a test filled a reward
    /// video (then it shows: true), false (OnAdsFailedHandler(Reward) is raised).
    /// </summary>
    public bool ShowRewardAdOrShowCrossIfRewardNotReady()
    {
        rewardAdsAsked++;
        if (TakeFill(AdType.Reward))
        {
            return true;
        }
        RaiseAdsFailed(AdType.Reward);
        return false;
    }

    /// <summary>
    /// Opens the store's rating page: recorded.
    /// </summary>
    public void RateUs()
    {
        rateUsCalls++;
        Debug.Log("[SDK] RateUs");
    }

    internal bool TakeFill(AdType adType)
    {
        if (m_Fills.Remove(adType))
        {
            m_AdShowing = true;
            return true;
        }
        return false;
    }

    internal void RaiseAdsFailed(AdType adType)
    {
        OnAdsFailedHandler?.Invoke(adType);
    }

    /// <summary>
    /// The app comes back from a pause: as on the phone, the SDK sends OnApplicationWillEnterForeground
    /// to the object named [GlobalManager], if there is one.
    /// </summary>
    private static void SendEnterForeground(bool paused)
    {
        GameObject manager = paused ? null : GameObject.Find("[GlobalManager]");
        if (manager != null)
        {
            manager.SendMessage("OnApplicationWillEnterForeground");
        }
    }

    /// <summary>
    /// The reward videos asked for in a frame that no test completed get "not rewarded".
    /// </summary>
    private static void AnswerPendingRewardAds()
    {
        PluginManager manager = s_Instance;
        if (manager == null || manager.m_PendingRewardCallbacks.Count == 0)
        {
            return;
        }
        Action<bool>[] pending = manager.m_PendingRewardCallbacks.ToArray();
        manager.m_PendingRewardCallbacks.Clear();
        for (int i = 0; i < pending.Length; i++)
        {
            try
            {
                manager.RaiseAdsFailed(AdType.Reward);
                pending[i](false);
            }
            catch (Exception e)
            {
                // Reported like a throwing script; the other callbacks still get their answer.
                Messages.Report(e);
            }
        }
    }

    // ---- Test-facing: only a test's own call makes a purchase, restore or reward succeed ----

    /// <summary>
    /// TEST-FACING: the store reports productId as paid: OnPurchaseSuccessEvent(productId), then
    /// OnEndIapEvent.
    /// </summary>
    public void CompletePurchase(string productId)
    {
        isIap = true;
        OnPurchaseSuccessEvent?.Invoke(productId);
        isIap = false;
        OnEndIapEvent?.Invoke();
    }

    /// <summary>
    /// TEST-FACING: the store restores these products: OnRestoreQuerySuccessEvent(ids), then
    /// OnRestoreSuccessEvent for each id, then OnEndIapEvent.
    /// </summary>
    public void CompleteRestore(params string[] productIds)
    {
        string[] ids = productIds ?? new string[0];
        isIap = true;
        OnRestoreQuerySuccessEvent?.Invoke(ids);
        for (int i = 0; i < ids.Length; i++)
        {
            OnRestoreSuccessEvent?.Invoke(ids[i]);
        }
        isIap = false;
        OnEndIapEvent?.Invoke();
    }

    /// <summary>
    /// TEST-FACING: a reward video is watched to the end: every ShowInterstitialRewardAd callback
    /// still waiting gets true, OnAdsRewardHandler(itemName, amount, false) is raised, then the ad
    /// closes (OnAdsWillRemoveHandler(Reward), OnAdsRemoveHandler(Reward)).
    /// </summary>
    public void CompleteRewardAd(string itemName = "reward", int amount = 1)
    {
        Action<bool>[] pending = m_PendingRewardCallbacks.ToArray();
        m_PendingRewardCallbacks.Clear();
        for (int i = 0; i < pending.Length; i++)
        {
            pending[i](true);
        }
        OnAdsRewardHandler?.Invoke(itemName, amount, false);
        m_AdShowing = false;
        OnAdsWillRemoveHandler?.Invoke(AdType.Reward);
        OnAdsRemoveHandler?.Invoke(AdType.Reward);
    }

    /// <summary>
    /// TEST-FACING: an ad of this kind is ready: the next request for one shows it (ShowAd, or for
    /// Reward ShowRewardAdOrShowCrossIfRewardNotReady, answers true). A shown reward video rewards
    /// only through CompleteRewardAd.
    /// </summary>
    public void FillAd(AdType adType)
    {
        m_Fills.Add(adType);
    }

    /// <summary>
    /// TEST-FACING: the ad showing closes: OnAdsWillRemoveHandler(adType), then
    /// OnAdsRemoveHandler(adType).
    /// </summary>
    public void CloseAd(AdType adType)
    {
        m_AdShowing = false;
        OnAdsWillRemoveHandler?.Invoke(adType);
        OnAdsRemoveHandler?.Invoke(adType);
    }
}
