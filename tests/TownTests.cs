/*
 * Plays the town and save-slot flows through the test host: new game, continue, slot deletion,
 * attributes, perks, inventory, shop and forge. Each class builds save records, either with
 * PushString helpers or as raw bracketed text. It hands them to Game.Start or Game.Continue
 * through Game.SavedSlot. Tests press controls, wait for a frame, then check the player, the
 * Portals statics, saved preferences and the last GUI frame.
 */
using System.Linq;
using MyUtils;
using UnityEngine;
using Xunit;

public class TownTests
{
	/// <summary>
	/// The continue test reads this back. Key 3 gives Life, Endurance, Strength and Speed, and key
	/// 5 gives the gold. Key N is the constitution times 1000, so 1200 gives 1.2. Key c is shop
	/// experience times 100, so 1250 gives 12.5. The first a and b values set StrongHand and
	/// FoundPortals[0]. Key 1 holds five values per item, so twenty values make four items.
	/// </summary>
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
		// Both Escape and Cancel are tried on the mode dialog, and DialogBox.Check holds after
		// each.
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
		// Choosing chaos sets Portals.Chaos and opens the intro, where each click hides the
		// current comic page and shows the next.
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
		// The new slot carries d as 1 for a chaos game.
		Assert.Equal(1, saved.UnpackInt("d"));
		Assert.Equal("Lvl0", Lobby.self.CurrentLocation.LocationName);
		Assert.Equal(Mob.BasicStatus.OnLocation, StartGame.Player1.Status);
		Assert.True(Lobby.self.CurrentLocation.Players.list.Count >= 2);
		Assert.True(Game.Shows("MENU"));
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void ContinueRestoresTheWholeSlotAndShowsTheTown()
	{
		// Slot 0 has d 1 and e 2, slot 1 has d 0 and slot 2 has d 1, giving the chaos +2, normal
		// and chaos labels; slot 0 also gets 17 days and a map whose first two entries are set.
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
		// Returning to the main menu clears every Portals static checked here, while slot 0 still
		// offers to continue.
		Game.Press("Main menu");
		Game.Wait(0.1f);
		Assert.Equal(Mob.BasicStatus.None, StartGame.Player1.Status);
		Assert.True(Game.Shows("CONTINUE (chaos +2)"));
		Assert.False(Portals.FoundPortals[0] || Portals.Chaos || Portals.OpenMap[0]);
		Assert.Equal(0, Portals.Days + Portals.Lvl);
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void DeleteAfterConfirmationRemovesTheSlotItsDaysAndItsMap()
	{
		// Slot 0 has 4 days and slot 1 has 9; only the keys of slot 0 must go.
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
		// The first drawn button turns into New game for the emptied slot 0, while slot 1 keeps
		// its continue label.
		Assert.Equal("New game", GUI.LastFrame.First(c => c.Kind == "Button").PlainText);
		Assert.True(Game.Shows("CONTINUE (normal)"));
	}
}

public class TownTabTests
{
	/// <summary>
	/// This is a raw slot-0 record of seven five-value items; perks replaces the a list, and d is
	/// 0, so the game is normal.
	/// </summary>
	static string Record(int gold, string perks = "1,0,0,0,0,0,0,0,0,0")
	{
		return Game.SavedSlot(0, "[M:Hero][3:2,1,3,0][5:" + gold + "][1:0,50,2,1,-1,100,-1,0,3,-1,5,80,0,1,-1,22,100,11,1,1,1,150,0,1,-1,2,200,0,1,-1,8,150,0,1,-1][9:0,2][a:" + perks + "][b:0,0,0,0,0,0,0][c:1250][d:0][e:0]");
	}

