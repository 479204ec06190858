/*
 * Handles dropping a potion bottle. On release over any collider it asks PotionManager whether its
 * index is one of the chosen potions. A match locks the drag, moves the bottle to the pour spot,
 * plays the pour animation and triggers the colour change 2.5 s later. A miss just sends the
 * bottle back.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class PotionDrag :CollisionTriggerTool
{
    public SkeletonGraphic ske;
    public string anim_nam;
    public int index;
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        if (hoverObjs.Length>0)
        {
            if (PotionManager._instance.DragPotion(index))
            {
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                m_drag.canDrag =false;
                transform.DOLocalMove(new Vector3(-40f, -57.2f, 0f), 0.5f);
                StartCoroutine(ChangeColor());
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/pouring", 1, 1.3f);

                // The return starts only after the pour clip completes. BackEvent, hooked just
                // before it, keeps the drag disabled once the return tween ends.
                ske.AnimationState.SetAnimation(0, anim_nam, false).Complete += delegate
                {
                    m_drag.OnTweenOverAction += BackEvent;
                    m_drag.BackPosition();
                };
            }
            else
            {
                m_drag.BackPosition();
            }
        }
    }
    /// <summary>
    /// Left empty so this tool shows no indicators.
    /// </summary>
    public override void showIndicators()
    {

    }
    IEnumerator ChangeColor()
    {
        yield return new WaitForSeconds(2.5f);
        PotionManager._instance.SetColor();
    }
    private void BackEvent(UGUIDrag drag)
    {
        drag.enabled = false;
        drag.canDrag = false;
    }
}
