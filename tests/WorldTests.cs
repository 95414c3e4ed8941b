using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// New game, walking and chunk streaming, picking up, saving on quit and loading a saved world.
public class WorldTests
{
	static string Saves { get { return Application.persistentDataPath + "/saves"; } }

	static Chunk[] Loaded()
	{
		return Enumerable.Range(0, World.LOADED_CHUNKS_SIZE).SelectMany(i => Game.activeWorld.loadedChunks[i]).ToArray();
	}

	// An existing world keeps its name and region files: the new one gets the next free name.
	[Fact]
	public void NewGameMakesTheSaveFoldersAndReachesIngame()
	{
		if (Child.Fork(this)) return;
		Directory.CreateDirectory(Saves + "/descendants_world/overworld");
		File.WriteAllText(Saves + "/descendants_world/overworld/0_0.rgn", "kept");
		Play.NewGame();
		Assert.Equal("descendants_world_1", WorldIO.worldName);
		Assert.True(Directory.Exists(Saves + "/descendants_world_1/overworld"));
		Assert.True(Directory.Exists(Saves + "/descendants_world_1/underworld"));
		Assert.True(File.Exists(Saves + "/descendants_world/overworld/0_0.rgn"));
		Assert.Equal(1, Play.Count("Seed: " + Game.SEED));
		Assert.Equal(64, Loaded().Length);
		Assert.NotNull(Game.activeWorld.getTileAt(Game.player.Position));
		Play.NoExceptions();
	}

	[Fact]
	public void LoadGameWithNoSaveStaysInTheMainMenu()
	{
		if (Child.Fork(this)) return;
		Play.Start();
		Play.Do("Menu_down", "Attack");
		Assert.Equal(Game.State.main_menu, Game.gameState);
		Assert.EndsWith("sound: menu_error", Play.Log.Trim());
		Play.NoExceptions();
	}

	// Past the chunk border the far chunks are queued, written to their region file by the
	// unloading thread and dropped; walking back loads them from it. While that thread holds the
	// queue's lock the main thread leaves the queue alone. Standing 100 fixed ticks credits the
	// player's chunk with time.
	[Fact]
	public void WalkAcrossChunkBordersWritesAndReloadsRegions()
	{
		if (Child.Fork(this)) return;
		Game game = Play.NewGame();
		Game.activeWorld.getChunk(-3, 0).playerTime = 7;
		Play.Do("Horizontal -1 250");
		Assert.Equal(1, World.getChunkCoordinateAt(Game.player.Position).x);

		object queue = typeof(Game).GetField("unloadChunks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		bool touched = false;
		ManualResetEventSlim held = new ManualResetEventSlim();
		Thread saver = new Thread(() => {
			lock (queue) {
				held.Set();
				int count = ((System.Collections.ICollection) queue).Count;
				Thread.Sleep(1000);
				touched = ((System.Collections.ICollection) queue).Count != count;
			}
		});
		saver.Start();
		held.Wait();
		Play.Do("Horizontal -1 50");
		saver.Join();
		Assert.False(touched, "the queue changed under its lock");
		Assert.Equal(2, World.getChunkCoordinateAt(Game.player.Position).x);
		Assert.Null(Game.activeWorld.getChunk(-3, 0));

		string region = Saves + "/descendants_world/overworld/-1_-1.rgn";
		for (int i = 0; i < 100 && !File.Exists(region); i++) Thread.Sleep(50);
		lock (queue) { }
		Play.Do("Horizontal 1 300");
		Point p = World.getChunkCoordinateAt(Game.player.Position);
		Assert.Equal(0, p.x);
		Assert.Equal(7, Game.activeWorld.getChunk(-3, 0).playerTime);
		int time = Game.activeWorld.getChunk(p.x, p.y).playerTime;
		Play.Do("wait 120");
		Assert.Equal(time + 1, Game.activeWorld.getChunk(p.x, p.y).playerTime);
		Play.NoExceptions();
	}

	// Walking right (Horizontal 1), the player stops at the shallow water one tile on, and stays there.
	[Fact]
	public void WalkingStopsAtATileThatCollides()
	{
		if (Child.Fork(this, 3)) return;
		Play.NewGame();
		Play.Do("Horizontal 1 400");
		Assert.Equal(-98f, Game.player.Position.x);
		Tile next = Game.activeWorld.getTileAt(Game.player.Position + 16 * Utility.VECT_RIGHT);
		Assert.Equal(Tile.Type.water_shallow, next.TileType);
		Assert.True(next.Collides);
		Play.NoExceptions();
	}

	// The player stands on the nearest loose stone. Pickup takes it off the ground into the empty
	// hand (a stone is a tool); with the load at its limit the stone stays, with the weight hint
	// and menu_error.
	[Fact]
	public void PickupTakesTheGroundItemUnlessTooHeavy()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Item stone = Loaded().SelectMany(c => c.Items).Where(i => i.ItemType == Item.Type.stone_base)
			.OrderBy(i => (i.gameObject.transform.position - Game.player.Position).magnitude).First();
		Vector3 at = stone.gameObject.transform.position;
		Game.player.Position = new Vector3(at.x, Game.player.Position.y, at.z);
		Play.Do("wait 1", "Pickup");
		Assert.Equal(Item.Type.stone_base, Game.player.Tool.ItemType);
		Assert.DoesNotContain(stone, stone.chunk.Items);
		Assert.EndsWith("sound: pickup", Play.Log.Trim());

		stone = new Item(Item.Type.stone_base, stone.chunk, -at.x, at.z);
		stone.chunk.Items.Add(stone);
		while (Game.player.CarryingWeight + stone.SingleWeight <= Game.player.CarryableWeight) Game.player.addItem(new Item(Item.Type.stone_base));
		int carried = Game.player.CarryingWeight;
		Play.Do("wait 1", "Pickup");
		Assert.Contains(stone, stone.chunk.Items);
		Assert.Equal(carried, Game.player.CarryingWeight);
		Assert.Equal(UI.Sprite.hint_weight, UI.ActiveHint);
		Assert.Equal(1, Play.Count("sound: menu_error"));
		Play.NoExceptions();
	}

