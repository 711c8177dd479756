/*
 * Holds a character's items as a list plus a 13-slot paperdoll of equipped items. An item covering
 * several slots sits in each of them as the same reference, so Equipped lists each such item once,
 * and the id, weight and occult queries run on that list. Empty slots read as a fresh item from
 * template -1.
 */
using System.Collections.Generic;

public class Inventory
{
    public List<Item> Items = new List<Item>();
    public Item[] Paperdoll = new Item[13];

    public void AddItem(Item item)
    {
        // A stackable item whose id is already held adds its quantity to that stack instead of
        // being stored; any other item is appended, even with a duplicate id.
        if (item.Template.StackType == ItemTemplate.ItemConsume.Stackable)
        {
            Item stack = GetItemByItemId(item.ItemId);
            if (stack != null)
            {
                stack.AddQuantity(item.Quantity);
                return;
            }
        }
        Items.Add(item);
    }

    public void EquipItem(Item item)
    {
        if (item.Bodypart.Length == 0)
        {
            return;
        }
        // First every other item in the needed slots is unequipped from all its slots, then this
        // item takes them; e.g. equipping an item for slots 2 and 3 over one that held 3 and 4
        // leaves slot 4 empty.
        foreach (int slot in item.Bodypart)
        {
            if (Paperdoll[slot] != null && Paperdoll[slot] != item)
            {
                ItemRemove(Paperdoll[slot]);
            }
        }
        foreach (int slot in item.Bodypart)
        {
            Paperdoll[slot] = item;
        }
        item.isEquipped = true;
    }

    public void ItemRemove(Item item)
    {
        for (int i = 0; i < Paperdoll.Length; i++)
        {
            if (Paperdoll[i] == item)
            {
                Paperdoll[i] = null;
            }
        }
        item.isEquipped = false;
    }

    public void RemoveItem(Item item)
    {
        // A stack of more than one loses one unit; a single or unstackable item is unequipped and
        // leaves the list.
        if (item.Template.StackType == ItemTemplate.ItemConsume.Stackable && item.Quantity > 1)
        {
            item.AddQuantity(-1);
            return;
        }
        ItemRemove(item);
        Items.Remove(item);
    }

    public bool CheckItemIsEquipped(Item item)
    {
        return System.Array.IndexOf(Paperdoll, item) >= 0;
    }

    public Item GetEquppedItem(int slot)
    {
        return Paperdoll[slot] ?? new Item(VirtualItemDB.GetItem(-1));
    }

    public Item GetEquppedItemBySlots(int[] bodypart)
    {
        foreach (int slot in bodypart)
        {
            if (Paperdoll[slot] != null)
            {
                return Paperdoll[slot];
            }
        }
        return new Item(VirtualItemDB.GetItem(-1));
    }

    List<Item> Equipped()
    {
        List<Item> list = new List<Item>();
        foreach (Item item in Paperdoll)
        {
            if (item != null && !list.Contains(item))
            {
                list.Add(item);
            }
        }
        return list;
    }

    public int[] GetEquppedIDMass()
    {
        return Equipped().ConvertAll(item => item.ItemId).ToArray();
    }

    public Item GetItemByItemId(int id)
    {
        return Items.Find(item => item.ItemId == id);
    }

    public int EuippedWeight()
    {
        int weight = 0;
        foreach (Item item in Equipped())
        {
            weight += item.Weight;
        }
        return weight;
    }

    public int GetOccultNumber()
    {
        return Equipped().FindAll(item => item.Mods[Item.Occult] == 1).Count;
    }
}
