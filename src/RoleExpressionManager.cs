/*
 * Drives the character's Animator states and hands off to level UI singletons. Start caches the
 * Animator on this object, which every Play call needs. Each other method either plays a named
 * state or passes control to a level's UI instance.
 */
using UnityEngine;

public class RoleExpressionManager : MonoBehaviour
{
    private Animator role;

    private void Start()
    {
        role = GetComponent<Animator>();
        Debug.Log(role);
    }
    public void HomeStandby()
    {
        role.Play("home_daiji");
    }
    public void Level4RoleEnd()
    {
        role.Play("lv1_lv4_standby");
    }
    public void Level3End()
    {
        // Until DanceUI is finished, the block is hidden and Standby plays; afterwards control
        // goes to FinishAction.
        if (!DanceUI.Instance.isfinish)
        {
            DanceUI.Instance.block.SetActive(false);
            role.Play("Standby");
        }
        else
        {
            DanceUI.Instance.FinishAction();
        }
    }
    public void Level5RoleStandby()
    {
        role.Play("standby");
    }
    public void Level6OpenEnd()
    {
        Debug.Log("Level6End");
        StageUI.Instance.OpenEnd();
    }
    public void Level5Twirl()
    {
        DIYUI.Instance.Tool6End();
        role.Play("standby");
    }
    public void Level7ActionEnd()
    {
        EndingUI.Instance.EndAction();
    }
}
