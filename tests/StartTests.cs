/*
 * Boots the host on an empty temporary preferences file: the title status holds after two frames,
 * and the main screen with three New game slots shows after three seconds.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheTitleThenTheMainScreen()
	{
		Game.ResetStatics();
		Host.Program.Start(System.IO.Path.GetTempFileName());
		Host.Program.Frames(2);
		Assert.Equal(Mob.BasicStatus.Title, StartGame.Player1.Status);
		Game.Wait(3);
		Assert.Equal(Mob.BasicStatus.None, StartGame.Player1.Status);
		Assert.Equal(3, UnityEngine.GUI.LastFrame.FindAll(c => c.PlainText == "New game").Count);
		Assert.True(Game.Shows("v1.0.3.140717"));
		Assert.True(Game.Shows("CREDITS"));
		Assert.True(Game.Shows("MENU"));
		Assert.Empty(Game.Errors());
	}
}
