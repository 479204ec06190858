/*
 * Plays Spine character animations on track 0: looping stand_by at start, and coroutines that play
 * sad for 1 second or happy for 2 before going back to looping stand_by.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class RoleAnimationManager : MonoBehaviour
{
    private SkeletonAnimation m_skeletonAnimation;
    void Start()
    {
        m_skeletonAnimation = GetComponent<SkeletonAnimation>();
        m_skeletonAnimation.state.SetAnimation(0, "stand_by", true);
    }

    /// <summary>
    /// Runs through StartCoroutine and needs Start to have set m_skeletonAnimation first.
    /// </summary>
    public IEnumerator Sad()
    {
        m_skeletonAnimation.state.SetAnimation(0, "sad", false);
        yield return new WaitForSeconds(1);
        m_skeletonAnimation.state.SetAnimation(0, "stand_by", true);
    }

    public IEnumerator Happy()
    {
        m_skeletonAnimation.state.SetAnimation(0, "happy", false);
        yield return new WaitForSeconds(2);
        m_skeletonAnimation.state.SetAnimation(0, "stand_by", true);
    }
}
