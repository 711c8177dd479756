/*
 * Shows the last gold change for two seconds after Set, as +N in a gold tone or as a red negative
 * number; a zero change shows nothing.
 */
using UnityEngine;

public class AddGold
{
	static int change;
	static float shownUntil;

	public static void Set(int gold, int value)
	{
		change = value;
		shownUntil = Time.time + 2f;
	}

	public static void Draw()
	{
		if (change == 0 || Time.time > shownUntil)
		{
			return;
		}
		string color = change > 0 ? "#dab876" : "red";
		GUI.Label(new Rect(StartGame.FakeScreen.halfWidth + 60, 37, 150, 30), "<size=14><color=" + color + ">" + (change > 0 ? "+" : string.Empty) + change + "</color></size>", "CreateCharText");
	}
}
