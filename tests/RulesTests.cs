/*
 * Checks game rules one at a time: saving and loading a slot record, timers, the dialog queue, and
 * inventory stacking and equipping. Tests that need the screen start the whole game; the others
 * only reset statics and load what they use.
 */
using System.Collections.Generic;
using System.Linq;
using MyUtils;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void ASaveWithAnyNameAndAMissingKeyReadsBack()
	{
		Game.Start();
		Mob player = StartGame.Player1;
		// The name holds brackets, a colon, a backslash, a newline and an embedded [M:x], and all
		// of it must read back unchanged.
		player.Name = "Ива[н]: \\ ]\n[M:x]";
		player.GiveEquip();
		player.Save();
		StartGame.Player1 = new Mob();
		StartGame.Player1.Load();
		Assert.Equal(player.Name, StartGame.Player1.Name);
		// The items from GiveEquip, ids 0, 100 and 5, are expected in this order after loading.
		Assert.Equal(new[] { 0, 100, 5 }, StartGame.Player1.SelfInventory.Items.Select(i => i.ItemId).ToArray());

		// A slot holding only M shows an empty name followed by " (normal)". Each missing key
		// reads as null, 0, an empty list or an empty string, depending on the getter used.
		Saving.SetString("slot1", PushString.SetString("M", "Bare"));
		StartGame.Self.UpdateNames();
		Assert.Equal(" (normal)", StartGame.Names[1]);
		PushString bare = new PushString(Saving.GetString("slot1"));
		Assert.Null(bare.UnpackInt("d"));
		Assert.Equal(0, bare.GetInt("e"));
		Assert.Empty(bare.UnpackIntMass("1"));
		Assert.Equal("", bare.GetString("5"));
	}

	[Fact]
	public void TimersRunOnGameTimeAndFramesAndMayStartTimers()
	{
		Game.ResetStatics();
		Engine.Reset();
		List<string> fired = new List<string>();
		// At timeScale 2, the game-time timer runs on game time, while the frame timers count
		// frames.
		Time.timeScale = 2;
		new UnityTimer.Timer(() => fired.Add("timer"), 1f);
		new UnityTimer.FrameTimer(() => { fired.Add("frames"); new UnityTimer.FrameTimer(() => fired.Add("chained"), 1); }, 3);
		Host.Program.Frames(2);
		Assert.Empty(fired);
		// The 3-frame timer fires in frame 3, and the timer it starts fires one frame later, in
		// frame 4. The 1 s timer fires only between frames 24 and 26.
		Host.Program.Frames(2);
		Assert.Equal(new[] { "frames", "chained" }, fired);
		Host.Program.Frames(20);
		Assert.Equal(2, fired.Count);
		Host.Program.Frames(2);
		Assert.Equal(3, fired.Count);
		Time.timeScale = 1;
	}

	[Fact]
	public void DialogsShowOneAtATimeFromTheFrameAfterTheyAreQueued()
	{
		Game.Start();
		List<string> chosen = new List<string>();
		DialogBox.AddDialogBox("first", "A", () => chosen.Add("A"), "B", () => chosen.Add("B"));
		DialogBox.AddDialogBox("second", "OK", null, null, null);
		// A dialog queued now shows only from the next frame, yet Check is already false here,
		// before anything is drawn.
		Assert.False(DialogBox.Check());
		Game.Wait(0.04f);
		Assert.True(Game.Shows("first"));
		Assert.False(Game.Shows("second"));
		// While a dialog is showing, the menu's New game button is drawn disabled.
		Assert.DoesNotContain(GUI.LastFrame, c => c.PlainText == "New game" && c.Enabled);
		Game.Click(GUI.LastFrame.First(c => c.PlainText == "B"));
		Game.Wait(0.04f);
		Assert.Equal(new[] { "B" }, chosen);
		Assert.True(Game.Shows("second"));
		Game.Press("OK");
		Assert.True(DialogBox.Check());
	}

	[Fact]
	public void StacksJoinAndTwoHandedWeaponsTakeBothHands()
	{
		Game.ResetStatics();
		VirtualItemDB.LoadItemDB();
		Inventory inventory = new Inventory();
		Item sword = new Item(VirtualItemDB.GetItem(0)), shield = new Item(VirtualItemDB.GetItem(8)), greatsword = new Item(VirtualItemDB.GetItem(3));
		Item potion = new Item(VirtualItemDB.GetItem(100));
		foreach (Item item in new[] { sword, shield, greatsword, potion, new Item(VirtualItemDB.GetItem(100)) }) inventory.AddItem(item);
		// Two potions of id 100 join into one item with quantity 2, so five adds leave four items.
		// With no weapon equipped, the lookup reads as id -1.
		Assert.Equal(4, inventory.Items.Count);
		Assert.Equal(2, potion.Quantity);
		Assert.Equal(-1, inventory.GetEquppedItem(EquipEffect.Weapon).ItemId);

		inventory.EquipItem(sword);
		inventory.EquipItem(shield);
		inventory.EquipItem(potion);
		// The potion does not equip; only the sword (0) and the shield (8) do.
		Assert.Equal(new[] { 0, 8 }, inventory.GetEquppedIDMass().OrderBy(i => i).ToArray());
		// The greatsword takes Paperdoll slots 0 and 1 and displaces both the sword and the
		// shield.
		inventory.EquipItem(greatsword);
		Assert.Same(greatsword, inventory.Paperdoll[0]);
		Assert.Same(greatsword, inventory.Paperdoll[1]);
		Assert.False(inventory.CheckItemIsEquipped(sword) || inventory.CheckItemIsEquipped(shield));
		Assert.Equal(new[] { 3 }, inventory.GetEquppedIDMass());
		Assert.Equal(greatsword.Weight, inventory.EuippedWeight());
		// Equipping the shield again clears slot 1, and a lookup by the greatsword's body part
		// then returns the shield.
		inventory.EquipItem(shield);
		Assert.Null(inventory.Paperdoll[1]);
		Assert.Same(shield, inventory.GetEquppedItemBySlots(greatsword.Bodypart));

		// Removal takes one item from a stack at a time, so the second removal drops the item
		// altogether.
		inventory.RemoveItem(potion);
		Assert.Equal(1, potion.Quantity);
		inventory.RemoveItem(potion);
		Assert.Null(inventory.GetItemByItemId(100));

		// A template built here rather than taken from the database. Its name is expected with a
		// leading space, and its damage and repair cost are derived from its numbers.
		Item stone = new Item(new ItemTemplate("Stone", 200, ItemTemplate.ItemBodypart.RHand, 90, 10, 0, ItemTemplate.ItemBasicType.Weapon));
		Assert.Equal(" Stone", stone.Name);
		Assert.Equal(40, stone.DamageMin);
		Assert.Equal(1, stone.RepairCost);
	}
}
