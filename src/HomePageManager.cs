/*
 * Starts the background music looping in Awake, then in Start loads the background sprite from
 * streaming assets at path and assigns it to bg once loading completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomePageManager : MonoBehaviour
{
    public Button playBtn;
    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public string path;

    void Awake()
    {
        AudioManager.Instance.PlayBgMusic(bgMusic, true);
    }

    void Start()
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (sprite) =>{
            this.bg.sprite = sprite;
        },new Vector2(0.5f, 0.5f));
    }
}