	[Fact]
	public void AttributesAreBoughtWithGoldAtRisingPricesUpToEleven()
	{
		// The first CreateCharText button raises Life from 2 to 3 for 974 gold, and it also raises
		// MaxHP and the saved key 3.
		Game.Continue(Record(2000));
		Mob player = StartGame.Player1;
		Assert.Equal(7, player.Lvl);
		Assert.True(Game.Shows("974"));
		int hp = (int)player.MaxHP;
		Game.Click(Game.Controls("CreateCharText").First(c => c.Kind == "Button"));
		Game.Wait(0.2f);
		Assert.Equal(3, player.Life);
		Assert.Equal(2000 - 974, player.Gold);
		Assert.True(player.MaxHP > hp);
		Assert.Equal(3, new PushString(Saving.GetString("slot0")).UnpackIntMass("3")[0]);
		// 2000 - 974 leaves 1026 gold, below the next Life price 1071, which is drawn in red, and
		// no buy button remains.
		Assert.DoesNotContain(GUI.LastFrame, c => c.Kind == "Button" && c.Style == "CreateCharText");
		Assert.True(Game.Shows("1071"));
		Assert.Contains(GUI.LastFrame, c => c.Text == "<color=red>1071</color>");
		Assert.True(Game.Shows(player.DamageToString()));

		// With ample gold and Speed at 11, three buttons are drawn, so the attribute at 11 gets
		// none.
		player.Speed = 11;
		player.Gold = 100000;
		Game.Wait(0.1f);
		Assert.Equal(3, Game.Controls("CreateCharText").Count(c => c.Kind == "Button"));
	}

	[Fact]
	public void APerkIsBoughtAfterConfirmationAndMakesTheNextDearer()
	{
		Game.Continue(Record(5000));
		Mob player = StartGame.Player1;
		int defence = player.GetAverageDefence();
		// The raw click lands where Tab(268) clicks in the shop tests and brings up five perk
		// buttons; the first, DODGER, costs 1890.
		Host.Program.Click(394, 81);
		Game.Wait(0.1f);
		DrawnControl[] perks = Game.Controls("SpecialTapButton");
		Assert.Equal(5, perks.Length);
		Assert.True(Game.Shows("1890"));
		Game.Click(perks[0]);
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Learn the perk DODGER for 1890 gold?"));
		Game.Press("NO");
		Game.Wait(0.1f);
		Assert.False(player.SelfPerks.Dodger);
		Game.Click(perks[0]);
		Game.Wait(0.1f);
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.True(player.SelfPerks.Dodger);
		Assert.Equal(5000 - 1890, player.Gold);
		// Afterwards one perk button is left, and the next price is 2646, which is 1.4 times 1890.
		// Dodger is saved as the second value under key a.
		Assert.Single(Game.Controls("SpecialTapButton"));
		Assert.True(Game.Shows("2646"));
		Assert.True(player.GetAverageDefence() > defence);
		Assert.Equal("1,1,0,0,0,0,0,0,0,0", string.Join(",", new PushString(Saving.GetString("slot0")).UnpackIntMass("a")));
	}

	[Fact]
	public void InventoryShowsTypesAndPagesPutsOnAndTakesOffAndStacksPotions()
	{
		Game.Continue(Record(100));
		Inventory inventory = StartGame.Player1.SelfInventory;
		// The seven items fill two pages of five, so page 2 shows the remaining two.
		Game.Press("Inventory");
		Game.Wait(0.1f);
		Assert.Equal(5, Game.Controls("SpecialTapButton").Length);
		Assert.True(Game.Shows("1/2"));
		Assert.True(Game.Shows("Short sword +2"));
		Game.Click(Game.Controls("ItemText").First(c => c.Kind == "Button" && c.Rect.x > 200));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("2/2"));
		Assert.Equal(2, Game.Controls("SpecialTapButton").Length);

		// Item-type tabs are found by their text and inactive style; this one lists four items,
		// Gladius among them and no potion.
		Game.Click(GUI.LastFrame.First(c => c.Text == "[134]" && c.Style == "ItemTypeTab(Inactive)"));
		Game.Wait(0.1f);
		Assert.Equal(4, Game.Controls("SpecialTapButton").Length);
		Assert.True(Game.Shows("Gladius"));
		Assert.False(Game.Shows("Healing potion"));
		// A click on Gladius equips it and swaps the doll's weapon model from the short sword's; a
		// second click takes it off and leaves the weapon slot null.
		Game.Click(Game.TapButtonOf("Gladius"));
		Game.Wait(0.1f);
		Assert.Equal(1, inventory.GetEquppedItem(EquipEffect.Weapon).ItemId);
		Assert.True(Lobby.self.Doll.EquipmentList.Single(g => g.name == "Weapon1(RHand)").activeSelf);
		Assert.False(Lobby.self.Doll.EquipmentList.Single(g => g.name == "Weapon0(RHand)").activeSelf);
		Game.Click(Game.TapButtonOf("Gladius"));
		Game.Wait(0.1f);
		Assert.Null(inventory.Paperdoll[EquipEffect.Weapon]);
		Assert.False(Lobby.self.Doll.EquipmentList.Single(g => g.name == "Weapon1(RHand)").activeSelf);

