/*
 * Hair popup; closing it finishes tool1 and restyles the role's hair.
 */
using UnityEngine;

public class HairWindow : PopWindow
{
    public override void Start()
    {
        base.Start();

    }

    public void CloseWindow()
    {
        Close();
        DressUp.Instance.FinishTool1();
    }


}
