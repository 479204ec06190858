/*
 * Turns horizontal mouse swipes that start on either end collider into connection steps shown on
 * the line image. Update records which end a press landed on, classifies the release with
 * GetTouchDir, and moves type from None to Left or Right and then to All. Each step swaps the
 * sprite and spawns a shine at the end just joined. Every press calls
 * SoundWindow._instance.HideFinger, and reaching All calls LineCount once, so that window must
 * have started before any press.
 */
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{       private Vector3 DownPos;
        private Vector3 upPos;
        private TouchDir dir;
        public Sprite leftSp;
    
        public Sprite rightSp;
    
       public Sprite allSp;

       public Image lineImage;

       public BoxCollider2D leftcol;

       public BoxCollider2D rightcol;

       /// <summary>
       /// Progress of the line; only Update changes it, and All is final because no release branch
       /// matches it.
       /// </summary>
       private LineType type;

       private bool isLeftClick;

       private bool isRightClick;

       /// <summary>
       /// Set on release and consumed later in the same Update call, which applies the one-end
       /// state.
       /// </summary>
       private bool isLeftConnect;

       private bool isRightConnect;
       
       public Vector3 leftPos;
       
       public Vector3 rightPos;

    void Start()
    {
        type = LineType.None;
        isLeftClick = false;
        isRightClick = false;
        isLeftConnect = false;
        isRightConnect = false;
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SoundWindow._instance.HideFinger();
            // A new press starts a new swipe: an end pressed by an earlier, failed swipe no longer counts.
            isLeftClick = isRightClick = false;
            // The left collider is tested first, so a press where both colliders overlap counts as
            // a left-end press.
            if (leftcol.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
            {
                DownPos = Input.mousePosition;
                isLeftClick = true;
            }
            else if (rightcol.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
            {
                DownPos = Input.mousePosition;
                isRightClick = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            dir = GetTouchDir(Input.mousePosition);
            // && binds tighter than ||, so this holds in two cases: the right end is joined and
            // the left end is swiped left, or the left end is joined and the right end is swiped
            // right. E.g. a press at x 300 on the left end released at x 250 gives deltaX -50,
            // which is LeftDir.
            if (isLeftClick && type == LineType.Right && dir == TouchDir.LeftDir || isRightClick && type == LineType.Left && dir == TouchDir.RightDir)
            {
                    lineImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, -89);
                   lineImage.sprite = allSp;
                   // The shine goes to the end just joined, which is the one opposite the end
                   // already connected.
                   if (type == LineType.Left)
                   {
                       showConnectParticles(rightPos);
                   }
                   else
                   {
                       showConnectParticles(leftPos);
                   }
                   type = LineType.All;
                   // Counted once per line, because type All matches no branch afterwards.
                   SoundWindow._instance.LineCount();
                   
            }
            else if (isLeftClick && dir == TouchDir.LeftDir && type == LineType.None)
            {
                    isLeftConnect = true;
                    isLeftClick = false;
            }
            else if (isRightClick && dir == TouchDir.RightDir && type == LineType.None)
            {
                    isRightConnect = true;
                    isRightClick = false;

            }


        }

        // Applies the first-end state in the same frame the flag was set on release.
        if (isLeftConnect)
        {
                lineImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, -89);

                lineImage.sprite = leftSp;
                type  = LineType.Left;
                isLeftConnect = false;
                showConnectParticles(leftPos);
        }
        else if (isRightConnect)
        {
                lineImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, -89);
                lineImage.sprite = rightSp;
                isRightConnect = false;
                type = LineType.Right;
                showConnectParticles(rightPos);


        }
    }

    /// <summary>
    /// A swipe must travel more than 20 pixels either way; e.g. deltaX -10 or 1 gives None and
    /// deltaX 21 gives Right.
    /// </summary>
    private TouchDir GetTouchDir(Vector3 mouseUp)
    {
        float deltaX = mouseUp.x - DownPos.x;
        if (deltaX < -20)
        {
            return TouchDir.LeftDir;
        }
        else if (deltaX > 20)
        {
            return TouchDir.RightDir;
        }
        return TouchDir.None;
    }

    /// <summary>
    /// Loads and clones the prefab on every call; parenting without keeping world position makes
    /// pos a local offset under this line.
    /// </summary>
    protected void showConnectParticles(Vector3 pos){
        GameObject particle = Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/level6shine"));
        particle.transform.SetParent(transform, false);
        particle.transform.localPosition = pos;
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny",1,0);

    }

    /// <summary>
    /// Left or Right means only that end is joined; All means both are.
    /// </summary>
    public enum LineType
    {
        None, Left, Right, All
    }

}
