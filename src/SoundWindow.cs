/*
 * Drives the sound popup: half a second after Start it shows two finger hints beside the line
 * collider, and each press on a Line hides them. Lines report full connections through LineCount;
 * from the third on, the slider is enabled and a finger hint shows the push. Moving the slider to
 * 1 lights the window, then closes it and finishes StageUI's first tool.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SoundWindow : PopWindow
{
    public Transform leftcol;

    public Slider slider;

    public GameObject onLight;
    public GameObject offLight;

    /// <summary>
    /// Number of lines that reached the fully joined state; each Line reports at most once.
    /// </summary>
    private int count;
    

    private FingerTool finger1;
    private FingerTool finger2;

    public static SoundWindow _instance;
    public override void Start()
    {
        base.Start();
        _instance = this;
        count = 0;
        slider.enabled = false;
        onLight.SetActive(false);
        offLight.SetActive(true);
        slider.onValueChanged.AddListener(delegate(float value)
        {
            if (value == 1)
            {
                // The slider stops there, so the window closes once.
                slider.enabled = false;
                onLight.SetActive(true);
                offLight.SetActive(false);
                StartCoroutine(CloseWindow());
            }
        });
        StartCoroutine(ShowFinger());

    }

    IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(0.5f);
        if (finger1 == null)
        {
            finger1 = FingerTool.Create();
        }
        if (finger2 == null)
        {
            finger2 = FingerTool.Create();
        }
        finger1.ShowTips(leftcol.position+new Vector3(-0.2f,0,0),leftcol.position+new Vector3(-0.8f,0.5f,0),2);
        finger2.ShowTips(leftcol.position+new Vector3(0.5f,0,0),leftcol.position+new Vector3(1f,0.5f,0),2);

    }

    public void HideFinger()
    {
        if (finger1 != null && finger1.gameObject.activeInHierarchy)
        {
            finger1.gameObject.SetActive(false);
        }

        if (finger2 != null && finger2.gameObject.activeInHierarchy)
        {
            finger2.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// The half-second pause lets the lit state show before tool 1 finishes and the window closes.
    /// </summary>
    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(0.5f);
        StageUI.Instance.FinishTool1();
        Close();
    }
    
        

    public void LineCount()
    {
        count++;
        // finger1 is created half a second after Start, so a third connection before that would
        // find it null.
        if (count >= 3)
        {
            slider.enabled = true;
            Vector3 startPos = slider.transform.position;
            finger1.gameObject.SetActive(true);
            finger1.ShowTips(startPos+new Vector3(0.1f,-0.3f,0),startPos+new Vector3(0.1f,0.4f,0),2,-1);
        }
    }
}
