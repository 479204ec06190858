/*
 * Confirmation pop-up whose background image and confirm action depend on a BackType chosen after
 * opening. SetBgAndClick starts an asynchronous sprite load for the background. It then adds a yes
 * handler that quits, resets game state, clears one editing window, or sends the player to another
 * scene through the Loading scene; no only closes. For the three clear cases the matching editing
 * window must first be handed in through SetMouthWindow, SetEyeWindow or SetPaintWindow, because
 * the yes handler calls Reset on that field when tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class BackWindow : PopWindow
{
    public SpriteRenderer bg;
    public Button yes;
    public Button no;
    [HideInInspector]
    public EyeWindow eye;
    [HideInInspector]
    public MouthWindow mouth;
    [HideInInspector]
    public PaintWindow paint;
    /// <summary>
    /// Call once right after opening: listeners are added, not replaced, and the sprite arrives
    /// through a callback, so bg keeps its prefab sprite until the load completes. An unmatched
    /// type adds no yes handler, so tapping yes does nothing.
    /// </summary>
    public void SetBgAndClick(BackType type, string levelname = "")
    {
        switch (type)
        {
            case BackType.ExitGame:
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/LeaveTheGame.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                // Quit is requested first and Close still runs afterwards, which matters in the
                // editor, where Application.Quit does nothing.
                yes.onClick.AddListener(() =>
                {
                    Application.Quit();
                    Close();
                });
                break;
            case BackType.Home:
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/BackToHomePpage.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                yes.onClick.AddListener(() =>
                {
                    // Home and Map both write the target scene and a 1 second delay into
                    // LoadingManager's static fields before loading the Loading scene, so those
                    // fields must be set before the load call. In the Home case HomeTOMap is
                    // cleared only when yes is tapped.
                    Singleton<GameManager>.Instance.HomeTOMap = false;
                    LoadingManager.SCENE_NAME = "HomePage";
                    LoadingManager.delay = 1f;
                    SceneManager.LoadSceneAsync("Loading");
                    Close();
                });
                break;
            case BackType.Map:
                // Unlike Home, the Map case clears HomeTOMap as soon as the window is configured,
                // even if the player then taps no.
                Singleton<GameManager>.Instance.HomeTOMap = false;
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/ReturnToMap.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                yes.onClick.AddListener(() =>
                {
                    LoadingManager.SCENE_NAME = "Map";
                    LoadingManager.delay = 1f;
                    SceneManager.LoadSceneAsync("Loading");
                    Close();
                });
                break;
            case BackType.Reset:
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/ResetTheGame.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                yes.onClick.AddListener(() =>
                {
                    // Reset is left to GameManager; the window stays in the current scene and just
                    // closes.
                    Singleton<GameManager>.Instance.Reset();
                    Close();
                });
                break;
            case BackType.ClearMouth:
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/Delete.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                yes.onClick.AddListener(() =>
                {
                    // mouth is null unless SetMouthWindow ran before the tap, and calling Reset on
                    // null throws a NullReferenceException.
                    mouth.Reset();
                    Close();
                });
                break;
            case BackType.ClearEye:
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/Delete.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                yes.onClick.AddListener(() =>
                {
                    eye.Reset();
                    Close();
                });
                break;
            case BackType.ClearPaint:
                ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/PopBg/Delete.png",
                (sprite) =>
                {
                    bg.sprite = sprite;
                });
                yes.onClick.AddListener(() =>
                {
                    paint.Reset();
                    Close();
                });
                break;
            default:
                break;
        }

        // The no button is wired for every type, including unmatched ones, and only closes.
        this.no.onClick.AddListener(() =>
        { 
            Close();
        });
    }

    /// <summary>
    /// These setters store the windows that the clear actions reset; HideInInspector keeps the
    /// fields out of the Inspector, so code must supply them.
    /// </summary>
    public void SetMouthWindow(MouthWindow win)
    {
        mouth = win;
    }
    public void SetEyeWindow(EyeWindow win)
    {
        eye = win;
    }
    public void SetPaintWindow(PaintWindow win)
    {
        paint = win;
    }
}
