/*
 * Launch screen that pulses a transform and reports the studio screen. Once the plugin's network
 * check calls back, it waits one second, then shows an interstitial whose callback loads the home
 * scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LauchManager : MonoBehaviour
{

    public Transform anim;

    // Use this for initialization
    void Start()
    {
        anim.DOScale(1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
        EventHelper.sendScreenEvent(EventHelper.ScreenName_Studio, false);
        PluginManager.Instance.AddNetworkCheckCallBack((obj) => {
            Debug.Log("Start");
            StartCoroutine(Load());
        });
    }

    IEnumerator Load()
    {
        yield return new WaitForSeconds(1);
        AdBlocker.ShowInterstitialAds(() => { SceneManager.LoadSceneAsync(GameConfigs.HOME_SCENE); }, false);
    }
}
