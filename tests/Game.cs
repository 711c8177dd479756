using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh for a test: the game's static state is reset, the start builds the scene on its own settings file.
public static class Game
{
	public static string Prefs;

	/// <summary>
	/// Sets every static field of the game's assembly, except constants and readonly fields, to its
	/// default, then reruns each static constructor. Open generic types are skipped because their
	/// fields cannot be set, and compiler-generated types are skipped as well.
	/// </summary>
	public static void ResetStatics()
	{
		Application.platform = RuntimePlatform.WindowsPlayer;
		foreach (Type type in typeof(StartGame).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition || type.GetCustomAttribute<CompilerGeneratedAttribute>() != null) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Readonly statics are left alone here; rerunning the type initializer assigns
				// them again.
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
			if (type.TypeInitializer == null) continue;
			// Invoking a type initializer through reflection does nothing once it has run; a call from IL runs it again.
			DynamicMethod reset = new DynamicMethod("reset", null, null, type, true);
			ILGenerator il = reset.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)reset.CreateDelegate(typeof(Action)))();
		}
	}

	public static void Start(string prefsText = null)
	{
		ResetStatics();
		// A new file name on each start, so that tests never share settings. Without prefsText, no
		// file is written.
		Prefs = Path.Combine(Path.GetTempPath(), "rencounter-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		if (prefsText != null) File.WriteAllText(Prefs, prefsText);
		Host.Program.Start(Prefs);
		Host.Program.Wait(3);
	}

	public static bool Shows(string text)
	{
		return GUI.LastFrame.Any(c => c.PlainText.Contains(text));
	}

	public static void Press(string text)
	{
		Host.Program.Press(text);
	}

	public static void Wait(float seconds)
	{
		Host.Program.Wait(seconds);
	}

	public static void Click(DrawnControl control)
	{
		Host.Program.Click(control.Rect.center.x, control.Rect.center.y);
	}

	// The item's row in the town's lists: the tap button that holds the item's name.
	public static DrawnControl TapButtonOf(string name)
	{
		DrawnControl label = GUI.LastFrame.First(c => c.Kind == "Label" && c.PlainText.Contains(name));
		// The button whose row holds the label's top edge.
		return Controls("SpecialTapButton").First(c => c.Rect.y <= label.Rect.y && label.Rect.y < c.Rect.y + c.Rect.height);
	}

	public static DrawnControl[] Controls(string style)
	{
		return GUI.LastFrame.Where(c => c.Style == style).ToArray();
	}

	// A saved slot as Mob.Save writes it, with the days and the opened map kept beside it.
	public static string SavedSlot(int slot, string record, int days = 0, string openMap = "")
	{
		// Example: SavedSlot(0, "r", 5) gives "slot0\tr\nDays0\t5\nOpenMap0\t\n".
		return "slot" + slot + "\t" + record + "\nDays" + slot + "\t" + days + "\nOpenMap" + slot + "\t" + openMap + "\n";
	}

	public static void Continue(string prefsText, int slot = 0)
	{
		Start(prefsText);
		// slot picks the nth CONTINUE button as drawn.
		Click(GUI.LastFrame.Where(c => c.PlainText.StartsWith("CONTINUE")).ElementAt(slot));
		Wait(0.2f);
	}

	// Goes through the game-mode dialog and the intro comic to the first room's battle.
	public static void NewGame(string mode = "normal")
	{
		Press("New game");
		Wait(0.1f);
		Press(mode);
		Wait(0.2f);
		for (int page = 0; page < 3; page++) Host.Program.Click(500, 500);
		Wait(0.5f);
	}

	public static Location Here { get { return Lobby.self.CurrentLocation; } }

	// A room's button on the map, which GuiInterface.Map draws shifted to the middle of the screen.
	public static DrawnControl MapRoom(int room)
	{
		// Buttons are matched by their x position, 448 plus the room's map x.
		return GUI.LastFrame.First(c => c.Kind == "Button" && c.Style == "label" && c.Rect.x == 448 + GuiInterface.MapRoomPositions[room].x);
	}

	public static void FightToTheEnd(string action = "Body")
	{
		// Capped at 80 turns, then one second for the result to show.
		for (int turn = 0; turn < 80 && StartGame.Player1.Status == Mob.BasicStatus.OnLocation; turn++) Fight(action);
		Wait(1);
	}

	public static string Cell(Vector2i cell)
	{
		return "[i:" + cell.x + "][j:" + cell.y + "]";
	}

	// One of the player's turns: an aimed attack on a neighbouring enemy, else a move toward the nearest one.
	public static void Fight(string action = "Body")
	{
		// Waits up to 500 frames for the player's turn with no dialog open, or for the battle to
		// end.
		for (int frame = 0; frame < 500 && !(StartGame.Player1.YouTurn && DialogBox.Check()) && StartGame.Player1.Status == Mob.BasicStatus.OnLocation; frame++) Host.Program.Frames(1);
		if (StartGame.Player1.Status != Mob.BasicStatus.OnLocation) return;
		Location location = Lobby.self.CurrentLocation;
		Location.VisualPlayer me = location.GetPlayer();
		Location.VisualPlayer[] enemies = location.Players.list.Where(p => !p.die && p.Team != me.Team).ToArray();
		Location.VisualPlayer near = enemies.FirstOrDefault(p => me.Coord.IsHexNeighbor(p.Coord));
		// Without SP for an attack, the turn is spent on Protect.
		if (near != null && StartGame.Player1.SP < StartGame.Player1.AttackSpCost)
		{
			Host.Program.Pick(Cell(me.Coord));
			Press("Protect");
		}
		else if (near != null)
		{
			Host.Program.Pick(Cell(near.Coord));
			Press(action);
		}
		else
		{
			// One step toward the first living enemy; Retreat is used when no Move button is
			// drawn.
			Host.Program.Pick(Cell(location.FindPath(me.Coord, enemies[0].Coord)));
			Press(Host.Program.Find("Move") != null ? "Move" : "Retreat");
		}
		Wait(0.1f);
	}

	public static string[] Errors()
	{
		return Engine.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray();
	}
}
