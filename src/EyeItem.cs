/*
 * On each value change, forwards this item's index to EyeWindow.Paint.
 */
using UnityEngine;

public class EyeItem : ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        EyeWindow.Instance.Paint(index);
    }
}
