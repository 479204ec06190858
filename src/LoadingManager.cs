/*
 * Runs the loading screen: on start it stops background music, loads saved game data and sets the
 * level click state from the highest available id, then after `delay` seconds leaves for the scene
 * named by SCENE_NAME. The route depends on GameManager.HomeTOMap and the platform: a direct load,
 * a loading ad plus a load on iPhone, or an interstitial whose callback starts the load.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class LoadingManager : MonoBehaviour
{
    public static string SCENE_NAME = "HomePage";
    /// <summary>
    /// Seconds the loading screen stays up before any scene load begins; 4 by default.
    /// </summary>
    public static float delay = 4f;

    private AsyncOperation op;

    private void Start()
    {
        AudioManager.Instance.StopBgMusic();
        GameData.Instance.loadDatas();

        Singleton<GameManager>.Instance.SetLevelClickState(GameData.Instance.MaxAvailableId);

        StartCoroutine(LoadSceneWithDelay());
    }

    private IEnumerator LoadSceneWithDelay()
    {
        yield return new WaitForSeconds(delay);

        if (Singleton<GameManager>.Instance.HomeTOMap)
        {
            SceneManager.LoadSceneAsync(SCENE_NAME);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LoadAds();
            SceneManager.LoadSceneAsync(SCENE_NAME);
        }
        else
        {
            StartCoroutine(RemoveLoading());
        }
    }

    public void LoadAds()
    {
        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            var isLoaded = PluginManager.Instance.adsPlugin.ShowAd(AdType.Loading);
            if (isLoaded)
            {
                // Set to null first so the lambda can refer to itself and unsubscribe once the
                // Loading ad is removed.
                Action<AdType> callback = null;
                callback = adType =>
                    {
                       // Only the Loading ad's removal unsubscribes and destroys the loading object.
                       if (adType == AdType.Loading)
                       {
                           PluginManager.Instance.OnAdsWillRemoveHandler -= callback;

                           Debug.Log("Destory Gameobj");
                           Destroy(this.gameObject);
                       }
                    };
                PluginManager.Instance.OnAdsWillRemoveHandler += callback;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    private IEnumerator RemoveLoading()
    {
        // Waits until the current frame has been rendered before asking for the interstitial.
        yield return new WaitForEndOfFrame();
        AdBlocker.ShowInterstitialAds(() => 
        {
            SceneManager.LoadSceneAsync(SCENE_NAME);
        }, false);
    }
}
