/*
 * Small store pop-up. Start loads its background, sets the pack key and wires five buttons: buy
 * that pack, buy everything, close, switch to the full Store window, or request a reward ad from
 * PluginManager. The reward and removal handlers are attached only when an ad is actually shown.
 * Either handler detaches both, and a reward unlocks the item LockIcon.CurrentClickItem refers to.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MiniStoreManager : PopWindow
{
    public Image given;
    public Button getFree;
    public Button store;
    public Button close;
    public Button full;
    public Image bg;
    [HideInInspector]
    public string m_IapPackKey;
    public override void Start()
    {
        base.Start();
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/MiniStore_bg.png",
        (sprite) =>
        {
            bg.sprite = sprite;
        });
        // Assigned in Start, so any value written to the field before Start runs is replaced.
        m_IapPackKey = "IAPID_LEVELS";

        given.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            IapManager.instance.BuyItems(m_IapPackKey);
            Close();
        });

        full.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            Debug.Log("bug all");
            IapManager.instance.BuyAll();
            Close();
        });

        close.onClick.AddListener(() =>
        {
            Close();
        });

        store.onClick.AddListener(() =>
        {
            Close();
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            Singleton<PopWindowMgr>.Instance.Open<StoreManager>("Store", WindowAnimationType.ScaleFromCenter);
        });

        getFree.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            // A false result means no reward video was shown; then no handlers are attached and
            // nothing is unlocked.
            bool isRewardVideoShowed = PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady();
            if (isRewardVideoShowed)
            {
                PluginManager.Instance.OnAdsRewardHandler += OnAdsRewardHandler;
                PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemovedHandler;
            }
            // The window closes at once, but the handlers stay attached to PluginManager's events
            // and run later.
            Close();
        });

    
    }

    private void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
    {
        RemoveAllVideoListeners();

        // amount and isSkipped are not checked, so any reward callback unlocks the current item.
        UnlockManager.instance.SaveSideIconUnlock(LockIcon.CurrentClickItem);

        Close();
    }

    private void OnAdsRemovedHandler(AdType adType)
    {
        // Removal of any other ad type leaves both subscriptions in place.
        if (adType == AdType.Reward)
        {
            RemoveAllVideoListeners();
        }
    }

    private void RemoveAllVideoListeners()
    {
        PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
    }

    protected override void OnOpened()
    {
        // given and then store grow to full scale one after the other, 0.3 s each, 0.6 s in all.
        Sequence seq = DOTween.Sequence();
        seq.Append(given.rectTransform.DOScale(Vector2.one, 0.3f)).
            Append(store.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f));
    }



    protected virtual void OnNetUnavailable()
    {
    }

    protected virtual void OnNetUnavailableFree()
    {
    }




}
