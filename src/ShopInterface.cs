/*
 * Drives an immediate-mode Unity GUI panel for buying, selling, repairing, upgrading and equipping
 * items, with all state held in static fields shared across frames. Each frame Draw records the
 * mode, handles tab clicks, creates and fills the item list on first use, clamps the page, then
 * hands off to DrawEquipmentElements, which draws five rows per page and, through
 * EquipmentTooltipText and DrawArrow, each item's stats compared with the equipped item in the
 * same slot. FilterItems rebuilds the list and the repair totals from the shop's or the player's
 * inventory, and UpdateInfo reruns it for the current tabs. Confirmed dialog actions change gold
 * or inventory, then call UpdateInfo so the list matches the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopInterface
{
	/// <summary>
	/// Puts the panel back on a chosen deal tab and item-type tab at page zero. Setting items to
	/// null is what makes the next Draw create a fresh list and fill it, because UpdateInfo does
	/// nothing while the list is null.
	/// </summary>
	public static void Reset(int dealType = 0, int type = 0)
	{
		typeTabCurrentIndex = type;
		dealTypeTabCurrentIndex = dealType;
		ListIndex = 0;
		items = null;
	}

	/// <summary>
	/// Fills items with the entries of one inventory that match type. None matches everything, and
	/// WeaponAndShield matches both weapons and shields. Deal tab 0 lists every match from the
	/// shop. The other deal tabs read the player's inventory and keep only items whose equipped
	/// state equals the equipped flag, so the sell tab, where equipped stays false, shows
	/// unequipped items only.
	/// </summary>
	private static void FilterItems(ItemTemplate.ItemBasicType type, bool clear = true, bool equipped = false)
	{
		// Totals are reset only on the first pass, so the second pass for tabs 2 and 3 adds to the
		// same sums.
		if (clear)
		{
			items.Clear();
			repairAllCost = 0;
			repairAllEquippedCost = 0;
		}
		Inventory inventory;
		if (ShopInterface.dealTypeTabCurrentIndex == 0)
		{
			inventory = Shop.Self.GetInventory();
		}
		else
		{
			inventory = StartGame.Player1.SelfInventory;
		}
		// On the repair and upgrade tabs, the first pass collects equipped items only. The
		// recursive call at the end then appends the unequipped ones, so equipped items always
		// come first in the list.
		if (ShopInterface.dealTypeTabCurrentIndex == 2 || ShopInterface.dealTypeTabCurrentIndex == 3)
		{
			if (clear)
			{
				equipped = true;
			}
		}
		for (int i = 0; i < inventory.Items.Count; i++)
		{
			if (type == ItemTemplate.ItemBasicType.None || (type == ItemTemplate.ItemBasicType.WeaponAndShield && (inventory.Items[i].Type1 == ItemTemplate.ItemBasicType.Weapon || inventory.Items[i].Type1 == ItemTemplate.ItemBasicType.Shield)) || inventory.Items[i].Type1 == type)
			{
				if (ShopInterface.dealTypeTabCurrentIndex > 0)
				{
					if ((!inventory.CheckItemIsEquipped(inventory.Items[i]) && !equipped) || (inventory.CheckItemIsEquipped(inventory.Items[i]) && equipped))
					{
						// In mode 2, tabs other than 3 keep only damaged items (CurrentDurability
						// below Durability). Tab 3 keeps non-consumables whose Upgrade is below
						// 15. Every other mode keeps all items that got past the equipped check.
						if (ShopInterface._type != 2 || (ShopInterface._type == 2 && inventory.Items[i].Durability > inventory.Items[i].CurrentDurability && ShopInterface.dealTypeTabCurrentIndex != 3) || (ShopInterface._type == 2 && ShopInterface.dealTypeTabCurrentIndex == 3 && inventory.Items[i].Upgrade < 15 && inventory.Items[i].Type1 != ItemTemplate.ItemBasicType.UsedItem))
						{
							ShopInterface.items.Add(inventory.Items[i]);
							// Equipped items count toward both totals. For example, an equipped
							// item with RepairCost 30 and an unequipped one with 20 give
							// repairAllEquippedCost 30 and repairAllCost 50.
							if (ShopInterface._type == 2 && ShopInterface.dealTypeTabCurrentIndex == 2)
							{
								if (inventory.CheckItemIsEquipped(inventory.Items[i]))
								{
									ShopInterface.repairAllEquippedCost += inventory.Items[i].RepairCost;
									ShopInterface.repairAllCost += inventory.Items[i].RepairCost;
								}
								else
								{
									ShopInterface.repairAllCost += inventory.Items[i].RepairCost;
								}
							}
						}
					}
				}
				else
				{
					ShopInterface.items.Add(inventory.Items[i]);
				}
			}
		}
		// The second pass runs with clear=false, so it cannot recurse again.
		if (ShopInterface.dealTypeTabCurrentIndex == 2 || ShopInterface.dealTypeTabCurrentIndex == 3)
		{
			if (clear)
			{
				FilterItems(type, false, false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the list for the current type tab; index 5 is the only way to get the combined
	/// weapon-and-shield filter. Every confirmed transaction calls this so sold, bought, repaired
	/// or lost items and the repair totals are recomputed. While items is null it does nothing and
	/// leaves the first fill to Draw.
	/// </summary>
	public static void UpdateInfo()
	{
		if (ShopInterface.items != null)
		{
			if (ShopInterface.typeTabCurrentIndex == 5)
			{
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.WeaponAndShield, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex == 1)
			{
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Weapon, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex == 2)
			{
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Armor, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex == 3)
			{
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Shield, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex == 4)
			{
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.UsedItem, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex == 0)
			{
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.None, true, false);
			}
		}
	}

	/// <summary>
	/// type selects the mode: 0 for buy/sell, 2 for repair/upgrade, and any other value for the
	/// player's own inventory. The value is stored in _type before anything else because
	/// FilterItems and the row actions read it.
	/// </summary>
	public static void Draw(int type = 0, int x = 40, int y = 100)
	{
		ShopInterface._type = type;
		if (type == 0)
		{
			// Each inactive deal tab gets an invisible label-styled hit area that switches the tab
			// and refilters, plus a styled button whose click does nothing. The active tab is
			// drawn later in this method so it sits on top.
			if (ShopInterface.dealTypeTabCurrentIndex != 0)
			{
				if (GUI.Button(new Rect(x, y - 33 - 3, 172f, 37f), string.Empty, "label"))
				{
					ShopInterface.dealTypeTabCurrentIndex = 0;
					ShopInterface.typeTabCurrentIndex = 0;
					ShopInterface.FilterItems(ItemTemplate.ItemBasicType.None, true, false);
				}
				if (GUI.Button(new Rect(x, y - 33 - 11 + 4, 269f, 46f), Localization.GetPhrase("buy"), "BigTabButton"))
				{
				}
			}
			if (ShopInterface.dealTypeTabCurrentIndex != 1)
			{
				if (GUI.Button(new Rect(x + 269 - 1, y - 33 - 3, 172f, 37f), string.Empty, "label"))
				{
					ShopInterface.dealTypeTabCurrentIndex = 1;
					ShopInterface.typeTabCurrentIndex = 0;
					ShopInterface.FilterItems(ItemTemplate.ItemBasicType.None, true, false);
				}
				if (GUI.Button(new Rect(x + 60 + 111, y - 33 - 11 + 4, 269f, 46f), Localization.GetPhrase("sell"), "BigTabButton"))
				{
				}
			}
		}
		else if (type == 2)
		{
			if (ShopInterface.dealTypeTabCurrentIndex != 2)
			{
				if (GUI.Button(new Rect(x, y - 33 - 3, 172f, 37f), string.Empty, "label"))
				{
					ShopInterface.dealTypeTabCurrentIndex = 2;
					ShopInterface.typeTabCurrentIndex = 0;
					ShopInterface.FilterItems(ItemTemplate.ItemBasicType.None, true, false);
				}
				if (GUI.Button(new Rect(x, y - 33 - 11 + 4, 269f, 46f), Localization.GetPhrase("repair"), "BigTabButton"))
				{
				}
			}
			if (ShopInterface.dealTypeTabCurrentIndex != 3)
			{
				if (GUI.Button(new Rect(x + 269 - 1, y - 33 - 3, 172f, 37f), string.Empty, "label"))
				{
					ShopInterface.dealTypeTabCurrentIndex = 3;
					ShopInterface.typeTabCurrentIndex = 0;
					ShopInterface.FilterItems(ItemTemplate.ItemBasicType.None, true, false);
				}
				if (GUI.Button(new Rect(x + 60 + 111, y - 33 - 11 + 4, 269f, 46f), Localization.GetPhrase("upgrade"), "BigTabButton"))
				{
				}
			}
		}
		else
		{
			// Any mode other than 0 or 2 is pinned to deal tab 2, so the list comes from the
			// player's inventory with equipped items first, and the row click toggles equipment.
			ShopInterface.dealTypeTabCurrentIndex = 2;
			if (ShopInterface.dealTypeTabCurrentIndex != 2 && GUI.Button(new Rect(x + 60 + 119 + 119, y - 33, 119f, 34f), "Инвентарь", "LobbyTinyButton"))
			{
				ShopInterface.dealTypeTabCurrentIndex = 2;
				ShopInterface.typeTabCurrentIndex = 0;
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Weapon, true, false);
			}
		}
		if (type == 0)
		{
			switch (ShopInterface.dealTypeTabCurrentIndex)
			{
			case 0:
				GUI.Button(new Rect(x, y - 33 - 11, 269f, 46f), Localization.GetPhrase("buy"), "BigTabButtonActive");
				GUI.DrawTexture(new Rect(x + 269 - 1, y - 33 - 3, 172f, 37f), GuiInterface.Textures[141]);
				break;
			case 1:
				GUI.Button(new Rect(x + 60 + 111, y - 33 - 11, 269f, 46f), Localization.GetPhrase("sell"), "BigTabButtonActive");
				// A texture-coordinate width of -1 mirrors texture 141 horizontally, so one image
				// serves as the tab edge on either side.
				GUI.DrawTextureWithTexCoords(new Rect(x, y - 33 - 3, 172f, 37f), GuiInterface.Textures[141], new Rect(0f, 0f, -1f, 1f));
				break;
			}
		}
		else if (type == 2)
		{
			switch (ShopInterface.dealTypeTabCurrentIndex)
			{
			case 2:
				Drawing.DrawTexture(x + 510, StartGame.FakeScreen.halfHeight - 50 - 100, GuiInterface.Textures[150]);
				GUI.Label(new Rect(x + 510 + 85 - 221, StartGame.FakeScreen.halfHeight - 100 - 25, 443f, 50f), "<size=14>" + Localization.GetPhrase("repairequipped").ToUpper() + "</size>", "CreateCharText");
				// A zero total shows a button that does nothing. A total above the player's gold
				// is shown in red, also with no action. Only an affordable non-zero total opens
				// the confirmation dialog.
				if (ShopInterface.repairAllEquippedCost == 0)
				{
					if (GUI.Button(new Rect(x + 510 + 85 - 59, StartGame.FakeScreen.halfHeight - 80, 119f, 34f), ShopInterface.repairAllEquippedCost.ToString(), "LobbyTinyButton"))
					{
					}
				}
				else if (ShopInterface.repairAllEquippedCost <= StartGame.Player1.Gold)
				{
					if (GUI.Button(new Rect(x + 510 + 85 - 59, StartGame.FakeScreen.halfHeight - 80, 119f, 34f), ShopInterface.repairAllEquippedCost.ToString(), "LobbyTinyButton"))
					{
						DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("repairDialog") + "</size>", Localization.GetPhrase("allequppeditems"), ShopInterface.repairAllEquippedCost.ToString()), Localization.GetPhrase("yes").ToUpper(), delegate
						{
							// The delegate runs only after the player confirms, and it reads the
							// static total at that moment. It then restores durability only for
							// list entries that are equipped. In this mode the list holds damaged
							// items only.
							StartGame.Player1.Gold -= ShopInterface.repairAllEquippedCost;
							for (int i = 0; i < ShopInterface.items.Count; i++)
							{
								if (StartGame.Player1.SelfInventory.CheckItemIsEquipped(ShopInterface.items[i]))
								{
									ShopInterface.items[i].AddDurability(10000);
								}
							}
							// Refiltering drops the repaired items and recomputes both totals.
							ShopInterface.UpdateInfo();
						}, Localization.GetPhrase("no").ToUpper(), null, 5, 3, null);
					}
				}
				else if (GUI.Button(new Rect(x + 510 + 85 - 59, StartGame.FakeScreen.halfHeight - 80, 119f, 34f), "<color=red>" + ShopInterface.repairAllEquippedCost.ToString() + "</color>", "LobbyTinyButton"))
				{
				}
				GUI.Label(new Rect(x + 510 + 85 - 221, StartGame.FakeScreen.halfHeight - 45, 443f, 50f), "<size=14>" + Localization.GetPhrase("repairall").ToUpper() + "</size>", "CreateCharText");
				if (ShopInterface.repairAllCost == 0)
				{
					if (GUI.Button(new Rect(x + 510 + 85 - 59, StartGame.FakeScreen.halfHeight, 119f, 34f), ShopInterface.repairAllCost.ToString(), "LobbyTinyButton"))
					{
					}
				}
				else if (ShopInterface.repairAllCost <= StartGame.Player1.Gold)
				{
					if (GUI.Button(new Rect(x + 510 + 85 - 59, StartGame.FakeScreen.halfHeight, 119f, 34f), ShopInterface.repairAllCost.ToString(), "LobbyTinyButton"))
					{
						DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("repairDialog") + "</size>", Localization.GetPhrase("allitems"), ShopInterface.repairAllCost.ToString()), Localization.GetPhrase("yes").ToUpper(), delegate
						{
							// Every listed item, equipped or not, is repaired, matching how
							// repairAllCost was summed in FilterItems.
							StartGame.Player1.Gold -= ShopInterface.repairAllCost;
							for (int i = 0; i < ShopInterface.items.Count; i++)
							{
								ShopInterface.items[i].AddDurability(10000);
							}
							ShopInterface.UpdateInfo();
						}, Localization.GetPhrase("no").ToUpper(), null, 5, 3, null);
					}
				}
				else if (GUI.Button(new Rect(x + 510 + 85 - 59, StartGame.FakeScreen.halfHeight, 119f, 34f), "<color=red>" + ShopInterface.repairAllCost.ToString() + "</color>", "LobbyTinyButton"))
				{
				}
				GUI.Button(new Rect(x, y - 33 - 11, 269f, 46f), Localization.GetPhrase("repair"), "BigTabButtonActive");
				GUI.DrawTexture(new Rect(x + 269 - 1, y - 33 - 3, 172f, 37f), GuiInterface.Textures[141]);
				break;
			case 3:
				GUI.Button(new Rect(x + 60 + 111, y - 33 - 11, 269f, 46f), Localization.GetPhrase("upgrade"), "BigTabButtonActive");
				GUI.DrawTextureWithTexCoords(new Rect(x, y - 33 - 3, 172f, 37f), GuiInterface.Textures[141], new Rect(0f, 0f, -1f, 1f));
				break;
			}
		}
		// The item-type tabs are shown only when the player is not on a location. Each inactive
		// tab switches typeTabCurrentIndex and refilters with the matching type.
		if (StartGame.Player1.Status != Mob.BasicStatus.OnLocation)
		{
			if (ShopInterface.typeTabCurrentIndex != 1 && GUI.Button(new Rect(x - 5 + 443, y + 128, 48f, 128f), GuiInterface.Textures[134], "ItemTypeTab(Inactive)"))
			{
				ShopInterface.typeTabCurrentIndex = 1;
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Weapon, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex != 2 && GUI.Button(new Rect(x - 5 + 443, y + 128 + 128, 48f, 128f), GuiInterface.Textures[136], "ItemTypeTab(Inactive)"))
			{
				ShopInterface.typeTabCurrentIndex = 2;
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Armor, true, false);
			}
			if (ShopInterface.typeTabCurrentIndex != 3 && GUI.Button(new Rect(x - 5 + 443, y + 128 + 128 + 128, 48f, 128f), GuiInterface.Textures[133], "ItemTypeTab(Inactive)"))
			{
				ShopInterface.typeTabCurrentIndex = 3;
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.Shield, true, false);
			}
			// In mode 2 the fourth slot, for used items, is drawn as an empty button with no
			// action, so consumables cannot be picked there.
			if (ShopInterface._type != 2)
			{
				if (ShopInterface.typeTabCurrentIndex != 4 && GUI.Button(new Rect(x - 5 + 443, y + 128 + 128 + 128 + 128, 48f, 128f), GuiInterface.Textures[135], "ItemTypeTab(Inactive)"))
				{
					ShopInterface.typeTabCurrentIndex = 4;
					ShopInterface.FilterItems(ItemTemplate.ItemBasicType.UsedItem, true, false);
				}
			}
			else
			{
				GUI.Button(new Rect(x - 5 + 443, y + 128 + 128 + 128 + 128, 48f, 128f), string.Empty, "ItemTypeTab(Inactive)");
			}
			if (ShopInterface.typeTabCurrentIndex != 0 && GUI.Button(new Rect(x - 5 + 443, y, 48f, 128f), GuiInterface.Textures[162], "ItemTypeTab(Inactive)"))
			{
				ShopInterface.typeTabCurrentIndex = 0;
				ShopInterface.FilterItems(ItemTemplate.ItemBasicType.None, true, false);
			}
		}
		Drawing.DrawTexture(x, y, GuiInterface.Textures[129]);
		if (StartGame.Player1.Status != Mob.BasicStatus.OnLocation)
		{
			Drawing.DrawTexture(x - 1 + 443, y, GuiInterface.Textures[130]);
			switch (ShopInterface.typeTabCurrentIndex)
			{
			case 1:
				GUI.Button(new Rect(x - 5 + 443 + 2, y + 128, 48f, 128f), GuiInterface.Textures[134], "ItemTypeTab(Active)");
				break;
			case 2:
				GUI.Button(new Rect(x - 5 + 443 + 2, y + 128 + 128, 48f, 128f), GuiInterface.Textures[136], "ItemTypeTab(Active)");
				break;
			case 3:
				GUI.Button(new Rect(x - 5 + 443 + 2, y + 128 + 128 + 128, 48f, 128f), GuiInterface.Textures[133], "ItemTypeTab(Active)");
				break;
			case 4:
				GUI.Button(new Rect(x - 5 + 443 + 2, y + 128 + 128 + 128 + 128, 48f, 128f), GuiInterface.Textures[135], "ItemTypeTab(Active)");
				break;
			case 0:
				GUI.Button(new Rect(x - 5 + 443 + 2, y, 48f, 128f), GuiInterface.Textures[162], "ItemTypeTab(Active)");
				break;
			}
		}
		// This is the lazy first fill after Reset. The list must exist before UpdateInfo, which
		// skips a null list.
		if (ShopInterface.items == null)
		{
			ShopInterface.items = new List<Item>();
			ShopInterface.UpdateInfo();
		}
		// The page count rounds up. For example, 12 items give 12/5 = 2 plus 1 for the remainder,
		// so the label reads "1/3" on the first page. When the list is empty, no label is drawn.
		if (ShopInterface.items.Count / 5 + ((ShopInterface.items.Count % 5 > 0) ? 1 : 0) != 0)
		{
			GUI.Label(new Rect(x, y + 40 + 5 - 33, 443f, 50f), string.Concat(new object[]
			{
				"<color=#dab876>",
				ShopInterface.ListIndex + 1,
				"/",
				ShopInterface.items.Count / 5 + ((ShopInterface.items.Count % 5 > 0) ? 1 : 0),
				"</color>"
			}), "ItemText");
		}
		// The paging arrows only appear for more than one page. Their clicks may push ListIndex
		// out of range, and the two checks at the end of Draw correct that.
		if (ShopInterface.items.Count > 5)
		{
			Drawing.DrawTexture(x + 221 - 40, y, GuiInterface.Textures[142]);
			Drawing.DrawTexture(x + 221 + 40 - 20, y, GuiInterface.Textures[143]);
			if (GUI.Button(new Rect(x, y, 211f, 50f), string.Empty, "ItemText"))
			{
				ShopInterface.ListIndex--;
			}
			if (GUI.Button(new Rect(x + 221 + 10, y, 171f, 50f), string.Empty, "ItemText"))
			{
				ShopInterface.ListIndex++;
			}
		}
		// The close button is offered only on a location or after a battle. It hides the panel by
		// clearing the current GUI tab.
		if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle)
		{
			if (GUI.Button(new Rect(x - 43 + 443, y + 7, 40f, 40f), GuiInterface.Textures[194], "label"))
			{
				GuiInterface.CurrentTab = string.Empty;
			}
		}
		if (ShopInterface.helpPage != string.Empty)
		{
			Help.Draw(ShopInterface.helpPage, x + 443 + 20 + 20, 100);
		}
		// If the page starts at or past the end of the list (for example ListIndex 3 with 12
		// items, 12 - 15 <= 0), the page moves back one. The next check then keeps it from going
		// below zero when the list is empty or the left arrow overshot.
		if (ShopInterface.items.Count - 5 * ShopInterface.ListIndex <= 0)
		{
			ShopInterface.ListIndex--;
		}
		if (ShopInterface.ListIndex < 0)
		{
			ShopInterface.ListIndex = 0;
		}
		ShopInterface.DrawEquipmentElements(x, y);
	}

	/// <summary>
	/// Draws the rows of the current page, where row r of page p is items[5p + r]. The start and
	/// end of the range depend on how many items remain from this page on.
	/// </summary>
	private static void DrawEquipmentElements(int x, int y)
	{
		int index = 0;
		int end = 0;
		// For a partial last page, the remainder equals Count % 5. For example, with Count 12 and
		// ListIndex 2, 12 - 10 = 2, giving rows 10 to 12. With a full page (Count 10, ListIndex
		// 1), the range is 5 to 10. If nothing remains, end stays 0 and no rows are drawn.
		if (ShopInterface.items.Count - 5 * ShopInterface.ListIndex < 5 && ShopInterface.items.Count - 5 * ShopInterface.ListIndex > 0)
		{
			index = ShopInterface.ListIndex * 5;
			end = ShopInterface.ListIndex * 5 + ShopInterface.items.Count % 5;
		}
		else if (ShopInterface.items.Count - 5 * ShopInterface.ListIndex >= 5)
		{
			index = ShopInterface.ListIndex * 5;
			end = ShopInterface.ListIndex * 5 + 5;
		}
		if (end > 0)
		{
			while (index < end)
			{
				// Each row is a transparent 120-pixel-high button. Its y offset uses the row's
				// position within the page, so the first row of every page lands at y + 40 + 1.
				if (GUI.Button(new Rect(x, y + 40 + 120 * (index - 5 * ShopInterface.ListIndex) + 1, 443f, 120f), string.Empty, "SpecialTapButton"))
				{
					if (ShopInterface.dealTypeTabCurrentIndex == 0)
					{
						// The loop variable index keeps changing after this frame, so the dialog
						// delegate captures a copy. Without it, the confirmed action would act on
						// whatever index held when the loop finished.
						int temp = index;
						if (StartGame.Player1.Gold >= ShopInterface.items[index].Price)
						{
							DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("buyDialog") + "</size>", ShopInterface.items[index].Name, ShopInterface.items[index].Price), Localization.GetPhrase("yes").ToUpper(), delegate
							{
								// The bought item is built as a new Item from the shop entry's
								// template, current durability, upgrade and mod, with quantity 1.
								// The shop's entry is then removed from its sold-item list. The
								// list refreshes only when that removal reports success.
								StartGame.Player1.SelfInventory.AddItem(new Item(ShopInterface.items[temp].Template, ShopInterface.items[temp].CurrentDurability, ShopInterface.items[temp].Upgrade, 1, ShopInterface.items[temp].GetMod()));
								StartGame.Player1.Gold -= ShopInterface.items[temp].Price;
								if (Shop.Self.RemoveItemFromSelledItem(ShopInterface.items[temp]))
								{
									ShopInterface.UpdateInfo();
								}
							}, Localization.GetPhrase("no").ToUpper(), null, 5, 2, null);
						}
						else
						{
							DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("notEnoughMoney") + "</size>", "OK", null, null, null, 4, 2, null);
						}
					}
					if (ShopInterface.dealTypeTabCurrentIndex == 1)
					{
						int temp = index;
						// The sell price is Price × SellK rounded. For example, Price 100 and
						// SellK 0.5 give 50. The dialog shows Mathf.Round, and the gold actually
						// credited uses Mathf.RoundToInt of the same product.
						DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("sellDialog") + "</size>", ShopInterface.items[index].Name, Mathf.Round(ShopInterface.items[index].Price * Shop.Self.SellK)), Localization.GetPhrase("yes").ToUpper(), delegate
						{
							Shop.Self.AddSelledItem(ShopInterface.items[temp]);
							StartGame.Player1.SelfInventory.RemoveItem(ShopInterface.items[temp]);
							StartGame.Player1.Gold += Mathf.RoundToInt(ShopInterface.items[temp].Price * Shop.Self.SellK);
							ShopInterface.UpdateInfo();
						}, Localization.GetPhrase("no").ToUpper(), null, 5, 2, null);
					}
					if (ShopInterface.dealTypeTabCurrentIndex == 2)
					{
						// Mode 1 lets a row click use or equip the item instead of dealing with
						// the shop.
						if (ShopInterface._type == 1)
						{
							if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle)
							{
								// An ItemId of 100 or above is treated as a consumable. It is
								// taken out of the inventory and passed to DrinkPotion on the
								// location's player. The refresh goes through a FrameTimer instead
								// of being called straight away.
								if (ShopInterface.items[index].ItemId >= 100)
								{
									StartGame.Player1.SelfInventory.RemoveItem(ShopInterface.items[index]);
									Lobby.self.CurrentLocation.GetPlayer().DrinkPotion(ShopInterface.items[index].ItemId);
									new UnityTimer.FrameTimer(() => { ShopInterface.UpdateInfo(); }, 1);
								}
								else
								{
									// Clicking an equipment row toggles it: equipped items are
									// taken off and others are put on. ChangeWeapon then updates
									// the location player's gear.
									if (StartGame.Player1.SelfInventory.CheckItemIsEquipped(ShopInterface.items[index]))
									{
										StartGame.Player1.SelfInventory.ItemRemove(ShopInterface.items[index]);
									}
									else
									{
										StartGame.Player1.SelfInventory.EquipItem(ShopInterface.items[index]);
									}
									Lobby.self.CurrentLocation.GetPlayer().ChangeWeapon();
								}
								// On a location, the panel closes after the use or equip. After a
								// battle it stays open.
								if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation)
								{
									GuiInterface.CurrentTab = string.Empty;
								}
							}
							else if (StartGame.Player1.SelfInventory.CheckItemIsEquipped(ShopInterface.items[index]))
							{
								StartGame.Player1.SelfInventory.ItemRemove(ShopInterface.items[index]);
							}
							else
							{
								StartGame.Player1.SelfInventory.EquipItem(ShopInterface.items[index]);
							}
							// The character doll is reset from the equipped item IDs after any
							// mode-1 click, whichever branch ran.
							Lobby.self.Doll.Set(StartGame.Player1.SelfInventory.GetEquppedIDMass());
						}
						// A single repair is offered only when the item's durability factor is
						// below 1. Clicking a full-durability row does nothing.
						if (ShopInterface._type == 2 && ShopInterface.items[index].CurrentDurabilityFactor() < 1f)
						{
							if (StartGame.Player1.Gold >= ShopInterface.items[index].RepairCost)
							{
								int temp = index;
								DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("repairDialog") + "</size>", ShopInterface.items[index].Name, ShopInterface.items[index].RepairCost), Localization.GetPhrase("yes").ToUpper(), delegate
								{
									StartGame.Player1.Gold -= ShopInterface.items[temp].RepairCost;
									ShopInterface.items[temp].AddDurability(10000);
									ShopInterface.UpdateInfo();
								}, Localization.GetPhrase("no").ToUpper(), null, 5, 2, null);
							}
							else
							{
								DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("notEnoughMoney") + "</size>", "OK", null, null, null, 4, 2, null);
							}
						}
					}
					if (ShopInterface.dealTypeTabCurrentIndex == 3)
					{
						if (StartGame.Player1.Gold >= ShopInterface.items[index].UpgradeCost)
						{
							int temp = index;
							// Upgrades while Upgrade is below 10 use the plain dialog and always
							// succeed. From 10 on, the risk dialog is used and the outcome depends
							// on chance.
							if (ShopInterface.items[index].Upgrade < 10)
							{
								DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("upgradeDialog") + "</size>", ShopInterface.items[index].Name, ShopInterface.items[index].UpgradeCost), Localization.GetPhrase("yes").ToUpper(), delegate
								{
									StartGame.Player1.Gold -= ShopInterface.items[temp].UpgradeCost;
									ShopInterface.items[temp].UpgradeUp();
									ShopInterface.items[temp].AddDurability(10000);
									ShopInterface.UpdateInfo();
								}, Localization.GetPhrase("no").ToUpper(), null, 5, 2, null);
							}
							else
							{
								DialogBox.AddDialogBox(string.Format("<size=18>" + Localization.GetPhrase("upgradeDialogRisk") + "</size>", ShopInterface.items[index].Name, ShopInterface.items[index].UpgradeCost), Localization.GetPhrase("yes").ToUpper(), delegate
								{
									StartGame.Player1.Gold -= ShopInterface.items[temp].UpgradeCost;
									ShopInterface.items[temp].UpgradeUp();
									// The failure chance is (Upgrade - 9) × 0.1, read after
									// UpgradeUp has run. For example, a new Upgrade of 12 gives a
									// 0.3 chance.
									if (UnityEngine.Random.value < (ShopInterface.items[temp].Upgrade - 9) * 0.1f)
									{
										// On failure the item is first unequipped and then removed
										// from the inventory, and the doll is refreshed to drop
										// its model. On success durability is restored, just as on
										// a safe upgrade.
										StartGame.Player1.SelfInventory.ItemRemove(ShopInterface.items[temp]);
										StartGame.Player1.SelfInventory.RemoveItem(ShopInterface.items[temp]);
										DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("upgradefail") + "</size>", "OK", null, null, null, 4, 2, null);
										Lobby.self.Doll.Set(StartGame.Player1.SelfInventory.GetEquppedIDMass());
									}
									else
									{
										ShopInterface.items[temp].AddDurability(10000);
									}
									ShopInterface.UpdateInfo();
								}, Localization.GetPhrase("no").ToUpper(), null, 5, 3, null);
							}
						}
						else
						{
							DialogBox.AddDialogBox("<size=18>" + Localization.GetPhrase("notEnoughMoney") + "</size>", "OK", null, null, null, 4, 2, null);
						}
					}
				}
				// The rest of the row is drawn every frame whether or not it was clicked: the
				// body-part icon, the preview, a marker for equipped items on the repair and
				// upgrade tabs, the name, and the stats block.
				Drawing.DrawTexture(x + 10 + 200 + 100 + 10 + 5, y + 40 + 120 * (index - 5 * ShopInterface.ListIndex) + 5 + 20, GuiInterface.ItemTypeTextures[ItemTemplate.ItemBodypart.UnConverter(ShopInterface.items[index].Bodypart)]);
				GUI.Label(new Rect(x + 10 + 5, y + 40 + 120 * (index - 5 * ShopInterface.ListIndex) + 5, 110f, 110f), GuiInterface.GetItemPreviewTexture(ShopInterface.items[index].Template.PreviewName));
				if (ShopInterface.dealTypeTabCurrentIndex == 2 || ShopInterface.dealTypeTabCurrentIndex == 3)
				{
					if (StartGame.Player1.SelfInventory.CheckItemIsEquipped(ShopInterface.items[index]))
					{
						GUI.Label(new Rect(x - 40 + 50, y + 40 + 120 * (index - 5 * ShopInterface.ListIndex) + 5, 42f, 43f), GuiInterface.Textures[163]);
					}
				}
				GUI.Label(new Rect(x + 10 + 120, y + 40 + 120 * (index - 5 * ShopInterface.ListIndex) + 5, 310f, 120f), "<size=15><color=#dab876>" + ShopInterface.items[index].Name + "</color></size>", "ItemText");
				ShopInterface.EquipmentTooltipText(x + 10 + 120 - 240, y + 40 + 120 * (index - 5 * ShopInterface.ListIndex) + 15 - 100, ShopInterface.items[index]);
				index++;
			}
		}
	}

	/// <summary>
	/// Compares a stat of the equipped item with the same stat of the listed item and draws nothing
	/// when they are equal. Texture 140 marks equipped greater and texture 139 marks listed
	/// greater. With revers set, the two textures swap and are drawn with a negative height from y
	/// + 12, which flips them vertically. The callers set revers for SP cost and weight.
	/// </summary>
	private static void DrawArrow(int x, int y, int equppedItemParam, int currentItemParam, bool revers)
	{
		if (equppedItemParam > currentItemParam)
		{
			if (!revers)
			{
				Drawing.DrawTexture(x, y, GuiInterface.Textures[140]);
			}
			else
			{
				GUI.DrawTexture(new Rect(x, y + 12, 19f, -12f), GuiInterface.Textures[139]);
			}
		}
		else if (equppedItemParam < currentItemParam)
		{
			if (!revers)
			{
				Drawing.DrawTexture(x, y, GuiInterface.Textures[139]);
			}
			else
			{
				GUI.DrawTexture(new Rect(x, y + 12, 19f, -12f), GuiInterface.Textures[140]);
			}
		}
	}

	/// <summary>
	/// Fills the stats block for one row. Each comparison arrow is drawn against
	/// GetEquppedItemBySlots for the item's body part, so every stat is judged against what the
	/// player wears in that slot.
	/// </summary>
	private static void EquipmentTooltipText(int x, int y, Item item)
	{
		if (item.Type1 == ItemTemplate.ItemBasicType.UsedItem)
		{
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18 - 18 - 18 - 18, 200f, 70f), "<size=14><color=#386db4>" + item.Description + "</color></size>", "LeftText");
		}
		if (item.Type1 == ItemTemplate.ItemBasicType.Weapon)
		{
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18 - 18 - 18 - 18, 200f, 30f), "<size=14><color=#386db4>" + Localization.GetPhrase("dmg") + ":</color></size>", "LeftText");
			GUI.Label(new Rect(0 + x - 190, y + 175 - 18 - 18 - 18 - 18, 585f, 30f), "<size=15>" + item.DamageToString() + "</size>", "RightText");
			ShopInterface.DrawArrow(x + 395, y + 116, (int)StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).AverageDamage(), (int)item.AverageDamage(), false);
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18 - 18 - 18, 200f, 30f), "<size=14><color=#386db4>" + Localization.GetPhrase("spcost") + ":</color></size>", "LeftText");
			GUI.Label(new Rect(0 + x - 190, y + 175 - 18 - 18 - 18, 585f, 30f), "<size=15>" + item.SPCost() + "</size>", "RightText");
			ShopInterface.DrawArrow(x + 395, y + 116 + 18, StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).SPCost(), item.SPCost(), true);
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18 - 18, 200f, 30f), "<size=14><color=#386db4>" + Localization.GetPhrase("attack") + ":</color></size>", "LeftText");
			GUI.Label(new Rect(0 + x - 190, y + 175 - 18 - 18, 585f, 30f), "<size=15>" + ((item.Attack() > 0) ? "+" : string.Empty) + item.Attack() + "</size>", "RightText");
			ShopInterface.DrawArrow(x + 395, y + 116 + 18 + 18, StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).Attack(), item.Attack(), false);
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18, 200f, 30f), "<size=14><color=#386db4>" + Localization.GetPhrase("speed") + ":</color></size>", "LeftText");
			GUI.Label(new Rect(0 + x - 190, y + 175 - 18, 585f, 30f), "<size=15>" + item.Speed.ToString("0.##") + "</size>", "RightText");
			// Speed is a fractional value, so both sides are multiplied by 100 before the int
			// conversion; otherwise small differences would vanish. For example, 1.25 against 1.2
			// compares as 125 against 120 instead of 1 against 1.
			ShopInterface.DrawArrow(x + 395, y + 116 + 18 + 18 + 18, (int)(StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).Speed * 100), (int)(item.Speed * 100), false);
		}
		if (item.Type1 == ItemTemplate.ItemBasicType.Armor)
		{
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18 - 18 - 18 - 18, 200f, 30f), "<size=14><color=#386db4>" + Localization.GetPhrase("dmgabsorb") + ":</color></size>", "LeftText");
			GUI.Label(new Rect(0 + x - 190, y + 175 - 18 - 18 - 18 - 18, 585f, 30f), "<size=15>" + item.DamageAbsorption + "</size>", "RightText");
			ShopInterface.DrawArrow(x + 395, y + 116, StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).DamageAbsorption, item.DamageAbsorption, false);
		}
		if (item.Type1 == ItemTemplate.ItemBasicType.Shield)
		{
			GUI.Label(new Rect(0 + x + 250 - 10, y + 175 - 18 - 18 - 18 - 18, 200f, 30f), "<size=14><color=#386db4>" + Localization.GetPhrase("defence") + ":</color></size>", "LeftText");
			GUI.Label(new Rect(0 + x - 190, y + 175 - 18 - 18 - 18 - 18, 585f, 30f), "<size=15>" + item.Defence() + "</size>", "RightText");
			ShopInterface.DrawArrow(x + 395, y + 116, StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).Defence(), item.Defence(), false);
		}
		// Only one price line is drawn, chosen by deal tab and mode. Buy, repair and upgrade costs
		// turn red when they exceed the player's gold. The sell line shows the rounded Price ×
		// SellK that a sale would pay.
		if (ShopInterface.dealTypeTabCurrentIndex == 0)
		{
			Drawing.DrawTexture(x - 40 + 50 + 350 - 10 - 120 + 240, y + 5 + 50 + 100 - 15, GuiInterface.Textures[191]);
			if (item.Price <= StartGame.Player1.Gold)
			{
				GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=#dab876><size=20>" + item.Price + "</size></color>", "RightText");
			}
			else
			{
				GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=red><size=20>" + item.Price + "</size></color>", "RightText");
			}
		}
		if (ShopInterface.dealTypeTabCurrentIndex == 1)
		{
			Drawing.DrawTexture(x - 40 + 50 + 350 - 10 - 120 + 240, y + 5 + 50 + 100 - 15, GuiInterface.Textures[191]);
			GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=#dab876><size=20>" + Mathf.Round(item.Price * Shop.Self.SellK) + "</size></color>", "RightText");
		}
		// The repair cost is shown only in mode 2 for damaged items, the same condition under
		// which a row click offers the repair.
		if (ShopInterface.dealTypeTabCurrentIndex == 2 && ShopInterface._type == 2 && item.CurrentDurabilityFactor() < 1f)
		{
			Drawing.DrawTexture(x - 40 + 50 + 350 - 10 - 120 + 240, y + 5 + 50 + 100 - 15, GuiInterface.Textures[191]);
			if (item.RepairCost <= StartGame.Player1.Gold)
			{
				GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=#dab876><size=20>" + item.RepairCost + "</size></color>", "RightText");
			}
			else
			{
				GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=red><size=20>" + item.RepairCost + "</size></color>", "RightText");
			}
		}
		if (ShopInterface.dealTypeTabCurrentIndex == 3 && ShopInterface._type == 2)
		{
			Drawing.DrawTexture(x - 40 + 50 + 350 - 10 - 120 + 240, y + 5 + 50 + 100 - 15, GuiInterface.Textures[191]);
			if (item.UpgradeCost <= StartGame.Player1.Gold)
			{
				GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=#dab876><size=20>" + item.UpgradeCost + "</size></color>", "RightText");
			}
			else
			{
				GUI.Label(new Rect(0 + x - 30 - 20, y + 70 + 30 + 30, 585f, 30f), "<color=red><size=20>" + item.UpgradeCost + "</size></color>", "RightText");
			}
		}
		GUI.Label(new Rect(0 + x - 30 - 20 - 10, y + 175 - 18 - 18 - 18 - 18, 585f, 30f), "<size=13>" + Localization.GetPhrase("weight") + ": " + item.Weight.ToString() + "</size>", "RightText");
		// Consumables get no weight arrow; every other item is compared with the equipped item in
		// its slot.
		if (item.Type1 != ItemTemplate.ItemBasicType.UsedItem)
		{
			ShopInterface.DrawArrow(x + 395 + 135, y + 116, StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).Weight, item.Weight, true);
		}
		// Items with Durability 0 show no durability line. Otherwise the current value turns red
		// when BadDurabilityFactor is below 1.
		if (item.Durability > 0)
		{
			ShopInterface.DrawArrow(x + 395 + 135, y + 116 + 18 + 18 + 18 + 18, StartGame.Player1.SelfInventory.GetEquppedItemBySlots(item.Bodypart).Durability, item.Durability, false);
			if (item.BadDurabilityFactor() >= 1f)
			{
				GUI.Label(new Rect(0 + x - 30 - 20 - 5, y + 70 + 180 - 75, 585f, 30f), string.Concat(new object[]
				{
					"<size=13>",
					Localization.GetPhrase("durability"),
					": ",
					item.CurrentDurability,
					"/",
					item.Durability,
					"</size>"
				}), "RightText");
			}
			else
			{
				GUI.Label(new Rect(0 + x - 30 - 20 - 5, y + 70 + 180 - 75, 585f, 30f), string.Concat(new object[]
				{
					"<size=13>",
					Localization.GetPhrase("durability"),
					": <color=red>",
					item.CurrentDurability,
					"</color>/",
					item.Durability,
					"</size>"
				}), "RightText");
			}
		}
		// For consumables on the buy tab, the quantity shown is how many the player already owns
		// of that ItemId, or 0 if the inventory has none. The other tabs show the listed item's
		// own quantity.
		if (item.ItemId >= 100)
		{
			if (ShopInterface.dealTypeTabCurrentIndex == 0)
			{
				Item itemByItemId = StartGame.Player1.SelfInventory.GetItemByItemId(item.ItemId);
				if (itemByItemId != null)
				{
					GUI.Label(new Rect(0 + x - 30 - 20 - 5, y + 70 + 180 - 75, 585f, 30f), "<size=13>" + Localization.GetPhrase("quantity") + ": " + itemByItemId.Quantity + "</size>", "RightText");
				}
				else
				{
					GUI.Label(new Rect(0 + x - 30 - 20 - 5, y + 70 + 180 - 75, 585f, 30f), "<size=13>" + Localization.GetPhrase("quantity") + ": " + 0 + "</size>", "RightText");
				}
			}
			else
			{
				GUI.Label(new Rect(0 + x - 30 - 20 - 5, y + 70 + 180 - 75, 585f, 30f), "<size=13>" + Localization.GetPhrase("quantity") + ": " + item.Quantity + "</size>", "RightText");
			}
		}
	}

	/// <summary>
	/// Item-type tab chosen in the side bar, as mapped in UpdateInfo: 0 all, 1 weapon, 2 armor, 3
	/// shield, 4 used items, 5 weapon and shield.
	/// </summary>
	private static int typeTabCurrentIndex;

	/// <summary>
	/// Deal tab: 0 lists the shop's inventory for buying, and 1, 2 and 3 list the player's
	/// inventory, used for selling, repair or use, and upgrading.
	/// </summary>
	private static int dealTypeTabCurrentIndex;

	/// <summary>
	/// Zero-based page of five rows. Draw keeps it within the pages that exist before any rows are
	/// drawn.
	/// </summary>
	public static int ListIndex;

	/// <summary>
	/// Current filtered list. Null means the next Draw must create it and fill it.
	/// </summary>
	private static List<Item> items;

	/// <summary>
	/// A help panel is drawn next to the shop only while this is non-empty.
	/// </summary>
	private static string helpPage = string.Empty;

	/// <summary>
	/// Mode passed to the last Draw call; FilterItems and the row actions branch on it.
	/// </summary>
	private static int _type;

	/// <summary>
	/// Sum of RepairCost over every listed item, summed only in mode 2 on deal tab 2.
	/// </summary>
	private static int repairAllCost;

	/// <summary>
	/// The part of repairAllCost that comes from equipped items.
	/// </summary>
	private static int repairAllEquippedCost;
}
