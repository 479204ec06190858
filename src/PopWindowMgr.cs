/*
 * Opens popup prefabs by name under the scene Canvas and tracks them, so each name it opens has at
 * most one live window. Open first drops destroyed entries, then returns an existing window with
 * that name if there is one. Otherwise it loads the prefab from Resources, puts it on top, runs
 * its Open animation and records it. Close and CloseAll hand off to each window's own Close, which
 * destroys it later, and the list is pruned on the next Open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopWindowMgr : Singleton<PopWindowMgr>
{

    private bool m_IsInited = false;
    /// <summary>
    /// 弹窗正在显示的父对象
    /// </summary>
    RectTransform m_Parent;
    /// <summary>
    /// 弹窗缓存
    /// </summary>
    List<PopWindow> m_OpenedWindow = new List<PopWindow>();

    public T Open<T>(string winName, WindowAnimationType animType = WindowAnimationType.None, Action onPreOpen = null, Action onPostOpen = null, Action onPostClose = null, bool closeOthers = false) where T : PopWindow
    {
        // The Canvas is found once and cached; after a scene change the cached transform is
        // destroyed and compares equal to null, so it is looked up again.
        if (m_Parent == null)
        {
            m_Parent = GameObject.Find("Canvas").transform as RectTransform;
        }
        // Destroyed windows compare equal to null in Unity, so this drops windows that have closed
        // themselves.
        m_OpenedWindow.RemoveAll((t) =>
        {
            return t == null;
        });
        PopWindow win = m_OpenedWindow.Find((t) =>
        {
            return t.name == winName;
        });
        // Reusing a window keeps its state and skips the open animation and callbacks; the cast
        // gives null if it is not a T.
        if (win != null)
        {
            return win as T;
        }
        string path = "BHUG4007/PopWindows/" + winName;
        GameObject pfb = Resources.Load<GameObject>(path);
        if (pfb == null)
        {
            Debug.Log(string.Format("ERROR: the window named:{0} can not load prefab", winName));
        }
        GameObject go = GameObject.Instantiate(pfb);
        go.name = winName;
        T newWindow = go.GetComponent<T>();

        if (newWindow == null)
        {
            Debug.Log(string.Format("ERROR: the window typed:{0} can not get script",
                typeof(T).Name));
        }
        // Places the window under the canvas at unit scale and centred, then draws it above its
        // siblings.
        newWindow.rectTransform.SetParent(m_Parent);
        newWindow.rectTransform.localScale = Vector3.one;
        newWindow.rectTransform.localPosition = Vector3.zero;
        newWindow.rectTransform.SetAsLastSibling();
        newWindow.Open(animType, onPreOpen, onPostOpen, onPostClose);
        // CloseAll runs before the new window is added, so only the other windows close.
        if (closeOthers)
        {
            CloseAll();
        }
        m_OpenedWindow.Add(newWindow);
        return newWindow;
    }

    public void Close(string winName, WindowAnimationType animType = WindowAnimationType.None)
    {
        // Windows already destroyed are skipped: their name can't be read.
        PopWindow win = m_OpenedWindow.Find((t) =>
        {
            return t != null && t.name == winName;
        });
        if (win == null)
        {
            return;
        }
        // None means closing with the window's own opening type, through Close().
        if (animType == WindowAnimationType.None)
        {
            win.Close();
        }
        else
        {
            win.Close(animType);
        }


    }
    public void CloseAll()
    {
        // Entries stay in the list after closing until the next Open prunes them.
        for (int i = 0; i < m_OpenedWindow.Count; i++)
        {
            PopWindow item = m_OpenedWindow[i];
            if (item != null)
            {
                item.Close();
            }
        }
    }

    private PopWindowMgr() : base()
    {
    }
}
