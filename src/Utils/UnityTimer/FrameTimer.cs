/*
 * Runs an action once after a number of frames; a count of 0 or 1 fires on the first tick.
 */
using System;

namespace UnityTimer
{
	public class FrameTimer
	{
		readonly Action action;
		int frames;

		public FrameTimer(Action action, int frames)
		{
			this.action = action;
			this.frames = frames;
			TimerUpdater.Add(Tick);
		}

		bool Tick()
		{
			if (--frames > 0)
			{
				return false;
			}
			action();
			return true;
		}
	}
}
