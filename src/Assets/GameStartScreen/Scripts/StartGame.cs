/*
 * A start-screen component, kept across scene loads, sets up the game and exposes static state
 * that other code reads. On Awake it loads the language, item data and saved volume, console and
 * ragdoll settings, then builds per-slot mode labels. On Start it picks an internal screen size
 * for the platform and stores it in the static FakeScreen. EndGame reports the day count, moves
 * the portal state into chaos mode at the next level, saves the player and shows the ending
 * object.
 */
using UnityEngine;
using System;

public class StartGame : MonoBehaviour
{
	public static StartGame Self;
	public GameObject Intro;
	public GameObject EndingObj;
	public static Vector2i DefaultScreen;

	public struct FalseScreen
	{
		public int height;
		public int width;
		public int halfHeight;
		public int halfWidth;
	}

	public static FalseScreen FakeScreen;
	public static float ScreenK;
	public Camera Camera1;
	public Camera Camera2;

	public LeaderBoardAndroid LeaderBord = new LeaderBoardAndroid();

	public static float SoundVolume = 1f;
	public static float MusicVolume = 1f;
	public static byte UserType = 1;
	public static int Slot = 0;
	public static string[] Names = new string[] { "", "", "" };
	public static Mob Player1 = new Mob();

	void Awake()
	{
		Localization.Load(Saving.GetString("Language", "en"));
		VirtualItemDB.LoadItemDB();

		// Self is set before anything else can use it, because EndGame reaches the instance
		// through Self.UpdateNames.
		Self = this;
		DontDestroyOnLoad(gameObject);
		SoundVolume = Saving.GetFloat("SoundVolume", 1);
		MusicVolume = Saving.GetFloat("MusicVolume", 0.3f);
		CheatMachine.ConsoleOn = Saving.GetInt("console", 0) == 1;
		BattleScene.Ragdoll = Saving.GetInt("Ragdoll", 1) == 1;
		UpdateNames();
	}

	public void UpdateNames()
	{
		for (var i = 0; i < Names.Length; i++)
		{
			Names[i] = "";
			// Each entry holds only a mode suffix, such as the localized " (normal)" or " (chaos
			// +2)". A slot with no saved text or no saved name stays "".
			var str = new MyUtils.PushString(Saving.GetString("slot" + i, ""));
			if (str.Text != null && !string.IsNullOrEmpty(str.GetStringNew(MyUtils.Alias.Name)))
			{
				// A missing mode or level counts as 0, so a slot with no saved game mode is
				// labeled normal.
				var type = str.UnpackInt(MyUtils.Alias.GameMode) ?? 0;
				var lvl = str.UnpackInt(MyUtils.Alias.PortalLvl) ?? 0;

				if (type == 1)
				{
					if (lvl == 0)
					{
						Names[i] = " (" + Localization.GetPhrase(("chaos")) + ")";
					}
					else
					{
						Names[i] = " (" + Localization.GetPhrase(("chaos")) + " +" + lvl + ")";
					}
				}
				else
				{
					Names[i] = " (" + Localization.GetPhrase(("normal")) + ")";
				}
			}
		}
	}

	public void EndGame(int type)
	{
		// Ending.Type and the leaderboard ID are read from Portals.Chaos before the line below
		// sets it true, so this order must stay.
		Ending.Days = Portals.Days;

		if (!Portals.Chaos)
		{
			Ending.Type = LeaderBoardAndroid.Mode.Normal;
		}
		else
		{
			Ending.Type = LeaderBoardAndroid.Mode.Chaos;
		}

		if (!Portals.Chaos)
		{
			UnityGameCenter.ReportScore("normalDays", Ending.Days);
		}
		else
		{
			UnityGameCenter.ReportScore("chaosDays", Ending.Days);
		}

		Portals.Lvl++;
		Portals.Chaos = true;
		Portals.ClearPortals();
		// All 28 map entries start false and are then saved.
		Portals.OpenMap = new bool[28];
		Portals.ClearDays(-1);
		Portals.SaveOpenMap();

		Player1.Save();
		Lobby.self.CurrentLocation.Stop(true);
		Self.UpdateNames();

		Player1.Status = Mob.BasicStatus.None;
		Ending.EndingType = type;
		Instantiate(EndingObj);
	}

	public void SetQuality(int quality)
	{
		GuiInterface.LoadingShow = true;
		// The quality switch runs after two frames and the loading flag clears after four, so the
		// flag stays set across the switch.
		new UnityTimer.FrameTimer(() => QualitySettings.SetQualityLevel(quality, true), 2);
		new UnityTimer.FrameTimer(() => GuiInterface.LoadingShow = false, 4);
	}

	public void SetCamerasRenderPath(int index)
	{
		// An index other than 0 or 1 leaves both cameras as they are.
		if (index == 1)
		{
			Camera1.renderingPath = RenderingPath.VertexLit;
			Camera2.renderingPath = RenderingPath.VertexLit;
		}
		if (index == 0)
		{
			Camera1.renderingPath = RenderingPath.Forward;
			Camera2.renderingPath = RenderingPath.Forward;
		}
	}

	public int GetCamerasRenderPath()
	{
		// Only Camera2 is checked, and any path other than Forward reads as 1.
		if (Camera2.renderingPath == RenderingPath.Forward)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	void Start()
	{
		StartCoroutine(new LeaderBoardAndroid().SendUnServeredScore());

		new UnityTimer.Timer(() =>
		{
			Player1.Status = Mob.BasicStatus.None;
		}, 2);

		DefaultScreen = new Vector2i(Screen.width, Screen.height);

		if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer)
		{
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				// A 1920x1080 screen gives a ScreenK of about 0.694 and drops to 1333x750, and
				// FakeScreen is read one frame later. A 1280x720 screen keeps its resolution, and
				// FakeScreen is scaled up to 1333x750.
				ScreenK = 750.0f / DefaultScreen.y;

				if (ScreenK < 1)
				{
					Screen.SetResolution((int)(DefaultScreen.x * ScreenK), (int)(DefaultScreen.y * ScreenK), true);
					new UnityTimer.FrameTimer(SetFakeScreen, 1);
				}
				else
				{
					FakeScreen.width = (int)(DefaultScreen.x * ScreenK);
					FakeScreen.height = (int)(DefaultScreen.y * ScreenK);
					FakeScreen.halfHeight = (int)(DefaultScreen.y * ScreenK / 2);
					FakeScreen.halfWidth = (int)(DefaultScreen.x * ScreenK / 2);
				}
			}
			else
			{
				// iPhone is always set to 1024x768.
				Screen.SetResolution(1024, 768, true);
				FakeScreen.width = 1024;
				FakeScreen.height = 768;
				FakeScreen.halfWidth = 512;
				FakeScreen.halfHeight = 384;
			}
		}
		else
		{
			// Windows and web players use the real screen size.
			SetFakeScreen();
		}

		Resources.UnloadUnusedAssets();
	}

	public void SetFakeScreen()
	{
		FakeScreen.width = Screen.width;
		FakeScreen.height = Screen.height;
		FakeScreen.halfWidth = Screen.width / 2;
		FakeScreen.halfHeight = Screen.height / 2;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
			// F12 toggles fullscreen at the current resolution, and FakeScreen is refreshed one
			// frame later, after the change.
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, !Screen.fullScreen);
			new UnityTimer.FrameTimer(SetFakeScreen, 1);
		}

		CheatMachine.Update();
	}
}
