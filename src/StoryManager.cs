/*
 * Plays a three-page intro story with Spine animations, voice clips and on-screen text, then loads
 * the next scene. index tracks the current page. Starting a page also starts ShowNextPage, which
 * shows the skip button after 5 s and then advances on its own. Both the skip button and the timer
 * go through ClickSkip. ClickSkip cancels any pending timer, moves index forward, swaps the
 * visible page and its audio, and when index reaches 4 starts LoadScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour
{
    public SkeletonAnimation story2_anim;
    public SkeletonAnimation story3_anim;
    public SkeletonAnimation story1_sky;
    public SkeletonAnimation story1_girl;
    public SpriteRenderer story1_bg;
    public SpriteRenderer story2_bg;

    public Text text;
    public Text text2;
    public GameObject skip;

    public AudioClip bgm;
    /// <summary>
    /// Page 1 to 3 is the page being shown. A value of 4 means the story has ended and the scene
    /// load has begun.
    /// </summary>
    private int index;
    /// <summary>
    /// Holds the text shown in the text field on pages 1 and 3. Page 2 shows text2 instead.
    /// </summary>
    List<string> dialog = new List<string>();

    private void Start()
    {
        AudioManager.Instance.PlayBgMusic(bgm, true);

        dialog.Add("Hello, I’m Rebecca, and I’m a vampire princess. But, I don’t want to stay at the vampire kingdom anymore and continue on with this endless boring life I am living. So I am going to get a Vampire Necklace from a witch, and finally have the chance to turn into a human, and then I will go to a normal high school.");
        dialog.Add("On that same day, I found out that our school cheerleading team will be looking for new cheerleaders. I decided that this is a really good opportunity for me to blend in with this new world I am living in. So, I told Mike I will give him an answer after the cheerleading competition.");
        // Only page 1 starts its 19 s timer. The false calls just hide the other pages.
        StoryPage1(true);
        StoryPage2(false);
        StoryPage3(false);

        index = 1;
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/OpenStory/story1", 1f, 0.0f);

        text.text = dialog[0];

        // The skip button stays hidden until ShowNextPage shows it 5 s into the page.
        skip.SetActive(false);

        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/castle.png", sp => { story1_bg.sprite = sp; }
                                                         , new Vector2(0.5f, 0.5f), false);
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/bg.png", sp => { story2_bg.sprite = sp; }
                                                         , new Vector2(0.5f, 0.5f), false);

    }


    public void ClickSkip()
    {
        // Cancels the current page's timer so a manual skip does not also auto-advance later. For
        // example, skipping 8 s into page 1 kills its 19 s timer, and page 2 then starts its own
        // 12 s timer.
        StopAllCoroutines();
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/shiny", 1f, 0.0f);
        skip.SetActive(false);
        index++;
        switch (index)
        {
            case 2:
                text.gameObject.SetActive(false);
                text2.gameObject.SetActive(true);
                AudioManager.Instance.StopSoundEffect("BHUG4007/Sound/OpenStory/story1");
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/OpenStory/story2", 1f, 0.0f);
                StoryPage1(false);
                StoryPage2(true);
                story2_bg.gameObject.SetActive(true);
                StoryPage3(false);
                break;
            case 3:
                text.text = dialog[1];
                text.gameObject.SetActive(true);
                text2.gameObject.SetActive(false);
                AudioManager.Instance.StopSoundEffect("BHUG4007/Sound/OpenStory/story2");
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/OpenStory/story3", 1f, 0.0f);
                StoryPage1(false);
                StoryPage2(false);
                StoryPage3(true);
                story2_bg.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        // At 4 no page or timer is started, so the skip button stays hidden and LoadScene is the
        // only coroutine left running.
        if (index == 4)
        {
            AudioManager.Instance.StopSoundEffect("BHUG4007/Sound/OpenStory/story3");
            StartCoroutine(LoadScene());
        }
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(1f);
        Singleton<GameManager>.Instance.HomeTOMap = true;
        // A MaxAvailableId of 0 sends the player to Level1_MakeUp, and any value of 1 or more
        // sends them to Map.
        if (GameData.Instance.MaxAvailableId >= 1)
        {
            LoadingManager.SCENE_NAME = "Map";
        }
        else
        {
            LoadingManager.SCENE_NAME = "Level1_MakeUp";
        }
        // The target scene name must be set before the Loading scene is loaded.
        SceneManager.LoadSceneAsync("Loading");
    }



    /// <summary>
    /// Shows or hides the castle background, the girl and the sky together. Only the sky gets a
    /// looping animation on track 0.
    /// </summary>
    public void StoryPage1(bool play)
    {
        story1_bg.gameObject.SetActive(play);
        story1_girl.gameObject.SetActive(play);
        story1_sky.gameObject.SetActive(play);
        if (play)
        {
            story1_sky.AnimationState.SetAnimation(0, "animation", true);
            StartCoroutine(ShowNextPage(19f));
        }
    }

    public void StoryPage2(bool play)
    {
        story2_anim.gameObject.SetActive(play);
        if (play)
        {
            story2_anim.AnimationState.SetAnimation(0, "animation", true);
            // Page 2 lasts 12 s, and page 3 below lasts 15 s.
            StartCoroutine(ShowNextPage(12f));

        }
    }

    public void StoryPage3(bool play)
    {
        story3_anim.gameObject.SetActive(play);
        if (play)
        {
            story3_anim.AnimationState.SetAnimation(0, "animation", true);
            StartCoroutine(ShowNextPage(15f));
        }
    }

    /// <summary>
    /// time is the full length of the page, including the first 5 s. With 12, the skip button
    /// appears at 5 s and the page advances at 12 s, after a further 7 s wait.
    /// </summary>
    IEnumerator ShowNextPage(float time)
    {
        yield return new WaitForSeconds(5f);
        skip.SetActive(true);
        yield return new WaitForSeconds(time - 5f);

        ClickSkip();
    }
}
