/*
 * One object, made on the first Add and kept across scene loads, calls every tick each frame,
 * dropping ticks that return true or throw, with the exception logged; it loops over a copy, so
 * ticks may add timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityTimer
{
	public class TimerUpdater : MonoBehaviour
	{
		static TimerUpdater self;
		static List<Func<bool>> timers = new List<Func<bool>>();

		public static void Add(Func<bool> tick)
		{
			if (self == null)
			{
				timers = new List<Func<bool>>();
				GameObject go = new GameObject("TimerUpdater");
				DontDestroyOnLoad(go);
				self = go.AddComponent<TimerUpdater>();
			}
			timers.Add(tick);
		}

		void Update()
		{
			foreach (Func<bool> tick in timers.ToArray())
			{
				try
				{
					if (tick())
					{
						timers.Remove(tick);
					}
				}
				catch (Exception e)
				{
					timers.Remove(tick);
					Debug.LogError(e);
				}
			}
		}
	}
}
