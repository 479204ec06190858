using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent back-key handler that opens the exit prompt window.
/// </summary>
public class GameKey : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Searches the scene on every access; a hidden (inactive) button is not found.
    /// </summary>
    public MoreGameButton hideOne
    {
        get
        {
            return FindObjectOfType<MoreGameButton>();
        }
    }

    public virtual void Update()
    {
        // The macOS editor is included so the back key can be tested with Escape there.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Hides the more-games button while the exit window is open and shows it again
                // when it closes; the button is kept from before hiding, as a hidden one is not found.
                MoreGameButton hidden = hideOne;
                BackWindow backWindow = Singleton<PopWindowMgr>.Instance.Open<BackWindow>(GameConfigs.Back_Window, WindowAnimationType.ScaleFromCenter, () =>{
                    if (hideOne)
                        hideOne.gameObject.SetActive(false);
                }, null, () => {
                    if (hidden)
                        hidden.gameObject.SetActive(true);
                });
                backWindow.SetBgAndClick(BackType.ExitGame);
            }
        }
    }
}
