/*
 * Drives the end of the game and the leaderboard against a local LeaderboardServer on a free
 * loopback port. The game learns of the server from a LeaderboardServer line in the prefs text.
 * Network work runs in StartGame coroutines, so WaitFor steps frames until they finish, and the
 * server is stopped in finally whether the asserts pass or not.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MyUtils;
using UnityEngine;
using Xunit;

public class EndingTests
{
	/// <summary>
	/// Listening on port 0 lets the system pick an unused port. The port is read, then released so
	/// the server can bind it.
	/// </summary>
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// Each step runs one frame and sleeps 2 ms so socket work can progress. After 2000 steps it
	/// returns without failing, which leaves the next assert to catch a timeout.
	/// </summary>
	static void WaitFor(System.Func<bool> done)
	{
		for (int frame = 0; frame < 2000 && !done(); frame++)
		{
			Host.Program.Frames(1);
			System.Threading.Thread.Sleep(2);
		}
	}

	/// <summary>
	/// Play opens the map, room 27 leads to Lvl27, and picking Secret enters nihil. With weakEgo,
	/// the type-16 foe is left at 1 HP with all four of its AiDrink options off.
	/// </summary>
	static void EnterNihilAndWin(bool weakEgo)
	{
		Game.Press("Play");
		Game.Wait(0.1f);
		Game.Click(Game.MapRoom(27));
		Game.Wait(0.5f);
		Assert.Equal("Lvl27", Game.Here.LocationName);
		Host.Program.Pick("Secret");
		Game.Wait(0.5f);
		Assert.Equal("nihil", Game.Here.LocationName);
		Assert.True(Game.Shows("Nihil"));
		if (weakEgo)
		{
			Mob ego = Game.Here.Players.list.Single(p => p.Player.Type == 16).Player;
			ego.HP = 1;
			ego.AiDrinkLife = ego.AiDrinkSpeed = ego.AiDrinkArmor = ego.AiDrinkAccuracy = false;
		}
		Game.FightToTheEnd();
		Game.Wait(2);
	}

	[Fact]
	public void TheThirdEgoWonEndsTheGameKeepsTheScoreAndMakesTheSlotANewGamePlus()
	{
		int port = FreePort();
		LeaderboardServer server = new LeaderboardServer(port);
		try
		{
			// Days start at 40 and all seven b values are set. Each Play adds one day, so the
			// third win comes on day 43.
			Game.Continue("LeaderboardServer\t127.0.0.1:" + port + "\n" + Game.SavedSlot(0, "[M:Hero][3:11,11,11,11][5:1000][1:4,10000,10,1,-1,15,10000,10,1,-1][9:0,1][a:1,1,1,0,0,0,0,0,0,1][b:1,1,1,1,1,1,1][c:500][d:0][e:0]", 40));
			UnityEngine.Random.seed = 1;
			EnterNihilAndWin(false);
			Assert.Equal(Mob.BasicStatus.InTown, StartGame.Player1.Status);
			Assert.Equal(1, Portals.EgoCounter);
			EnterNihilAndWin(true);
			Assert.Equal(2, Portals.EgoCounter);
			Assert.Equal(Mob.BasicStatus.InTown, StartGame.Player1.Status);
			EnterNihilAndWin(true);

			// After the third win, the status is None and the ending names 43 days. The score is
			// saved with h:1 and reported as normalDays.
			Assert.Equal(Mob.BasicStatus.None, StartGame.Player1.Status);
			Assert.True(Game.Shows("in 43 days"));
			WaitFor(() => StartGame.Self.coroutines.Count == 0);
			Assert.Equal("[leaderboard:[[M:Hero][g:43][h:1]]]", Saving.GetString("leaderboardNormal"));
			Assert.Contains(new System.Collections.Generic.KeyValuePair<string, int>("normalDays", 43), UnityGameCenter.Reported);
			// The click dismisses the ending, after which no dialog is pending and the menu offers
			// a chaos continue.
			Host.Program.Click(10, 500);
			Game.Wait(0.1f);
			Assert.True(DialogBox.Check());
			Assert.True(Game.Shows("CONTINUE (chaos +1)"));
			// The slot keeps e at 1 and has its b list and Days0 cleared. A new game on it starts
			// with gold, life and Lvl all at 0.
			PushString slot = new PushString(Saving.GetString("slot0"));
			Assert.Equal(1, slot.UnpackInt("e"));
			Assert.Equal("0,0,0,0,0,0,0", string.Join(",", slot.UnpackIntMass("b")));
			Assert.Equal(0, Saving.GetInt("Days0", 0));
			Game.NewGame();
			Assert.Equal(new[] { 0, 0, 0 }, new[] { StartGame.Player1.Gold, StartGame.Player1.Life, Portals.Lvl });
			Assert.Empty(Game.Errors());
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LeaderboardShowsLocalListsByDaysTheGlobalListAndSendsKeptScoresAtStart()
	{
		int port = FreePort();
		// The local lists hold scores with h flags: Ann and Cid at 1, Bob at 0.
		string local = PushString.SetStrings("leaderboard", new[] { "[M:Ann][g:12][h:1]", "[M:Bob][g:30][h:0]" });
		string chaos = PushString.SetStrings("leaderboard", new[] { "[M:Cid][g:7][h:1]" });
		// No server is listening yet, so scores can only be kept locally.
		Game.Start("LeaderboardServer\t127.0.0.1:" + port + "\nleaderboardNormal\t" + local + "\nleaderboardChaos\t" + chaos + "\n");
		WaitFor(() => StartGame.Self.coroutines.Count == 0);
		// Eve's score is set while the server is down, so it is kept with h:0.
		StartGame.Self.StartCoroutine(StartGame.Self.LeaderBord.Set(LeaderBoardAndroid.Mode.Normal, "Eve", 40));
		WaitFor(() => Saving.GetString("leaderboardNormal").Contains("[M:Eve][g:40][h:0]"));
		Assert.Contains("[M:Eve][g:40][h:0]", Saving.GetString("leaderboardNormal"));
		WaitFor(() => StartGame.Self.coroutines.Count == 0);

		LeaderboardServer server = new LeaderboardServer(port);
		try
		{
			// Restarting on the same prefs with the server up sends the kept h:0 scores, and Bob's
			// flag turns to 1.
			Host.Program.Start(Game.Prefs);
			WaitFor(() => StartGame.Self.coroutines.Count == 0);
			Assert.Contains("[M:Bob][g:30][h:1]", Saving.GetString("leaderboardNormal"));
			Game.Wait(3);
			StartGame.Self.StartCoroutine(StartGame.Self.LeaderBord.Set(LeaderBoardAndroid.Mode.Normal, "Dee", 3));
			WaitFor(() => StartGame.Self.coroutines.Count == 0);

			Game.Press("LEADERBOARD");
			Game.Wait(0.1f);
			Assert.True(Game.Shows("NORMAL MODE"));
			string[] names = GUI.LastFrame.Where(c => c.Style == "CreateCharText2").Select(c => c.PlainText).ToArray();
			// The local normal list is ordered by fewest days: Dee 3, Ann 12, Bob 30, Eve 40.
			Assert.Equal(new[] { "Dee", "Ann", "Bob", "Eve" }, names);
			Game.Click(GUI.LastFrame.First(c => c.Style == "ItemText" && c.Kind == "Button"));
			Game.Wait(0.1f);
			Assert.True(Game.Shows("CHAOS MODE"));
			Assert.Equal(new[] { "Cid" }, GUI.LastFrame.Where(c => c.Style == "CreateCharText2").Select(c => c.PlainText));

			// Opens the global list. It holds Dee, Bob and Eve, and its chaos list is empty; Ann
			// and Cid, both at h:1 from the start, appear in neither.
			Host.Program.Click(960 - 221 + 268 + 86, 63 + 18);
			WaitFor(() => StartGame.Self.coroutines.Count == 0);
			Assert.Equal(new[] { "Dee", "Bob", "Eve" }, GUI.LastFrame.Where(c => c.Style == "CreateCharText2").Select(c => c.PlainText));
			Game.Click(GUI.LastFrame.First(c => c.Style == "ItemText" && c.Kind == "Button"));
			WaitFor(() => StartGame.Self.coroutines.Count == 0);
			Assert.True(Game.Shows("CHAOS MODE"));
			Assert.DoesNotContain(GUI.LastFrame, c => c.Style == "CreateCharText2");
			// Escape leaves the leaderboard with no dialog pending.
			Host.Program.Key(KeyCode.Escape);
			Game.Wait(0.1f);
			Assert.True(DialogBox.Check());
		}
		finally
		{
			server.Stop();
		}
	}
}
