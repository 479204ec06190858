/*
 * Types a fixed line into a Text one character at a time while a typing loop plays. It then stops
 * the loop, raises the saved max level to 7 and loads the Loading scene with Map set as
 * SCENE_NAME.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PreViewManager : MonoBehaviour
{
    public Text text;
    private string word;
    private int endPos;
    private float time;
    public AudioClip bgm;

    private void Start()
    {
        AudioManager.Instance.PlayBgMusic(bgm, true);
        time = 0f;
        endPos = 0;
        word = "What should I do? Should I go on a date with him? Will it give him a scare if he knows who I really am? Should I tell him that I am a vampire princess?";
        AudioManager.Instance.PlayMusic("BHUG4007/Sound/Common/typing");
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/preview", 1f, 0f);
    }

    private void Update()
    {
        time += Time.deltaTime;
        // time resets to zero rather than subtracting, so each character waits for the first frame
        // past 0.035 s: at 60 fps that is the third frame, about 0.05 s per character.
        if (time > 0.035f)
        {
            endPos++;
            // endPos goes one past the length so the full string shows for one tick before
            // leaving. Update then stops, so LoadScene starts once.
            if (endPos > word.Length)
            {
                enabled = false;
                StartCoroutine(LoadScene());
                AudioManager.Instance.StopMusicByPath("BHUG4007/Sound/Common/typing");
            }
            else
            {
                text.text = word.Substring(0, endPos);
            }
            time = 0f;
        }
    }

    IEnumerator LoadScene()
    {
        Singleton<GameManager>.Instance.SetMaxLevel(7);
        yield return new WaitForSeconds(1f);
        LoadingManager.SCENE_NAME = "Map";
        Singleton<GameManager>.Instance.HomeTOMap = false;
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Loading");
    }
}
