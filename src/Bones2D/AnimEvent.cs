using System;
using UnityEngine;

namespace Bones2D
{
	[Serializable]
	public class EventData
	{
		public string eventName;

		/// <summary>
		/// 可能的字符串参数。
		/// </summary>
		public string stringParam;
		/// <summary>
		/// 可能的整型参数。
		/// </summary>
		public int intParam;
		/// <summary>
		/// 可能的浮点型参数。
		/// </summary>
		public float floatParam;

		/// <summary>
		/// 声音的名字。
		/// </summary>
		public string sound;
	}

	/// <summary>
	/// 动画事件的封装类。将Unity的AnimationEvent封装成Event，再发出去。
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/AnimationEvent.html"/>
	[DisallowMultipleComponent]
	public class AnimEvent : MonoBehaviour
	{
		public event Action<EventData> onDragonBoneEvent;
		
		public void OnAnimEvent(AnimationEvent evt)
		{
			// If anyone subscribed to my event then fire it
			if (null != onDragonBoneEvent)
			{
				EventData data = new EventData();
				string input = evt.stringParameter;
				// The string parameter is split on '$' as name$stringParam$sound; an empty string
				// leaves eventName, stringParam and sound null.
				if (!string.IsNullOrEmpty(input))
				{
					string[] strs = input.Split('$');
					data.eventName = strs[0];
					// Empty segments leave the field null instead of an empty string, so
					// "jump$$step" sets only eventName and sound.
					if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1]))
					{
						data.stringParam = strs[1];
					}
					if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2]))
					{
						data.sound = strs[2];
					}
				}
				// The int and float parameters are copied whether or not a string was supplied.
				data.intParam = evt.intParameter;
				data.floatParam = evt.floatParameter;
				onDragonBoneEvent(data);
			}
		}
	}
}
