/*
 * Runs the shoelace window. The scissors cut unlocks the greyed colour tool, and dropping that
 * tool on the lace shows the lace colour image. Two downward swipes on the lace, left-down then
 * right-down, apply the two colour sprites, and then the window closes. Update turns each mouse
 * press and release into a swipe direction, and step keeps the swipes in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShoesWindow : PopWindow
{
    public Sprite[] colorSps;
    public GameObject shoeslace;
    public GameObject tool2;
    public BoxCollider2D shoeslaceColor;

    /// <summary>
    /// Screen position of the press that started the current swipe.
    /// </summary>
    Vector3 downPos;
    bool isDown;

    bool colorToolOnLace;

    /// <summary>
    /// Swipe progress: 0 waits for a left-down swipe, 1 for a right-down swipe, and 2 means done,
    /// so further swipes are ignored.
    /// </summary>
    int step;
    FingerTool finger;
    TouchDir dir;
    /// <summary>
    /// Set in Start; tools reach this window through it.
    /// </summary>
    public static ShoesWindow _instance;
    public override void Start ()
    {
        base.Start ();
        _instance = this;
        isDown = false;
        colorToolOnLace = false;
        downPos = Vector3.one;
        step = 0;

        // The colour tool starts grey and undraggable until ShowShoeslaceColor.
        tool2.GetComponent<Image> ().color = Color.gray;
        tool2.GetComponent<UGUIDrag> ().enabled = false;
    }

    public void ShowShoeslaceColor ()
    {
        tool2.GetComponent<Image> ().color = Color.white;
        tool2.GetComponent<UGUIDrag> ().enabled = true;
        shoeslace.SetActive (false);
        shoeslaceColor.enabled = true;
    }

    void Update ()
    {
        // A press counts only after the colour tool has reached the lace (colorToolOnLace) and
        // when it lands inside the lace collider.
        if (Input.GetMouseButtonDown (0)) {
            if (colorToolOnLace) {
                if (shoeslaceColor.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition))) {
                    downPos = Input.mousePosition;
                    isDown = true;
                }
            }
        }
        if (Input.GetMouseButtonUp (0)) {
            if (isDown) {
                isDown = false;
                // A press that missed the lace never sets isDown, so its release is ignored here.
                dir = GetTouchDir (Input.mousePosition);
                if (dir == TouchDir.LeftDir) {
                    if (step == 0) {
                        step = 1;
                        // finger is non-null here because colorToolOnLace, needed to start a
                        // swipe, is set only by OnHoverShoeslace after it creates the finger.
                        shoeslaceColor.GetComponent<Image> ().sprite = colorSps [0];
                        finger.ShowTips (shoeslaceColor.transform.position + new Vector3 (-1, 1, 0), shoeslaceColor.transform.position + new Vector3 (1, -1), 2f);
                    }
                }
                if (dir == TouchDir.RightDir) {
                    if (step == 1) {
                        step = 2;
                        shoeslaceColor.GetComponent<Image> ().sprite = colorSps [1];
                        finger.gameObject.SetActive (false);
                        ShowParticle (shoeslaceColor.transform);
                        // After the last swipe the window waits one second, then reports tool 3
                        // finished and closes.
                        StartCoroutine (CloseWindow ());
                    }
                }
            }
        }
    }

    IEnumerator CloseWindow ()
    {
        yield return new WaitForSeconds (1);
        DIYUI.Instance.FinishTool3 ();
        Close ();

    }

    /// <summary>
    /// Needs more than 10 pixels of horizontal movement and more than 5 pixels downward, since
    /// screen y grows upward. Press (100, 200) and release (85, 190) give xdif -15 and ydif -10, so
    /// the result is LeftDir.
    /// </summary>
    TouchDir GetTouchDir (Vector3 mouseUp)
    {
        float xdif = mouseUp.x - downPos.x;
        float ydif = mouseUp.y - downPos.y;
        if (xdif > 10f && ydif < -5f) { // 右下
            return TouchDir.RightDir;
        } else if (xdif < -10f && ydif < -5f) { // 左下
            return TouchDir.LeftDir;
        } else {
            return TouchDir.None;
        }
    }

    /// <summary>
    /// Reuses the finger if one exists and points it from upper right to lower left, matching the
    /// first left-down swipe.
    /// </summary>
    public void OnHoverShoeslace ()
    {
        shoeslaceColor.GetComponent<Image> ().enabled = true;
        colorToolOnLace = true;
        tool2.SetActive (false);
        ShowParticle (shoeslaceColor.transform);
        if (finger == null) {
            finger = FingerTool.Create ();
        }
        finger.ShowTips (shoeslaceColor.transform.position + new Vector3 (1, 1, 0), shoeslaceColor.transform.position + new Vector3 (-1, -1), 2f);
    }
}
