using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	static void WaitForTurn()
	{
		for (int frame = 0; frame < 1000 && !StartGame.Player1.YouTurn && StartGame.Player1.Status == Mob.BasicStatus.OnLocation; frame++) Host.Program.Frames(1);
	}

	[Fact]
	public void ABattleIsFoughtThroughTheActionMenuAndWon()
	{
		Game.Start();
		UnityEngine.Random.seed = 3;
		Game.NewGame();
		Mob player = StartGame.Player1;
		Assert.True(player.YouTurn);
		Location.VisualPlayer me = Game.Here.GetPlayer();

		Host.Program.Pick(Game.Cell(me.Coord));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Protect"));
		Game.Press("Use item");
		Game.Wait(0.1f);
		Assert.Equal("BattleInventory", GuiInterface.CurrentTab);
		Game.Click(Game.TapButtonOf("Healing potion"));
		Game.Wait(0.1f);
		Assert.Equal(2, player.SelfInventory.GetItemByItemId(100).Quantity);
		Assert.True(player.Effects[(int)Mob.Effect.HpRegen] > 0);
		Assert.False(player.YouTurn);
		Assert.Equal("", GuiInterface.CurrentTab);

		Game.Press("Speed x 1");
		Assert.Equal(2, Time.timeScale);
		Location.VisualPlayer enemy = Game.Here.Players.list.Single(p => p != me);
		WaitForTurn();
		Assert.True(player.YouTurn);
		Vector2i from = me.Coord;
		Game.Fight();
		Assert.NotEqual(from, me.Coord);
		enemy.Player.DropChanse = 1;
		enemy.Player.ItemsToDropIDs = new[] { 0 };
		for (int turn = 0; turn < 80 && !enemy.die; turn++) Game.Fight("Head");
		for (int frame = 0; frame < 100 && !Game.Shows("Weapon0"); frame++) Host.Program.Frames(1);
		Assert.InRange(GUI.LastFrame.Single(c => c.PlainText == "Weapon0").Rect.x, 0, 1920 - 400);
		Game.FightToTheEnd();
		Assert.True(enemy.die);
		Assert.Equal(Mob.BasicStatus.AfterBattle, player.Status);
		Assert.True(player.Gold > 0);
		Assert.True(Game.Shows("Go to Lvl1"));
		Game.Press("Inventory");
		Game.Wait(0.1f);
		for (int drink = 0; drink < 2; drink++)
		{
			Game.Click(Game.TapButtonOf("Healing potion"));
			Game.Wait(0.1f);
		}
		Assert.Null(player.SelfInventory.GetItemByItemId(100));
		Assert.False(Game.Shows("Healing potion"));
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void ASpeedPotionShortensTurnsAndArmourGuardsAndWearsTheLimbItCovers()
	{
		Game.ResetStatics();
		VirtualItemDB.LoadItemDB();
		Mob mob = new Mob();
		mob.Speed = 5;
		int plain = mob.SpeedTime;
		mob.Effects[(int)Mob.Effect.TimeAdd] = 100;
		Assert.Equal((int)(plain * 0.8f), mob.SpeedTime);

		Item rightGauntlet = new Item(VirtualItemDB.GetItem(21)), leftGreave = new Item(VirtualItemDB.GetItem(24)), rightGreave = new Item(VirtualItemDB.GetItem(25));
		foreach (Item item in new[] { rightGauntlet, leftGreave, rightGreave })
		{
			mob.SelfInventory.AddItem(item);
			mob.SelfInventory.EquipItem(item);
		}
		Assert.True(mob.GetDefence(Mob.RightHand) > mob.GetDefence(Mob.LeftHand));
		UnityEngine.Random.seed = 1;
		for (int hit = 0; hit < 40; hit++)
		{
			mob.GetAbsorb(Mob.RightLeg);
		}
		Assert.Equal(leftGreave.Durability, leftGreave.CurrentDurability);
		Assert.True(rightGreave.CurrentDurability < rightGreave.Durability);
	}

	[Fact]
	public void TheMenuOffersWhatTheCellAndTheCostsAllow()
	{
		Game.Start();
		UnityEngine.Random.seed = 3;
		Game.NewGame();
		Mob player = StartGame.Player1;
		Location.VisualPlayer me = Game.Here.GetPlayer();
		Location.VisualPlayer enemy = Game.Here.Players.list.Single(p => p != me);
		Assert.Equal(new Vector2i(0, 0), me.Coord);

		Host.Program.Pick("[i:0][j:1]");
		Game.Wait(0.1f);
		Assert.Equal(ActionMenu.MenuType.OnEmptyCell, ActionMenu.Self.Type);
		Assert.True(Game.Shows("Move") && Game.Shows("Sprint") && Game.Shows("Protect"));
		DrawnControl move = Host.Program.Find("Move");
		Input.GuiMouse = move.Rect.center;
		Game.Wait(0.04f);
		Assert.True(Game.Shows("+" + player.MoveTime));
		Host.Program.Key(KeyCode.Escape);
		Assert.False(ActionMenu.Self.Enable);

		me.Angle = 0;
		Host.Program.Pick("[i:1][j:0]");
		Game.Wait(0.1f);
		Assert.Equal(ActionMenu.MenuType.OnBackEmptyCell, ActionMenu.Self.Type);
		Assert.True(Game.Shows("Retreat"));
		Assert.False(Game.Shows("Sprint"));
		Host.Program.Click(10, 500);
		Assert.False(ActionMenu.Self.Enable);

		Host.Program.Pick("[i:4][j:4]");
		Game.Wait(0.1f);
		Assert.False(ActionMenu.Self.Enable);

		Game.Here.PathFindMoveObstacle(enemy.Coord, new Vector2i(1, 1));
		enemy.Coord = new Vector2i(1, 1);
		player.SP = player.AttackSpCost * 2 - 1;
		Host.Program.Pick("[i:1][j:1]");
		Game.Wait(0.1f);
		Assert.Equal(ActionMenu.MenuType.OnEnemy, ActionMenu.Self.Type);
		DrawnControl[] offers = GUI.LastFrame.Where(c => c.Style == "ActionButton").ToArray();
		Assert.Equal(new[] { "Left arm", "Left leg", "Head", "Body", "Right arm", "Right leg", "Power attack", "Soul destruction" }, offers.Select(c => c.PlainText));
		Assert.True(offers.Take(7).All(c => c.Enabled));
		Assert.False(offers[7].Enabled);
		Assert.True(offers[0].Rect.x < offers[2].Rect.x && offers[2].Rect.x < offers[4].Rect.x);
		Input.GuiMouse = offers[6].Rect.center;
		Game.Wait(0.04f);
		Assert.True(Game.Shows("-" + (int)(player.AttackSpCost * 1.8f)));
		Game.Press("Left leg");
		Assert.False(ActionMenu.Self.Enable);
		Assert.False(player.YouTurn);
	}

	[Fact]
	public void TheHexLayoutMatchesHexAngleAndPathsGoAroundObstacles()
	{
		foreach (Vector2i from in new[] { new Vector2i(2, 2), new Vector2i(3, 2) })
		{
			int found = 0;
			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					Vector2i to = new Vector2i(from.x + dx, from.y + dy);
					if (to == from || !from.IsHexNeighbor(to)) continue;
					found++;
					Vector3 a = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(from.x, from.y));
					Vector3 b = ConvertCoords.ConvertCatresianCoordToWorldHexCoord(new Vector2(to.x, to.y));
					Assert.Equal(Math.Sqrt(3), Vector3.Distance(a, b), 3);
					double angle = from.HexAngle(to, from.x) * Math.PI / 180;
					Assert.Equal(Math.Sin(angle) * Math.Sqrt(3), b.x - a.x, 3);
					Assert.Equal(Math.Cos(angle) * Math.Sqrt(3), b.z - a.z, 3);
				}
			}
			Assert.Equal(6, found);
		}

		PathFind.World world = new PathFind.World(new Vector2i(5, 5));
		foreach (Vector2i wall in new[] { new Vector2i(2, 0), new Vector2i(2, 1), new Vector2i(2, 2), new Vector2i(2, 3), new Vector2i(0, 0), new Vector2i(4, 2) }) world.MarkPosition(wall, true);
		PathFind.SearchNode node = PathFind.PathFinder.FindPath(world, new PathFind.Point3D(0, 0, 0), new PathFind.Point3D(4, 2, 0));
		Vector2i previous = new Vector2i(0, 0);
		int steps = 0;
		for (node = node.next; node != null; node = node.next, steps++)
		{
			Vector2i cell = new Vector2i(node.position.X, node.position.Y);
			Assert.True(previous.IsHexNeighbor(cell));
			Assert.True(cell == new Vector2i(4, 2) || world.PositionIsFree(cell));
			previous = cell;
		}
		Assert.Equal(new Vector2i(4, 2), previous);
		Assert.True(steps >= 6);
		world.MarkPosition(new Vector2i(2, 4), true);
		Assert.Null(PathFind.PathFinder.FindPath(world, new PathFind.Point3D(0, 0, 0), new PathFind.Point3D(4, 2, 0)));
	}
}
