using System.Linq;
using MyUtils;
using UnityEngine;
using Xunit;

public class TownTests
{
	static string Record(int gold, string extra = "")
	{
		return PushString.SetString("M", "Hero") + PushString.PackIntMass("3", new[] { 2, 1, 3, 0 }) + PushString.SetString("5", gold.ToString())
			+ PushString.PackIntMass("N", new[] { 1050, 980, 1000, 1000, 1200, 1000, 950 })
			+ PushString.PackIntMass("1", new[] { 0, 50, 2, 1, -1, 100, -1, 0, 3, -1, 5, 80, 0, 1, -1, 22, 100, 11, 1, 1 })
			+ PushString.PackIntMass("9", new[] { 0, 2 }) + PushString.PackIntMass("a", new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 })
			+ PushString.PackIntMass("b", new[] { 1, 0, 0, 0, 0, 0, 0 }) + PushString.PackInt("c", 1250) + extra;
	}

	[Fact]
	public void NewGameChoosesTheModeShowsTheIntroSavesTheKitAndStartsTheFirstBattle()
	{
		Game.Start();
		Game.Press("New game");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("GAME MODE"));
		Host.Program.Key(KeyCode.Escape);
		Game.Wait(0.1f);
		Assert.True(DialogBox.Check());
		Game.Press("New game");
		Game.Wait(0.1f);
		Game.Press("Cancel");
		Game.Wait(0.1f);
		Assert.True(DialogBox.Check());

		Game.Press("New game");
		Game.Wait(0.1f);
		Game.Press("chaos");
		Game.Wait(0.2f);
		Assert.True(Portals.Chaos);
		Intro intro = Engine.FindObjects<Intro>().Single();
		Assert.Equal(Localization.GetPhrase("intromsg2"), intro.Texts[1].text);
		Assert.True(intro.ComixPages[0].activeSelf);
		Host.Program.Click(500, 500);
		Assert.False(intro.ComixPages[0].activeSelf);
		Assert.True(intro.ComixPages[1].activeSelf);
		Host.Program.Click(500, 500);
		Host.Program.Click(500, 500);
		Game.Wait(0.5f);

		Inventory inventory = StartGame.Player1.SelfInventory;
		Assert.Equal(0, inventory.GetEquppedItem(EquipEffect.Weapon).ItemId);
		Assert.Equal(5, inventory.GetEquppedItem(EquipEffect.Armor).ItemId);
		Assert.Equal(3, inventory.GetItemByItemId(100).Quantity);
		Assert.Equal(500, StartGame.Player1.Gold);
		PushString saved = new PushString(Saving.GetString("slot0"));
		Assert.Equal("Player1", saved.GetString("M"));
		Assert.Equal(1, saved.UnpackInt("d"));
		Assert.Equal("Lvl0", Lobby.self.CurrentLocation.LocationName);
		Assert.Equal(Mob.BasicStatus.OnLocation, StartGame.Player1.Status);
		Assert.Equal(2, Lobby.self.CurrentLocation.Players.list.Count);
		Assert.True(Game.Shows("MENU"));
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void ContinueRestoresTheWholeSlotAndShowsTheTown()
	{
		string prefs = Game.SavedSlot(0, Record(1234, PushString.PackInt("d", 1) + PushString.PackInt("e", 2)), 17, "1100000000000000000000000000")
			+ Game.SavedSlot(1, Record(5, PushString.PackInt("d", 0))) + Game.SavedSlot(2, Record(5, PushString.PackInt("d", 1)));
		Game.Start(prefs);
		Assert.True(Game.Shows("CONTINUE (chaos +2)"));
		Assert.True(Game.Shows("CONTINUE (normal)"));
		Assert.True(Game.Shows("CONTINUE (chaos)"));
		Game.Continue(prefs);

		Mob player = StartGame.Player1;
		Assert.Equal(Mob.BasicStatus.InTown, player.Status);
		Assert.Equal("Hero", player.Name);
		Assert.Equal(1234, player.Gold);
		Assert.Equal(new[] { 2, 1, 3, 0 }, new[] { player.Life, player.Endurance, player.Strength, player.Speed });
		Assert.Equal(1.2f, player.Constitution[4], 3);
		Assert.Equal(player.Constitution, Lobby.self.bodyCustom.Scales);
		Item sword = player.SelfInventory.Items[0];
		Assert.Equal(new[] { 50, 2 }, new[] { sword.CurrentDurability, sword.Upgrade });
		Assert.True(player.SelfInventory.CheckItemIsEquipped(sword));
		Assert.Equal(3, player.SelfInventory.Items[1].Quantity);
		Assert.False(player.SelfInventory.CheckItemIsEquipped(player.SelfInventory.Items[1]));
		Item falchion = player.SelfInventory.Items[3];
		Assert.Equal(new[] { 11, Item.Keen }, new[] { falchion.Upgrade, falchion.GetMod() });
		Assert.False(player.SelfInventory.CheckItemIsEquipped(falchion));
		Assert.True(player.SelfPerks.StrongHand);
		Assert.True(Portals.FoundPortals[0]);
		Assert.Equal(12.5f, player.ShopExp, 3);
		Assert.True(Portals.Chaos);
		Assert.Equal(2, Portals.Lvl);
		Assert.Equal(17, Portals.Days);
		Assert.True(Portals.OpenMap[1]);
		Assert.False(Portals.OpenMap[2]);
		Assert.True(Lobby.self.DressingRoom.activeSelf);
		Assert.True(Game.Shows("1,234"));
		Assert.True(Game.Shows("Character"));

		Game.Press("MENU");
		Game.Wait(0.1f);
		Game.Press("Main menu");
		Game.Wait(0.1f);
		Assert.Equal(Mob.BasicStatus.None, StartGame.Player1.Status);
		Assert.True(Game.Shows("CONTINUE (chaos +2)"));
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void DeleteAfterConfirmationRemovesTheSlotItsDaysAndItsMap()
	{
		string prefs = Game.SavedSlot(0, Record(5), 4, "1000000000000000000000000000") + Game.SavedSlot(1, Record(5), 9, "1100000000000000000000000000");
		Game.Start(prefs);
		Game.Press("Del.");
		Game.Wait(0.1f);
		Game.Press("Cancel");
		Game.Wait(0.1f);
		Assert.NotEqual("", Saving.GetString("slot0"));
		Game.Press("Del.");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Delete this save"));
		Game.Press("OK");
		Game.Wait(0.1f);
		Assert.Equal("", Saving.GetString("slot0"));
		Assert.Equal(0, Saving.GetInt("Days0", 0));
		Assert.Equal("", Saving.GetString("OpenMap0"));
		Assert.Equal(9, Saving.GetInt("Days1", 0));
		Assert.Equal("New game", GUI.LastFrame.First(c => c.Kind == "Button").PlainText);
		Assert.True(Game.Shows("CONTINUE (normal)"));
	}
}
