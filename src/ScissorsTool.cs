/*
 * Drives a scissors tool through several cuts, chosen by the name of the first hovered collider:
 * cut1 and cut2, shoelace, handflowerbg, and up and down. For most cuts, dragging is switched off
 * and the animator runs. The tool then snaps to a start point and tweens along a fixed path. The
 * completion callback stops the sound, restores dragging, sends the tool back and records
 * progress. The cut1Done and cut2Done flags are shared: CheckFinish reports them to BowknotWindow,
 * and CheckCutFlowerFinish reports them to HandFlowerWindow. The handflowerbg case has no tween,
 * and its setup is undone by EndCut.
 */
using DG.Tweening;
using UnityEngine;

public class ScissorsTool : CollisionTriggerTool
{
    Animator anim;

    /// <summary>
    /// Progress flags set true in tween callbacks and cleared only in Start; the cut1/cut2 cases
    /// and the up/down cases both write them.
    /// </summary>
    bool cut1Done;
    bool cut2Done;

    protected override void Start ()
    {
        base.Start ();
        anim = GetComponent<Animator> ();
        cut1Done = false;
        cut2Done = false;
    }

    /// <summary>
    /// Only hoverObjs[0] is examined, and a name matching none of the cases leaves only the base
    /// hover handling.
    /// </summary>
    protected override void OnToolHover (Collider2D[] hoverObjs)
    {
        base.OnToolHover (hoverObjs);
        if (hoverObjs.Length > 0) {
            if (hoverObjs [0].name == "cut2") {
                // Clearing releaseAutoBack and disabling the drag keep the drag component from
                // moving the tool or sending it home while the tween runs.
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                anim.enabled = true;
                // Snapping to a fixed start makes the cut motion the same wherever the tool was
                // dropped.
                transform.localPosition = new Vector3 (63f, -40f, 1f);
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                transform.DOLocalMove (new Vector3 (170, 44, 1), 2f).OnComplete (() => {
                    AudioManager.Instance.StopSoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                    anim.enabled = false;
                    m_drag.releaseAutoBack = true;
                    m_drag.enabled = true;
                    m_drag.BackPosition ();
                    cut2Done = true;
                    CheckFinish ();
                    // Hiding the hovered object after the cut stops the same cut from triggering
                    // again.
                    hoverObjs [0].gameObject.SetActive (false);
                });
            }

            if (hoverObjs [0].name == "cut1") {
                // A quick 90 degree turn lines the blades up with this cut; the callback turns the
                // tool back by -90 once the cut ends.
                transform.DOLocalRotate(new Vector3(0, 0, 90), 0.1f);
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                anim.enabled = true;
                transform.localPosition = new Vector3 (-82f, 14.5f, 1f);
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                transform.DOLocalMove (new Vector3 (-177, 86, 1), 2f).OnComplete (() => {
                    AudioManager.Instance.StopSoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                    anim.enabled = false;
                    m_drag.releaseAutoBack = true;
                    m_drag.enabled = true;
                    m_drag.BackPosition ();
                    cut1Done = true;
                    CheckFinish ();
                    hoverObjs [0].gameObject.SetActive (false);
                    transform.Rotate(new Vector3(0, 0, -90));
                });
            }

            // This cut ends the tool's use here: the callback unlocks ShoesWindow's colour step
            // and deactivates the scissors.
            if (hoverObjs [0].name == "shoelace") {
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                transform.DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
                anim.enabled = true;
                transform.localPosition = new Vector3 (24f, -71f, 1f);
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                transform.DOLocalMoveY (207, 3f).OnComplete (() => {
                    AudioManager.Instance.StopSoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                    anim.enabled = false;
                    m_drag.releaseAutoBack = true;
                    m_drag.enabled = true;
                    m_drag.BackPosition ();
                    ShoesWindow._instance.ShowShoeslaceColor ();
                    gameObject.SetActive (false);
                });
            }

            // No tween: dragging stays off and the animator keeps running until EndCut restores
            // them and tells HandFlowerWindow to set the cut background.
            if (hoverObjs [0].name == "handflowerbg") {
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                anim.enabled = true;
                HandFlowerWindow._instance.HideFinger ();
            }

            // The up and down cuts disable only the hovered collider, not its object, and report
            // through CheckCutFlowerFinish.
            if (hoverObjs [0].name == "up") {
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                anim.enabled = true;
                transform.localPosition = new Vector3 (127f, 314f, 1f);
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                transform.DOLocalMoveX (-100, 2f).OnComplete (() => {
                    AudioManager.Instance.StopSoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                    anim.enabled = false;
                    m_drag.releaseAutoBack = true;
                    m_drag.enabled = true;
                    m_drag.BackPosition ();
                    hoverObjs [0].enabled = false;
                    cut1Done = true;
                    CheckCutFlowerFinish ();
                });
            }

            if (hoverObjs [0].name == "down") {
                m_drag.releaseAutoBack = false;
                m_drag.enabled = false;
                anim.enabled = true;
                transform.localPosition = new Vector3 (127f, -36f, 1f);
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                transform.DOLocalMoveX (-100, 2f).OnComplete (() => {
                    AudioManager.Instance.StopSoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
                    anim.enabled = false;
                    m_drag.releaseAutoBack = true;
                    m_drag.enabled = true;
                    m_drag.BackPosition ();
                    cut2Done = true;
                    hoverObjs [0].enabled = false;
                    CheckCutFlowerFinish ();
                });
            }
        }
    }

    public void EndCut ()
    {
        AudioManager.Instance.StopSoundEffect ("BHUG4007/Sound/Level5/scissors_cut_hair");
        m_drag.releaseAutoBack = true;
        m_drag.enabled = true;
        m_drag.BackPosition ();
        anim.enabled = false;
        HandFlowerWindow._instance.SetCutBg ();
    }

    /// <summary>
    /// Reports flower progress as a number: 1 after the up cut only, 2 after the down cut only, and
    /// 3 once both are done.
    /// </summary>
    void CheckCutFlowerFinish ()
    {
        if (cut1Done && cut2Done) {
            HandFlowerWindow._instance.SetFasetenFlower (3);
        } else if (cut1Done) {
            HandFlowerWindow._instance.SetFasetenFlower (1);
        } else if (cut2Done) {
            HandFlowerWindow._instance.SetFasetenFlower (2);
        }
    }

    /// <summary>
    /// Empty override, so this tool shows no indicators.
    /// </summary>
    public override void showIndicators ()
    {

    }

    /// <summary>
    /// With both cuts done, BowknotWindow finishes the scissors step; with one, it calls
    /// ChangeBowknot(2) after cut1 or ChangeBowknot(3) after cut2. Cutting cut2 then cut1 calls
    /// ChangeBowknot(3), then FinishScissors.
    /// </summary>
    void CheckFinish ()
    {
        if (cut1Done && cut2Done) {
            BowknotWindow._instance.FinishScissors ();
        } else if (cut1Done) {
            BowknotWindow._instance.ChangeBowknot (2);
        } else if (cut2Done) {
            BowknotWindow._instance.ChangeBowknot (3);
        }
    }
}
