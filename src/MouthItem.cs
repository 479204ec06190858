/*
 * Passes the toggled index to MouthWindow.Paint; what the index means depends on the current tab.
 */
using UnityEngine;
public class MouthItem:ToggleItem
{
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        MouthWindow.Instance.Paint(index);  
    }
}
