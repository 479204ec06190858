/*
 * Persistent singleton that shows a sprite mask when Loading is called or the app pauses. It hides
 * the mask when the ad plugin reports that an interstitial was removed or failed.
 */
using UnityEngine;
using UnityEngine.Events;
using static PluginManager;

public class GlobalLoading : MonoBehaviour
{
    private static GlobalLoading m_instance;
    public static GlobalLoading Instance
    {
        get
        {
            // If no instance exists, a new object is created. AddComponent runs Awake, which sets
            // m_instance, so later calls return that instance.
            if (m_instance == null)
            {
                GameObject go = new GameObject("[GlobalLoading]");
                return go.AddComponent<GlobalLoading>();
            }
            return m_instance;
        }
    }

    public SpriteRenderer mask;

    public UnityEvent LoadSecne;

    private void Awake()
    {
        // A second copy, such as one placed in a reloaded scene, destroys itself, so only the
        // first instance holds the plugin subscriptions.
        if (m_instance)
        {
            Destroy(gameObject);
            return;
        }
        name = "[GlobalLoading]";
        m_instance = this;
        DontDestroyOnLoad(gameObject);
        PluginManager.Instance.OnAdsRemoveHandler += HideMask;
        PluginManager.Instance.OnAdsFailedHandler += HideMask;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Loading()
    {
        if (mask)
        {
            mask.enabled = true;
        }
    }

    private void HideMask(AdType type)
    {
        if (type == AdType.Interstitial)
        {
            if (mask)
            {
                mask.enabled = false;
            }
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Loading();
            Debug.Log("Pause");
        }
    }
}
