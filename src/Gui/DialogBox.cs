/*
 * Queue of modal dialog boxes of which only the front one is drawn, centred and sized in 96-pixel
 * cells; Check is true when none wait. A pressed button runs its action, then removes the box only
 * if it is still at the front, so an action that already dequeued it leaves the next box alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogBox
{
	const int Cell = 96;

	string text;
	string button1;
	Action action1;
	string button2;
	Action action2;
	int sizeX;
	int sizeY;
	Action<int, int, int, int> draw;
	int frame;

	static Queue<DialogBox> boxes = new Queue<DialogBox>();

	public static void AddDialogBox(string text, string button1, Action action1, string button2, Action action2, int sizeX = 5, int sizeY = 2, Action<int, int, int, int> draw = null)
	{
		boxes.Enqueue(new DialogBox { text = text, button1 = button1, action1 = action1, button2 = button2, action2 = action2, sizeX = sizeX, sizeY = sizeY, draw = draw, frame = Time.frameCount });
	}

	public static bool Check()
	{
		return boxes.Count == 0;
	}

	public static void Dequeue()
	{
		if (boxes.Count > 0)
		{
			boxes.Dequeue();
		}
	}

	// A box shows from the frame after the one that queued it, so the input that opened it does not reach it.
	public static void DrawPeekBox()
	{
		if (boxes.Count == 0 || boxes.Peek().frame >= Time.frameCount)
		{
			return;
		}
		DialogBox box = boxes.Peek();
		GUI.enabled = true;
		// E.g. sizeX 5 gives width 480 and x at halfWidth minus 240.
		int x = StartGame.FakeScreen.halfWidth - Cell / 2 * box.sizeX;
		int y = StartGame.FakeScreen.halfHeight - Cell / 2 * box.sizeY;
		int width = Cell * box.sizeX;
		int height = Cell * box.sizeY;
		GUI.Box(new Rect(x, y, width, height), string.Empty);
		if (!string.IsNullOrEmpty(box.text))
		{
			GUI.Label(new Rect(x + 10, y + 10, width - 20, height - 80), box.text, "CreateCharText");
		}
		if (box.button1 != null)
		{
			// Two buttons share the width in halves; a lone first button is 200 px wide and
			// centred, and a second one without a first is never drawn.
			float buttonWidth = box.button2 != null ? width / 2 - 20 : 200;
			float buttonX = box.button2 != null ? x + 10 : x + width / 2 - 100;
			if (GUI.Button(new Rect(buttonX, y + height - 60, buttonWidth, 50), box.button1))
			{
				Close(box, box.action1);
			}
			if (box.button2 != null && GUI.Button(new Rect(x + width / 2 + 10, y + height - 60, buttonWidth, 50), box.button2))
			{
				Close(box, box.action2);
			}
		}
		// Runs after the buttons, with the box's corner and its size in cells.
		if (box.draw != null)
		{
			box.draw(x, y, box.sizeX, box.sizeY);
		}
	}

	static void Close(DialogBox box, Action action)
	{
		if (action != null)
		{
			action();
		}
		if (boxes.Count > 0 && boxes.Peek() == box)
		{
			boxes.Dequeue();
		}
	}
}
