/*
 * Runs a pick-and-place tool. Starting a drag shows the plate and aims the tool at the original
 * colliders. Hovering the first enabled collider catches that object, hides it and retargets the
 * tool at the plate. Hovering the plate then places the object, and the plate's callback returns
 * the tool and counts one cleaning. m_cleanStep goes from None to CleanStart on drag begin, to
 * SpirteIn on a catch, then to SpirtePlaced on placement, or to CleanEnd if the drag ends first,
 * which restores the held object. After cleanCount placements the tool finishes and its drag is
 * switched off.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class CleanTool : CollisionTriggerTool
{
    [Header("plate")]
    public Plate plate; // 盘子组件
    public Sprite MoveingSprite; // 夹取时显示的图片
	public Sprite PlaceSprite; // 放置眉线时显示的图片
	public string placeSoundPath = "Tools/place";
	[Header("sound")]
	public string cleanSoundPath;
    [Tooltip("与盘子的触发点，默认为UGUIDrag的触发点")]
    public Transform toPlateTriggerPos; // 靠近盘子时的触发点，未设置时直接使用UGUIDrag的触发点
    /// <summary>
    /// Serialized so listeners can be set in the inspector; it is invoked by onCatchSprite each
    /// time an object is caught.
    /// </summary>
    [SerializeField]
    private UnityEvent m_OnCatchSpriteEvent = new UnityEvent();

    public UnityEvent OnCatchSpriteEvent
    {
        get { return m_OnCatchSpriteEvent; }
    }

    public enum CleanStep
    {
        None,
        CleanStart,     // 夹住目标前
        SpirteIn,       // 夹住目标但没有放入盘子
        SpirtePlaced,   //  目标放入盘子
        CleanEnd,
    }
	//clean完成次数
    public int cleanCount = 3;

    /// <summary>
    /// The drag's trigger point, captured at Start so each new drag can restore it after
    /// toPlateTriggerPos has replaced it.
    /// </summary>
    private Transform m_UGUIDragTriggerPos;
    /// <summary>
    /// The collidersContainer captured at Start; setTarget switches between it and the plate.
    /// </summary>
    private Transform m_originalTarget;
    private CleanStep m_cleanStep;
    private int m_cleanedCount;
    /// <summary>
    /// Collider of the object being carried; it is non-null only between a catch and either
    /// placement or the end of the drag.
    /// </summary>
    private Collider2D m_spriteToClean;
	/// <summary>
	/// Counts drag starts; the brows sound plays when the count is even, so on the first, third,
	/// fifth drag and so on.
	/// </summary>
	private int dragCount;

    public CleanStep cleanStep
    {
        get
        {
            return m_cleanStep;
        }
    }

    protected override void Start()
    {
        base.Start();
        // If the plate finishes showing after an object is caught, OnShowEnd brings up the plate
        // indicators at that point.
        plate.OnShowEnd += OnShowEnd;
        m_originalTarget = collidersContainer;
        m_UGUIDragTriggerPos = m_drag.triggerPos;
		dragCount = 0;
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        // Only the first enabled collider in the array is handled per hover; disabled ones are
        // skipped, and an array with none enabled does nothing.
        foreach (Collider2D c in hoverObjs)
        {
            if (c.enabled)
            {
                clean(c);
                return;
            }
        }  
    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
		if (dragCount % 2 == 0)
		{
			AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Level1/brows");
		}
		dragCount++;
        // A previous catch may have left the target on the plate, so every drag starts aimed at
        // the original colliders again.
        setTarget(m_originalTarget);

        m_spriteToClean = null;

        base.OnDragToolBegin(drag, eventData);
		
        // Every drag restarts the cycle at CleanStart, even if the previous object was dropped
        // before placement.
        m_cleanStep = CleanStep.CleanStart;


        // Undoes the switch to toPlateTriggerPos made by a catch in an earlier drag.
        m_drag.triggerPos = m_UGUIDragTriggerPos;

        plate.ShowPlate();
    }

    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        // With CleanEnd, clean ignores any further hovers until the next drag begins.
        m_cleanStep = CleanStep.CleanEnd;

        // 放出目标物
        if (m_spriteToClean != null)
        {
            // Releasing mid-carry puts the caught object back: its collider is re-enabled and it
            // is reactivated, so it can be caught again.
            m_spriteToClean.enabled = true;
            m_spriteToClean.gameObject.SetActive(true);
            m_spriteToClean = null;
        }


        plate.HidePlate();
    }

    void OnShowEnd()
    {
        // Indicators are refreshed only while an object is held; at any other step the plate
        // finishing its show changes nothing.
        if (m_cleanStep == CleanStep.SpirteIn)
        {
            removeIndicators();
            showIndicators(); 
        }
    }

    /// <summary>
    /// Works in two phases. In CleanStart, col is the object to catch. In SpirteIn the held object
    /// stored in m_spriteToClean is placed, and col is not used. At any other step the method does
    /// nothing.
    /// </summary>
    protected virtual void clean(Collider2D col)
    {
        if (m_cleanStep == CleanStep.CleanStart)
		{
			AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Level1/eyebrow");
			MakeUp.Instance.girl.Play("lv1_lv4_sad");
            onCatchSprite(col);
            tool_default_Image.sprite = MoveingSprite; // 显示夹取动作
            tool_default_Image.SetNativeSize();

            // Old target indicators are cleared before retargeting. Plate indicators appear now
            // only if the plate is fully shown; otherwise OnShowEnd shows them.
            removeIndicators();
            // 如果plate已经显示好，则直接显示加载圈
            setTarget(plate.transform);
            if (plate.isShowing && plate.isShowEnd)
            {
                showIndicators();
            }

            m_cleanStep = CleanStep.SpirteIn;
            // The object is hidden and its collider kept, so OnDragToolEnd can restore it if the
            // drag ends before placement.
            col.gameObject.SetActive(false);
            m_spriteToClean = col;

            // Optional switch of trigger point for reaching the plate; the next drag begin
            // restores the original one.
            if (toPlateTriggerPos != null)
                m_drag.triggerPos = toPlateTriggerPos;


            // 播放音效
            AudioManager.Instance.PlaySoundEffect(cleanSoundPath);
        }
		//放在盘子上时
        else if (m_cleanStep == CleanStep.SpirteIn)
		{
			onSpirtePlaced(m_spriteToClean);
            m_spriteToClean = null;
			// Input stays off while the plate plays its placing effect; onToPlate turns it back
			// on.
			SetDragEnable(false);
			SetTouchEnable(false);
			tool_default_Image.gameObject.SetActive(false);
			removeIndicators();
            m_cleanStep = CleanStep.SpirtePlaced;
            plate.showSetSpriteEffect = true;
            // The plate calls onToPlate once the sprite has been set into it.
            plate.setSpriteInPlate(PlaceSprite, onToPlate);
			AudioManager.Instance.PlaySoundEffect(placeSoundPath);
			MakeUp.Instance.girl.Play("lv1_lv4_standby");
		}

    }

    /// <summary>
    /// Hook run on each catch; the base version raises OnCatchSpriteEvent, so an override that
    /// skips base also skips the event.
    /// </summary>
    protected virtual void onCatchSprite(Collider2D col)
    {
        m_OnCatchSpriteEvent.Invoke();
    }

    /// <summary>
    /// Empty hook; it receives the held collider just before m_spriteToClean is cleared on
    /// placement.
    /// </summary>
    protected virtual void onSpirtePlaced(Collider2D col)
    {

    }
	//眉线放在盘子上完成效果
    private void onToPlate()
    {
		
        // Runs as the plate's completion callback: it restores the tool image with
        // tool_used_sprite, re-enables input and sends the tool back.
        tool_default_Image.gameObject.SetActive(true);
        tool_default_Image.sprite = tool_used_sprite;
        SetDragEnable(true);
        SetTouchEnable(true);
        
        m_drag.BackPosition();

        plate.HidePlate();

        // Example: with cleanCount 3, the third placement makes the count 3 and finishes the tool.
        // The equality test means later counts would not finish it again.
        m_cleanedCount++;
        
        if (m_cleanedCount == cleanCount)
        {
            finishTool();
			SetDragEnable(false);
			SetTouchEnable(false);
			// Disabling the drag component as well keeps the finished tool from being dragged at
			// all.
			m_drag.enabled = false;
        }
    }
	

    /// <summary>
    /// updateContainer is called so that the new collidersContainer takes effect.
    /// </summary>
    private void setTarget(Transform target)
    {
        collidersContainer = target;
        updateContainer();
    }

    public override void ResetStatus()
    {
        base.ResetStatus();

        plate.HidePlate();

        // Undoes the SetActive(false) done on each catch by reactivating the original target and
        // its direct children; deeper descendants are not touched.
        if (m_originalTarget != null)
        {
            m_originalTarget.gameObject.SetActive(true);

            for (int i = 0; i < m_originalTarget.childCount; i++)
            {
                m_originalTarget.GetChild(i).gameObject.SetActive(true);
            }
        }



        // Back at None, clean does nothing until a new drag begins.
        m_cleanStep = CleanStep.None;
        m_cleanedCount = 0;
    }
}
