/*
 * A popup offering four face-paint designs. Start loads each button's icon from streaming assets,
 * maps item1 to item4 to indices 0 to 3, and after half a second pulses a finger hint on item1.
 * Picking a design opens FacePaintingWindow with that index and closes this window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class FacePaintSelectWindow : PopWindow
{
    public Button item1;
    public Button item2;
    public Button item3;
    public Button item4;
    /// <summary>
    /// Created lazily by ShowFinger, so it stays null for the first half second.
    /// </summary>
    private FingerTool finger;
    public override void Start()
    {
        base.Start();
        StartCoroutine(ShowFinger());
        LoadSprite("BHUG4007/Level4/facepaintselect/facepaintingicon_1.png", item1.GetComponent<Image>());
        LoadSprite("BHUG4007/Level4/facepaintselect/facepaintingicon_2.png", item2.GetComponent<Image>());
        LoadSprite("BHUG4007/Level4/facepaintselect/facepaintingicon_3.png", item3.GetComponent<Image>());
        LoadSprite("BHUG4007/Level4/facepaintselect/facepaintingicon_4.png", item4.GetComponent<Image>());
        item1.onClick.AddListener(()=> { OpenPaintingWindow(0); });
        item2.onClick.AddListener(() => { OpenPaintingWindow(1); });
        item3.onClick.AddListener(() => { OpenPaintingWindow(2); });
        item4.onClick.AddListener(() => { OpenPaintingWindow(3); });
    }
    private void LoadSprite(string url,Image image)
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset(url, (sprite) =>
        {
            // The sprite is set only when the load callback returns; until then the button keeps
            // its previous image.
            image.sprite = sprite;
        });
    }
    private IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(0.5f);
        if (finger == null)
        {
            finger = FingerTool.Create();
        }
        finger.gameObject.SetActive(true);
        // Pulses the finger on item1's position between scale 1 and 1.2.
        finger.ShowScale(item1.transform.position, Vector3.one, new Vector3(1.2f, 1.2f, 1),0.5f,-1);
    }
    private void OpenPaintingWindow(int index)
    {
        // This check covers a click made before the half-second delay, when no finger exists yet.
        if (finger)
        {
            finger.gameObject.SetActive(false);
        }
        FacePaintingWindow w = PopWindowMgr.Instance.Open<FacePaintingWindow>("FacePaintingWindow", WindowAnimationType.ScaleFromCenter);
        // Passes the 0-based index; FacePaintingWindow stores it as index + 1.
        w.ShowPaint(index);
        Close();
    }
}
