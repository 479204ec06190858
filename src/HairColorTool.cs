/*
 * A drag tool that, once dropped onto any collider, follows four waypoints and then swaps the tool
 * plate for the second tool panel's "ScrollView". It sets FaceDecoration.type, shows the hair or
 * blusher group, and applies shade 1 as the default, saving 1 on GameManager. The OK button later
 * finishes tool6 or tool4 based on this type.
 */
using DG.Tweening;
using UnityEngine;
public class HairColorTool:CollisionTriggerTool
{
    public Transform[] trans;
    public FaceType type;
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            // Dragging stays off during the path, the same as in the other tools.
            m_drag.releaseAutoBack = false;
            m_drag.enabled = false;
            m_drag.canDrag = false;
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOMove(trans[0].position, 0.4f));
            seq.Append(transform.DOMove(trans[1].position, 0.4f));
            seq.Append(transform.DOMove(trans[2].position, 0.4f));
            seq.Append(transform.DOMove(trans[3].position, 0.4f)).OnComplete(() =>
            {
                m_drag.BackPosition();
                m_drag.releaseAutoBack = true;
                m_drag.enabled = true;
                m_drag.canDrag = true;
                m_drag.BackPosition();
                removeIndicators();
                FaceDecoration.Instance.toolsPlate.hideTools();
                FaceDecoration.Instance.secondTool.popTools();
                FaceDecoration.Instance.secondTool.ShowSecondTool("ScrollView");
                // Any type other than Hair is treated as blusher.
                if (type == FaceType.Hair)
                {
                    FaceDecoration.Instance.type = FaceType.Hair;
                    FaceDecoration.Instance.hairColorGroup.SetActive(true);
                    FaceDecoration.Instance.blusherGroup.SetActive(false);
                    FaceDecoration.Instance.makeUpRole.SetHairColor(1);
                    GameManager.Instance.hairColorIndex = 1;
                }else
                {
                    FaceDecoration.Instance.type = FaceType.Blusher;
                    FaceDecoration.Instance.hairColorGroup.SetActive(false);
                    FaceDecoration.Instance.blusherGroup.SetActive(true);
                    FaceDecoration.Instance.makeUpRole.SetBlusher(1);
                    GameManager.Instance.blusherIndex = 1;
                }
            });
            // Runs at once on hover, before the path ends, as well as in the completion callback.
            removeIndicators();
        }
    }
}
