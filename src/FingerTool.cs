using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial hand: ShowTips moves it again and again from one point to another to show a drag,
/// ShowScale pulses it in place to show a tap.
/// </summary>
public class FingerTool : MonoBehaviour
{
    private const string PREFAB_PATH = "BHUG4007/Prefab/Finger";

    private Tween m_tween;
    private Vector3 m_baseScale = Vector3.one;
    private bool m_hasBaseScale;

    /// <summary>
    /// Makes a hand from the finger prefab, on top of the Canvas when there is one.
    /// </summary>
    public static FingerTool Create()
    {
        GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
        GameObject go = prefab != null ? Instantiate(prefab) : new GameObject();
        go.name = "Finger";
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            go.transform.SetParent(canvas.transform, false);
            go.transform.SetAsLastSibling();
        }
        FingerTool finger = go.GetComponent<FingerTool>();
        if (finger == null)
        {
            finger = go.AddComponent<FingerTool>();
        }
        return finger;
    }

    void Awake()
    {
        RecordBaseScale();
    }

    /// <summary>
    /// Moves the hand from from to to in duration seconds, restarting from from for loops times
    /// (-1: until told otherwise).
    /// </summary>
    public void ShowTips(Vector3 from, Vector3 to, float duration, int loops = -1)
    {
        RecordBaseScale();
        KillTween();
        gameObject.SetActive(true);
        transform.localScale = m_baseScale;
        transform.position = from;
        m_tween = transform.DOMove(to, duration).SetLoops(loops, LoopType.Restart);
    }

    /// <summary>
    /// Puts the hand at position and pulses its scale between fromScale and toScale, each way in
    /// duration seconds, loops times (-1: until told otherwise).
    /// </summary>
    public void ShowScale(Vector3 position, Vector3 fromScale, Vector3 toScale, float duration, int loops)
    {
        RecordBaseScale();
        KillTween();
        gameObject.SetActive(true);
        transform.position = position;
        transform.localScale = fromScale;
        m_tween = transform.DOScale(toScale, duration).SetLoops(loops, LoopType.Yoyo);
    }

    void OnDestroy()
    {
        KillTween();
    }

    private void RecordBaseScale()
    {
        if (!m_hasBaseScale)
        {
            m_baseScale = transform.localScale;
            m_hasBaseScale = true;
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
