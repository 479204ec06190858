/*
 * A click plays the team sound and has StageUI bring in the two roles.
 */
using UnityEngine;

public class RoleClickTool : BaseTool
{
    protected override void OnClickTool()
    {
        base.OnClickTool();
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level6/teams",1,0);
        StageUI.Instance.ShowRole();
        Debug.Log("ClickTool");
    }
}
