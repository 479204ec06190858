/*
 * Restyles the hair in stages as the comb is rubbed over a collider: the rub count for that
 * collider's name swaps the front and back hair sprites at 60, 140, 220 and 320. The last stage
 * also shows the bow, plays a shine effect, sends the dragged tool back, removes the indicators
 * and tells FaceDecoration the first tool is done.
 */
using UnityEngine;

public class CombRub : RubTool
{
    public SpriteRenderer hair;

    public SpriteRenderer hairB;

    public Sprite[] hairSp;

    public Sprite[] hairBackSp;

    public Bones2D.Slot bowknot;
    
    protected override void Start()
    {
        base.Start();
        
        LoadSprite(1,1);
    }

    protected override void OnRub(Collider2D col)
    {
        base.OnRub(col);

        if (col)
        {
            // Counts are compared for equality, so each stage fires once, when the count for that
            // collider name reaches exactly that value.
            if (getCount(col.name) ==60) {
                LoadSprite(2,-1);
            }
            if (getCount(col.name) == 140)
            {
                LoadSprite(3,2);
            }
            if (getCount(col.name) == 220)
            {
                LoadSprite(4,3);
            }
            if (getCount(col.name) == 320)
            {
                LoadSprite(4, 4);
                bowknot.displayIndex =0;
                ShowParticle();
                m_drag.BackPosition();
                removeIndicators();
                FaceDecoration.Instance.FinishTool1();
            }
        }
    }

    void LoadSprite(int hairindex,int hairBIndex) {
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Level4/hair/hair_" + hairindex + ".png", (sp) => { hair.sprite = sp; });
        // A back index of 0 or less keeps the current back sprite, so at count 60 LoadSprite(2,-1)
        // changes only the front hair to hair_2.
        if (hairBIndex > 0)
        {
            ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Level4/hair/hairb_" + hairBIndex + ".png", (sp) => { hairB.sprite = sp; });
        }
    }
    void ShowParticle() {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/toolshine"));
        go.transform.SetParent(hair.transform,false);
        // At the hair's world position, shifted by (-0.3, 0.8).
        go.transform.position = hair.transform.position + new Vector3(-0.3f,0.8f,0);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny");
    }
   

}
