/*
 * Switches the role's Bones2D slots to reveal hair, clothes, shoes and flower pieces, and drives
 * the flower pose through the Animator fetched in Start.
 */
using Bones2D;
using UnityEngine;

public class RoleDressManager : MonoBehaviour
{
    public Slot top;
    public Slot down;
    public Slot dress;
    public Slot bowkont;
    public Slot hair;
    public Slot hairB;
    public Slot shoes;
    public Slot handFlower1;
    public Slot handFlower2;

    private Animator anim;
    // Use this for initialization
    private void Start()
    {
        this.anim = this.GetComponent<Animator>();
    }


    public void ChangeHair()
    {
        // The hair slot shows display 1, while the back hair and the bow use display 0.
        this.hair.displayIndex = 1;
        this.hairB.displayIndex = 0;
        this.bowkont.displayIndex = 0;
    }

    public void ShowClothes()
    {
        this.top.displayIndex = 0;
        this.down.displayIndex = 0;
        // The dress slot's GameObject is deactivated so the top and bottom replace it.
        this.dress.gameObject.SetActive(false);
    }

    public void ShowShoes()
    {
        this.shoes.displayIndex = 0;
    }

    public void ShowFlower()
    {
        this.handFlower1.displayIndex = 0;
        this.handFlower2.displayIndex = 0;
        this.anim.Play("lv2_girl_flower");
    }

    public void EndFlower()
    {
        this.anim.Play("lv2_girl_standby");
    }
}
