using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Drives the game in a test's own process as the start program does: the same scene, the same
// commands. Log keeps what the engine printed (Debug.Log lines, exceptions, sounds).
public static class Play
{
	static readonly StringWriter log = new StringWriter();

	public static string Log { get { return log.ToString(); } }
	public static string Gui { get { return string.Join(" | ", Engine.GuiTexts); } }

	// The scene, run past the five-second splash to the main menu.
	public static Game Start()
	{
		Engine.Output = log;
		Game game = Program.CreateScene();
		Do("wait 400");
		Assert.Equal(Game.State.main_menu, Game.gameState);
		return game;
	}

	public static Game NewGame()
	{
		Game game = Start();
		Do("Attack");
		Assert.Equal(Game.State.ingame, Game.gameState);
		return game;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Assert.True(Program.Execute(c), c);
	}

	public static void NoExceptions()
	{
		Assert.True(Engine.Exceptions == 0, Log);
	}

	public static int Count(string text)
	{
		return Log.Split('\n').Count(l => l.Contains(text));
	}
}
