/*
 * Base class for show and disappear animations. Subclasses override show and disAppear, then call
 * showEnd or disAppearEnd to raise the matching events. While enabled, each instance listens for a
 * shared event, so DisAppearUI makes listening Effects with showDisAppearEffect set run disAppear
 * after their own disappearDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Effect : MonoBehaviour{
    public const string EVENT_UI_DISAPPEAR_EFFECT="event_ui_disappear_effect";
    public bool autoShow = true;
    public Transform effectTarget;
    public float delay;
    public float disappearDelay;
    public bool showDisAppearEffect=true;

    public event System.Action OnShowEnd;
    public event System.Action OnDisAppearEnd;

    /// <summary>
    /// The listener is tied to the enabled state, so a disabled Effect does not react to
    /// DisAppearUI.
    /// </summary>
    protected virtual void OnEnable() {
        Messenger.AddListener(EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
    }

    protected virtual void OnDisable() {
        Messenger.RemoveListener(EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
    }

    public static void DisAppearUI()
    {
        Messenger.DispatchEvent(EVENT_UI_DISAPPEAR_EFFECT);
    }

    private void OnDisAppear()
    {
        if (!showDisAppearEffect)
            return;
        delayDisAppear(disappearDelay);
    }

	protected virtual void Start () {
	}
	
	public virtual void show(){
    }

    /// <summary>
    /// Delays of 0.01 seconds or less skip the coroutine and show at once. For example, 0.005 calls
    /// show() within the current frame.
    /// </summary>
    public void delayShow(float time) {
        if (time > 0.01f)
            StartCoroutine(doDelayShow(time));
        else
            show();
    }

    private IEnumerator doDelayShow(float time){
        yield return new WaitForSeconds(time);
        show();
    }

    public virtual void disAppear(){
    }

    public void delayDisAppear(float time){
        if (time > 0.01f)
            StartCoroutine(doDelayDisAppear(time));
        else
            disAppear();
    }

    private IEnumerator doDelayDisAppear(float time){
        yield return new WaitForSeconds(time);
        disAppear();
    }
    
    protected void showEnd()
    {
        if (OnShowEnd != null)
            OnShowEnd();
    }

    protected void disAppearEnd()
    {
        if (OnDisAppearEnd != null)
            OnDisAppearEnd();
    }
}
