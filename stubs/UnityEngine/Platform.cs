// Stand-in for the Unity engine, which cannot run here: time, screen, input, settings, assets, cameras and the web.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 0.02f;
		public static float timeScale = 1f;
		/// <summary>
		/// The step is fixed per frame and scaled by timeScale, while Unity measures the real time
		/// each frame took.
		/// </summary>
		public static float deltaTime { get { return Step * timeScale; } }
		public static float time;
		public static int frameCount;
		internal static void Reset() { timeScale = 1; time = 0; frameCount = 0; }
		internal static void EndFrame() { time += deltaTime; frameCount++; }
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static bool fullScreen = true;
		/// <summary>
		/// This stub always reports 1920x1080, even after SetResolution, while Unity reports the
		/// display's actual mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer,
		Android, LinuxPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static Action<string> LevelLoader;
		public static readonly List<string> ExternalCalls = new List<string>();
		public static void LoadLevelAdditive(string name) { if (LevelLoader != null) LevelLoader(name); }
		/// <summary>
		/// The script is only recorded for a test to read, while Unity's ExternalEval sends it to
		/// the hosting web page to run.
		/// </summary>
		public static void ExternalEval(string script) { ExternalCalls.Add(script); }
	}

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting }

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// The index is stored as given and applyExpensiveChanges is ignored.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly HashSet<string> nextDown = new HashSet<string>(), nextUp = new HashSet<string>();
		static string nextTyped = "";
		static float nextScroll;
		// The mouse in GUI coordinates: from the top-left corner.
		public static Vector2 GuiMouse;
		public static string inputString = "";
		static float scroll;

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear();
			nextTyped = inputString = "";
			nextScroll = scroll = 0;
		}

		// What the start or a test queues for the next frame.
		public static void QueueDown(string key) { nextDown.Add(key.ToLowerInvariant()); }
		public static void QueueUp(string key) { nextUp.Add(key.ToLowerInvariant()); }
		public static void QueueDown(KeyCode key) { QueueDown(KeyName(key)); }
		public static void QueueUp(KeyCode key) { QueueUp(KeyName(key)); }
		public static void QueueText(string text) { nextTyped += text; }
		public static void QueueScroll(float value) { nextScroll += value; }

		internal static void BeginFrame()
		{
			foreach (string k in nextDown) { if (!held.Contains(k)) down.Add(k); held.Add(k); }
			foreach (string k in nextUp) { if (held.Contains(k)) up.Add(k); held.Remove(k); }
			nextDown.Clear(); nextUp.Clear();
			inputString = nextTyped; nextTyped = "";
			scroll = nextScroll; nextScroll = 0;
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }

		public static string KeyName(KeyCode key)
		{
			string n = key.ToString();
			if (n.StartsWith("Alpha")) return n.Substring(5);
			if (n.StartsWith("Mouse")) return "mouse " + n.Substring(5);
			if (n == "LeftShift") return "left shift";
			if (n == "RightShift") return "right shift";
			if (n.EndsWith("Arrow")) return n.Substring(0, n.Length - 5).ToLowerInvariant();
			return n.ToLowerInvariant();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(KeyName(key)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(KeyName(key)); }
		public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return new Vector3(GuiMouse.x, Screen.height - GuiMouse.y, 0); } }
		/// <summary>
		/// Every axis except the scroll wheel reads 0 here, unlike Unity's configured axes.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scroll : 0; }
		/// <summary>
		/// No touches ever exist in this stub.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touches"); }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift,
		Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		// Where the settings persist; setting it reads what the file holds.
		public static string Path
		{
			get { return path; }
			set
			{
				path = value;
				values = new Dictionary<string, string>();
				if (path == null || !File.Exists(path)) return;
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
				}
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		public static string GetString(string key, string defaultValue = "") { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static float GetFloat(string key, float defaultValue = 0)
		{
			float v;
			return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void DeleteKey(string key) { values.Remove(key); }
		/// <summary>
		/// Nothing persists unless Path was set, and the file is written only on Save.
		/// </summary>
		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)), Encoding.UTF8);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// The one-shot sound is ignored in this stub.
		/// </summary>
		public void PlayOneShot(AudioClip shot, float volumeScale = 1f) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		/// <summary>
		/// The getter returns the shared material itself, while Unity's material getter makes and
		/// returns a per-renderer copy.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static string Folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		// The start registers the prefabs that a Unity project would hold as asset files.
		public static void Register(string path, Object asset) { prefabs[path] = asset; }

		public static Object Load(string path)
		{
			Object o;
			if (prefabs.TryGetValue(path, out o)) return o;
			string dir = System.IO.Path.Combine(Folder, System.IO.Path.GetDirectoryName(path) ?? "");
			string file = System.IO.Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == file);
			return found == null ? null : LoadFile(found);
		}

		public static Object[] LoadAll(string path)
		{
			string dir = System.IO.Path.Combine(Folder, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => System.IO.Path.GetFileName(f), StringComparer.Ordinal).Select(LoadFile).Where(o => o != null).ToArray();
		}

		static Object LoadFile(string file)
		{
			Object o;
			if (loaded.TryGetValue(file, out o)) return o;
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			if (file.EndsWith(".png"))
			{
				byte[] png = File.ReadAllBytes(file);
				o = new Texture2D(png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
			}
			else if (file.EndsWith(".txt")) o = new TextAsset { text = File.ReadAllText(file, Encoding.UTF8) };
			else if (file.EndsWith(".wav")) o = new AudioClip();
			else return null;
			o.name = name;
			loaded[file] = o;
			return o;
		}

		/// <summary>
		/// This stub does nothing and returns nothing, while Unity's call returns an AsyncOperation
		/// that frees unreferenced assets.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class Camera : Behaviour
	{
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public float nearClipPlane = 0.3f;
		// World units across half the screen's height, as an orthographic camera has them.
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c == null || !go.activeInHierarchy) continue;
					if (go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		/// <summary>
		/// The mapping is always orthographic through orthographicSize, with z as depth along the
		/// camera, while Unity applies the camera's projection matrix.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.rotation.Inverse() * (p - transform.position);
			return new Vector3(Screen.width / 2f + l.x * PixelsPerUnit, Screen.height / 2f + l.y * PixelsPerUnit, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 l = new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit, (s.y - Screen.height / 2f) / PixelsPerUnit, s.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics
	{
		// The renderer's stand-in: the name of the object that lies under the cursor, set by the start or a test.
		public static string ObjectUnderCursor;

		/// <summary>
		/// The ray and distance are ignored: the hit is the first active object whose name equals
		/// ObjectUnderCursor, and the hit point is that object's position instead of a surface
		/// point.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			if (ObjectUnderCursor == null) return false;
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == ObjectUnderCursor && go.activeInHierarchy && !go.destroyed)
				{
					hit.transform = go.transform;
					hit.point = go.transform.position;
					return true;
				}
			}
			return false;
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		volatile bool done;
		public string error, text = "";
		public bool isDone { get { return done; } }

		public WWW(string url)
		{
			System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await client.GetAsync(new Uri(url));
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode) + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				done = true;
			});
		}
	}
}
