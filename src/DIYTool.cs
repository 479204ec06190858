/*
 * Each instance performs the DIY step chosen by type when it is dragged over any collider. It then
 * removes its indicators and sends the drag back to its start position. Four of the types open a
 * named popup window through PopWindowMgr; Clothes and FlowerDone report completion to DIYUI
 * directly.
 */
using UnityEngine;

public class DIYTool:CollisionTriggerTool {
    public enum DIYType
    {
        Bowknot,
        Clothes,
        Shoes,
        Glitter,
        HandFlower,
        FlowerDone
    }

    public DIYType type;

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
 		base.OnToolHover (hoverObjs);
        if (hoverObjs.Length > 0)
        {
            DIY();
            removeIndicators();
            m_drag.BackPosition();
        }
    }
    private void DIY()
    {
        switch (type)
        {
            // The BowknotWindow flow ends by calling DIYUI.FinishTool1 with the chosen ribbon
            // index.
            case DIYType.Bowknot:
                Singleton<PopWindowMgr>.Instance.Open<BowknotWindow>("BowknotWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case DIYType.Clothes:
                DIYUI.Instance.FinishTool2();
                break;
            case DIYType.Shoes:
                Singleton<PopWindowMgr>.Instance.Open<ShoesWindow>("ShoesWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case DIYType.Glitter:
                Singleton<PopWindowMgr>.Instance.Open<FluorescentWindow>("FluorescentWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case DIYType.HandFlower:
                Singleton<PopWindowMgr>.Instance.Open<HandFlowerWindow>("HandFlowerWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case DIYType.FlowerDone:
                DIYUI.Instance.FinishTool6();
                break;
        }
    }
}
