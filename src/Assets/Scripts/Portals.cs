/*
 * Progress of the save slot in play: days passed, which of the 28 Lvl rooms are opened on the map,
 * and which of the 7 portal rooms are found. Days and the open map are stored through Saving under
 * the key plus the slot number, e.g. Days2 and OpenMap2 for slot 2; found portals leave and return
 * only as a 0/1 int array.
 */
using System;

public static class Portals
{
	public static bool Chaos;
	public static int Lvl;
	public static int Days;
	public static int EgoCounter;
	public static int StrengerNextAppearance;
	public static bool[] OpenMap = new bool[28];
	public static bool[] FoundPortals = new bool[7];
	public static string[] PortalsList = new string[] { "Lvl4", "Lvl6", "Lvl20", "Lvl12", "Lvl17", "Lvl24", "Lvl27" };

	// What a slot's progress holds when no slot is loaded.
	public static void Reset()
	{
		Chaos = false;
		Lvl = 0;
		Days = 0;
		OpenMap = new bool[28];
		ClearPortals();
	}

	static int SlotOf(int slot)
	{
		return slot == -1 ? StartGame.Slot : slot;
	}

	public static void LoadDays()
	{
		Days = Saving.GetInt("Days" + StartGame.Slot, 0);
	}

	public static void AddDay()
	{
		Days++;
		Saving.SetInt("Days" + StartGame.Slot, Days);
	}

	public static void ClearDays(int slot)
	{
		// Clearing the slot in play also zeroes Days in memory; the stored key is deleted either
		// way.
		if (SlotOf(slot) == StartGame.Slot)
		{
			Days = 0;
		}
		Saving.DeleteKey("Days" + SlotOf(slot));
	}

	public static void LoadOpenMap()
	{
		string map = Saving.GetString("OpenMap" + StartGame.Slot, string.Empty);
		OpenMap = new bool[28];
		// One character per room, 1 meaning open; a short or empty string leaves the rest closed,
		// and extra characters are ignored.
		for (int i = 0; i < OpenMap.Length && i < map.Length; i++)
		{
			OpenMap[i] = map[i] == '1';
		}
	}

	public static void SaveOpenMap()
	{
		char[] map = new char[OpenMap.Length];
		for (int i = 0; i < OpenMap.Length; i++)
		{
			map[i] = OpenMap[i] ? '1' : '0';
		}
		Saving.SetString("OpenMap" + StartGame.Slot, new string(map));
	}

	public static void AddRoom(string room)
	{
		int index;
		// Only Lvl plus a number from 0 to 27 counts, e.g. Lvl12 opens index 12; a room that is
		// already open causes no save.
		if (room.StartsWith("Lvl") && int.TryParse(room.Substring(3), out index) && index >= 0 && index < OpenMap.Length && !OpenMap[index])
		{
			OpenMap[index] = true;
			SaveOpenMap();
		}
	}

	public static int[] GetFoundPortals()
	{
		return Array.ConvertAll(FoundPortals, found => found ? 1 : 0);
	}

	public static void SetFoundPortals(int[] found)
	{
		FoundPortals = new bool[7];
		for (int i = 0; i < FoundPortals.Length && i < found.Length; i++)
		{
			FoundPortals[i] = found[i] == 1;
		}
	}

	public static void ClearPortals()
	{
		FoundPortals = new bool[7];
		EgoCounter = 0;
	}

	public static string GetName(int index)
	{
		return Localization.GetPhrase("portal" + index);
	}

	public static bool PortalIsFound(string room)
	{
		// The index in PortalsList is also the portal's index in FoundPortals and in its portal
		// phrase key.
		int index = Array.IndexOf(PortalsList, room);
		return index >= 0 && FoundPortals[index];
	}

	public static void AddPortalIfThere(string room)
	{
		int index = Array.IndexOf(PortalsList, room);
		if (index >= 0)
		{
			FoundPortals[index] = true;
		}
	}

	public static string GetRoomName(string room)
	{
		if (room == "nihil")
		{
			return Localization.GetPhrase("nihil");
		}
		int index = Array.IndexOf(PortalsList, room);
		return index >= 0 ? GetName(index) : string.Empty;
	}
}
