// Stand-in for the Game Center plug-in, which cannot run here: it records the scores reported and shows nothing.
using System.Collections.Generic;

public class UnityGameCenter
{
	public static List<KeyValuePair<string, int>> Reported = new List<KeyValuePair<string, int>>();

	public static void ReportScore(string board, int score)
	{
		Reported.Add(new KeyValuePair<string, int>(board, score));
	}

	public static void ShowLeaderboard()
	{
	}
}