		Game.Click(GUI.LastFrame.First(c => c.Text == "[135]" && c.Style == "ItemTypeTab(Inactive)"));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Quantity: 3"));
		Assert.Single(Game.Controls("SpecialTapButton"));
	}
}

public class ShopAndForgeTests
{
	/// <summary>
	/// This is a raw record of six five-value items; portals fills the b list and chaos becomes the
	/// d value.
	/// </summary>
	static string Record(int gold, string portals = "0,0,0,0,0,0,0", int chaos = 0)
	{
		return Game.SavedSlot(0, "[M:Hero][3:2,1,3,0][5:" + gold + "][1:0,50,2,1,-1,100,-1,0,3,-1,5,80,0,1,-1,22,100,11,1,1,1,150,0,1,-1,2,200,0,1,-1][9:0,2][a:0][b:" + portals + "][c:1250][d:" + chaos + "][e:0]");
	}

	/// <summary>
	/// It clicks at (126 + x, 82), so Tab(0) hits the first tab and Tab(268) hits (394, 82).
	/// </summary>
	static void Tab(int x)
	{
		Host.Program.Click(40 + x + 86, 100 - 36 + 18);
		Game.Wait(0.1f);
	}

	[Fact]
	public void ShopBuysAfterConfirmationSellsForAThirdAndBuysBack()
	{
		// Gladius costs 150, leaving 350 and a second item with id 1; Broadsword on this tab is
		// beyond that gold.
		Game.Continue(Record(500));
		Mob player = StartGame.Player1;
		Game.Press("Shop");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("1/3"));
		Game.Click(Game.TapButtonOf("Gladius"));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Gladius for 150 gold?"));
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Equal(350, player.Gold);
		Assert.Equal(2, player.SelfInventory.Items.Count(i => i.ItemId == 1));
		Game.Click(Game.TapButtonOf("Broadsword"));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Not enough money."));
		Game.Press("OK");
		Game.Wait(0.1f);

