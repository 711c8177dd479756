/*
 * Runs an action once after the given seconds, counted down by each frame's deltaTime.
 */
using System;

namespace UnityTimer
{
	public class Timer
	{
		readonly Action action;
		float seconds;

		public Timer(Action action, float seconds)
		{
			this.action = action;
			this.seconds = seconds;
			TimerUpdater.Add(Tick);
		}

		bool Tick()
		{
			seconds -= UnityEngine.Time.deltaTime;
			if (seconds > 0)
			{
				return false;
			}
			action();
			return true;
		}
	}
}
