/*
 * While this tool is dragged, it shows the potion drop zone with an indicator. Dropping it over
 * any collider sends the tool back, clears indicators, hides the zone and opens the MagicPotion
 * window run by PotionManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PotionTool :CollisionTriggerTool
{
    public GameObject potionCol;

    protected override void OnDragToolBegin(UGUIDrag drag,PointerEventData eventData)
    {
        base.OnDragToolBegin(drag,eventData);
        potionCol.SetActive(true);
        showIndicator(potionCol.GetComponent<BoxCollider2D>());
    }
    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag,eventData);
        // The zone is hidden on drag end as well as on a successful drop.
        potionCol.SetActive(false);
        removeIndicator(potionCol.name);
    }
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        if (hoverObjs.Length > 0)
        {
            m_drag.BackPosition();
            removeIndicators();
            Singleton<PopWindowMgr>.Instance.Open<PotionManager>("MagicPotion", WindowAnimationType.ScaleFromCenter);
            potionCol.SetActive(false);
            removeIndicator(potionCol.name);
        }
    }
}
