/*
 * When its Toggle turns on, plays a click sound and switches the eye window to this tool's type;
 * turning off does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EyeTool : MonoBehaviour
{
    Toggle tool;
    public EyeToolType type;
    void Start()
    {
        tool = GetComponent<Toggle>();
        tool.onValueChanged.AddListener((isOn) => {
            if (isOn) {
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
                EyeWindow.Instance.SetType(type);
            }
        
        });
    }
}
