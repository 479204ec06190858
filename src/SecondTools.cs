using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The secondary tray of a level: it pops and hides like the main tray and holds sub-panels (the
/// colour picker "ScrollView", the "music" list...), of which ShowSecondTool shows one.
/// </summary>
public class SecondTools : ToolsPlate
{
    [SerializeField]
    [Tooltip("The sub-panels; the direct children when empty")]
    private Transform[] m_panels = new Transform[0];

    /// <summary>
    /// Hides the tray after delay. With clearSelection the toggles of its panels are switched off,
    /// so the next time the tray pops nothing is selected; without it the selected entry (the
    /// chosen music, say) stays selected.
    /// </summary>
    public void hideTools(float delay = 0f, bool clearSelection = true)
    {
        base.hideTools(delay);
        if (clearSelection)
        {
            foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
            {
                toggle.isOn = false;
            }
        }
    }

    /// <summary>
    /// Activates the panel with that name and deactivates the other panels.
    /// </summary>
    public void ShowSecondTool(string name)
    {
        if (m_panels != null && m_panels.Length > 0)
        {
            foreach (Transform panel in m_panels)
            {
                if (panel != null)
                {
                    panel.gameObject.SetActive(panel.name == name);
                }
            }
            return;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.gameObject.SetActive(child.name == name);
        }
    }
}
