/*
 * Checks that a fresh scene is still on the splash screen after one tick, then shows the main
 * menu's two entries after 400 more.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashThenMainMenu()
	{
		if (Child.Fork(this)) return;
		Program.CreateScene();
		Play.Do("wait 1");
		Assert.Equal(Game.State.splash_screen, Game.gameState);
		Play.Do("wait 400");
		Assert.Equal(Game.State.main_menu, Game.gameState);
		Assert.Equal(">New Game | Load Game", Play.Gui);
		Play.NoExceptions();
	}
}
