using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' side of the host: a fresh world per test, and the taps and drags that Unity's event
/// system would deliver.
/// </summary>
public static class TestHost
{
    /// <summary>
    /// A fresh world, as a new start of the app: the engine reset and the game's static singletons
    /// dropped, so each test begins with nothing saved and nothing made.
    /// </summary>
    public static void Reset()
    {
        Host.Reset();
        Host.echoLog = false;
        List<Type> types = new List<Type>(typeof(GameManager).Assembly.GetTypes()) { typeof(Singleton<GameManager>), typeof(Singleton<PopWindowMgr>) };
        foreach (Type type in types)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A field holding its own class's instance is a singleton.
                if (!type.IsGenericTypeDefinition && !f.IsLiteral && !f.IsInitOnly && type.IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, null);
                }
            }
        }
    }

    /// <summary>
    /// A component on an inactive object: no messages run, as for a script the test only calls.
    /// </summary>
    public static T Inactive<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    public static T UI<T>(string name, Transform parent) where T : Component
    {
        return Host.NewUI(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A tap on a button, as the event system delivers it (ignored when the button can't be clicked).
    /// </summary>
    public static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(Camera.main.WorldToScreenPoint(button.transform.position)));
        Host.Step();
    }

    /// <summary>
    /// Drags an object with UI drag handlers from where it is to a world point, in steps.
    /// </summary>
    public static void Drag(Component target, Vector3 worldTo, int steps = 5)
    {
        Camera cam = Camera.main;
        Vector3 from = cam.WorldToScreenPoint(target.transform.position);
        Vector3 to = cam.WorldToScreenPoint(worldTo);
        PointerEventData data = new PointerEventData(from) { pressPosition = from };
        foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>())
        {
            h.OnBeginDrag(data);
        }
        for (int i = 1; i <= steps; i++)
        {
            Vector2 next = Vector3.Lerp(from, to, (float)i / steps);
            data.delta = next - data.position;
            data.position = next;
            foreach (IDragHandler h in target.GetComponents<IDragHandler>())
            {
                h.OnDrag(data);
            }
            Host.Step();
        }
        foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>())
        {
            h.OnEndDrag(data);
        }
        Host.Step();
    }
}
