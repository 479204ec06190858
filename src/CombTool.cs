/*
 * Advances a hair-combing stage as this rub tool is moved over colliders. It swaps the hair sprite
 * at three rub counts, and at the last one it returns the tool and closes the hair window a second
 * later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CombTool : RubTool
{
    public Image hair;
    public Sprite[] hairSp;
    public HairWindow hair_window;
    protected override void OnRub(Collider2D col)
    {
        base.OnRub(col);
        if (col)
        {
            // Counts are matched exactly, so each stage fires once as a collider's count passes
            // 60, 140 and 220. hairSp needs at least three sprites.
            if (getCount(col.name) == 60)
            {
                hair.sprite = hairSp[0];
                ShowParticle();
            }
            if (getCount(col.name) == 140)
            {
                hair.sprite = hairSp[1];
                ShowParticle();
            }
            if (getCount(col.name) == 220)
            {
                hair.sprite = hairSp[2];
                ShowParticle();
                m_drag.BackPosition();
                removeIndicators();
                StartCoroutine(CloseWindow());
            }
        }
    }
    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1);
        hair_window.CloseWindow();
    }
    void ShowParticle()
    {
        // Each call spawns a new shine as a child of the hair image.
        GameObject particle = Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/toolshine"));
        particle.transform.SetParent(hair.transform,false);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny", 1, 0);

    }
}
