/*
 * Starts a level: loops its background music and loads the background sprite from streaming assets
 * with a centred pivot, setting it once the load calls back.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public string path;
    void Start()
    {
        AudioManager.Instance.PlayBgMusic(bgMusic, true);
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (sprite) =>
        {
            bg.sprite = sprite;
        }, new Vector2(0.5f, 0.5f));
    }

}
