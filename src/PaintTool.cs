/*
 * A toggle that switches PaintWindow to this item's paint type, showing that type's panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintTool : ToggleItem
{
    public PaintType type;

    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        PaintWindow.Instance.SetType(type);

    }
}
