using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tray that picked things (tweezed brows, mask pieces) are dropped onto. ShowPlate pops it in
/// and HidePlate pops it out; setSpriteInPlate lays a sprite on it (an Image child on a UI tray, a
/// SpriteRenderer child otherwise). As an Effect it raises OnShowEnd when it has finished showing,
/// so the tool using it may then place its indicators.
/// </summary>
public class Plate : Effect
{
    private const float SHOW_DURATION = 0.3f;
    private const float SPRITE_EFFECT_DURATION = 0.3f;

    [SerializeField]
    private bool m_showSetSpriteEffect;

    private bool m_isShowing;
    private bool m_isShowEnd;
    private Vector3 m_shownScale = Vector3.one;
    private Tween m_tween;
    private int m_spriteCount;

    /// <summary>
    /// Shown or being shown.
    /// </summary>
    public bool isShowing
    {
        get { return m_isShowing; }
    }

    /// <summary>
    /// The show tween has ended.
    /// </summary>
    public bool isShowEnd
    {
        get { return m_isShowEnd; }
    }

    /// <summary>
    /// Whether the next sprite laid on the plate pops in rather than appearing at once.
    /// </summary>
    public bool showSetSpriteEffect
    {
        get { return m_showSetSpriteEffect; }
        set { m_showSetSpriteEffect = value; }
    }

    void Awake()
    {
        if (transform.localScale != Vector3.zero)
        {
            m_shownScale = transform.localScale;
        }
    }

    public void ShowPlate()
    {
        if (m_isShowing)
        {
            return;
        }
        m_isShowing = true;
        m_isShowEnd = false;
        KillTween();
        gameObject.SetActive(true);
        m_tween = transform.DOScale(m_shownScale, SHOW_DURATION).OnComplete(() =>
        {
            m_tween = null;
            m_isShowEnd = true;
            showEnd();
        });
    }

    public void HidePlate()
    {
        if (!m_isShowing && !gameObject.activeSelf)
        {
            return;
        }
        m_isShowing = false;
        m_isShowEnd = false;
        KillTween();
        m_tween = transform.DOScale(Vector3.zero, SHOW_DURATION).OnComplete(() =>
        {
            m_tween = null;
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Lays the sprite on the plate as a new child, then calls onComplete (after the pop-in
    /// effect when showSetSpriteEffect is set).
    /// </summary>
    public void setSpriteInPlate(Sprite sprite, Action onComplete)
    {
        m_spriteCount++;
        GameObject go = new GameObject("plateSprite" + m_spriteCount);
        if (GetComponent<Image>() != null || GetComponent<RectTransform>() != null)
        {
            go.AddComponent<RectTransform>();
            go.transform.SetParent(transform, false);
            Image image = go.AddComponent<Image>();
            image.sprite = sprite;
            image.SetNativeSize();
        }
        else
        {
            go.transform.SetParent(transform, false);
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = sprite;
            SpriteRenderer own = GetComponent<SpriteRenderer>();
            renderer.sortingOrder = own != null ? own.sortingOrder + 1 : 1;
        }
        go.transform.localPosition = Vector3.zero;
        if (!m_showSetSpriteEffect)
        {
            go.transform.localScale = Vector3.one;
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }
        go.transform.localScale = Vector3.zero;
        go.transform.DOScale(Vector3.one, SPRITE_EFFECT_DURATION).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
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
