/*
 * Store popup with five purchase buttons. Each button starts a purchase, and owned items are shown
 * by graying their buttons. While the window is open it listens to the plugin's purchase-success
 * event, and every success passes through SetButtonState. That method records the package in
 * PlayerPrefs under its IAP ID and then redraws all the buttons from those flags. The buttons
 * start at zero scale and grow in one after another when the window opens. ClickCloseEvent removes
 * the event subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StoreManager : PopWindow
{

    public Button fullPack;
    public Button levels;
    public Button restore;
    public Button decorations;
    public Button noAds;
    public Image bg;
    /// <summary>
    /// The looping shake on the full-pack button. It is killed before any redraw so that repeated
    /// calls never run two shakes at once.
    /// </summary>
    Sequence seq;
    public override void Start()
    {
        base.Start();
        // Stays subscribed until ClickCloseEvent removes this handler.
        PluginManager.Instance.OnPurchaseSuccessEvent += SetButtonState;

        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/Store_bg.png", sp => { bg.sprite = sp; }
                                                         , new Vector2(0.5f, 0.5f), false);
        // An empty package matches no IAP ID, so this call only draws the buttons from the stored
        // flags.
        SetButtonState(string.Empty);
        // The buttons start at zero scale so that OnOpened can grow them in.
        fullPack.gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        levels.gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        decorations.gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        restore.gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        noAds.gameObject.GetComponent<RectTransform>().localScale = Vector3.zero;
        fullPack.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                              1f, 0.0f);
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                              1f, 0.0f);
            Debug.Log("bug all");
            IapManager.instance.BuyAll();
        });
        noAds.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                              1f, 0.0f);
            Debug.Log("noAds");
            IapManager.instance.BuyItems("IAPID_NOADS");
        });
        levels.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                              1f, 0.0f);
            Debug.Log("levels");
             IapManager.instance.BuyItems("IAPID_LEVELS");
        });
        decorations.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                              1f, 0.0f);
            Debug.Log("decorations");
            IapManager.instance.BuyItems("IAPID_DECORATION");
        });
        restore.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                                  1f, 0.0f);
            Debug.Log("restore");
            IapManager.instance.Restore();
        });
    }

    /// <summary>
    /// Each package that matches an IAP ID is stored in PlayerPrefs as 1 under that ID, and then
    /// the buttons are derived only from the stored flags. The restore button is never grayed.
    /// </summary>
    void SetButtonState(string package = "")
    {
        if (package == GameConfigs.GetIAPID("IAPID_ALL"))
        {
            Debug.Log("Buy All");
            PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_ALL"), 1);
        }
        if (package == GameConfigs.GetIAPID("IAPID_DECORATION"))
        {
            PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 1);
            Debug.Log("Buy De");
        }
        if (package == GameConfigs.GetIAPID("IAPID_LEVELS"))
        {
            PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_LEVELS"), 1);
            Debug.Log("Buy Level");
        }
        if (package == GameConfigs.GetIAPID("IAPID_NOADS"))
        {
            PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_NOADS"), 1);
            Debug.Log("Buy Ads");
        }
        Debug.Log("ButtonState");
        // Owning the full pack grays every purchase button. Owning all three single items grays
        // only the full pack, since the singles are grayed by the checks below.
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            SetGray(fullPack);
            SetGray(levels);
            SetGray(decorations);
            SetGray(noAds);
            seq.Kill();
        }
        else if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1
    && PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_LEVELS"), 0) == 1 &&
    PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_NOADS"), 0) == 1)
        {
            SetGray(fullPack);
            seq.Kill();
        }
        else
        {
            seq.Kill();
            // Shown only while neither condition above holds, so the shake draws attention to the
            // full pack. The sequence is set to run 1000 loops.
            seq = DOTween.Sequence();
            seq.Append(fullPack.gameObject.GetComponent<RectTransform>().DOShakeScale(0.5f, 0.13f, 10, 90, true).SetDelay(1f)).SetLoops(1000);
            seq.AppendInterval(0.5f);
        }

        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1)
        {
            SetGray(decorations);
            Debug.Log("Buy it ");
        }
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_LEVELS"), 0) == 1)
        {
            SetGray(levels);
            Debug.Log("Buy it ");
        }
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_NOADS"), 0) == 1)
        {
            SetGray(noAds);
            Debug.Log("Buy it ");
        }


    }

    private void SetGray(Button button)
    {
        // Disabling the Button component stops it from handling clicks. The gray tint shows that
        // the item is owned.
        button.enabled = false;
        button.gameObject.GetComponent<Image>().color = Color.gray;
    }

    protected virtual void OnNetUnavailable()
    {
        // Shows the plugin's alert dialog with a fixed reconnect message.
        PluginManager.Instance.internalSDk.popAlertDialog("Please connect to internet and try again!");
    }
    protected override void OnOpened()
    {
        Sequence sequence = DOTween.Sequence();
        // Each Append waits for the previous tween, so the five buttons grow in order: full pack,
        // levels, decorations, restore, then no-ads. This takes 1.5 s in total.
        sequence.Append(fullPack.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f)).Append(levels.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f)).
        Append(decorations.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f)).
        Append(restore.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f)).
        Append(noAds.gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f));
    }

    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        // Unsubscribes so a purchase made after closing does not call SetButtonState on this
        // window.
        PluginManager.Instance.OnPurchaseSuccessEvent -= SetButtonState;
    }
}
