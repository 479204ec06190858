/*
 * Opens the pinch popup over a pimple. Every other drag start plays a sound. A hover with hits
 * opens gloveWindow next to the first hit, enlarges container, sends the tool back and remembers
 * that pimple. Boom, called by the popup after a pinch, pops the pimple, removes its collider and
 * finishes the tool from the fifth pop on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GloveTool : CollisionTriggerTool
{
    public GameObject container;
    public GlassPopupCtr gloveWindow;
    private  PimpleManger cur_pimple;
    private int pimpleCount;
	private int dragCount;

    /// <summary>
    /// Set in Start and used by GlassPopupCtr to reach this tool; if several instances start, the
    /// last one wins.
    /// </summary>
    public static GloveTool _instance;

    protected override void Start()
    {
        base.Start();
        _instance = this;
        pimpleCount = 0;
		dragCount = 0;
    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
		if ( dragCount % 2 == 0 )
		{
			AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Level1/pimples");
		}
		dragCount++;
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/UI/pop_up_open");
            // The (0.3, -0.3) offset places the popup down and to the right of the pimple.
            gloveWindow.OnShow(hoverObjs[0].transform.position + new Vector3(0.3f, -0.3f, 0));
            container.transform.DOScale(1.5f, 1);
            m_drag.BackImmediate();
            removeIndicators();
            cur_pimple = hoverObjs[0].gameObject.GetComponent<PimpleManger>();
        }

    }

    public void Shrink()
    {
        container.transform.DOScale(1, 1);
    }

    public  void Boom()
    {
        MakeUp.Instance.girl.Play("lv1_lv4_sad");
        StartCoroutine(ShowStandby());
        cur_pimple.Boom();
        pimpleCount++;
        // Removing the collider keeps a popped pimple from being hovered again.
        removeCollider(cur_pimple.transform.GetComponent<BoxCollider2D>());
        // Example: the fifth Boom raises pimpleCount to 5 and finishes the tool; because the test
        // is >=, any later Boom calls finishTool again.
        if (pimpleCount >= 5)
        {
            finishTool();
        }
    }

    IEnumerator ShowStandby()
    {
        yield return new WaitForSeconds(1);
        MakeUp.Instance.girl.Play("lv1_lv4_standby");
    }
}
