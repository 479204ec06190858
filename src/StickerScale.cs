/*
 * Lets touches turn and scale this object directly. One finger rotates it about Y and X by the
 * drag in pixels. Two fingers change every scale axis by the change in their distance divided by
 * 100, with the previous touches stored between frames.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StickerScale : MonoBehaviour
{
    Touch oldTouch1; //上次触摸点1(手指1) 
    Touch oldTouch2; //上次触摸点2(手指2)   

    void Update()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }
        if (Input.touchCount == 1)
        {
            Touch oneFingerTouch = Input.GetTouch(0);
            Vector2 oneFingerMoveDelta = oneFingerTouch.deltaPosition;
            transform.Rotate(Vector3.down * oneFingerMoveDelta.x,Space.Self);    //一指Y轴
            transform.Rotate(Vector3.right * oneFingerMoveDelta.y, Space.Self ); //一指X轴
            return;
        }
        //多点触摸,放大缩小  
        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);

        //第2点刚开始接触屏幕, 只记录，不做处理  
        if (newTouch2.phase == TouchPhase.Began)
        {
            // The first frame of a second finger only records positions, so the next frame has a
            // real previous distance.
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型

        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

        //两个距离之差，为正表示放大手势， 为负表示缩小手势  
        float offset = newDistance - oldDistance;

        //放大因子， 每100像素放大1倍
        float scaleFactor = offset / 100f;

        Vector3 localScale = transform.localScale;
        // Growth is added, not multiplied: spreading from 200 to 250 px adds 0.5, taking scale 1
        // to 1.5.
        Vector3 scale = new Vector3(localScale.x + scaleFactor, localScale.y + scaleFactor, localScale.z + scaleFactor);

        //设置最小缩放到 0.3 倍  
        if (scale.x > 0.3f && scale.y > 0.3f && scale.z > 0.3f)
        {
            // A step that would take any axis to 0.3 or less is skipped, but the touches below are
            // still stored.
            transform.localScale = scale;
        }

        //记住最新的触摸点，下次使用   
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;
    }

}
