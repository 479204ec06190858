/*
 * Popup music player over six tracks. Start stops the background music, plays the first track and
 * wires four buttons. Previous and next step cur_index within 0 to 5, stop the old track, play the
 * new one only while isPlay is set, and swap the background image. playBtn pauses playback and
 * stopBtn resumes it. Closing stops the current track and hands its path to DressUp.FinihsTool5.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhoneWindow : PopWindow
{
    public Button preBtn;
    public Button nextBtn;
    public Button playBtn;
    public Button stopBtn;
    public SpriteRenderer musicbg;
    public Animator musicAnim;

    private bool isPlay;
    private int cur_index;

    private List<string> muscisPath = new List<string>();

    /// <summary>
    /// Fills the path list in Awake so it exists before Start indexes it.
    /// </summary>
    private void Awake()
    {
        InitMusicPath();
    }

    public override void Start()
    {
        base.Start();

        cur_index = 0;
        // Background images are numbered from 1, so track index 0 shows image 1.
        ChangeMusicBg(cur_index + 1);
        isPlay = true;

        AudioManager.Instance.StopBgMusic();
        AudioManager.Instance.PlayMusic(muscisPath[0]);
        preBtn.onClick.AddListener(delegate () {
            if(cur_index==0)
            {
                return;
            }
            AudioManager.Instance.StopMusicByPath(muscisPath[cur_index]);
            cur_index--;
            ChangeMusicBg(cur_index + 1);

            if (isPlay)
            {
                AudioManager.Instance.PlayMusic(muscisPath[cur_index]);
            }
        });
        nextBtn.onClick.AddListener(delegate () {
            if (cur_index == 5)
            {
                return;
            }
            AudioManager.Instance.StopMusicByPath(muscisPath[cur_index]);
            cur_index++;
            ChangeMusicBg(cur_index + 1);
            if (isPlay)
            {
                AudioManager.Instance.PlayMusic(muscisPath[cur_index]);
            }
        });

        // playBtn pauses: it swaps itself for stopBtn, stops the current track and freezes
        // musicAnim.
        playBtn.onClick.AddListener(delegate () {
            isPlay = false;
            stopBtn.gameObject.SetActive(true);
            playBtn.gameObject.SetActive(false);
            AudioManager.Instance.StopMusicByPath(muscisPath[cur_index]);
            musicAnim.speed = 0;
        });

        stopBtn.onClick.AddListener(delegate () {
            isPlay = true;
            stopBtn.gameObject.SetActive(false);
            playBtn.gameObject.SetActive(true);

            AudioManager.Instance.PlayMusic(muscisPath[cur_index]);
            musicAnim.speed = 1;
        });
    }

    /// <summary>
    /// Loads the numbered sprite through ResManager with a centered pivot and assigns it in the
    /// callback.
    /// </summary>
    private void ChangeMusicBg(int index)
    {
        string path = "BHUG4007/Level2/music_" + index + ".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, delegate (Sprite sprite) {
            this.musicbg.sprite = sprite;
        }, new Vector2(0.5f, 0.5f));
    }

    private void InitMusicPath()
    {
        muscisPath.Add("BHUG4007/Sound/Level6/music/music1");
        muscisPath.Add("BHUG4007/Sound/Level6/music/music2");
        muscisPath.Add("BHUG4007/Sound/Level6/music/music3");
        muscisPath.Add("BHUG4007/Sound/Level6/music/music4");
        muscisPath.Add("BHUG4007/Sound/Level6/music/music5");
        muscisPath.Add("BHUG4007/Sound/Level6/music/music6");
    }

    /// <summary>
    /// Stops the preview before FinihsTool5 replays the same track as looping background music.
    /// </summary>
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        AudioManager.Instance.StopMusicByPath(muscisPath[cur_index]);
        DressUp.Instance.FinihsTool5(muscisPath[cur_index]);
    }
}
