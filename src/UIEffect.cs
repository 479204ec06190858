/*
 * Slides a target between an off-screen point and a computed target position using DOTween. Start
 * computes the target from a screen anchor plus an offset scaled by the parent. It then derives
 * the appear point from the direction and offset, snaps the target there, and schedules show if
 * autoShow is set. disAppear moves to a point chosen by disAppearType and can deactivate the
 * object.
 */
using UnityEngine;
using DG.Tweening;

public class UIEffect : Effect{
    public enum AppearDirection{
        None,
        Left,
        Right,
        Center,
        Up
    }

    public enum TargetType{
        None,
        CURRENT,
        CENTER,
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_RIGHT
    }

    public enum DisAppearType{
        None,
        AppearPoint,
        OppositeAppearPoint
    }

    /// <summary>
    /// Inspector settings read in Start. Changing them afterwards does not move the cached
    /// positions.
    /// </summary>
    public AppearDirection appearDirection;
    public TargetType targetType;
    public Vector2 targetOffset = Vector2.zero;
    public float appearOffset = 1f;
    public DisAppearType disAppearType= DisAppearType.AppearPoint;
    public Ease easeShow=Ease.InBack;
    public Ease easeDisappear;
    public float tweenTime=0.5f;
    public float tweenTimeDisappear=0.5f;
    public bool disAppearAffterEffect = true;
    public bool showMoveBackEffect = false;

    /// <summary>
    /// Computed once in Start and reused by show and disAppear, so both tweens use the positions
    /// from that moment.
    /// </summary>
    private Vector3 m_targetPos;
    private Vector3 m_appearPos;

    protected Vector3 targetPos {
        get { return m_targetPos; }
    }

    protected Vector3 appearPos
    {
        get { return m_appearPos; }
    }

    /// <summary>
    /// Falls back to animating its own transform. The target is computed first because the appear
    /// point is an offset from it.
    /// </summary>
    protected override void Start () {
        if (effectTarget == null)
            effectTarget = transform;
        m_targetPos = getTargetPosition();
        m_appearPos = getAppearPosition(m_targetPos);
        effectTarget.position = m_appearPos;
        if(autoShow) 
            delayShow(delay);
    }

    /// <summary>
    /// None leaves the appear point equal to the target, so show has no travel. Left with
    /// appearOffset 1 and target x 3 gives x 2. Center jumps to world x and y of 0, keeping z.
    /// </summary>
    private Vector3 getAppearPosition(Vector3 targetPos)
    {
        Vector3 appearPos = targetPos;
        switch (appearDirection)
        {
            case AppearDirection.Left:
                appearPos.x = targetPos.x - this.appearOffset;
                break;
            case AppearDirection.Right:
                appearPos.x = targetPos.x + this.appearOffset;
                break;
            case AppearDirection.Center:
                appearPos.x = 0;
                appearPos.y = 0;
                break;
            case AppearDirection.Up:
                appearPos.y = targetPos.y + this.appearOffset;
                break;
        }
        return appearPos;
    }

    /// <summary>
    /// None and CURRENT both keep the current position. The offset is multiplied by the local scale
    /// of this transform's parent, so targetOffset (2, 0) under a parent scaled 0.5 adds 1 to x. z
    /// is restored from the target, so a screen anchor does not change depth.
    /// </summary>
    private Vector3 getTargetPosition(){
        Vector3 targetPosistion = effectTarget.position;
        switch (targetType){
            case TargetType.CURRENT:
                targetPosistion = effectTarget.position;
                break;
            case TargetType.CENTER:
                targetPosistion = Native2dScreenUtil.GetScreenCenter();
                break;
            case TargetType.TOP:
                targetPosistion = Native2dScreenUtil.GetScreenTopCenter();
                break;
            case TargetType.BOTTOM:
                targetPosistion = Native2dScreenUtil.GetScreenBottomCenter();
                break;
            case TargetType.LEFT:
                targetPosistion = Native2dScreenUtil.GetScreenMiddleLeft();
                break;
            case TargetType.RIGHT:
                targetPosistion = Native2dScreenUtil.GetScreenMiddleRight();
                break;
            case TargetType.TOP_LEFT:
                targetPosistion = Native2dScreenUtil.GetScreenTopLeft();
                break;
            case TargetType.TOP_RIGHT:
                targetPosistion = Native2dScreenUtil.GetScreenTopRight();
                break;
            case TargetType.BOTTOM_LEFT:
                targetPosistion = Native2dScreenUtil.GetScreenBottomLeft();
                break;
            case TargetType.BOTTOM_RIGHT:
                targetPosistion = Native2dScreenUtil.GetScreenBottomRight();
                break;
        }
        float scaleX = 1.0f;
        float scaleY = 1.0f;
        if (transform.parent)
        {
            scaleX = transform.parent.localScale.x;
            scaleY = transform.parent.localScale.y;
        }
        targetPosistion.x += targetOffset.x* scaleX;
        targetPosistion.y += targetOffset.y* scaleY;
        targetPosistion.z = effectTarget.position.z;//for UI position set
        return targetPosistion;
    }

    /// <summary>
    /// With showMoveBackEffect, the move uses easeShow, overshoots by 10% of the travel and settles
    /// back. Appear (0, 5) and target (0, 0) give dir (0, -5) and an overshoot to (0, -0.5). The
    /// plain branch sets no ease.
    /// </summary>
    public override void show(){
        if (showMoveBackEffect)
        {
            Vector3 dir = m_targetPos - m_appearPos;
            Vector3 tempPos = m_targetPos + new Vector3(dir.x * 0.1f, dir.y * 0.1f, 0);
            Sequence showSequence = DOTween.Sequence();
            showSequence.Append(effectTarget.DOMove(m_targetPos, tweenTime).SetEase(easeShow));
            showSequence.Append(effectTarget.DOMove(tempPos, 0.2f));
            showSequence.Append(effectTarget.DOMove(m_targetPos, 0.1f));
            showSequence.Play().OnComplete(() =>
            {
                showEnd();
            });
        }
        else
        {
            effectTarget.DOMove(m_targetPos, tweenTime).OnComplete(() =>
            {
                showEnd();
            });
        }
    }

    /// <summary>
    /// On completion this only deactivates the object; disAppearEnd is not called here.
    /// </summary>
    public override void disAppear(){
        Vector3 disappearPos = getDisAppearPosition(m_appearPos,m_targetPos);
        effectTarget.DOMove(disappearPos, tweenTimeDisappear).SetEase(easeDisappear).OnComplete(()=>{
            if(disAppearAffterEffect)
                effectTarget.gameObject.SetActive(false);
        });
    }

	/// <summary>
	/// AppearPoint returns the target to where it came from. OppositeAppearPoint carries on past
	/// the target by the same distance, so appear (-1, 0) and target (2, 0) give (5, 0). None
	/// leaves it in place.
	/// </summary>
	private Vector3 getDisAppearPosition(Vector3 appearPos,Vector3 targetPos){
        Vector3 disappearPos = effectTarget.position;
        switch (disAppearType){
            case DisAppearType.AppearPoint:
                disappearPos = appearPos;
                break;
            case DisAppearType.OppositeAppearPoint:
                Vector3 dir = (targetPos - appearPos);
                disappearPos = targetPos + dir;
                break;
        }
        return disappearPos;
    }

}
