/*
 * Runs a console command once the console text ends in a newline: gold N adds N gold, item N gives
 * one item of a known id, and anything else is answered as unknown; OnGUI shows the last answer.
 */
using UnityEngine;

public class CheatMachine
{
	public static bool ConsoleOn;
	public static string ConsoleString = string.Empty;
	static string answer = string.Empty;

	public static void Update()
	{
		if (!ConsoleOn || !ConsoleString.EndsWith("\n"))
		{
			return;
		}
		string[] words = ConsoleString.Trim().Split(' ');
		ConsoleString = string.Empty;
		int value;
		if (words.Length == 2 && int.TryParse(words[1], out value))
		{
			if (words[0] == "gold")
			{
				StartGame.Player1.Gold += value;
				answer = "gold +" + value;
				return;
			}
			if (words[0] == "item" && VirtualItemDB.GetItem(value) != null)
			{
				StartGame.Player1.SelfInventory.AddItem(new Item(VirtualItemDB.GetItem(value)));
				answer = "item " + value;
				return;
			}
		}
		answer = "unknown command: " + string.Join(" ", words);
	}

	public static void OnGUI()
	{
		if (ConsoleOn && answer.Length > 0)
		{
			GUI.Label(new Rect(5, 40, 600, 30), answer);
		}
	}
}
