/*
 * Item templates by id, read from the ItemDB text resource one per non-blank line; a later line
 * with the same id replaces an earlier one. GetItem gives the shared hand template for any
 * negative id and null for ids not loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualItemDB
{
    static Dictionary<int, ItemTemplate> items = new Dictionary<int, ItemTemplate>();
    static readonly ItemTemplate hand = new ItemTemplate("hand", -1, ItemTemplate.ItemBodypart.None, 0, 0, -1, ItemTemplate.ItemBasicType.None);

    public static void LoadItemDB()
    {
        items = new Dictionary<int, ItemTemplate>();
        TextAsset data = Resources.Load("ItemDB") as TextAsset;
        foreach (string line in data.text.Split('\n'))
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            ItemTemplate template = new ItemTemplate(new MyUtils.PushString(line));
            items[template.ItemID] = template;
        }
    }

    public static ItemTemplate GetItem(int id)
    {
        if (id < 0)
        {
            return hand;
        }
        ItemTemplate template;
        return items.TryGetValue(id, out template) ? template : null;
    }
}
