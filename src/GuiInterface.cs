/*
 * Draws and drives the game's immediate-mode interface from one MonoBehaviour, choosing each frame
 * what to show from StartGame.Player1.Status and a few static flags (MapShow, IntroShow,
 * LoadingShow, CurrentTab). OnGUI is the single entry point: the full-screen map takes over when
 * MapShow is set, otherwise it layers the main screen, credits, lobby tabs, location GUI, menu
 * buttons, tooltips, dialogs and the loading overlay in that order. Menu and option screens are
 * pushed as DialogBox lambdas that redraw every GUI pass and close themselves with
 * DialogBox.Dequeue. Start fills the static texture tables that every drawing call indexes. Update
 * handles resolution changes, scroll-wheel paging and the Escape shortcut, and ticks the current
 * location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiInterface : MonoBehaviour {
	/// <summary>
	/// Inspector-assigned styles and skins; OnGUI switches GUI.skin to LoginGUI only while the main
	/// screen draws, then back to Skin.
	/// </summary>
	public GUIStyle Style;
	public GUIStyle StyleItems;
	public GUIStyle StyleLeft;
	public GUIStyle StyleCenterWhite20;
	public GUISkin Skin = null;
	public GUISkin SkinWithoutThumb = null;
	public GUISkin LoginGUI = null;

	/// <summary>
	/// Public and settable from the inspector; nothing shown here reads it.
	/// </summary>
	public Vector2 SpecialShift = new Vector2();
	/// <summary>
	/// Raw scroll-wheel axis, rewritten every Update and readable by other classes.
	/// </summary>
	public static float MouseWell = 0;
	/// <summary>
	/// Filled by Start from Resources.LoadAll, so every hard-coded index into it, such as 21, 53,
	/// 142 or 190, depends on the order the assets come back in.
	/// </summary>
	public static Texture2D[] Textures;
	/// <summary>
	/// Index 0 is the map background, 1 to 28 are per-room images used as MapTextures[a + 1], 29 is
	/// the player marker and 30 to 36 are the portal rooms.
	/// </summary>
	public static Texture2D[] MapTextures;
	public static Vector2 filter;
	/// <summary>
	/// Countdown in seconds that limits scroll-wheel paging to one step per 0.05 s.
	/// </summary>
	private float weelDelay;
	/// <summary>
	/// Marker positions in map space, indexed by the number parsed from the current location name;
	/// the trailing comments count from 1, so the entry marked 1 is index 0, which is "Lvl0".
	/// </summary>
	public static Vector2i[] MapPlayerPositions = new Vector2i[] { //LOWRES
		new Vector2i(209, 667), //1
		new Vector2i(323, 629), //2  
		new Vector2i(206, 547), //3
		new Vector2i(200, 423), //4  
		new Vector2i(320, 488), //5
		new Vector2i(113, 401), //6
		new Vector2i(30, 355), //7
		new Vector2i(21, 225), //8
		new Vector2i(431, 622), //9  
		new Vector2i(536, 617), //10
		new Vector2i(642, 617), //11  
		new Vector2i(761, 609), //12
		new Vector2i(867, 607), //13
		new Vector2i(406, 477), //14
		new Vector2i(519, 477), //15
		new Vector2i(621, 471), //16
		new Vector2i(732, 466), //17
		new Vector2i(850, 455), //18
		new Vector2i(552, 390), //19
		new Vector2i(549, 283), //20
		new Vector2i(538, 175), //21
		new Vector2i(619, 159), //22
		new Vector2i(727, 153), //23  
		new Vector2i(809, 153), //24
		new Vector2i(905, 151), //25
		new Vector2i(235, 153), //26
		new Vector2i(238, 45), //27
		new Vector2i(113, 61), //28
		                     	 };

	/// <summary>
	/// Top-left corners of each room image on the map, indexed by the loop counter in Map, so entry
	/// a pairs with MapTextures[a + 1]; 28 entries, one-based comments as above.
	/// </summary>
	public static Vector2i[] MapRoomPositions = new Vector2i[] { //LOWRES
		new Vector2i(20, 470),    //1
		new Vector2i(260, 542), //2
		new Vector2i(133, 458),  //3
		new Vector2i(148, 366), //4
		new Vector2i(272, 423), //5
		new Vector2i(71, 353),   //6
		new Vector2i(17, 282),   //7
		new Vector2i(0, 24),     //8
		new Vector2i(365, 563),  //9
		new Vector2i(481, 565), //10
		new Vector2i(590, 556), //11
		new Vector2i(635, 508), //12
		new Vector2i(637, 550), //13
		new Vector2i(365, 430),  //14
		new Vector2i(474, 419), //15
		new Vector2i(575, 426), //16
		new Vector2i(668, 396), //17
		new Vector2i(769, 205), //18
		new Vector2i(485, 345), //19
		new Vector2i(504, 221), //20
		new Vector2i(460, 123), //21
		new Vector2i(474, 49),  //22
		new Vector2i(645, 134), //23
		new Vector2i(317, 36),  //24
		new Vector2i(863, 20),  //25
		new Vector2i(126, 60),  //26
		new Vector2i(175, 17),  //27
		new Vector2i(56, 38),   //28
		                     	};
	/// <summary>
	/// Set to show the full-screen map; while true, OnGUI draws only the map and returns.
	/// </summary>
	public static bool MapShow = false;
	/// <summary>
	/// While true, OnGUI draws nothing after the optional scaling.
	/// </summary>
	public static bool IntroShow = false;
	/// <summary>
	/// Set around character creation for a few frames so LoadingScreen, drawn last in OnGUI, covers
	/// everything else.
	/// </summary>
	public static bool LoadingShow = false;
	/// <summary>
	/// Selected lobby tab; string.Empty means no tab panel is open. "BattleInventory" is only
	/// honoured on a location and is cleared when it is not the player's turn.
	/// </summary>
	public static string CurrentTab = "Character";
	/// <summary>
	/// Both are replaced in Start by dictionaries keyed on texture asset name.
	/// </summary>
	public static Dictionary<string, Texture2D> ItemTypeTextures = new Dictionary<string, Texture2D>();
	public static Dictionary<string, Texture2D> ItemPrewievTextures = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Created lazily in OnGUI, and only once Lobby.self exists, the first time the status is
	/// CreateChar.
	/// </summary>
	private static CreateChar Create = null;
	public static LadderList Ladder = new LadderList();
	/// <summary>
	/// Mirrors the last OnApplicationFocus value.
	/// </summary>
	public static bool Focus = false;
	/// <summary>
	/// Forced back to false on every GUI pass where the status is anything but None.
	/// </summary>
	public static bool SaveDebug = false;

	/// <summary>
	/// Named integer values with explicit, non-contiguous numbering; the gaps are part of the
	/// values, so entries cannot be renumbered freely.
	/// </summary>
	public enum Drawings {
		StandartBorder = 97,
		StandartTimeTurnBar = 98,
		StandartLifeBar = 99,
		StandartEnergyBar = 100,
		StandartLifeBarScale = 101,
		RedTeam = 151,
		GreenTeam = 152,
		BigTorso = 164,
		BigHead = 165,
		BigArms = 166,
		BigLegs = 167,
		BigLegsUp = 168,
		BigLegsDown = 169,
		HpRegenEffect = 171,
		PoisonedEffect = 172,
		StrongAndStamina = 173,
		BrutalDamage = 174,
		BigLifeBar = 183,
		BigEnergyBar = 184,
		BigTimeTurnBar = 185,
		BigLifeBarCostVisualise = 186,
		TooltipsFrame = 187
	}

	/// <summary>
	/// Refreshes the leaderboard data, then opens a dialog with no title or buttons whose body
	/// lambda draws the leaderboard on every GUI pass.
	/// </summary>
	void ShowLeaderboard() {
		StartGame.Self.LeaderBord.Update(true);
		DialogBox.AddDialogBox(string.Empty, null, null, null, null, 0, 0, (x, y, sizex, sizey) => {
			StartGame.Self.LeaderBord.DrawGUI();
		});
	}
	/// <summary>
	/// Pushes the main menu dialog. Each control's left edge x + 48 * sizex - 118 centres a
	/// 236-wide control on x + 48 * sizex, and rows are 60 px apart.
	/// </summary>
	void Menu() {
		DialogBox.AddDialogBox(string.Empty, null, null, null, null, 4, 4, (x, y, sizex, sizey) => {
			// The cheat console text area is drawn inside the menu only while
			// CheatMachine.ConsoleOn is set.
			if (CheatMachine.ConsoleOn) CheatMachine.ConsoleString = GUILayout.TextArea(CheatMachine.ConsoleString, GUILayout.Width(200));
			GUI.Label(new Rect(x + 48 * sizex - 118, y + 110 - 50 - 60, 236, 60), "<size=20>" + Localization.GetPhrase("menu").ToUpper() + "</size>", "CreateCharText");
			// The Sound button dequeues this dialog before pushing the sound dialog, so only one
			// of the two is queued.
			if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110 - 60, 236, 60), Localization.GetPhrase("sound"))) {
				DialogBox.Dequeue();
				SoundOptions();
			}
			if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110, 236, 60), Localization.GetPhrase("fullscreen"))) {
				DialogBox.Dequeue();
				// Keeps the current resolution and only flips the fullscreen flag.
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, !Screen.fullScreen);
			}
			// The language button toggles between exactly two languages: "en" switches to "ru",
			// and any other language switches to "en". The choice is saved and names are refreshed
			// in the same click.
			if (Localization.Language == "en") {
				if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110 + 60, 236, 60), Localization.GetPhrase("currentlang"))) {
					Localization.Load("ru");
					Saving.SetString("Language", Localization.Language);
					StartGame.Self.UpdateNames();
				}
			} else if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110 + 60, 236, 60), Localization.GetPhrase("currentlang"))) {
				Localization.Load("en");
				Saving.SetString("Language", Localization.Language);
				StartGame.Self.UpdateNames();
			}
			// Returning to the main menu is offered only in town. It saves the player, replaces
			// Player1 with a fresh Mob, resets portals and sets status None, which makes OnGUI
			// draw the main screen on its next pass.
			if (StartGame.Player1.Status == Mob.BasicStatus.InTown) {
				if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110 + 60 + 60, 236, 60), Localization.GetPhrase("mainmenu"))) {
					DialogBox.Dequeue();
					if (StartGame.Player1.Status != Mob.BasicStatus.OnLocation) StartGame.Player1.Save();
					StartGame.Player1 = new Mob();
					Portals.Reset();
					StartGame.Self.UpdateNames();
					StartGame.Player1.Status = Mob.BasicStatus.None;
				}
			}
			// Escape on key-up or the Close button both close the menu; the Dequeue call is
			// scheduled through UnityTimer.FrameTimer with 2 instead of running inside this GUI
			// pass.
			if (Event.current.isKey && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape || GUI.Button(new Rect(x + 48 * sizex - 118, y + 170 + 60 + 60 + 20, 236, 60), Localization.GetPhrase("close"))) {
				new UnityTimer.FrameTimer(() => {
					DialogBox.Dequeue();
				}, 2);
			}
		});
	}
	/// <summary>
	/// Static dialog asking for the game mode. The two mode buttons differ only in the
	/// Portals.Chaos value they set.
	/// </summary>
	public static void CreateChar() {
		DialogBox.AddDialogBox(string.Empty, null, null, null, null, 4, 3, (x, y, sizex, sizey) => {
			GUI.Label(new Rect(x + 48 * sizex - 118, y + 110 - 50 - 60, 236, 60), "<size=20>" + Localization.GetPhrase("gamemode").ToUpper() + "</size>", "CreateCharText");
			if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110 - 60, 236, 60), Localization.GetPhrase("normal"))) {
				DialogBox.Dequeue();
				// LoadingShow is raised at once. The FrameTimer with 2 names the player, sets the
				// mode and instantiates the intro prefab, and the FrameTimer with 4 clears
				// LoadingShow, so the overlay is raised before the intro is created and lowered
				// after it.
				LoadingShow = true;
				new UnityTimer.FrameTimer(() => {
					StartGame.Player1.Name = "Player1";
					Portals.Chaos = false;
					GameObject.Instantiate(StartGame.Self.Intro);
				}, 2);
				new UnityTimer.FrameTimer(() => {
					LoadingShow = false;
				}, 4);
			}
			if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 110, 236, 60), Localization.GetPhrase("chaos"))) {
				DialogBox.Dequeue();
				LoadingShow = true;
				new UnityTimer.FrameTimer(() => {
					StartGame.Player1.Name = "Player1";
					Portals.Chaos = true;
					GameObject.Instantiate(StartGame.Self.Intro);
				}, 2);
				new UnityTimer.FrameTimer(() => {
					LoadingShow = false;
				}, 4);
			}
			if (Event.current.isKey && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape || GUI.Button(new Rect(x + 48 * sizex - 118, y + 170 + 60, 236, 60), Localization.GetPhrase("cancel"))) {
				new UnityTimer.FrameTimer(() => {
					DialogBox.Dequeue();
				}, 2);
			}
		});
	}
	/// <summary>
	/// Volume dialog. Changes apply live to StartGame's volumes; OK persists them, and Cancel
	/// reloads the saved values, so unsaved edits are discarded.
	/// </summary>
	void SoundOptions() {
		DialogBox.AddDialogBox(string.Empty, null, null, null, null, 4, 4, (x, y, sizex, sizey) => {
			GUI.Label(new Rect(x + 48 * sizex - 118, y + 110 - 30 - 60, 236, 60), "<size=20>" + Localization.GetPhrase("sound").ToUpper() + "</size>", "CreateCharText");

			GUI.Label(new Rect(x + 48 * sizex - 118, y + 110 - 30 - 20, 236, 60), "<size=18>" + Localization.GetPhrase("sound") + "</size>", "LeftText");
			// Shows the volume as a whole percentage: 0.3 becomes "30" and 0.05 becomes "5".
			GUI.Label(new Rect(x + 48 * sizex - 118 + 50, y + 110 - 30 - 20, 236, 60), (StartGame.SoundVolume * 100).ToString("0"), "CreateCharTextField");
			Drawing.DrawTexture(x + 48 * sizex - 40 + 50, y + 110 - 5 - 20, Textures[142]);
			// An invisible "label" button lies over each arrow texture. Each click moves the
			// volume by 0.05, clamped to 0 to 1, so from 0.02 a decrease gives 0, not -0.03.
			if (GUI.Button(new Rect(x + 48 * sizex - 40 + 50 - 50, y + 110 - 5 - 20, 75, 46), string.Empty, "label")) {
				StartGame.SoundVolume = Mathf.Max(0, StartGame.SoundVolume - 0.05f);
			}
			Drawing.DrawTexture(x + 48 * sizex + 40 - 20 + 50, y + 110 - 5 - 20, Textures[143]);
			if (GUI.Button(new Rect(x + 48 * sizex + 40 - 20 + 50, y + 110 - 5 - 20, 75, 46), string.Empty, "label")) {
				StartGame.SoundVolume = Mathf.Min(1, StartGame.SoundVolume + 0.05f);
			}

			GUI.Label(new Rect(x + 48 * sizex - 118, y + 110 + 30 - 20, 236, 60), "<size=18>" + Localization.GetPhrase("music") + "</size>", "LeftText");
			GUI.Label(new Rect(x + 48 * sizex - 118 + 50, y + 110 + 30 - 20, 236, 60), (StartGame.MusicVolume * 100).ToString("0"), "CreateCharTextField");
			Drawing.DrawTexture(x + 48 * sizex - 40 + 50, y + 110 - 5 + 60 - 20, Textures[142]);
			if (GUI.Button(new Rect(x + 48 * sizex - 40 + 50 - 50, y + 110 - 5 + 60 - 20, 75, 46), string.Empty, "label")) {
				StartGame.MusicVolume = Mathf.Max(0, StartGame.MusicVolume - 0.05f);
			}
			Drawing.DrawTexture(x + 48 * sizex + 40 - 20 + 50, y + 110 - 5 + 60 - 20, Textures[143]);
			if (GUI.Button(new Rect(x + 48 * sizex + 40 - 20 + 50, y + 110 - 5 + 60 - 20, 75, 46), string.Empty, "label")) {
				StartGame.MusicVolume = Mathf.Min(1, StartGame.MusicVolume + 0.05f);
			}

			if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 170 + 60 + 30, 236, 60), "OK")) {
				// Persisting happens only here; the live values were already applied by the arrow
				// buttons.
				Saving.SetFloat("SoundVolume", StartGame.SoundVolume);
				Saving.SetFloat("MusicVolume", StartGame.MusicVolume);
				DialogBox.Dequeue();
				Menu();
			}

			// The fallback defaults 1 for sound and 0.3 for music are used when nothing has been
			// saved yet. Either way the dialog reopens Menu.
			if (Event.current.isKey && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape || GUI.Button(new Rect(x + 48 * sizex - 118, y + 170 + 60 + 60 + 30, 236, 60), Localization.GetPhrase("cancel"))) {
				new UnityTimer.FrameTimer(() => {
					StartGame.SoundVolume = Saving.GetFloat("SoundVolume", 1);
					StartGame.MusicVolume = Saving.GetFloat("MusicVolume", 0.3f);
					DialogBox.Dequeue();
					Menu();
				}, 2);
			}
		});
	}

	/// <summary>
	/// Graphics options dialog with the same live-edit, OK-saves, Cancel-restores pattern as
	/// SoundOptions. Each toggle button shows the state it will switch to.
	/// </summary>
	void PerfomanceOptions() {
		DialogBox.AddDialogBox(string.Empty, null, null, null, null, 4, 5, (x, y, sizex, sizey) => {
			GUI.Label(new Rect(x + 48 * sizex - 118, y + 110 - 30 - 60, 236, 60), "<size=20>" + Localization.GetPhrase("graphics").ToUpper() + "</size>", "CreateCharText");
			// Quality switches only between levels 0 and 1; the label names the level a click will
			// select.
			if (QualitySettings.GetQualityLevel() == 0) {
				if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 100, 236, 60), Localization.GetPhrase("quality") + " " + Localization.GetPhrase("hi"))) {
					StartGame.Self.SetQuality(1);
				}
			} else if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 100, 236, 60), Localization.GetPhrase("quality") + " " + Localization.GetPhrase("low"))) {
				StartGame.Self.SetQuality(0);
			}
			if (StartGame.Self.GetCamerasRenderPath() == 0) {
				if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 100 + 60, 236, 60), Localization.GetPhrase("shaders") + " " + Localization.GetPhrase("on"))) {
					StartGame.Self.SetCamerasRenderPath(1);
				}
			} else if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 100 + 60, 236, 60), Localization.GetPhrase("shaders") + " " + Localization.GetPhrase("off"))) {
				StartGame.Self.SetCamerasRenderPath(0);
			}
			// The ragdoll toggle is greyed out unless the player is in town or on the main screen.
			// GUI.enabled is set back to true right after it, so the OK and Cancel buttons stay
			// usable.
			if (StartGame.Player1.Status != Mob.BasicStatus.InTown && StartGame.Player1.Status != Mob.BasicStatus.None) {
				GUI.enabled = false;
			}
			if (BattleScene.Ragdoll) {
				if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 220, 236, 60), "Ragdoll " + Localization.GetPhrase("on"))) {
					BattleScene.Ragdoll = false;
				}
			} else if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 220, 236, 60), "Ragdoll " + Localization.GetPhrase("off"))) {
				BattleScene.Ragdoll = true;
			}
			GUI.enabled = true;

			if (GUI.Button(new Rect(x + 48 * sizex - 118, y + 170 + 60 + 30 + 60 + 30, 236, 60), "OK")) {
				// Saves the language along with the graphics settings.
				Saving.SetString("Language", Localization.Language);
				Saving.SetInt("Quality", QualitySettings.GetQualityLevel());
				Saving.SetInt("Shaders", StartGame.Self.GetCamerasRenderPath());
				Saving.SetInt("Ragdoll", BattleScene.Ragdoll ? 1 : 0);
				DialogBox.Dequeue();
				Menu();
			}
			if (Event.current.isKey && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape || GUI.Button(new Rect(x + 48 * sizex - 118, y + 170 + 60 + 60 + 30 + 60 + 30, 236, 60), Localization.GetPhrase("cancel"))) {
				new UnityTimer.FrameTimer(() => {
					// Restores from saved values, with defaults ragdoll on, quality 0 and render
					// path 0.
					BattleScene.Ragdoll = Saving.GetInt("Ragdoll", 1) == 1;
					StartGame.Self.SetQuality(Saving.GetInt("Quality", 0));
					StartGame.Self.SetCamerasRenderPath(Saving.GetInt("Shaders", 0));
					DialogBox.Dequeue();
					Menu();
				}, 2);
			}
		});
	}

	/// <summary>
	/// Draws the lobby bar: gold counter, four tab buttons around a central Play button, then the
	/// panel of whichever tab is in CurrentTab.
	/// </summary>
	void DrawLobby() {
		Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 80, 48, Textures[128]);
		Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 87, 38, Textures[147]);
		// Gold is shown with thousands separators, for example 12345 as "12,345" under an
		// English-style culture.
		GUI.Label(new Rect((StartGame.FakeScreen.halfWidth - 37), 37, 100, 30), "<size=14>" + StartGame.Player1.Gold.ToString("#,##0") + "</size>", "CreateCharText");
		// Each tab button has two looks. An inactive tab opens its panel when clicked; clicking
		// the active one sets CurrentTab to empty, which hides every panel.
		if (CurrentTab != "Character") {
			if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth - 296 - 80), 0, 148, 35), Localization.GetPhrase("character"), "LobbyMediumButton")) {
				CurrentTab = "Character";
			}
		} else if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth - 296 - 80), 0, 148, 35), Localization.GetPhrase("character"), "LobbyMediumButtonActive")) {
			CurrentTab = string.Empty;
		}
		if (CurrentTab != "Inventory") {
			if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth - 148 - 80), 0, 148, 35), Localization.GetPhrase("inventory"), "LobbyMediumButton")) {
				// Inventory and Shop reset ShopInterface with (0, 0) and the forge tab with (2, 0)
				// before the tab is switched.
				ShopInterface.Reset(0, 0);
				CurrentTab = "Inventory";
			}
		} else if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth - 148 - 80), 0, 148, 35), Localization.GetPhrase("inventory"), "LobbyMediumButtonActive")) {
			CurrentTab = string.Empty;
		}
		if (CurrentTab != "Shop") {
			if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth + 80), 0, 148, 35), Localization.GetPhrase("shop"), "LobbyMediumButton")) {
				ShopInterface.Reset(0, 0);
				CurrentTab = "Shop";
			}
		} else if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth + 80), 0, 148, 35), Localization.GetPhrase("shop"), "LobbyMediumButtonActive")) {
			CurrentTab = string.Empty;
		}
		if (CurrentTab != "Repair") {
			if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth + 148 + 80), 0, 148, 35), Localization.GetPhrase("forge"), "LobbyMediumButton")) {
				ShopInterface.Reset(2, 0);
				CurrentTab = "Repair";
			}
		} else if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth + 148 + 80), 0, 148, 35), Localization.GetPhrase("forge"), "LobbyMediumButtonActive")) {
			CurrentTab = string.Empty;
		}
		if (GUI.Button(new Rect((StartGame.FakeScreen.halfWidth - 105), -11, 210, 55), Localization.GetPhrase("play"), "LobbyCentralButton")) {
			SelectGameMode();
		}
		// The first argument to ShopInterface.Draw selects the panel: 0 for the shop, 1 for the
		// inventory, 2 for the forge.
		if (CurrentTab == "Shop") {
			ShopInterface.Draw(0, 40, 100);
		}
		if (CurrentTab == "Inventory") {
			ShopInterface.Draw(1, 40, 100);
		}
		if (CurrentTab == "Repair") {
			ShopInterface.Draw(2, 40, 100);
		}
		if (CurrentTab == "Character") {
			CharacterSetup.Self.Draw();
		}
		// "Reference" and "Ladder" have no button in this bar, so they open only when other code
		// sets CurrentTab.
		if (CurrentTab == "Reference") {
			Help.Draw("main", 40, 100);
		}
		if (CurrentTab == "Ladder") Ladder.Draw();
	}
	/// <summary>
	/// Dialog listing the entry level and every found portal in two columns: portals 0 to 2 go in
	/// the left column below the entry button, and portal 3 onward starts at the top of the right
	/// column. A click dequeues the dialog and loads that portal's level.
	/// </summary>
	void OldSelectGameMode() {
		DialogBox.AddDialogBox(string.Empty, Localization.GetPhrase("cancel"), null, null, null, 6, 4, (x, y, sizex, sizey) => {
			GUI.Label(new Rect(x + 48 * sizex - 118, y - 10, 236, 60), "<color=#d5b372><size=20>" + Localization.GetPhrase("selectentrypoint") + "</size></color>");
			if (GUI.Button(new Rect(x + 48 * sizex - 236, y + 50, 236, 60), Localization.GetPhrase("entry"))) {
				DialogBox.Dequeue();
				Lobby.self.CurrentLocation.Load("Lvl0");
			}
			for (int a = 0; a < Portals.FoundPortals.Length; a++) {
				if (Portals.FoundPortals[a]) {
					if (a < 3) {
						if (GUI.Button(new Rect(x + 48 * sizex - 236, y + 50 + 70 * (a + 1), 236, 60), Portals.GetName(a))) {
							DialogBox.Dequeue();
							Lobby.self.CurrentLocation.Load(Portals.PortalsList[a]);
						}
					} else if (GUI.Button(new Rect(x + 48 * sizex, y + 50 + 70 * (a - 3), 236, 60), Portals.GetName(a))) {
						DialogBox.Dequeue();
						Lobby.self.CurrentLocation.Load(Portals.PortalsList[a]);
					}
				}
			}
		});
	}
	/// <summary>
	/// Opens the map as soon as any portal has been found. With none found, it advances a day and
	/// loads "Lvl0" through a 0.1 s timer.
	/// </summary>
	void SelectGameMode() {
		for (int a = 0; a < Portals.FoundPortals.Length; a++) {
			if (Portals.FoundPortals[a]) {
				MapShow = true;
				return;
			}
		}
		Portals.AddDay();
		new UnityTimer.Timer(() => {
			Lobby.self.CurrentLocation.Load("Lvl0");
		}, 0.1f);
	}
	/// <summary>
	/// Order of drawing sets the layering: later sections draw over earlier ones, so the tooltip,
	/// dialogs, cheats and the loading overlay come last.
	/// </summary>
	void OnGUI() {
		// For ScreenK above 1, the whole GUI is scaled by 1 / ScreenK; at ScreenK 2, a 100 px
		// button covers 50 screen pixels.
		if (StartGame.ScreenK > 1) GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one / StartGame.ScreenK);
		if (MapShow) {
			Map();
			return;
		}
		if (IntroShow) {
			return;
		}
		// Controls drawn after this line stay enabled only when DialogBox.Check() is true;
		// DialogBox draws its own boxes later through DrawPeekBox.
		GUI.enabled = DialogBox.Check();
		if (StartGame.Player1.Status == Mob.BasicStatus.None) {
			GUI.skin = LoginGUI;
			MainScreen.Draw();
			GUI.skin = Skin;
		} else {
			SaveDebug = false;
		}
		GUI.skin = Skin;
		// Credits screen. English and other languages use separate layouts whose first row starts
		// at halfHeight - 300 and halfHeight - 225 respectively.
		if (StartGame.Player1.Status == Mob.BasicStatus.Credits) {
			GUI.DrawTexture(new Rect(0, 0, StartGame.FakeScreen.width, StartGame.FakeScreen.height), Textures[21]);
			if (Localization.Language == "en") {
				int x = StartGame.FakeScreen.halfHeight - 300;
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x, 400, 50), "Programmer", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 40, 400, 50), "<color=white>Ivan Petrov</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 140, 400, 50), "Artist", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 140 + 40, 400, 50), "<color=white>Oleg \"ARTY\" Sidorov</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 140 + 40 + 40, 400, 50), "<color=white>http://artist.example</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 320, 400, 50), "Music by", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 320 + 40, 400, 50), "<color=white>Tunesmith</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 320 + 40 + 40, 400, 50), "<color=white>http://composer.example</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 500, 400, 50), "Translation by", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 500 + 40, 400, 50), "<color=white>Dmitry Volkov</color>", "CreateCharText");
			} else {
				int x = StartGame.FakeScreen.halfHeight - 275 + 50;
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x, 400, 50), "Программист", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 40, 400, 50), "<color=white>Иван Петров</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 140, 400, 50), "Художник", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 140 + 40, 400, 50), "<color=white>Олег \"ARTY\" Сидоров</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 140 + 40 + 40, 400, 50), "<color=white>http://artist.example</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 320, 400, 50), "Композитор", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 320 + 40, 400, 50), "<color=white>Tunesmith</color>", "CreateCharText");
				GUI.Label(new Rect(StartGame.FakeScreen.halfWidth - 200, x + 320 + 40 + 40, 400, 50), "<color=white>http://composer.example</color>", "CreateCharText");
			}
		}
		if (StartGame.Player1.Status == Mob.BasicStatus.Title) {
			GUI.DrawTexture(new Rect(0, 0, StartGame.FakeScreen.width, StartGame.FakeScreen.height), Textures[21]);
			Drawing.DrawTexture(StartGame.FakeScreen.halfWidth - 256, StartGame.FakeScreen.halfHeight - 256, Textures[182]);
		}
		// The AdMob banner is shown only in the lobby states and hidden in all others, checking
		// visibility first so Show and Hide run only on a change.
		if (StartGame.Player1.Status == Mob.BasicStatus.InTown || StartGame.Player1.Status == Mob.BasicStatus.MiniLobby) {
			if (!AdMobPlugin.Self.IsVisible()) AdMobPlugin.Self.Show();
			DrawLobby();
		} else {
			if (AdMobPlugin.Self.IsVisible()) AdMobPlugin.Self.Hide();
		}
		GUI.skin = Skin;
		// On a location or after a battle, the location draws its own GUI. The battle inventory
		// stays open only on the player's turn or after the battle, and is otherwise closed by
		// clearing CurrentTab.
		if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle) {
			Lobby.self.CurrentLocation.DrawGUI();
			if (CurrentTab == "BattleInventory") {
				if (StartGame.Player1.YouTurn || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle) {
					ShopInterface.Draw(1, 40, StartGame.FakeScreen.height - 644 - 107);
				} else {
					CurrentTab = string.Empty;
				}
			}
		}

		if (StartGame.Player1.Status == Mob.BasicStatus.CreateChar) {
			if (Create == null && Lobby.self != null) Create = new CreateChar();
			if (Create != null) Create.Draw();
		}
		// The Menu button sits at the top-left on a location. Elsewhere it sits at the
		// bottom-right, except on the title and credits screens.
		if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle) {
			if (GUI.Button(new Rect(0, -6, 119, 34), Localization.GetPhrase("menu").ToUpper(), "LobbyTinyButton")) {
				Menu();
			}
		} else {
			if (StartGame.Player1.Status != Mob.BasicStatus.Title && StartGame.Player1.Status != Mob.BasicStatus.Credits && GUI.Button(new Rect(StartGame.FakeScreen.width - 20 - 119, StartGame.FakeScreen.height - 34 - 20, 119, 34), Localization.GetPhrase("menu").ToUpper(), "LobbyTinyButton")) {
				Menu();
			}
			if (StartGame.Player1.Status == Mob.BasicStatus.None) {
				if (GUI.Button(new Rect(StartGame.FakeScreen.halfWidth - 59, StartGame.FakeScreen.height - 34 - 20, 119, 34), Localization.GetPhrase("leaderboard").ToUpper(), "LobbyTinyButton")) {
					// On iPhone the leaderboard goes through Game Center; other platforms use the
					// in-game leaderboard dialog.
					if (Application.platform == RuntimePlatform.IPhonePlayer) {
						UnityGameCenter.ShowLeaderboard();
					} else {
						ShowLeaderboard();
					}
				}
			}
			if (StartGame.Player1.Status == Mob.BasicStatus.None && GUI.Button(new Rect(20, StartGame.FakeScreen.height - 34 - 20, 119, 34), Localization.GetPhrase("credits").ToUpper(), "LobbyTinyButton")) {
				// Switching to Credits is deferred through FrameTimer with 2, not done inside this
				// click.
				new UnityTimer.FrameTimer(() => {
					StartGame.Player1.Status = Mob.BasicStatus.Credits;
				}, 2);
			}
		}
		if (StartGame.Player1.Status == Mob.BasicStatus.OnLocation || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle) {
			if (GUI.Button(new Rect(StartGame.FakeScreen.width - 119, 28, 119, 34), Localization.GetPhrase("map"), "LobbyTinyButton")) {
				MapShow = true;
			}
			// The speed button toggles Time.timeScale between 1 and 2. Leaving a location forces
			// it back to 1 on the next GUI pass.
			if (Time.timeScale == 1) {
				if (GUI.Button(new Rect(StartGame.FakeScreen.width - 119, -6, 119, 34), Localization.GetPhrase("speed") + " x 1", "LobbyTinyButton")) {
					Time.timeScale = 2;
				}
			} else if (GUI.Button(new Rect(StartGame.FakeScreen.width - 119, -6, 119, 34), Localization.GetPhrase("speed") + " x 2", "LobbyTinyButton")) {
				Time.timeScale = 1;
			}
		} else Time.timeScale = 1;
		DamageNumbers.Draw();
		AddGold.Draw();

		// Only the text before the first '@' in a tooltip is shown; "Sword@x" displays as "Sword".
		if (!string.IsNullOrEmpty(GUI.tooltip)) {
			GUI.Box(new Rect(StartGame.FakeScreen.halfWidth - 315, 0, 631, 30), GUI.tooltip.Split('@')[0]);
		}
		DialogBox.DrawPeekBox();
		CheatMachine.OnGUI();
		if (LoadingShow) LoadingScreen();
	}

	/// <summary>
	/// Full-screen overlay: a black fill, a banner scaled to fit and a loading label.
	/// </summary>
	void LoadingScreen() {
		GUI.color = Color.black;
		GUI.DrawTexture(new Rect(0, 0, StartGame.FakeScreen.width, StartGame.FakeScreen.height), Textures[7]);
		GUI.color = Color.white;
		// The 1487 x 172 banner is shrunk only when the fake screen is narrower than 1504; at
		// width 1024, k is about 0.68 and the banner is about 1012 x 117, centred.
		float k = StartGame.FakeScreen.width < 1504 ? StartGame.FakeScreen.width / 1504F : 1;
		int x = 200 - (int)(200 * (Screen.height / 1080F));
		GUI.DrawTexture(new Rect(StartGame.FakeScreen.halfWidth - (1487 * k) / 2, StartGame.FakeScreen.halfHeight - (172 * k) / 2, 1487 * k, 172 * k), Textures[78]);
		GUI.Label(new Rect(50, StartGame.FakeScreen.height - 100, 400, 100), Localization.GetPhrase("loading").ToUpper() + "...");
	}

	/// <summary>
	/// Draws the world map in a 1024 x 768 coordinate space, lets the player enter any found portal
	/// room while in town, and marks the current location. The caller's GUI.matrix is saved here
	/// and put back at the end.
	/// </summary>
	void Map() {
		Matrix4x4 mat = GUI.matrix;
		// Without OnGUI's scaling, a wider screen centres the map: 1920 x 1080 gives the offset
		// (448, 156) with integer division. A narrower screen scales it by width / 1024: at 800 x
		// 600 the scale is 0.78125 and the vertical offset is 0.
		if (StartGame.ScreenK <= 1) {
			if (Screen.width > 1024) {
				GUI.matrix = Matrix4x4.TRS(new Vector3((Screen.width - 1024) / 2, (Screen.height - 768) / 2), Quaternion.identity, Vector3.one);
			}
			if (Screen.width < 1024) {
				GUI.matrix = Matrix4x4.TRS(new Vector3(0, (Screen.height - 768 * Screen.width / 1024F) / 2), Quaternion.identity, Vector3.one * Screen.width / 1024F);
			}
		} else {
			// When OnGUI has already scaled the GUI, the map is offset from the fake screen's
			// centre and scaled by 1 / ScreenK.
			GUI.matrix = Matrix4x4.TRS(new Vector3(StartGame.FakeScreen.halfWidth - 550, (StartGame.FakeScreen.height - 768) / 2), Quaternion.identity, Vector3.one / StartGame.ScreenK);
		}
		Drawing.DrawTexture(-40, -34, MapTextures[0]);
		// The close button is a textured "label" button in the map's top-right corner.
		if (GUI.Button(new Rect(969, 29, 50, 50), Textures[190], "label")) {
			MapShow = false;
		}
		// Seven fixed room indices are portal rooms tied to a FoundPortals slot and one of
		// MapTextures[30] to [36]. For example, a = 4 with FoundPortals[0] draws MapTextures[30]
		// at (272, 423) and, when clicked in town, advances a day and loads "Lvl4". Any other room
		// is drawn with MapTextures[a + 1] only when OpenMap[a] is set.
		for (int a = 0; a < Portals.OpenMap.Length; a++) {
			if (a == 4 && Portals.FoundPortals[0]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[30]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[30].width, MapTextures[30].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (a == 6 && Portals.FoundPortals[1]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[31]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[31].width, MapTextures[31].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (a == 12 && Portals.FoundPortals[3]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[32]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[32].width, MapTextures[32].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (a == 17 && Portals.FoundPortals[4]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[33]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[33].width, MapTextures[33].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (a == 20 && Portals.FoundPortals[2]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[34]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[34].width, MapTextures[34].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (a == 24 && Portals.FoundPortals[5]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[35]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[35].width, MapTextures[35].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (a == 27 && Portals.FoundPortals[6]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[36]);
				if (StartGame.Player1.Status == Mob.BasicStatus.InTown && GUI.Button(new Rect(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[36].width, MapTextures[36].height), string.Empty, "label")) {
					Portals.AddDay();
					MapShow = false;
					Lobby.self.CurrentLocation.Load("Lvl" + a);
				}
			} else if (Portals.OpenMap[a]) {
				Drawing.DrawTexture(MapRoomPositions[a].x, MapRoomPositions[a].y, MapTextures[a + 1]);
			}
		}
		int b = 0;
		// The location name with "Lvl" or "lvl" removed must parse as an integer; "Lvl12" places
		// the marker at MapPlayerPositions[12], and a name that does not parse draws no marker.
		if (int.TryParse(Lobby.self.CurrentLocation.LocationName.Replace("Lvl", string.Empty).Replace("lvl", string.Empty), out b)) {
			Drawing.DrawTexture(MapPlayerPositions[b].x, MapPlayerPositions[b].y, MapTextures[29]);
		}
		GUI.matrix = mat;
	}
	/// <summary>
	/// Loads every texture table once. OnGUI indexes Textures and MapTextures directly, so both
	/// must be filled before any GUI pass uses them.
	/// </summary>
	void Start() {
		Textures = GetTextureFromPath("Interface/Inventory");
		MapTextures = GetTextureFromPath("LowResMap");
		ItemTypeTextures = GetItemPrewievTextureFromPath("ItemTypes");
		ItemPrewievTextures = GetItemPrewievTextureFromPath("ItemsPreview");
	}
	/// <summary>
	/// Casts every asset under the Resources path to Texture2D. A non-texture asset there makes the
	/// cast throw InvalidCastException, and array order follows what Resources.LoadAll returns.
	/// </summary>
	static Texture2D[] GetTextureFromPath(string path) {
		UnityEngine.Object[] obj = Resources.LoadAll(path);
		Texture2D[] tx = new Texture2D[obj.Length];
		for (int a = 0; a < obj.Length; a++) {
			tx[a] = (Texture2D)obj[a];
		}
		return tx;
	}
	/// <summary>
	/// Keys each texture by its asset name. Dictionary.Add throws ArgumentException if two textures
	/// under the path share a name.
	/// </summary>
	static Dictionary<string, Texture2D> GetItemPrewievTextureFromPath(string path) {
		UnityEngine.Object[] obj = Resources.LoadAll(path);
		Dictionary<string, Texture2D> tx = new Dictionary<string, Texture2D>();
		for (int a = 0; a < obj.Length; a++) {
			tx.Add(((Texture2D)obj[a]).name, (Texture2D)obj[a]);
		}
		return tx;
	}

	/// <summary>
	/// Falls back to Textures[53] for any name with no preview texture, so callers always get a
	/// texture once Start has run.
	/// </summary>
	public static Texture2D GetItemPreviewTexture(string name) {
		Texture2D tx;
		if (ItemPrewievTextures.TryGetValue(name, out tx)) {
			return tx;
		}
		return Textures[53];
	}
	/// <summary>
	/// Per-frame input and state upkeep that runs outside the GUI passes.
	/// </summary>
	void Update() {
		// Any change of real screen size resyncs StartGame's fake screen before anything else
		// reads it.
		if (Screen.height != StartGame.FakeScreen.height || Screen.width != StartGame.FakeScreen.width) {
			StartGame.Self.SetFakeScreen();
		}
		// On the credits screen, a left-click release or Escape returns to the main screen,
		// deferred through FrameTimer with 2.
		if (StartGame.Player1.Status == Mob.BasicStatus.Credits) {
			if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape)) {
				new UnityTimer.FrameTimer(() => {
					StartGame.Player1.Status = Mob.BasicStatus.None;
				}, 2);
			}
		}
		if (StartGame.Player1.Status == Mob.BasicStatus.None && Sounds.Self.Source.isPlaying) Sounds.Self.Source.Stop();
		if (Lobby.self != null) {
			// The dressing room object is active only in town, in the mini lobby and during
			// character creation.
			if (StartGame.Player1.Status == Mob.BasicStatus.InTown || StartGame.Player1.Status == Mob.BasicStatus.CreateChar || StartGame.Player1.Status == Mob.BasicStatus.MiniLobby) {
				Lobby.self.DressingRoom.SetActive(true);
			} else {
				Lobby.self.DressingRoom.SetActive(false);
			}
		}
		MouseWell = Input.GetAxis("Mouse ScrollWheel");
		// The delay counts down every frame. Once it is below zero, a wheel tick moves
		// ShopInterface.ListIndex by one and rearms the delay to 0.05 s, so fast scrolling moves
		// at most one item per 0.05 s.
		if ((weelDelay -= Time.deltaTime) < 0) {
			if (MouseWell > 0) {
				ShopInterface.ListIndex++;
				weelDelay = 0.05f;
			}
			if (MouseWell < 0) {
				ShopInterface.ListIndex--;
				weelDelay = 0.05f;
			}
		}
		// Escape opens the menu only when the action menu is off, the screen is not title or
		// credits, and DialogBox.Check() is true.
		if (!ActionMenu.Self.Enable && StartGame.Player1.Status != Mob.BasicStatus.Credits && StartGame.Player1.Status != Mob.BasicStatus.Title && Input.GetKeyUp(KeyCode.Escape) && DialogBox.Check()) {
			Menu();
		}
		// The current location is updated only on a location or after a battle, in step with when
		// OnGUI draws it.
		if ((StartGame.Player1.Status == Mob.BasicStatus.OnLocation || StartGame.Player1.Status == Mob.BasicStatus.AfterBattle)) {
			Lobby.self.CurrentLocation.Update();
		}
	}
	void OnApplicationFocus(bool focusStatus) {
		Focus = focusStatus;
	}
}
