using UnityEngine;
using DG.Tweening;

/// <summary>
/// Cream rubbing: each spot's alpha rises with the rubs so far, and the tool finishes once
/// spriteCount spots are full.
/// </summary>
public class CreamTool : RubTool
{
	/// <summary>
	/// The sprite count.
	/// </summary>
	public int spriteCount = 4;

	private int m_spriteCleanedCount;

	/// <summary>
	/// Function to calc the spriteRenderer's color speed.
	/// </summary>
	/// <param name="col">Col.</param>
	override protected void OnRub(Collider2D col)
	{
		base.OnRub(col);
		var render = col.transform.GetComponent<SpriteRenderer>();
		if (render != null)
		{
			// Alpha is 1 - (rubCount - count) / rubCount. With rubCount 4 and 2 rubs done it is
			// 0.5, and it reaches exactly 1 at rubCount rubs.
			var opacity = 1 - (float)(rubCount - getCount(col.name)) / rubCount;
			render.color = new Color(render.color.r, render.color.g, render.color.b, opacity);

			if (opacity == 1)
			{
				m_spriteCleanedCount++;
				if (m_spriteCleanedCount == spriteCount)
				{
					// Sends the tool back as soon as the last spot fills, before the 2 s fade
					// finishes.
					m_drag.BackPosition();
				}
				removeCollider(col);
				removeIndicator(col.name);
				// Only the fade that follows the last spot calls Disappear and finishes the tool.
				bool last = m_spriteCleanedCount == spriteCount;
				render.transform.parent.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 2).OnComplete(delegate() {
					render.transform.parent.gameObject.SetActive(false);
					if (last)
					{
						Disappear();
					}
				});
			}
		}
	}

	public void Disappear()
	{
		if (m_spriteCleanedCount == spriteCount)
		{
			finishTool();
			
			MakeUp.Instance.girl.Play("lv1_lv4_happy");
		}
	}

}
