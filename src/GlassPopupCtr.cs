/*
 * Controls a popup that reacts to a pinch. OnShow enables multitouch and the blocker, moves the
 * popup and scales it up. OnDown selects a pressed child of spriteContainer. While two touches are
 * down and a sprite is selected, Update records the first finger distance. If that distance
 * shrinks by more than 25 pixels, it calls GloveTool.Boom and closes the popup 0.7 seconds later.
 * OnClose shrinks the glove container and the popup and plays the close sound at most once per
 * show.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GlassPopupCtr : MonoBehaviour
{
    public GameObject block;
    private Vector2 m_prePos;

    /// <summary>
    /// Holds a pressed direct child of spriteContainer; a pinch is only measured while this is set.
    /// </summary>
    private GameObject m_SelectedSprite;
    public Transform spriteContainer;
    /// <summary>
    /// Recorded on the first frame of a two-finger touch and not updated, so the pinch is measured
    /// from where the fingers started.
    /// </summary>
    private float m_LastDistance;
    private bool m_firstTouch;
    /// <summary>
    /// Reset on every OnShow, so repeated OnClose calls play the close sound only once per opening.
    /// </summary>
    private bool firstPlaySound;
    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        firstPlaySound = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount == 2 && m_SelectedSprite)
        {
            Touch touchZero = Input.touches[0];
            Touch touchOne = Input.touches[1];
            float distance = Vector3.Distance(touchZero.position, touchOne.position);
            if (!m_firstTouch)
            {
                m_LastDistance = distance;
                m_firstTouch = true;
                Debug.Log("mutitouch---------------first " + m_LastDistance);
            }

            // Example: a start distance of 300 and a current distance of 270 give 30 > 25, which
            // triggers; spreading the fingers apart never triggers.
            if ((m_LastDistance - distance) > 25)
            {
                m_SelectedSprite = null;
                m_LastDistance = 0;
                m_firstTouch = false;
                GloveTool._instance.Boom();
                block.SetActive(false);
                StartCoroutine(Oncomplete());
            }
        }
        // On mobile, lifting all fingers clears the selection and baseline so the next pinch
        // starts fresh.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 0 && m_SelectedSprite)
            {
                CheckValidSprite();
                m_SelectedSprite = null;
                m_firstTouch = false;
            }
            
        }

    }


    private void OnClick(SpriteLayerInputManager.TouchEvent evt)
    {

    }

    private void OnClickNone(SpriteLayerInputManager.TouchEvent evt)
    {

    }

    private void OnDown(SpriteLayerInputManager.TouchEvent evt)
    {
        // Selects only when nothing is selected and the pressed object is a direct child of
        // spriteContainer.
        if (m_SelectedSprite == null && m_SelectedSprite != evt.pressObject && evt.pressObject.transform.parent == spriteContainer)
        {
            m_SelectedSprite = evt.pressObject;
            Debug.Log("mutitouch---------------down");
        }
    }

    private void OnUp(SpriteLayerInputManager.TouchEvent evt)
    {
        // Clears the selection only when the released object is the one selected.
        if (m_SelectedSprite && m_SelectedSprite == evt.pressObject && evt.pressObject.transform.parent == spriteContainer)
        {
            m_SelectedSprite = null;
            Debug.Log("mutitouch---------------up");
        }
    }

    private void OnMove(SpriteLayerInputManager.TouchEvent evt)
    {
        if (m_SelectedSprite && m_SelectedSprite == evt.pressObject && evt.pressObject.transform.parent == spriteContainer)
        {

        }
    }

    private void CheckValidSprite()
    {
        if (m_SelectedSprite)
        {

        }
    }

    public void OnShow(Vector3 pos)
    {
        firstPlaySound = true;
        // Multitouch is enabled here and disabled again in Oncomplete once a pinch succeeds.
        Input.multiTouchEnabled = true;
        block.SetActive(true);
        transform.position = pos;
        // Scales up to 1 over 1 second; OnClose scales down to 0 over 0.5 seconds.
        transform.DOScale(1, 1);

    }

    public void OnClose()
    {
        GloveTool._instance.Shrink();
        m_firstTouch = false;
        block.SetActive(false);
        if (firstPlaySound)
        {
            firstPlaySound = false;
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/UI/pop_up_close");
        }
        transform.DOScale(0, 0.5f);
    }

    IEnumerator Oncomplete()
    {
        // With multitouch off, only one touch is reported, so no second pinch can register during
        // the 0.7 second wait.
        Input.multiTouchEnabled = false;
        yield return new WaitForSeconds(0.7f);
        OnClose();
    }
}
