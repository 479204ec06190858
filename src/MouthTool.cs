/*
 * A tab toggle. Turning it on plays a click sound and switches MouthWindow to this tab's type;
 * turning it off does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class MouthTool : MonoBehaviour
{
    private Toggle tool;
    public MouthToolType type;
    void Start()
    {
        tool = GetComponent<Toggle>();
        tool.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
                MouthWindow.Instance.SetType(type);
            }
        });
    }
}
