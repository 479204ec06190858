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
    /// Searches the scene on every access, so each lambda may find a different or no button.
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
                // when it closes.
                BackWindow backWindow = Singleton<PopWindowMgr>.Instance.Open<BackWindow>(GameConfigs.Back_Window, WindowAnimationType.ScaleFromCenter, () =>{
                    if (hideOne)
                        hideOne.gameObject.SetActive(false);
                }, null, () => {
                    if (hideOne)
                        hideOne.gameObject.SetActive(true);
                });
                backWindow.SetBgAndClick(BackType.ExitGame);
            }
        }
    }
}
