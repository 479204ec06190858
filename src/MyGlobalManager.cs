/*
 * Sets the app frame rate and multitouch once, and on return to foreground may show an ad before
 * raising onAppResume. The ad is tried only when ads are not removed by purchase, the active
 * scene's build index is at least showBannerSceneIdx, isIap is false, and no screen ad is already
 * showing. Android shows an interstitial. iPhone covers the screen with a launch prefab and shows
 * an app-open ad, removing the cover when that ad closes, or at once if it fails to show.
 */
using UnityEngine;
using UnityEngine.Events;

public class MyGlobalManager : MonoBehaviour
{
    private static MyGlobalManager m_instance;

    /// <summary>
    /// Creating the GameObject runs Awake, which stores m_instance, so the component returned here
    /// is the stored instance.
    /// </summary>
    public static MyGlobalManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("[GlobalManager]");
                return go.AddComponent<MyGlobalManager> ();
            }
            return m_instance;
        }
    }

    public int frameRate = 60;
    public bool multiTouchEnabled = false;
    public UnityEvent onAppResume;

    /// <summary>
    /// Later copies destroy themselves before touching settings, so only the first instance applies
    /// them.
    /// </summary>
    void Awake()
    {
        if (m_instance)
        {
            Destroy(gameObject);
            return;
        }
        gameObject.name = "[GlobalManager]";
        m_instance = this;
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = frameRate;
        Input.multiTouchEnabled = multiTouchEnabled;
    }

    void OnApplicationWillEnterForeground()
    {

        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            // buildIndex > showBannerSceneIdx - 1 means at or past that index; e.g. with 2, scenes
            // 2 and up qualify.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > PluginManager.Instance.showBannerSceneIdx - 1
                && (!PluginManager.Instance.isIap) && (!PluginManager.Instance.CheckScreenAdIsShowed()))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AdBlocker.ShowInterstitialAds(delegate
                    {
                    }, true);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    GameObject launchCover = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4007/Prefab/Launch"));
                    bool adShown = PluginManager.Instance.adsPlugin.ShowAd(AdType.AppOpen);

                    if (adShown)
                    {
                        // Set to null first so the lambda can refer to itself and unsubscribe; it
                        // ignores other ad types and stays subscribed until an AppOpen removal.
                        System.Action<AdType> callback = null;
                        callback = delegate (AdType adType)
                        {
                            if (adType == AdType.AppOpen)
                            {
                                GameObject.Destroy(launchCover);
                                PluginManager.Instance.OnAdsWillRemoveHandler -= callback;
                            }
                        };
                        PluginManager.Instance.OnAdsWillRemoveHandler += callback;
                    }
                    else
                    {
                        GameObject.Destroy(launchCover);
                    }
                }
            }
        }
        // Raised on every return to foreground, whether or not an ad was shown.
        onAppResume.Invoke();
    }
}
