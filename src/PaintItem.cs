/*
 * A toggle passing its index to PaintWindow.Paint, whose meaning depends on the current type.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintItem : ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        PaintWindow.Instance.Paint(index);
    }

    
}
