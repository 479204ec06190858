/*
 * Drives a side-panel item that may be locked, asking UnlockManager every frame whether it is
 * unlocked. Locked decorations can't be clicked or dragged. A locked tool opens the mini store,
 * both at start and on click, while other items unlock after a rewarded interstitial ad.
 * CurrentClickItem is shared by all icons and names the one to unlock when the store or ad result
 * arrives. With a controller set, its start animation plays once, on the first frame the icon is
 * found unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockIcon : MonoBehaviour
{
    public LockType type;
    public string id;
    public GameObject lockImage;
    /// <summary>
    /// Static, so it holds the last icon clicked across all icons; a later click overwrites it
    /// before an earlier ad finishes.
    /// </summary>
    public static LockIcon CurrentClickItem;
    public UIController controller;
    public Image image;
    public Button imagebutton;
    public UGUIDrag drag;
    [HideInInspector] public bool isLock;
    private Button button;
    public Button map;
    bool firstStartAnim;
    bool firstSelect = false;

    void Start()
    {
        // Lock state is read here as well as in Update, so a locked tool can open the store as
        // soon as the scene starts.
        isLock = !UnlockManager.instance.GetSideIconUnlockStatus(this);
        if (type == LockType.Decorations)
        {
            image.raycastTarget = !isLock;
            if (imagebutton != null)
                imagebutton.enabled = !isLock;
            if (drag != null)
                drag.enabled = !isLock;
        }
        if (type == LockType.Tools && isLock)
        {
            CurrentClickItem = this;
            Singleton<PopWindowMgr>.Instance.Open<MiniStoreManager>("MiniStore", WindowAnimationType.ScaleFromCenter);
        }
        // The icon's own Image is set only here and keeps this state after unlocking; lockImage in
        // Update is what follows later changes.
        GetComponent<Image>().enabled = isLock;
        firstStartAnim = true;
        firstSelect = true;
        // Takes the first Button found on this object or its children; a click records this icon,
        // then sends tools to the store and other types to an ad.
        button = GetComponentInChildren<Button>();
        if (button != null)
            button.onClick.AddListener(() =>
            {
                CurrentClickItem = this;
                if (type == LockType.Tools)
                    Singleton<PopWindowMgr>.Instance.Open<MiniStoreManager>("MiniStore", WindowAnimationType.ScaleFromCenter);
                else
                    ShowInterstitial();
            });
        if (map != null)
        {
            map.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button", 1, 0);
                BackWindow win = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter, null, null, null, false);
                win.SetBgAndClick(BackType.Map, controller.GetLevelName);
            });
        }
    }

    void Update()
    {


        // Re-read every frame, so an unlock from a purchase or an ad shows up without any event.
        isLock = !UnlockManager.instance.GetSideIconUnlockStatus(this);
        lockImage.SetActive(isLock);


        if (type == LockType.Decorations)
        {
            image.raycastTarget = !isLock;
            if (imagebutton != null)
                imagebutton.enabled = !isLock;
            if (drag != null)
                drag.enabled = !isLock;
        }
        SetToolState();
    }
    void SetToolState()
    {
        // firstStartAnim limits StartAnim to one call per icon.
        if (controller != null && firstStartAnim)
        {
            if (!isLock)
            {
                controller.StartAnim();
                firstStartAnim = false;
            }
        }
    }


    /// <summary>
    /// In the Windows editor the item unlocks at once with no ad; on other platforms it unlocks
    /// only when the ad callback passes true. Both paths save CurrentClickItem, which may not be
    /// this icon.
    /// </summary>
    void ShowInterstitial()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ShowSecondToolParticle();
            UnlockManager.instance.SaveSideIconUnlock(LockIcon.CurrentClickItem);
        }
        else
        {
            PluginManager.Instance.ShowInterstitialRewardAd((obj) =>
            {
                if (obj)
                {
                    UnlockManager.instance.SaveSideIconUnlock(LockIcon.CurrentClickItem);
                    ShowSecondToolParticle();
                }
            });
        }
    }

    /// <summary>
    /// Removes itself after the first AppOpen removal so that the unlock runs only once; other ad
    /// types are ignored.
    /// </summary>
    void OnAdsRemovedHandler(AdType adType)
    {
        if (adType == AdType.AppOpen)
        {
            UnlockManager.instance.SaveSideIconUnlock(LockIcon.CurrentClickItem);
            PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
            ShowSecondToolParticle();
        }
    }

    /// <summary>
    /// Plays the shine sound and places the particle at this icon's position under the same parent,
    /// at 0.4 scale.
    /// </summary>
    protected void ShowSecondToolParticle()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny", 1, 0);
        var go = Object.Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/toolshine"));
        go.transform.SetParent(transform.parent, false);
        go.transform.position = transform.position;
        go.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
    }

}
