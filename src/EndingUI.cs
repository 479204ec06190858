/*
 * Runs the tap-the-falling-button finale. After a countdown object calls StartDrop, RandomNum
 * drops one action button at a random x. Each tap counts toward 15, plays the matching action on
 * three animators and, through HideButton, drops the next button. EndAction returns the animators
 * to Standby and, once 15 taps are in, sets isFinish, which stops further drops and starts
 * PlayActionAnimAll and PlayEndSound side by side. PlayActionAnimAll ends in Ending, whose timed
 * dialogue calls levelDone and shows the preview object. Instance is set in Start, so Start must
 * run before anything calls StartDrop through it.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingUI : UIController
{
    public Animator leader;
    public Animator left;
    public Animator right;
    public SkeletonAnimation end;

    public Button actionClick;
    public Sprite[] actionIcon;
    public Sprite[] doneIcon;

    public AudioClip[] aduios;

    public Image fill;

    public GameObject preview;

    /// <summary>
    /// Set in Start; the countdown script reaches this screen through it to call StartDrop.
    /// </summary>
    public static EndingUI Instance;

    public FingerTool finger;
    public GameObject goStart;

    public GameObject slider;
    public Image endSlider;

    public CanvasScaler canvasScalar;

    /// <summary>
    /// Set by the first EndAction after the 15th tap; it blocks RandomNum and any second finale.
    /// </summary>
    private bool isFinish;
    private string anim_name;
    /// <summary>
    /// Action number of the falling button; it picks the animation name and the icon at click_index
    /// - 1.
    /// </summary>
    private int click_index;
    /// <summary>
    /// Taps counted so far; 15 fills the bar and unlocks the finale in EndAction.
    /// </summary>
    private int click_num;
    /// <summary>
    /// With max, the horizontal range for a dropped button, set in Start.
    /// </summary>
    private int min;
    private int max;
    /// <summary>
    /// Previous action number, kept so RandomNum can avoid repeating it.
    /// </summary>
    private int pre_index;
    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public SpriteRenderer border;
    public SpriteRenderer bgColor;
    public GameObject Ayaka;
    private float button_width;
    protected override void Start()
    {
        base.Start();

        bgColor.color = Singleton<GameManager>.Instance.Level6BGColor;
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/border.png", (sprite) => { border.sprite = sprite; });
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/level5_bg.png", sprite => { bg.sprite = sprite; });
        AudioManager.Instance.PlayBgMusic(bgMusic, true);

        if (Singleton<GameManager>.Instance.Level6PaintObj != null)
        {
            //将上一步涂色作为ending背景展示
            Singleton<GameManager>.Instance.Level6PaintObj.transform.parent = this.canvas.transform;
            Singleton<GameManager>.Instance.Level6PaintObj.transform.localPosition = new Vector3(53, 100, 1);  //注意position位置
        }

        pre_index = 0;
        click_index = 0;
        click_num = 0;
        anim_name = string.Empty;
        Instance = this;
        fill.fillAmount = 0f;
        // The hint finger pulses until the first tap hides it.
        finger.ShowScale(finger.transform.position, Vector3.one, new Vector3(1.3f,1.3f,1f), 0.5f, -1);
        button_width = actionClick.GetComponent<Image>().rectTransform.sizeDelta.x;

        // The drop range spans one button width either side of the reference centre: a 1080 wide
        // reference with a 200 wide button gives 340 to 740.
        min = (int)canvasScalar.referenceResolution.x / 2 - (int)button_width;
        max = (int)canvasScalar.referenceResolution.x / 2 + (int)button_width;

        actionClick.onClick.AddListener(() =>
        {
            // Disabled at once so a second tap on the same falling button cannot count twice;
            // RandomNum enables it again.
            actionClick.enabled = false;
            click_num++;
            // Float division gives progress out of 15, so 6 taps fill 0.4.
            fill.fillAmount = click_num / 15f;
            finger.gameObject.SetActive(false);
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            PlayAnim(click_index);
        });
    }

    /// <summary>
    /// Shows the countdown object, whose script later calls StartDrop.
    /// </summary>
    public override void StartAnim()
    {
        base.StartAnim();
        goStart.SetActive(true);
    }

    public void StartDrop()
    {
        slider.SetActive(true);
        RandomNum();
    }

    public void PlayAnim(int index)
    {
        // Cycles through five clips by tap count, with a second argument from 0.5 to 0.9: tap 7
        // uses clip 2 and 0.7.
        AudioManager.Instance.PlaySoundEffect(aduios[click_num % 5], (click_num % 5) / 10f + 0.5f);
        // Stops the fall tween so its OnComplete cannot treat this tapped button as a miss and
        // drop another.
        actionClick.transform.DOKill();
        anim_name = "action" + index;
        leader.Play(anim_name);
        left.Play(anim_name);
        right.Play(anim_name);
        // Icon arrays are indexed from zero, while action numbers start at 1.
        actionClick.GetComponent<Image>().sprite = doneIcon[click_index - 1];
        StartCoroutine(HideButton());
    }

    IEnumerator HideButton()
    {
        yield return new WaitForSeconds(0.5f);
        actionClick.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 658);
        actionClick.gameObject.SetActive(false);
        // The 2 s pause leaves time for the action animation before the next drop; after the 15th
        // tap nothing is dropped and EndAction takes over.
        yield return new WaitForSeconds(2f);
        if (click_num < 15)
        {
            RandomNum();
        }
    }

    /// <summary>
    /// A miss only drops the next button; no tap is counted.
    /// </summary>
    void MissButton()
    {
        RandomNum();
    }

    public void EndAction()
    {
        leader.Play("Standby");
        left.Play("Standby");
        right.Play("Standby");
        // Only the first EndAction after the 15th tap starts the finale, because isFinish blocks
        // repeats.
        if (click_num >= 15 && !isFinish)
        {
            if (!string.IsNullOrEmpty(Singleton<GameManager>.Instance.Level5BGMpath))
            {
                AudioManager.Instance.PlayBgMusic(Singleton<GameManager>.Instance.Level5BGMpath, true);
            }

            showToolParticles(UIEffect.transform.position);
            isFinish = true;
            // Cancels a pending HideButton and any other coroutine on this object before the
            // finale coroutines start.
            StopAllCoroutines();
            StartCoroutine(PlayActionAnimAll());
            StartCoroutine(PlayEndSound());
        }
    }

    /// <summary>
    /// Swaps the leader animator for the Spine end animation, played once on track 0, then starts
    /// the timed dialogue.
    /// </summary>
    void Ending()
    {
        SetDialogState(true);
        leader.gameObject.SetActive(false);
        end.gameObject.SetActive(true);
        end.AnimationState.SetAnimation(0, "animation", false);
        StartCoroutine(EndingAnimationSound());
    }

    /// <summary>
    /// Dialogue timeline measured from Ending: lines at 6, 9 and 12.5 s, levelDone at 13.5 s, and
    /// at 16 s the dialog closes, the preview shows and the music stops.
    /// </summary>
    IEnumerator EndingAnimationSound()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/Mike 1", 1f, 0f);
        yield return new WaitForSeconds(5f);
        text.text = "Thanks Mike! I can't believe I did it.";
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/Rebecca 1", 1f, 0f);
        yield return new WaitForSeconds(3f);
        text.text = "So, do you want to go on a date with me?";
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/Mike 2", 1f, 0f);
        yield return new WaitForSeconds(3.5f);
        text.text = "O~K~";
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/Rebecca2", 1f, 0f);
        yield return new WaitForSeconds(1f);
        levelDone();
        yield return new WaitForSeconds(2.5f);
        SetDialogState(false);
        preview.SetActive(true);
        AudioManager.Instance.StopBgMusic();
    }

    public void RandomNum()
    {
        // Does nothing once isFinish is set, so a late miss callback drops no new button.
        if (!isFinish)
        {
            // The integer overload excludes the upper bound, giving 1 to 4.
            click_index = Random.Range(1, 5);
            if (click_index == pre_index)
            {
                // A repeat steps down by one, and a repeated 1 wraps to 5: a previous 3 and a roll
                // of 3 give 2.
                click_index = click_index - 1 > 0 ? click_index - 1 : 5;
            }
            pre_index = click_index;
            actionClick.GetComponent<Image>().sprite = actionIcon[click_index - 1];
            actionClick.gameObject.SetActive(true);
            actionClick.enabled = true;
            // Integer overload, so x is a whole number from min up to max - 1.
            float x = Random.Range(min, max);
            actionClick.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, actionClick.transform.localPosition.y);
            // Falls to y -800 over 20 s; reaching it untapped counts as a miss, which resets the
            // button and drops a new one without adding to click_num.
            actionClick.transform.DOLocalMoveY(-800, 20).OnComplete(() =>
            {
                actionClick.gameObject.SetActive(false);
                actionClick.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 658);
                MissButton();
            });
        }
    }

    /// <summary>
    /// Slides the parent of the progress fill to local x -100 over 1 s with a rope sound; separate
    /// from the indexed PlayAnim overload.
    /// </summary>
    public void PlayAnim()
    {
        fill.transform.parent.DOLocalMoveX(-100, 1.0f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/RopeSwing", 1f, 0.5f);
    }

    /// <summary>
    /// Scripted finale with five actions and waits of 7.5, 4.2, 3.8, 6.1 and 3 s, the end bar
    /// rising by 0.2 after each. That is about 25 s before the characters part, and Ending runs 2.5
    /// s later.
    /// </summary>
    IEnumerator PlayActionAnimAll()
    {
        slider.SetActive(false);
        SetButtonState(false);
        endSlider.transform.parent.gameObject.SetActive(true);
        endSlider.fillAmount = 0f;
        yield return new WaitForSeconds(0.5f);
        leader.Play("action1");
        right.Play("action1");
        left.Play("action1");
        yield return new WaitForSeconds(7.5f);
        endSlider.fillAmount = 0.2f;
        leader.Play("action2");
        right.Play("action2");
        left.Play("action2");
        yield return new WaitForSeconds(4.2f);
        endSlider.fillAmount = 0.4f;
        leader.Play("action3");
        right.Play("action3");
        left.Play("action3");
        yield return new WaitForSeconds(3.8f);
        endSlider.fillAmount = 0.6f;
        leader.Play("action4");
        right.Play("action4");
        left.Play("action4");
        yield return new WaitForSeconds(6.1f);
        endSlider.fillAmount = 0.8f;
        leader.Play("action5");
        right.Play("action5");
        left.Play("action5");
        yield return new WaitForSeconds(3f);
        endSlider.fillAmount = 1f;
        leader.Play("Standby");
        left.Play("Standby");
        right.Play("Standby");
        // Left and right move apart to x -12 and 12 while the leader shifts slightly.
        left.transform.DOLocalMoveX(-12f, 1f);
        right.transform.DOLocalMoveX(12f, 1f);
        leader.transform.DOLocalMoveX(-1.14f, 1f);
        Ayaka.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/CHEERS3", 1f, 0f);
        yield return new WaitForSeconds(2.5f);
        Ending();
        endSlider.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs alongside PlayActionAnimAll, so the chants start 0.2, 5.2 and 18.2 s into the finale.
    /// </summary>
    IEnumerator PlayEndSound()
    {
        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/chants1", 1f, 0f);
        yield return new WaitForSeconds(5f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/chants2", 1f, 0f);
        yield return new WaitForSeconds(13f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/chants3", 1f, 0f);
    }
}
