/*
 * Plays dungeon runs from saved slots: each test starts the game on a prefs text that holds one
 * slot, then goes through Play, the map and fights, and checks the days, the location, the status
 * and the saved record. Strong builds one fixed record with days at 5 and lets the caller set its
 * b list. Fixed Random seeds keep the rooms and fights repeatable.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests
{
	/// <summary>
	/// The record's b key takes the portals argument, seven values. Days are 5, so one Play is
	/// expected to make them 6.
	/// </summary>
	static string Strong(string portals = "0,0,0,0,0,0,0")
	{
		return Game.SavedSlot(0, "[M:Hero][3:11,11,11,11][5:1000][1:4,10000,10,1,-1,15,10000,10,1,-1,100,-1,0,3,-1][9:0,1][a:1,1,1,0,0,0,0,0,0,1][b:" + portals + "][c:500][d:0][e:0]", 5, "1000000000000000000000000000");
	}

	[Fact]
	public void PlayStartsADayInTheFirstRoomOrOnTheMapOnceAPortalIsFound()
	{
		// With every b value at 0, Play is expected to start in Lvl0, add one day and save that
		// day under Days0.
		Game.Continue(Strong());
		Game.Press("Play");
		Game.Wait(0.5f);
		Assert.Equal(6, Portals.Days);
		Assert.Equal(6, Saving.GetInt("Days0", 0));
		Assert.Equal("Lvl0", Game.Here.LocationName);
		Assert.Equal(Mob.BasicStatus.OnLocation, StartGame.Player1.Status);
		Game.Press("Map");
		Game.Wait(0.1f);
		Assert.True(GuiInterface.MapShow);
		Assert.Contains(GUI.LastFrame, c => c.Text == "[01]");
		Assert.Contains(GUI.LastFrame, c => c.Text == "[29]");

		// With the first b value set, Play opens the map instead, and the day is added only when a
		// room is chosen: 5 before the choice, 6 after it.
		Game.Continue(Strong("1,0,0,0,0,0,0"));
		Game.Press("Play");
		Game.Wait(0.1f);
		Assert.True(GuiInterface.MapShow);
		Assert.Equal(5, Portals.Days);
		Assert.Contains(GUI.LastFrame, c => c.Text == "[30]");
		Game.Click(Game.MapRoom(4));
		Game.Wait(0.5f);
		Assert.False(GuiInterface.MapShow);
		Assert.Equal(6, Portals.Days);
		Assert.Equal("Lvl4", Game.Here.LocationName);
		Assert.Single(Game.Here.Players.list);
		Assert.Equal(Mob.BasicStatus.AfterBattle, StartGame.Player1.Status);
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void ExitsLeadOnAPortalIsFoundAndLeadsToTown()
	{
		Game.Continue(Strong());
		// The seed fixes the room's foes, so FightToTheEnd reaches AfterBattle the same way on
		// every run.
		UnityEngine.Random.seed = 7;
		Game.Press("Play");
		Game.Wait(0.5f);
		Game.FightToTheEnd();
		Assert.Equal(Mob.BasicStatus.AfterBattle, StartGame.Player1.Status);
		Game.Press("Go to Lvl1");
		Game.Wait(0.5f);
		Assert.Equal("Lvl1", Game.Here.LocationName);
		Assert.Equal(new Vector2i(0, 0), Game.Here.GetPlayer().Coord);
		Assert.True(Portals.OpenMap[1]);

		// Reloading straight into Lvl4 at the second spawn cell puts the player at (4,5).
		Game.Here.Reload("Lvl4", SpecialHexCellParams.CellType.PlayersSpawn2);
		Game.Wait(0.4f);
		Assert.True(Game.Shows("Portal of the Sunken Hall"));
		Assert.Equal(new Vector2i(4, 5), Game.Here.GetPlayer().Coord);
		Game.FightToTheEnd();
		Assert.Equal(Mob.BasicStatus.AfterBattle, StartGame.Player1.Status);
		Assert.True(Portals.FoundPortals[0]);
		Assert.True(Game.Shows("Go to Lvl5"));
		Game.Press("Back to town");
		Game.Wait(0.5f);
		Assert.Equal(Mob.BasicStatus.InTown, StartGame.Player1.Status);
		// After the return to town, the saved b list records the found portal as its first value.
		Assert.Equal("1,0,0,0,0,0,0", string.Join(",", new MyUtils.PushString(Saving.GetString("slot0")).UnpackIntMass("b")));
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void DefeatSendsThePlayerToTownWithATwentiethOfTheGoldLost()
	{
		Game.Continue(Game.SavedSlot(0, "[M:Weak][3:-9,0,0,0][5:1000][1:][9:][c:500][d:0][e:0]"));
		UnityEngine.Random.seed = 11;
		Game.Press("Play");
		Game.Wait(0.5f);
		// The player only protects, for up to 400 rounds of ten frames each, until HP reaches 0.
		for (int turn = 0; turn < 400 && StartGame.Player1.HP > 0; turn++)
		{
			Host.Program.Frames(10);
			if (StartGame.Player1.YouTurn)
			{
				Host.Program.Pick(Game.Cell(Game.Here.GetPlayer().Coord));
				Game.Press("Protect");
			}
		}
		Assert.Equal(0, StartGame.Player1.HP);
		Game.Wait(3);
		Assert.Equal(Mob.BasicStatus.InTown, StartGame.Player1.Status);
		// 950 is 1000 less a twentieth, which is 50, and HP is refilled to MaxHP.
		Assert.Equal(950, StartGame.Player1.Gold);
		Assert.Equal(StartGame.Player1.MaxHP, StartGame.Player1.HP);
	}

	[Fact]
	public void ChaosSpawnsRandomFoesOnFreeCellsButNotInAFoundPortalsRoom()
	{
		Game.Continue(Game.SavedSlot(0, "[M:Hero][3:0,0,0,0][5:0][1:][9:][b:1,0,0,0,0,0,0][c:500][d:1][e:0]"));
		// Five seeds. Each load of Lvl2 must place one or two foes of type 100, none of them on an
		// obstacle or on (4,5).
		for (int seed = 1; seed < 6; seed++)
		{
			UnityEngine.Random.seed = seed;
			Location location = new Location();
			location.LoadObstacles("Lvl2");
			Location.VisualPlayer[] foes = location.Players.list.Where(p => p.Player != StartGame.Player1).ToArray();
			Assert.InRange(foes.Length, 1, 2);
			Assert.All(foes, f => Assert.Equal(100, f.Player.Type));
			Assert.DoesNotContain(foes, f => f.Coord == new Vector2i(4, 5) || location.Obstacles.Contains(f.Coord));
		}
		// Lvl4, with the first b value set, holds only the player.
		Location portal = new Location();
		portal.LoadObstacles("Lvl4");
		Assert.Single(portal.Players.list);
	}

	[Fact]
	public void AStrangerMayJoinAnUnvisitedRoomAndStrikesTheFoeBesideIt()
	{
		Game.Continue(Game.SavedSlot(0, "[M:Hero][3:0,0,0,0][5:0][1:][9:][c:500][d:0][e:0]"));
		StartGame.Player1.HP = 1;
		UnityEngine.Random.seed = 32;
		Location location = new Location();
		location.LoadObstacles("Lvl2");
		// Seed 32 puts one team-3 stranger at (4,5) and one team-2 monster in Lvl2.
		Location.VisualPlayer stranger = location.Players.list.Single(p => p.Team == 3);
		Location.VisualPlayer monster = location.Players.list.Single(p => p.Team == 2);
		Assert.Equal(new Vector2i(4, 5), stranger.Coord);

		// The player, weaker and listed first, stands far off; the monster is moved beside the stranger.
		location.PathFindMoveObstacle(monster.Coord, new Vector2i(4, 4));
		monster.Coord = new Vector2i(4, 4);
		// With the monster beside it, the stranger keeps its cell and only turns to face it, its
		// Angle matching HexAngle toward the monster.
		stranger.AiTurn();
		Assert.Equal(new Vector2i(4, 5), stranger.Coord);
		Assert.Equal(stranger.Coord.HexAngle(monster.Coord, stranger.Coord.x), stranger.Angle);
	}
}