		// On the second tab the Broadsword sells for 125, taking gold from 350 to 475.
		Tab(268);
		Assert.True(Game.Shows("Broadsword"));
		Game.Click(Game.TapButtonOf("Broadsword"));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Broadsword for 125 gold?"));
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Equal(475, player.Gold);
		Assert.DoesNotContain(player.SelfInventory.Items, i => i.ItemId == 2);
		// Back on the buying tab, two page turns reach page 3/3, where the sold Broadsword is
		// bought back, and gold falls from 475 to 95, a price of 380.
		Tab(0);
		Game.Click(GUI.LastFrame.First(c => c.Kind == "Button" && c.Style == "ItemText" && c.Rect.x > 200));
		Game.Click(GUI.LastFrame.First(c => c.Kind == "Button" && c.Style == "ItemText" && c.Rect.x > 200));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("3/3"));
		Game.Click(Game.TapButtonOf("Broadsword"));
		Game.Wait(0.1f);
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Contains(player.SelfInventory.Items, i => i.ItemId == 2);
		Assert.Equal(95, player.Gold);
		Assert.False(Game.Shows("Broadsword"));
		Assert.False(Game.Shows("Piercer"));
	}

	[Fact]
	public void AssortmentGrowsWithShopExperienceHasItsChaosListAndItem28AfterTheFourthPortal()
	{
		Game.Continue(Record(400, "0,0,0,1,0,0,0", 1));
		// GetInventory reads the current statics on each call, so changing them between calls
		// changes the list; here, with chaos and the fourth portal found, it ends with item 28.
		StartGame.Player1.ShopExp = 7;
		int[] ids = Shop.Self.GetInventory().Items.Select(i => i.ItemId).ToArray();
		Assert.Equal(new[] { 1, 22, 27, 23, 100, 2, 5, 28 }, ids);
		// Experience 9 without chaos or the fourth portal gives nine ids and no 28; setting Lvl to
		// 1 alone puts 28 back at the end.
		StartGame.Player1.ShopExp = 9;
		Portals.Chaos = false;
		Portals.FoundPortals[3] = false;
		Assert.Equal(new[] { 1, 27, 23, 2, 100, 8, 7, 9, 6 }, Shop.Self.GetInventory().Items.Select(i => i.ItemId).ToArray());
		Portals.Lvl = 1;
		Assert.Equal(28, Shop.Self.GetInventory().Items.Last().ItemId);
	}

	[Fact]
	public void SoldItemsListKeepsTheLastFive()
	{
		Game.ResetStatics();
		VirtualItemDB.LoadItemDB();
		StartGame.Player1.ShopExp = 0;
		Item[] sold = Enumerable.Range(0, 6).Select(i => new Item(VirtualItemDB.GetItem(i))).ToArray();
		// Of the six sold items only the last five are kept in order, so removing the dropped
		// first one returns false.
		foreach (Item item in sold) Shop.Self.AddSelledItem(item);
		Assert.Equal(sold.Skip(1), Shop.Self.GetInventory().Items);
		Assert.True(Shop.Self.RemoveItemFromSelledItem(sold[3]));
		Assert.False(Shop.Self.RemoveItemFromSelledItem(sold[0]));
	}

	[Fact]
	public void ForgeRepairsOneAllOrTheWornAndUpgrades()
	{
		Game.Continue(Record(5000));
		Mob player = StartGame.Player1;
		// The falchion is worn down to 10 so that it differs from the other worn items.
		Item sword = player.SelfInventory.Items[0];
		Item jerkin = player.SelfInventory.Items[2];
		Item falchion = player.SelfInventory.Items[3];
		falchion.CurrentDurability = 10;
		Game.Press("Forge");
		Game.Wait(0.1f);
		Game.Click(Game.TapButtonOf("Short sword"));
		Game.Wait(0.1f);
		int cost = sword.RepairCost;
		Assert.True(Game.Shows("Short sword +2 for " + cost + " gold?"));
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Equal(sword.Durability, sword.CurrentDurability);
		Assert.Equal(5000 - cost, player.Gold);

		int gold = player.Gold;
		int worn = jerkin.RepairCost;
		// Forge buttons are pressed by a label equal to a cost. The one showing the jerkin's cost
		// repairs the jerkin but leaves the falchion at 10. The one showing the falchion's cost
		// then repairs the falchion.
		Game.Press(worn.ToString());
		Game.Wait(0.1f);
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Equal(jerkin.Durability, jerkin.CurrentDurability);
		Assert.Equal(10, falchion.CurrentDurability);
		Assert.Equal(gold - worn, player.Gold);
		gold = player.Gold;
		int all = falchion.RepairCost;
		Game.Press(all.ToString());
		Game.Wait(0.1f);
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Equal(falchion.Durability, falchion.CurrentDurability);
		Assert.Equal(gold - all, player.Gold);

		// Tab(268) opens upgrading, where Gladius at Items[4] goes from upgrade 0 to 1 for its
		// UpgradeCost.
		Tab(268);
		Item gladius = player.SelfInventory.Items[4];
		gold = player.Gold;
		cost = gladius.UpgradeCost;
		Game.Click(Game.TapButtonOf("Gladius"));
		Game.Wait(0.1f);
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.Equal(1, gladius.Upgrade);
		Assert.Equal(gold - cost, player.Gold);

		Game.Click(Game.TapButtonOf("Falchion +11"));
		Game.Wait(0.1f);
		Assert.True(Game.Shows("may break"));
		// Fixing the Unity random seed makes the outcome repeatable; with seed 1 the +11 falchion
		// breaks and leaves the inventory.
		UnityEngine.Random.seed = 1;
		Game.Press("YES");
		Game.Wait(0.2f);
		Assert.DoesNotContain(falchion, player.SelfInventory.Items);
		Assert.True(Game.Shows("The item broke"));
	}
}
