/*
 * Rating prompt with three buttons, each playing the click sound first: why closes this window and
 * opens the RateUs2 prefab, another RateUS, with empty callbacks; rateUs asks PluginManager for a
 * rating and closes; no only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUS : PopWindow
{
    public Button why;
    public Button rateUs;
    public Button no;
    public override void Start()
    {
        why.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button");
            Close();
            Singleton<PopWindowMgr>.Instance.Open<RateUS>("RateUs2",WindowAnimationType.ScaleFromCenter,() => { },null,() => { },true);
        });

        rateUs.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button");
            PluginManager.Instance.RateUs();
            Close();
        });

        no.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button");
            Close();
        });
    }
}