	// Quitting from play saves the world; the engine has then stopped in this process, so the
	// start program is run again on the same save folder, as a user would, to load it from the
	// main menu's world list (Action there goes back to the main menu).
	[Fact]
	public void QuitThenLoadBringsBackPositionInventoryAndSeed()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Play.Do("Horizontal -1 40", "Vertical 1 20");
		Game.player.addItem(new Item(Item.Type.stone_base));
		Game.player.addItem(new Item(Item.Type.stone_flakes, 3));
		string[] player = Program.Status().Split('\n').Skip(2).ToArray();
		Assert.Equal("  inventory: stone_flakes x3", player[2]);
		Play.Do("quit");
		string world = Saves + "/descendants_world/";
		foreach (string f in new[] { "world.dat", "player.dat", "language.dat" }) Assert.True(File.Exists(world + f), f);
		Assert.Equal(Game.SEED.ToString(), File.ReadAllLines(world + "world.dat")[0]);
		Assert.NotEmpty(Directory.GetFiles(world + "overworld", "*.rgn"));

		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.Environment["UNITY_RANDOM_SEED"] = "2";
		string output;
		using (Process host = Process.Start(info)) {
			host.StandardInput.Write("wait 400\nMenu_down\nAttack\nAction\nAttack\nAttack\n");
			host.StandardInput.Close();
			output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
		}
		string[] states = output.Split('\n').Where(l => l.StartsWith("state:")).Select(l => l.Split(' ')[1]).ToArray();
		Assert.Equal(new[] { "splash_screen", "main_menu", "main_menu", "world_select", "main_menu", "world_select", "ingame" }, states);
		Assert.Contains("  gui: >descendants_world\n", output);
		Assert.Contains("Seed: " + Game.SEED + "\n", output);
		string loaded = output.Substring(output.LastIndexOf("state: ingame"));
		Assert.Contains(string.Join("\n", player) + "\n", loaded);
		Assert.EndsWith("exceptions: 0\n", output);
	}
}
