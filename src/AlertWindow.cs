/*
 * Shows a message set through SetText, counts frame time in Update and, after WindowDuration
 * seconds (1.2 by default), closes the window and disables Update so Close runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : PopWindow
{
    public Text msgText;

    [System.NonSerialized]
    public float WindowDuration = 1.2f;

    private float m_ExistTime = 0;

    public override void Start()
    {
        base.Start();
    }

    //设置文本信息
    public void SetText(string msg)
    {
        msgText.text = msg;
    }

    private void Update()
    {
        m_ExistTime += Time.deltaTime;
        if (m_ExistTime >= WindowDuration)
        {
            Close();
            enabled = false;
        }      
    }
}
