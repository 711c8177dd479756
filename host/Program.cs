// The start plays Unity's part, which cannot run here: it builds the main scene, runs the player loop on the engine
// stand-in in stubs/UnityEngine, feeds it clicks, keys and typing read from standard input, and prints what the GUI draws.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		// The interactive start runs its frames at the pace of game time, so that answers from the network arrive as they would.
		public static bool RealTime;

		public static int Main(string[] args)
		{
			string cwd = Directory.GetCurrentDirectory();
			// By default the prefs file sits beside the working directory and is named after it,
			// so /games/run gives /games/run.prefs. At a root directory GetDirectoryName yields
			// null, and the directory itself is used instead.
			string prefs = Path.Combine(Path.GetDirectoryName(cwd) ?? cwd, Path.GetFileName(cwd) + ".prefs");
			string leaderboard = null;
			// Each flag takes the next argument as its value. A flag given last has no value and
			// is ignored; a repeated flag keeps its final value.
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--prefs") prefs = args[i + 1];
				if (args[i] == "--leaderboard") leaderboard = args[i + 1];
			}
			if (leaderboard != null)
			{
				// The server is written into the chosen prefs file and saved before Start builds
				// the scene.
				PlayerPrefs.Path = prefs;
				PlayerPrefs.SetString("LeaderboardServer", leaderboard);
				PlayerPrefs.Save();
			}
			RealTime = true;
			Start(prefs);
			// Installed after Start, so messages logged while the scene is built are not printed.
			// Lines beginning with "Warning" are always dropped.
			Engine.OnLog = line => { if (!line.StartsWith("Warning")) Console.WriteLine("! " + line); };
			string command;
			while ((command = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + command);
				if (command.Trim() == "quit") break;
				try
				{
					Run(command);
				}
				catch (Exception e)
				{
					Console.WriteLine("? " + e.Message);
				}
			}
			return 0;
		}

		public static void Start(string prefs)
		{
			Engine.Reset();
			PlayerPrefs.Path = prefs;
			Scene.Build();
			// One frame runs before any command, so Find and Show already have a drawn frame to
			// work on.
			Engine.Frame();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Engine.Frame();
				// Sleeps one step per frame; a 0.02 s step gives 20 ms.
				if (RealTime) System.Threading.Thread.Sleep((int)(Time.Step * 1000));
			}
		}

		public static void Wait(float seconds)
		{
			// Rounds up, so 0.05 s at a 0.02 s step runs 3 frames. Zero or less runs none.
			Frames((int)Math.Ceiling(seconds / Time.Step));
		}

		public static void Click(float x, float y)
		{
			Input.GuiMouse = new Vector2(x, y);
			Key(KeyCode.Mouse0);
		}

		public static DrawnControl Find(string text)
		{
			return GUI.LastFrame.FirstOrDefault(c => (c.Kind == "Button" || c.Kind == "RepeatButton") && c.PlainText.Contains(text));
		}

		public static void Press(string text)
		{
			DrawnControl button = Find(text);
			if (button == null) throw new ArgumentException("no button with " + text + "; buttons: " + string.Join(", ", GUI.LastFrame.Where(c => c.Kind == "Button").Select(c => c.PlainText)));
			Click(button.Rect.center.x, button.Rect.center.y);
		}

		// A click on the 3D object NAME, at the point where the main camera shows it.
		public static void Pick(string name)
		{
			Transform target = Engine.FindObjects<Transform>().FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy);
			if (target == null) throw new ArgumentException("no object " + name);
			Vector3 point = Camera.main.WorldToScreenPoint(target.position);
			Physics.ObjectUnderCursor = name;
			// GUI y counts down from the top while screen y counts up from the bottom, hence the
			// flip. The object counts as under the cursor only during this click's two frames.
			Click(point.x, Screen.height - point.y);
			Physics.ObjectUnderCursor = null;
		}

		public static void Key(KeyCode key)
		{
			// Down and up fall on separate frames, so handlers polling either edge see it.
			Input.QueueDown(key);
			Engine.Frame();
			Input.QueueUp(key);
			Engine.Frame();
		}

		public static void Type(string text)
		{
			// A literal \n in the command becomes Enter.
			foreach (char c in text.Replace("\\n", "\n"))
			{
				string name = c == '\n' ? "return" : c == ' ' ? "space" : char.ToLowerInvariant(c).ToString();
				// Only upper-case letters get Shift; every other character is sent unshifted.
				bool shift = char.IsUpper(c);
				if (shift) Input.QueueDown(KeyCode.LeftShift);
				Input.QueueDown(name);
				Input.QueueText(c.ToString());
				Engine.Frame();
				if (shift) Input.QueueUp(KeyCode.LeftShift);
				Input.QueueUp(name);
				Engine.Frame();
			}
		}

		public static void Show(TextWriter output)
		{
			foreach (DrawnControl c in GUI.LastFrame)
			{
				// Boxes and buttons always print. Other controls print only if they have text or a
				// tooltip.
				if (c.Kind != "Box" && c.PlainText.Trim().Length == 0 && string.IsNullOrEmpty(c.Tooltip) && c.Kind != "Button") continue;
				output.WriteLine(c);
			}
			foreach (TextMesh text in Engine.FindObjects<TextMesh>())
			{
				if (text.gameObject.activeInHierarchy && text.text.Length > 0) output.WriteLine("Text3D " + text.name + " " + text.text);
			}
		}

		public static void Run(string command)
		{
			// Splits into at most two parts, so the argument keeps its spaces, as multi-word
			// button text needs.
			string[] words = command.Trim().Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
				case "wait": Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "click":
					string[] xy = rest.Split(' ');
					Click(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "press": Press(rest); break;
				case "pick": Pick(rest); break;
				// Key names match KeyCode members, ignoring case.
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
				case "type": Type(rest); break;
				case "show": Show(Console.Out); break;
				case "": break;
				default: throw new ArgumentException("unknown command " + words[0]);
			}
		}
	}
}
