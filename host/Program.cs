// The start: does what the Unity scene and player would. It creates the camera, the Game and UI
// objects with their inspector fields, then runs frames, fed by commands from standard input.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each of these names is one command by itself; Engine.Press marks it pressed, and the frame
	/// clears it again, so it counts as a button down for that one frame only.
	/// </summary>
	static readonly string[] Buttons = { "Attack", "Action", "Inventory", "Pickup", "Menu_up", "Menu_down", "Menu_left", "Menu_right" };
	const string Usage = "usage: <button: Attack|Action|Inventory|Pickup|Menu_up|Menu_down|Menu_left|Menu_right> | Horizontal N F | Vertical N F | wait F | quit";

	public static int Main()
	{
		CreateScene();
		// One frame runs first, so Start, Update and OnGUI have run before the first status is
		// printed.
		Frames(1);
		Console.WriteLine(Status());
		string line;
		// The loop ends on quit or when standard input ends, where ReadLine gives null.
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0) continue;
			if (!Execute(line)) {
				Console.WriteLine(Usage);
				continue;
			}
			Console.WriteLine(Status());
		}
		// Input that ends without quit still quits, so OnApplicationQuit is still sent before the
		// exit code is returned.
		if (!Engine.HasQuit) Execute("quit");
		Console.WriteLine("exceptions: " + Engine.Exceptions);
		return Game.exitCode;
	}

	// The scene: the main camera, the Game object with its audio source, and the UI object with
	// the fields that the inspector sets.
	public static Game CreateScene()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject gameObject = new GameObject("Game");
		gameObject.AddComponent<AudioSource>();
		Game game = gameObject.AddComponent<Game>();

		UI ui = new GameObject("UI").AddComponent<UI>();
		ui.menuSkin = new GUISkin();
		ui.deathScreenSkin = new GUISkin();
		ui.inventorySkin = new GUISkin();
		ui.craftingSkin = new GUISkin();
		ui.languageSkin = new GUISkin();
		GUITexture logo = new GameObject("splash_logo").AddComponent<GUITexture>();
		// Load gives null where the folder has no such asset, and the cast then gives null too.
		logo.texture = Resources.Load("game_logo") as Texture;
		logo.enabled = false;
		ui.splash_logo = logo;
		game.ui = ui;
		return game;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.HasQuit; i++) Engine.Frame();
	}

	// One command; false for one that is not understood.
	public static bool Execute(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so "Horizontal
		// -1   30" gives three words.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		int n, frames;
		if (w.Length == 1 && Buttons.Contains(w[0])) {
			Engine.Press(w[0]);
			Frames(1);
		} else if (w.Length == 3 && (w[0] == "Horizontal" || w[0] == "Vertical") && int.TryParse(w[1], out n) && int.TryParse(w[2], out frames)) {
			// The axis is held for the given number of frames and then released. "Horizontal -1
			// 30" holds -1 for 30 frames; a count of 0 or below runs no frame.
			Engine.SetAxis(w[0], n);
			Frames(frames);
			Engine.SetAxis(w[0], 0);
		} else if (w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out frames)) {
			Frames(frames);
		} else if (w.Length == 1 && w[0] == "quit") {
			// Quit only sets a flag: the next frame sends OnApplicationQuit and sets HasQuit, and
			// that ends the loop in Main.
			Application.Quit();
			Frames(1);
		} else {
			// Main then prints the usage and no status.
			return false;
		}
		return true;
	}

	public static string Status()
	{
		StringBuilder s = new StringBuilder();
		s.Append("state: ").Append(Game.gameState).Append("  time: ").Append(Time.time.ToString("F2"));
		s.Append("\n  gui: ").Append(string.Join(" | ", Engine.GuiTexts.Where(t => !string.IsNullOrEmpty(t))));
		Player p = Game.player;
		// A destroyed object compares equal to null, so a player whose object is gone is skipped.
		if (p != null && p.gameObject != null) {
			// The ground is the x/z plane.
			Vector3 pos = p.Position;
			s.AppendFormat("\n  player: position ({0:F2}, {1:F2}) health {2} hunger {3} knowledge {4}", pos.x, pos.z, p.Health, p.Hunger, Player.knowledge);
			s.Append("\n  tool: ").Append(Describe(p.Tool)).Append("  head: ").Append(Describe(p.Head)).Append("  body: ").Append(Describe(p.Body));
			s.Append("\n  inventory: ").Append(Describe(p.inventory.Cast<Item>()));
		}
		// A block's contents are shown only in these three states, and only while a block is being
		// used.
		if ((Game.gameState == Game.State.cooking || Game.gameState == Game.State.cooking_selection || Game.gameState == Game.State.chest) && Game.interactingBlock != null) {
			s.Append("\n  ").Append(Game.interactingBlock.BlockType).Append(": ").Append(string.Join(", ", Game.interactingBlock.container.Select(Describe)));
		}
		return s.ToString();
	}

	static string Describe(System.Collections.Generic.IEnumerable<Item> items)
	{
		return string.Join(", ", items.Where(i => i != null).Select(Describe));
	}

	static string Describe(Item i)
	{
		// An empty slot shows as "-", and the count is added only above one, as in "berry x3".
		return i == null ? "-" : i.ItemType + (i.Stack > 1 ? " x" + i.Stack : "");
	}
}
