/*
 * Runs the bowknot popup as a fixed sequence of steps, driven partly by outside calls and partly
 * by its own Update. SetRibbons picks a colour and shows a drag hint, and SetSmallRibbons swaps in
 * the small ribbon and turns on a swipe box. A right swipe then a left swipe inside that box
 * change the bowknot image and reveal the scissors. FinishScissors brings out the cloth, and
 * FinishWindow shows the last image and closes the window. ribbons_index picks the sprite family
 * for every later step and is passed to DIYUI on close, while the static _instance lets ClothTool
 * reach the open window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BowknotWindow : PopWindow {
    public Image ribbons;
	public Image smallRibbons;
	public Image bownKnot;
	public GameObject cloth;
	public GameObject shadow;
	public Sprite[] bigSprites;
	public Sprite[] smallSprites;
    public UGUIDrag tool1;
    public UGUIDrag tool2;
    public UGUIDrag tool3;
    public ScissorsTool scissors;
    public BoxCollider2D box;

    private Vector3 downPos;
    private FingerTool finger;
    /// <summary>
    /// Stays -1 until SetRibbons runs. While it is negative SetSmallRibbons does nothing, and
    /// ChangeBowknot loads an image only for 0, 1 or 2.
    /// </summary>
    int ribbons_index;
    bool isDown;
    bool rightSwipeDone, leftSwipeDone;
    TouchDir dir;
    public static BowknotWindow _instance;

    public override void Start() {
		base.Start ();
        _instance = this;
        ribbons_index = -1;
        isDown = false;
        downPos = Vector3.zero;
        rightSwipeDone = false;
        leftSwipeDone = false;
	}

	public void SetRibbons( int index) {
		ToolDragUnenable ();
		ribbons_index = index;
		ribbons.sprite = bigSprites [index];
		ShowParticle (ribbons.transform);
        ribbons.GetComponent<UGUIDrag>().enabled = true;
        // The finger hint is created once here and then reused. HideFinger and ShowFinger expect
        // this to have run first.
        if (finger == null)
            finger = FingerTool.Create();
        ShowFinger(ribbons.transform.position, smallRibbons.transform.position);
    }

	public void SetSmallRibbons() {
        if (ribbons_index >= 0) {
            finger.gameObject.SetActive(false);
            smallRibbons.sprite = smallSprites[ribbons_index];
            smallRibbons.gameObject.SetActive(true);
            ribbons.gameObject.SetActive(false);
            ShowParticle(smallRibbons.transform);
            box.gameObject.SetActive(true);
            ShowFinger(bownKnot.transform.position + new Vector3(-1.0f, 0, 0), bownKnot.transform.position + new Vector3(1.0f, -1.5f));
        }
    }

	void ToolDragUnenable() {
        tool1.enabled = false;
        tool2.enabled = false;
        tool3.enabled = false;
		tool1.gameObject.SetActive (false);
		tool2.gameObject.SetActive (false);
		tool3.gameObject.SetActive (false);
		shadow.SetActive (false);
	}
    void Update() {
        if (Input.GetMouseButtonDown(0) && box.gameObject.activeInHierarchy) {
            // A swipe starts only when the press lands on the box collider after the screen point
            // is converted to world space. The release may happen anywhere.
            if (box.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))) {
                downPos = Input.mousePosition;
                isDown = true;
            }
        }
        if (Input.GetMouseButtonUp(0) && isDown) {
            isDown = false;
            dir = GetTouchDir(Input.mousePosition);
        }

        // dir keeps its last value across frames, so the flags rightSwipeDone and leftSwipeDone
        // make each step fire once. Order is fixed: a right swipe must come before a left one.
        if (dir == TouchDir.RightDir && !rightSwipeDone) {
            ShowFinger(bownKnot.transform.position + new Vector3(1.0f, 0, 0), bownKnot.transform.position + new Vector3(-1.0f, -1.5f));
            ChangeBowknot(0);
            ShowParticle(bownKnot.transform);
            rightSwipeDone = true;
        }
        if (dir == TouchDir.LeftDir && rightSwipeDone && !leftSwipeDone) {
            HideFinger();
            leftSwipeDone = true;
            ChangeBowknot(1);
            foreach (Transform child in bownKnot.transform)
                child.gameObject.SetActive(true);
            // Turning off the box stops any later press from starting another swipe.
            box.gameObject.SetActive(false);
            ShowParticle(bownKnot.transform);
            scissors.gameObject.SetActive(true);
        }
    }

    public void HideFinger()
    {
        finger.gameObject.SetActive(false);
    }
    public void ShowFinger(Vector3 pos1, Vector3 pos2)
    {
        finger.gameObject.SetActive(true);
        finger.ShowTips(pos1, pos2, 2.0f, -1);
    }

    public void FinishScissors()
    {
        ChangeBowknot(4);
        scissors.gameObject.SetActive(false);
        foreach (Transform child in bownKnot.transform)
            child.gameObject.SetActive(false);
        ShowParticle(bownKnot.transform);
        // This collider gives the cloth drag something to hover. ClothTool calls FinishWindow as
        // soon as it hovers any collider.
        bownKnot.GetComponent<BoxCollider2D>().enabled = true;
        cloth.SetActive(true);
        ShowFinger(cloth.transform.position, bownKnot.transform.position);
    }
    public void FinishWindow()
    {
        ChangeBowknot(5);
        ShowParticle(bownKnot.transform);
        StartCoroutine(CloseWindow());
    }

    IEnumerator CloseWindow()
    {
        // The one-second wait leaves the final image and particle on screen before Close runs.
        yield return new WaitForSeconds(1.0f);
        Close();
        DIYUI.Instance.FinishTool1(ribbons_index);
    }

    public void ChangeBowknot(int index)
    {
        bownKnot.gameObject.SetActive(true);
        // Because the small ribbon's parent is hidden on every call, the bowknot image replaces
        // the ribbon from the first swipe onward.
        smallRibbons.transform.parent.gameObject.SetActive(false);
        if (ribbons_index == 0)
            LoadBowkontSprite(bownKnot, "yellowbowknot", index);
        else if (ribbons_index == 1)
            LoadBowkontSprite(bownKnot, "orangebowknot", index);
        else if (ribbons_index == 2)
            LoadBowkontSprite(bownKnot, "purplebowknot", index);
    }
    private void LoadBowkontSprite(Image imag, string path, int index)
    {
        // Builds names such as orangebowknot4.png from the colour and step. The image assignment
        // happens only when ResManager invokes the callback.
        string url = "BHUG4007/Level5/" + path +index+ ".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset(url, (Sprite sprite) =>
        {
            imag.sprite = sprite;
        });
    }

    TouchDir GetTouchDir(Vector3 mouseUp) {
        var offsetX = mouseUp.x - downPos.x;
        var offsetY = mouseUp.y - downPos.y;
        // Offsets are raw screen pixels, and Unity's screen y grows upward, so both directions
        // need a downward move of more than 5 pixels plus more than 10 sideways. Example: a press
        // at (100,200) and a release at (130,180) give offsets 30 and -20, so RightDir. A release
        // at (130,210) gives offsetY 10 and returns None.
        if (offsetX > 10 && offsetY < -5)
            return TouchDir.RightDir;
        else if (offsetX < -10 && offsetY < -5)
            return TouchDir.LeftDir;
        else
            return TouchDir.None;
    }
}
