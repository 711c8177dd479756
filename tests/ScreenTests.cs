/*
 * Exercises the title screen through the test host: the volume dialog, full screen and language
 * switching, the credits screen, the developer console and the load-error dialogs. Each test
 * presses labelled controls or clicks raw coordinates, then calls Game.Wait so the next frame is
 * drawn. It then checks statics, saved preferences or the last drawn GUI frame. Restarting the
 * host with Game.Prefs shows whether a setting survives a new start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Takes the index-th button with this plain text, in the order of the last drawn frame, and
	/// clicks its centre; unlabelled buttons can only be told apart by this index.
	/// </summary>
	static void ClickButton(string text, int index)
	{
		DrawnControl button = GUI.LastFrame.Where(c => c.Kind == "Button" && c.PlainText == text).ElementAt(index);
		Host.Program.Click(button.Rect.center.x, button.Rect.center.y);
	}

	[Fact]
	public void MenuSetsVolumesKeepsThemOnOkRestoresThemOnCancelAndSwitchesTheLanguage()
	{
		Game.Start(Game.SavedSlot(0, "[M:Hero][d:0]"));
		Game.Press("MENU");
		Game.Wait(0.1f);
		Game.Press("Sound");
		Game.Wait(0.1f);
		ClickButton("", 0);
		ClickButton("", 3);
		Game.Press("OK");
		Game.Wait(0.1f);
		// The fallbacks 1 and 0 passed to GetFloat differ from the expected values, so these
		// asserts pass only if the values were really written.
		Assert.Equal(0.95f, Saving.GetFloat("SoundVolume", 1), 3);
		Assert.Equal(0.35f, Saving.GetFloat("MusicVolume", 0), 3);
		Game.Press("Sound");
		Game.Wait(0.1f);
		ClickButton("", 0);
		// One more press of the first unlabelled button takes sound from 0.95 to 0.9, and Cancel
		// then restores 0.95.
		Assert.Equal(0.9f, StartGame.SoundVolume, 3);
		Game.Press("Cancel");
		Game.Wait(0.1f);
		Assert.Equal(0.95f, StartGame.SoundVolume, 3);
		Assert.True(Game.Shows("MENU"));

		bool full = Screen.fullScreen;
		Game.Press("Full screen");
		Assert.NotEqual(full, Screen.fullScreen);
		Game.Press("MENU");
		Game.Wait(0.1f);
		Game.Press("Language - English");
		Game.Wait(0.1f);
		Assert.Equal("ru", Localization.Language);
		Assert.True(Game.Shows("МЕНЮ"));
		Assert.True(Game.Shows("Новая игра"));
		Assert.True(Game.Shows("ПРОДОЛЖИТЬ (обычный)"));
		Game.Press("Закрыть");
		Game.Wait(0.1f);
		Assert.True(DialogBox.Check());

		// A restart from the saved preferences, waiting out the title, shows the Russian main
		// screen, so the language choice persists.
		Host.Program.Start(Game.Prefs);
		Game.Wait(3);
		Assert.True(Game.Shows("Новая игра"));
		Host.Program.Key(KeyCode.Escape);
		Game.Wait(0.1f);
		Assert.True(Game.Shows("МЕНЮ"));
		Assert.Empty(Game.Errors());
	}

	[Fact]
	public void CreditsShowInTheLanguageAndCloseOnAClickOrEscape()
	{
		Game.Start();
		Game.Press("CREDITS");
		Game.Wait(0.1f);
		Assert.Equal(Mob.BasicStatus.Credits, StartGame.Player1.Status);
		Assert.True(Game.Shows("Programmer"));
		Host.Program.Click(10, 500);
		Game.Wait(0.1f);
		Assert.Equal(Mob.BasicStatus.None, StartGame.Player1.Status);

		Localization.Load("ru");
		Game.Wait(0.1f);
		Game.Press("АВТОРЫ");
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Программист"));
		Host.Program.Key(KeyCode.Escape);
		Game.Wait(0.1f);
		Assert.Equal(Mob.BasicStatus.None, StartGame.Player1.Status);
		Assert.True(DialogBox.Check());
	}

	[Fact]
	public void DevOnOpensTheConsoleWhichRunsCommandsAndIsKeptAcrossStarts()
	{
		Game.Start();
		Game.Press("v1.0.3");
		Host.Program.Type("dev on");
		Game.Wait(0.1f);
		Assert.True(CheatMachine.ConsoleOn);

		Host.Program.Start(Game.Prefs);
		Game.Wait(3);
		Assert.True(CheatMachine.ConsoleOn);
		Game.Press("MENU");
		Game.Wait(0.1f);
		Assert.Contains(GUI.LastFrame, c => c.Kind == "TextArea");
		// Each command string ends with a backslash followed by an n rather than a newline
		// character; "dev on" above has neither.
		Host.Program.Type("gold 250\\n");
		Assert.Equal(250, StartGame.Player1.Gold);
		Host.Program.Type("item 100\\n");
		Assert.Equal(100, StartGame.Player1.SelfInventory.Items[0].ItemId);
		Host.Program.Type("fly\\n");
		Assert.True(Game.Shows("unknown command"));

		Host.Program.Key(KeyCode.Escape);
		Game.Wait(0.1f);
		Game.Press("v1.0.3");
		Host.Program.Type("dev off");
		Host.Program.Start(Game.Prefs);
		Game.Wait(3);
		Assert.False(CheatMachine.ConsoleOn);
	}

	[Fact]
	public void AMissingLanguageOrResourceShowsTheErrorDialog()
	{
		Game.Start("Language\tde\n");
		Assert.False(DialogBox.Check());
		Game.Wait(0.1f);
		Assert.True(Game.Shows("DE lang load error"));
		Game.Press("OK");
		Assert.True(DialogBox.Check());

		string folder = Resources.Folder;
		Resources.Folder = "/nonexistent";
		// The folder is restored in finally, so a throwing Load cannot leave later tests pointing
		// at the missing folder.
		try
		{
			Localization.Load("en");
		}
		finally
		{
			Resources.Folder = folder;
		}
		Game.Wait(0.1f);
		Assert.True(Game.Shows("Text load error"));
	}
}
