using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The main tool tray of a level. popTools drops the tray in from above (with the rope swing
/// sound) to the place it has in the scene and raises OnPopTools when it is in; hideTools raises it
/// out again after an optional delay and then deactivates it.
/// </summary>
public class ToolsPlate : MonoBehaviour
{
    private const float POP_DURATION = 0.5f;

    [SerializeField]
    [Tooltip("Offset from the shown position to the hidden one, in local units")]
    private Vector3 m_hideOffset = new Vector3(0f, 600f, 0f);

    /// <summary>
    /// Raised when popTools has brought the tray in.
    /// </summary>
    public event Action OnPopTools;

    private Vector3 m_shownLocalPos;
    private bool m_hasShownPos;
    private bool m_isShown;
    private Tween m_tween;

    void Awake()
    {
        RecordShownPosition();
    }

    public void popTools()
    {
        RecordShownPosition();
        KillTween();
        // A hidden tray starts from its hidden place; one shown or on its way keeps its position.
        if (!m_isShown || !gameObject.activeSelf)
        {
            transform.localPosition = m_shownLocalPos + m_hideOffset;
        }
        m_isShown = true;
        gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect(SoundConfigs.Sound_ToolPlate);
        m_tween = transform.DOLocalMove(m_shownLocalPos, POP_DURATION).SetEase(Ease.OutBack).OnComplete(() =>
        {
            m_tween = null;
            if (OnPopTools != null)
            {
                OnPopTools();
            }
        });
    }

    public void hideTools(float delay = 0f)
    {
        RecordShownPosition();
        KillTween();
        m_isShown = false;
        if (!gameObject.activeSelf)
        {
            return;
        }
        m_tween = transform.DOLocalMove(m_shownLocalPos + m_hideOffset, POP_DURATION).SetDelay(delay).OnComplete(() =>
        {
            m_tween = null;
            gameObject.SetActive(false);
        });
    }

    private void RecordShownPosition()
    {
        if (!m_hasShownPos)
        {
            m_shownLocalPos = transform.localPosition;
            m_hasShownPos = true;
        }
    }

    private void KillTween()
    {
        if (m_tween != null)
        {
            m_tween.Kill();
            m_tween = null;
        }
    }
}
