/*
 * Draws screens outside the game's own menus, either through a small Caller component or by
 * setting the tab the interface draws, and drives them with clicks, typing and keys. Each test
 * checks the text drawn in the last GUI frame and the values the screen wrote.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The screens that the game's menus do not open, drawn the way their callers draw them.
public class ScreenCallerTests
{
	/// <summary>
	/// Calls Draw from OnGUI, so a screen method runs in every GUI pass, as a drawing caller would
	/// run it. Draw must be set before the first pass.
	/// </summary>
	class Caller : MonoBehaviour
	{
		public Action Draw;

		void OnGUI()
		{
			Draw();
		}
	}

	[Fact]
	public void CreateCharChecksTheNameAndSavesItWithTheBodySliders()
	{
		Game.Start();
		// Setting the status alone is enough to open character creation.
		StartGame.Player1.Status = Mob.BasicStatus.CreateChar;
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Character creation"));
		DrawnControl field = GUI.LastFrame.First(c => c.Kind == "TextArea");
		Game.Click(field);
		// Name checks: "a" is too short, "ab!" holds a disallowed character, Backspace then drops
		// "!", and "_1" makes the name "ab_1".
		Host.Program.Type("a");
		Game.Press("Done");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("The name is too short."));
		Game.Press("OK");
		Host.Program.Type("b!");
		Game.Press("Done");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("The name may hold only"));
		Game.Press("OK");
		Host.Program.Key(KeyCode.Backspace);
		Host.Program.Type("_1");
		DrawnControl size = GUI.LastFrame.First(c => c.Kind == "Slider");
		// A click at three quarters of the first slider sets Scales[0] to 1.05. The same point on
		// the third slider gives bones[2] an x scale of 1.0625 after a frame.
		Host.Program.Click(size.Rect.x + size.Rect.width * 0.75f, size.Rect.center.y);
		Assert.Equal(1.05f, Lobby.self.bodyCustom.Scales[0], 2);
		DrawnControl chest = GUI.LastFrame.Where(c => c.Kind == "Slider").ElementAt(2);
		Host.Program.Click(chest.Rect.x + chest.Rect.width * 0.75f, chest.Rect.center.y);
		Game.Wait(0.1f);
		Assert.Equal(1.0625f, Lobby.self.bodyCustom.bones[2].localScale.x, 3);
		Game.Press("Done");
		Game.Wait(0.2f);
		Assert.Equal("ab_1", StartGame.Player1.Name);
		Assert.Equal(Mob.BasicStatus.InTown, StartGame.Player1.Status);
		// The first saved N value is checked within a range of 1040 to 1060 rather than exactly.
		Assert.InRange(new MyUtils.PushString(Saving.GetString("slot0")).UnpackIntMass("N")[0], 1040, 1060);
		Assert.True(Game.Shows("Character"));
	}

	[Fact]
	public void LadderShowsRatingsAndLevelsFromExperience()
	{
		Game.Continue(Game.SavedSlot(0, "[M:Hero][5:0][c:500]"));
		GuiInterface.Ladder = new LadderList(new[] { 1500, 1200 }, new[] { "Ann", "Bob" }, new[] { 0, 20000 }, new[] { "Cid", "Dee" });
		GuiInterface.CurrentTab = "Ladder";
		Game.Wait(0.1f);
		Assert.True(Game.Shows("PvP RATING"));
		// The rating list shows rank labels beside the ratings, with "2." placed before 1500.
		Assert.Equal(new[] { "2.", "1500", "1.", "1200" }, GUI.LastFrame.Where(c => c.Style == "CreateCharText4").Select(c => c.PlainText));
		// A click at this point switches the ladder to levels. Experience of 20000 is expected to
		// show as the whole part of 1000 to the power 0.64, and experience of 0 as 0.
		Host.Program.Click(40 + 173 + 95 + 86, 63 + 18);
		Game.Wait(0.1f);
		Assert.True(Game.Shows("LEVEL"));
		Assert.Equal(new[] { "Cid", "Dee" }, GUI.LastFrame.Where(c => c.Style == "CreateCharText2").Select(c => c.PlainText));
		Assert.Equal(new[] { "2.", "0", "1.", ((int)Math.Pow(1000, 0.64)).ToString() }, GUI.LastFrame.Where(c => c.Style == "CreateCharText4").Select(c => c.PlainText));
	}

	[Fact]
	public void ChatWrapsLongLinesSwitchesTabsAndScrollsToTheBottom()
	{
		Game.Start();
		StartGame.Player1.Status = Mob.BasicStatus.Title;
		Chat chat = new GameObject("Chat").AddComponent<Chat>();
		chat.gameObject.AddComponent<Caller>().Draw = () => chat.Draw(0);
		ChatStrings.logString[1].AddString("The quick brown fox jumps over the lazy dog again and again until the end of the day");
		// The long line is split at a word boundary into two list entries.
		Assert.Equal(new[] { "The quick brown fox jumps over the lazy dog", "again and again until the end of the day" }, ChatStrings.logString[1].list);
		Game.Wait(0.1f);
		Game.Press("Log");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("The quick brown fox"));
		for (int i = 0; i < 8; i++) ChatStrings.logString[1].AddString("line " + i);
		Game.Wait(0.1f);
		Assert.Equal(4, Chat.chatPos);
		Assert.True(Game.Shows("line 7"));
		Assert.False(Game.Shows("The quick brown fox"));
		DrawnControl up = GUI.LastFrame.First(c => c.Style == "ButtonUp");
		Game.Click(up);
		Game.Wait(0.1f);
		Assert.Equal(3, Chat.chatPos);
		ChatStrings.logString[1].AddString("line 8");
		Game.Wait(0.1f);
		Assert.Equal(3, Chat.chatPos);
		Game.Click(GUI.LastFrame.First(c => c.Style == "ButtonBottomBlink" || c.Style == "ButtonBottom"));
		Game.Wait(0.1f);
		Assert.Equal(5, Chat.chatPos);
		Game.Press("All");
		Game.Wait(0.1f);
		Assert.Equal(0, Chat.chatPos);
		Assert.False(Game.Shows("line 8"));
	}

	[Fact]
	public void HelpPagesGoForwardAndBackInBothLanguages()
	{
		Game.Continue(Game.SavedSlot(0, "[M:Hero][5:0][c:500]"));
		GuiInterface.CurrentTab = "Reference";
		Game.Wait(0.1f);
		Assert.True(Game.Shows("QUICK REFERENCE"));
		Game.Press("- ACTIONS -");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("ACTIONS 1/3"));
		Game.Press("- NEXT -");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("ACTIONS 2/3"));
		Game.Press("<Back");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("ACTIONS 1/3"));
		Game.Press("<Back");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("QUICK REFERENCE"));
		// Loading ru redraws the same reference page in Russian on the next frame.
		Localization.Load("ru");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("КРАТКАЯ СПРАВКА"));
		Game.Press("- ДЕЙСТВИЯ -");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("ДЕЙСТВИЯ 1/3"));
	}
}
