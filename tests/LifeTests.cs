using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LifeTests
{
	static string Save { get { return WorldIO.DATA_PATH + "/saves/descendants_world/"; } }

	// Lets the player die (health already at 0, or age at the limit) and waits out the death timer.
	static void DieToDeathScreen()
	{
		Play.Do("wait 360");
		Assert.Equal(Game.State.death_screen, Game.gameState);
		Assert.Contains("You died!", Play.Gui);
	}

	[Fact]
	public void HungerFallsFasterWalkingStarvesAndEatingHeals()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player p = Game.player;
		float x = p.Position.x;
		Play.Do("Horizontal 1 120");
		Assert.NotEqual(x, p.Position.x);
		// Two seconds standing cost at most 0.2 of the 30; walking costs 0.15 more a second.
		Assert.True(p.Saturation < 29.75f, "saturation " + p.Saturation);

		p.Saturation = Player.MIN_SATURATION;
		p.Hunger = 1;
		Play.Do("wait 620");
		Assert.Equal(0, p.Hunger);
		Assert.Equal(20, p.Health);
		Play.Do("wait 620");
		Assert.Equal(0, p.Hunger);
		Assert.Equal(19, p.Health);

		p.addItem(new Item(Item.Type.meat_cooked));
		Play.Do("Inventory", "Action");
		Assert.Equal(20, p.Health);
		Assert.Equal(10, p.Hunger);
		Assert.Equal(40f, p.Saturation);
		Assert.Null(p.inventory[0, 0]);
		Assert.Equal(1, Play.Count("sound: consume"));
		Play.NoExceptions();
	}

	[Fact]
	public void OldAgeKillsAndDeathDropsEverythingAndSaves()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player p = Game.player;
		p.addItem(new Item(Item.Type.stone_axe));
		p.addItem(new Item(Item.Type.berry));
		Assert.NotNull(p.Tool);
		Chunk chunk = Game.activeWorld.getTileAt(p.Position).chunk;
		int id = p.id;
		p.age = Game.PLAYER_MAX_AGE - 3;
		Play.Do("wait 60");
		Assert.True(p.dead());
		Assert.Equal(2, p.ageInterval);
		DieToDeathScreen();
		Assert.Null(Game.player);

		Assert.Contains(chunk.Items, i => i.ItemType == Item.Type.stone_axe);
		Assert.Contains(chunk.Items, i => i.ItemType == Item.Type.berry);
		Assert.Contains(chunk.Items, i => i.ItemType == Item.Type.skull && i.Data == (uint) id);
		string[] player = File.ReadAllLines(Save + "player.dat");
		Assert.Equal("-1", player[3]);
		Assert.True(File.Exists(Save + "world.dat") && File.Exists(Save + "language.dat"));
		Assert.NotEmpty(Directory.GetFiles(Save + "overworld", "*.rgn"));
		Assert.Contains(File.ReadAllLines(Save + "overworld/" + chunk.getRegionX() + "_" + chunk.getRegionY() + ".rgn"),
			l => l.Contains("," + (int) Item.Type.skull + "{1,"));
		Play.NoExceptions();
	}

	[Fact]
	public void NextPlayerSpellsANameFromTheAlphabet()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		for (int i = 0; i < 5; i++) Language.characters.Add(new Character(3, 3));
		int id = Game.player.id;
		Game.player.Health = 0;
		DieToDeathScreen();
		Play.Do("Attack");
		Assert.Equal(Game.State.new_player, Game.gameState);
		Assert.Contains("New player", Play.Gui);
		Play.Do("Attack", "Attack", "Menu_right", "Attack", "Attack", "Action");
		Assert.Equal(Game.State.new_player_name, Game.gameState);
		for (int i = 1; i < UI.namingGridX; i++) Play.Do("Menu_right");
		// Off the OK button and down onto letter 1's cell: the button stays where it was.
		Play.Do("Menu_right", "Menu_down", "Attack");
		Assert.True(UI.NEW_CHARACTER_BUTTON.equals(new Point(-1, -1)));
		for (int i = 0; i < UI.namingGridX; i++) Play.Do("Menu_right");
		Play.Do("Attack");
		Assert.Equal(Game.State.ingame, Game.gameState);

		var letters = Language.characters;
		Assert.Equal(new[] { letters[0], letters[1], letters[0] }, Game.player.name);
		Assert.Equal(id + 1, Game.player.id);
		Assert.Same(Game.player.name, Language.playerNames[Game.player.id]);
		Play.NoExceptions();
	}

	// The fault: respawn put the player at chunk (x, -x) rather than (x, y). The most time is
	// arranged in chunk (3, 3), which the bug would move to (3, -3).
	[Fact]
	public void RespawnNearTheChunkOfMostTimeAlsoAfterLoading()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Game.activeWorld.getChunk(3, 3).playerTime = 1000;
		int id = Game.player.id;
		Game.player.Health = 0;
		DieToDeathScreen();

		// The start program, started again on the save: Load Game leads to the new player.
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		info.ArgumentList.Add(typeof(Program).Assembly.Location);
		info.Environment["UNITY_DATA_PATH"] = WorldIO.DATA_PATH;
		string output;
		using (Process host = Process.Start(info)) {
			host.StandardInput.Write("wait 400\nMenu_down\nAttack\nAttack\nAttack\nwait 60\nquit\n");
			host.StandardInput.Close();
			output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
		}
		string[] states = output.Split('\n').Where(l => l.StartsWith("state: ")).Select(l => l.Split(' ')[1]).ToArray();
		Assert.Equal(new[] { "splash_screen", "main_menu", "main_menu", "world_select", "new_player", "ingame", "ingame" }, states.Take(7));
		Assert.Contains("exceptions: 0", output);
		string[] position = output.Split('\n').Last(l => l.Contains("player: position")).Split('(', ',', ')');
		AssertNear(new Vector3(float.Parse(position[1]), 0, float.Parse(position[2])));

		Play.Do("Attack", "Attack");
		Assert.Equal(Game.State.ingame, Game.gameState);
		Assert.Null(Game.player.name);
		Assert.Equal(id + 1, Game.player.id);
		AssertNear(Game.player.Position);
		Play.Do("wait 120");
		Assert.False(Game.player.dead());
		Play.NoExceptions();
	}

	// A chunk saved into a new region file after another chunk of the same batch keeps its own
	// time (each slot had the first chunk's), and the next player appears in it, not in the first
	// loaded chunk with a free tile.
	[Fact]
	public void NextPlayerAppearsInTheChunkOfMostTime()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		var regions = new System.Collections.Generic.HashSet<string>();
		Chunk most = null;
		for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++)
			foreach (Chunk c in Game.activeWorld.loadedChunks[i])
				if (!regions.Add(WorldIO.regionName(c)) && most == null) most = c;
		Assert.Empty(Directory.GetFiles(Save + "overworld"));
		most.playerTime = 1000;
		Game.player.Health = 0;
		DieToDeathScreen();
		Play.Do("Attack", "Attack");
		Point chunk = World.getChunkCoordinateAt(Game.player.Position);
		Assert.Equal(most.X + "," + most.Y, chunk.x + "," + chunk.y);
		Play.NoExceptions();
	}

	static void AssertNear(Vector3 position)
	{
		Point chunk = World.getChunkCoordinateAt(position);
		Assert.True(Math.Abs(chunk.x - 3) <= 3 && Math.Abs(chunk.y - 3) <= 2, "chunk " + chunk.x + ", " + chunk.y);
	}
}
