using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tool rubbed over its targets: every move of the drag over a target counts one rub of that
/// target (per collider name) and then calls OnRub, so getCount already includes the rub that is
/// being reported.
/// </summary>
public class RubTool : CollisionTriggerTool
{
    /// <summary>
    /// The number of rubs a target needs.
    /// </summary>
    [SerializeField]
    protected int rubCount;

    private readonly Dictionary<string, int> m_rubCounts = new Dictionary<string, int>();

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        foreach (Collider2D col in hoverObjs)
        {
            int count;
            m_rubCounts.TryGetValue(col.name, out count);
            m_rubCounts[col.name] = count + 1;
            OnRub(col);
        }
    }

    /// <summary>
    /// One rub of col, already counted.
    /// </summary>
    protected virtual void OnRub(Collider2D col)
    {
    }

    /// <summary>
    /// The rubs counted so far on the colliders with that name.
    /// </summary>
    protected int getCount(string colliderName)
    {
        int count;
        m_rubCounts.TryGetValue(colliderName, out count);
        return count;
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        m_rubCounts.Clear();
    }
}
