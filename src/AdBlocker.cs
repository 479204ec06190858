/*
 * Shows a full-screen blocking overlay, loaded from a Resources prefab, while an interstitial ad
 * runs, and removes it afterwards. The one live overlay is kept in the static Instance.
 * ShowLoading always replaces any existing overlay. RemoveLoading fades it out if its image has a
 * sprite and otherwise destroys it at once. ShowInterstitialAds puts these together with the
 * plugin's ad call and its ad-removed event, so the caller's continuation runs exactly once,
 * either right away or when the ad ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdBlocker : MonoBehaviour
{
    /// <summary>
    /// The only overlay in existence. DestroyThis sets it back to null, so the static methods see
    /// null after a teardown.
    /// </summary>
    public static AdBlocker Instance;

    void DestroyThis()
    {
        Destroy(this.gameObject);
        Instance = null;
    }

    /// <summary>
    /// Invoke finds the method by its name as a string, so renaming DestroyThis breaks this call
    /// without a compile error.
    /// </summary>
    public void DestroyDelay(float t)
    {
        this.Invoke("DestroyThis", t);
    }

    public static void ShowLoading()
    {
        // An existing overlay is destroyed first, so repeated calls never stack two overlays.
        if (AdBlocker.Instance != null)
        {
            AdBlocker.Instance.DestroyThis();
        }
        GameObject prefab = Resources.Load<GameObject>("BHUG4007/Prefab/AdBlocker");
        AdBlocker.Instance = Object.Instantiate(prefab).GetComponent<AdBlocker>();
    }

    public static void RemoveLoading()
    {
        if (AdBlocker.Instance != null)
        {
            Image panelImage = AdBlocker.Instance.GetComponentInChildren<Image>();
            if (panelImage && panelImage.sprite != null)
            {
                // The fade starts after 0.3 s and lasts 0.3 s, so it ends at 0.6 s, which is the
                // same moment the delayed destroy below fires.
                panelImage.DOFade(0.0f, 0.3f).SetDelay(0.3f);
                AdBlocker.Instance.DestroyDelay(0.6f);
            }
            else
            {
                AdBlocker.Instance.DestroyThis();
            }
        }
    }

    /// <summary>
    /// Returns true only when the plugin reports the ad as shown. In that case afterAds runs later,
    /// from the ad-removed event, and the overlay is removed there only when isResume is true. In
    /// every other case the overlay is removed and afterAds runs before this method returns.
    /// </summary>
    public static bool ShowInterstitialAds(System.Action afterAds, bool isResume = false)
    {
        ShowLoading();
        bool isSuccess = false;
        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            isSuccess = PluginManager.Instance.adsPlugin.ShowAd(AdType.Interstitial);
            Debug.Log("IsSuccess" + isSuccess);
            if (isSuccess)
            {
                // The variable is declared before the lambda so the lambda can refer to itself and
                // unsubscribe. Events for other ad types are ignored and leave it subscribed.
                System.Action<AdType> callback = null;
                callback = (AdType adType) =>
                {
                    if (adType == AdType.Interstitial)
                    {
                        if (isResume)
                        {
                            RemoveLoading();
                        }
                        if (afterAds != null)
                        {
                            afterAds();
                        }
                        PluginManager.Instance.OnAdsWillRemoveHandler -= callback;

                    }

                };
                PluginManager.Instance.OnAdsWillRemoveHandler += callback;


            }
            else
            {
                RemoveLoading();
                if (afterAds != null)
                {
                    afterAds();
                }
            }
        }
        else
        {
            RemoveLoading();
            if (afterAds != null)
            {
                afterAds();
            }
        }
        return isSuccess;
    }
}
