/*
 * Fills five fixed task slots with tool sprites and done markers, matching list entries to slots
 * by position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TaskWindow : PopWindow
{

    public Button close;
    public Image tool1;
    public Image tool2;
    public Image tool3;
    public Image tool4;
    public Image tool5;
    public GameObject done1, done2, done3, done4, done5;
    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Both lists need at least five entries, or the indexing throws ArgumentOutOfRangeException.
    /// Entries past the fifth are ignored. Entry i sets slot i+1's sprite and whether its done
    /// marker is shown.
    /// </summary>
    public void SetIcon(List<string> toolNames, List<bool> done)
    {
        tool1.sprite = SpriteManager.GetSprite(toolNames[0]);
        tool2.sprite = SpriteManager.GetSprite(toolNames[1]);
        tool3.sprite = SpriteManager.GetSprite(toolNames[2]);
        tool4.sprite = SpriteManager.GetSprite(toolNames[3]);
        tool5.sprite = SpriteManager.GetSprite(toolNames[4]);
        done1.SetActive(done[0]);
        done2.SetActive(done[1]);
        done3.SetActive(done[2]);
        done4.SetActive(done[3]);
        done5.SetActive(done[4]);
    }
}
