using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An entry of a pick list, wrapping the Toggle on its object: when the toggle is switched on,
/// ValueChangeEvent runs, and index tells which entry of the list this is.
/// </summary>
public class ToggleItem : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Index of the entry in its list; its place among its siblings when negative")]
    private int m_index = -1;

    private Toggle m_toggle;

    /// <summary>
    /// This entry's index in its list.
    /// </summary>
    protected int index
    {
        get
        {
            if (m_index >= 0)
            {
                return m_index;
            }
            Transform parent = transform.parent;
            if (parent == null)
            {
                return 0;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i) == transform)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    void Awake()
    {
        m_toggle = GetComponent<Toggle>();
        if (m_toggle != null)
        {
            m_toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }
    }

    void OnDestroy()
    {
        if (m_toggle != null)
        {
            m_toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
        }
    }

    private void OnToggleValueChanged(bool isOn)
    {
        if (isOn)
        {
            ValueChangeEvent();
        }
    }

    /// <summary>
    /// The entry has been selected.
    /// </summary>
    protected virtual void ValueChangeEvent()
    {
    }
}
