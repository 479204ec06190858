/*
 * Base class for popup windows: a full-screen background plus a content panel that scales in and
 * out with DOTween. Open stores the animation type and the onPostClose callback. Close with no
 * arguments reuses that type: it runs the stored callback, fades and shrinks the window, then
 * destroys it and calls OnClosed. Subclasses hook in through ClickCloseEvent, OnOpened and
 * OnClosed, and can use helpers that spawn shine particles with a sound.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopWindow : MonoBehaviour
{
    public Image m_FullScreenBg;
    public RectTransform m_WindowContent;
    public RectTransform rectTransform;
    private bool isFirst;
    public Button closeBtn;
    /// <summary>
    /// closeBtn is used without a null check; its click runs the subclass's ClickCloseEvent before
    /// the close animation.
    /// </summary>
    public virtual void Start()
    {
        if (rectTransform == null)
        {
            rectTransform = transform.GetComponent<RectTransform>();
        }
        isFirst = true;
        closeBtn.onClick.AddListener(() =>
        {
            ClickCloseEvent();
            Close();
        });
    }

    protected virtual void ClickCloseEvent()
    {

    }
    /// <summary>
    /// Both types run the close steps; None runs them at once, with no animation time.
    /// </summary>
    public void Close(WindowAnimationType animType, Action onPreClose = null, Action onPostClose = null)
    {
        switch (animType)
        {

            case WindowAnimationType.None:
            case WindowAnimationType.ScaleFromCenter:
                float duration = animType == WindowAnimationType.None ? 0 : 0.5f;
                // This is the onPostClose given to Open, so it runs before any tween starts, ahead
                // of this call's own onPreClose and onPostClose.
                if(m_WhatDoenBeforeClose!=null)
                {
                    m_WhatDoenBeforeClose();
                }
                m_FullScreenBg.DOFade(0, duration);
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/pop_up_close", 1, 0);
                // On completion the order is onPreClose, Destroy, onPostClose, OnClosed; Destroy
                // takes effect at the end of the frame, so the later callbacks still see the
                // object.
                m_WindowContent.DOScale(Vector2.zero, duration).OnComplete(() =>
                {
                    if (onPreClose != null)
                    {
                        onPreClose();
                    }
                    Destroy(gameObject);
                    if (onPostClose != null)
                    {
                        onPostClose();
                    }
                    OnClosed();
                });
                break;
            // Any other type leaves the window open.
            default:
                break;
        }
    }
    public void Close()
    {
        // Uses the animation type that Open recorded.
        Close(m_HowYouCome);
    }

    protected void ShowParticle(Transform trans)
    {
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/toolshine"));
        go.transform.SetParent(trans, false);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny", 1, 0);
    }

    protected void showToolParticles()
    {
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/1toolstar"));
        // Parents the particle to the root object named Canvas, not to this window.
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny", 1, 0);
    }

    /// <summary>
    /// Written by Open and read by the parameterless Close.
    /// </summary>
    WindowAnimationType m_HowYouCome;
    Action m_WhatDoenBeforeClose;
    /// <summary>
    /// With None, nothing animates, and neither OnOpened nor onPostOpen is called. ScaleFromCenter
    /// starts the content at zero scale, calls OnOpened at once, and runs onPostOpen when the 0.5 s
    /// scale-up ends.
    /// </summary>
    public void Open(WindowAnimationType animType, Action onPreOpen = null, Action onPostOpen = null, Action onPostClose = null)
    {

        m_HowYouCome = animType;
        m_WhatDoenBeforeClose = onPostClose;
        if (onPreOpen != null)
        {
            onPreOpen();
        }
        switch (animType)
        {

            case WindowAnimationType.None:
                break;
            case WindowAnimationType.ScaleFromCenter:
                m_WindowContent.localScale = Vector3.zero;

                OnOpened();

                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/pop_up_open", 1, 0);
                m_WindowContent.DOScale(Vector2.one, 0.5f).OnComplete(() =>
                {
                    
                    if (onPostOpen != null)
                    {
                        onPostOpen();
                    }
                });
                break;
            default:
                break;
        }
    }

    protected virtual void OnOpened()
    {
      
    }

    protected virtual void OnClosed()
    {
    }

    /// <summary>
    /// Sets the content width to 65% of the parent's width and keeps the aspect ratio; e.g. a
    /// parent 1000 wide and content 400x300 give 650x487.5. The parent must be a RectTransform.
    /// </summary>
    void KeepRatio()
    {
        var origin = m_WindowContent.sizeDelta;
        var layout = transform.parent as RectTransform;
        float width = layout.rect.width * 0.65f;
        float height = origin.y / origin.x * width;
        m_WindowContent.sizeDelta = new Vector2(width, height);
    }
}
