using UnityEngine;
using Xunit;

// Inventory, equipment, eating and dropping, combining and crafting: the items are arranged in
// the inventory (or on the ground), and the job is done through the buttons.
public class InventoryTests
{
	static Item Give(Item.Type type, int stack, int x, int y)
	{
		Item i = new Item(type, stack);
		Game.player.setInventoryItem(i, new Point(x, y));
		return i;
	}

	static Item At(int x, int y)
	{
		return Game.player.getInventoryItem(new Point(x, y));
	}

	// Puts an item on the ground under the player, as a drop does.
	static void Ground(Item.Type type, int stack)
	{
		Player p = Game.player;
		Tile tile = Game.activeWorld.getTileAt(p.Position);
		Item i = new Item(type, stack);
		tile.chunk.Items.Add(i);
		i.spawnGameObject(-p.Position.x, p.Position.z);
		i.chunk = tile.chunk;
	}

	// Units of a type held, worn and lying in the loaded chunks.
	static int Units(Item.Type type)
	{
		Player p = Game.player;
		int n = 0;
		foreach (Item i in new Item[] { p.Tool, p.Head, p.Body }) if (i != null && i.ItemType == type) n += i.Stack;
		foreach (Item i in p.inventory) if (i != null && i.ItemType == type) n += i.Stack;
		n += OnGround(type);
		return n;
	}

	static int OnGround(Item.Type type)
	{
		int n = 0;
		for (int c = 0; c < World.LOADED_CHUNKS_SIZE; c++)
			foreach (Chunk chunk in Game.activeWorld.loadedChunks[c])
				foreach (Item i in chunk.Items) if (i.ItemType == type) n += i.Stack;
		return n;
	}

	// Moves the cursor with the menu buttons: the equipment slots and the rename button above the
	// grid are reached from the grid's top row.
	static void To(int x, int y)
	{
		for (int i = 0; i < 2; i++) {
			if (i == 1 || y < 0) {
				for (int n = 0; n < 8 && UI.inventoryPosition.x < x; n++) Play.Do("Menu_right");
				for (int n = 0; n < 8 && UI.inventoryPosition.x > x; n++) Play.Do("Menu_left");
			}
			if (i == 0 || y < 0) {
				for (int n = 0; n < 10 && UI.inventoryPosition.y < y; n++) Play.Do("Menu_down");
				for (int n = 0; n < 10 && UI.inventoryPosition.y > y; n++) Play.Do("Menu_up");
			}
		}
		Cursor(x, y);
	}

	static void Cursor(int x, int y)
	{
		Assert.True(UI.inventoryPosition.equals(new Point(x, y)), UI.inventoryPosition.x + "," + UI.inventoryPosition.y);
	}

	// Selects the item at (x1, y1) and presses Attack on (x2, y2).
	static void Use(int x1, int y1, int x2, int y2)
	{
		To(x1, y1);
		Play.Do("Attack");
		To(x2, y2);
		Play.Do("Attack");
	}

	[Fact]
	public void CursorSelectMoveAndStack()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Give(Item.Type.berry, 3, 0, 0);
		Give(Item.Type.berry, 2, 1, 0);
		Play.Do("Inventory");
		Assert.Equal(Game.State.inventory, Game.gameState);

		// The tool, body and head slots, the rename button, and the grid's edges.
		Cursor(0, 0);
		Play.Do("Menu_up"); Cursor(0, -1);
		Play.Do("Menu_right"); Cursor(1, -1);
		Play.Do("Menu_up"); Cursor(1, -2);
		Play.Do("Menu_up"); Cursor(1, -2);
		Play.Do("Menu_down", "Menu_down"); Cursor(1, 0);
		Play.Do("Menu_right", "Menu_right", "Menu_right"); Cursor(3, 0);
		Play.Do("Menu_up"); Cursor(3, -1);
		Play.Do("Menu_down"); Cursor(3, 0);
		Play.Do("Menu_left", "Menu_left", "Menu_left", "Menu_left"); Cursor(0, 0);
		for (int i = 0; i < 9; i++) Play.Do("Menu_down");
		Cursor(0, 7);

		// Select, move to an empty slot, stack onto the same type up to its most.
		Use(0, 0, 2, 2);
		Assert.Null(At(0, 0));
		Assert.Equal(3, At(2, 2).Stack);
		Use(1, 0, 2, 2);
		Assert.Equal(4, At(2, 2).Stack);
		Assert.Equal(1, At(1, 0).Stack);
		Assert.Null(UI.inventoryPositionSelected);

		// An item moved down past the last row stays in the grid.
		Use(1, 0, 1, 7);
		Play.Do("Attack", "Menu_down", "Attack");
		Assert.Equal(5, Units(Item.Type.berry));

		Play.Do("Inventory");
		Assert.Equal(Game.State.ingame, Game.gameState);
		Play.NoExceptions();
	}

	[Fact]
	public void EquipToolAndArmour()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player p = Game.player;

		// A picked-up stack of tools: one goes to the empty hand, the rest to the inventory.
		Ground(Item.Type.wooden_club, 2);
		Play.Do("wait 2", "Pickup");
		Assert.Equal(Item.Type.wooden_club, p.Tool.ItemType);
		Assert.Equal(1, p.Tool.Stack);
		Assert.Equal(1, At(0, 0).Stack);
		Assert.Equal(0, OnGround(Item.Type.wooden_club));

		Give(Item.Type.stone_base, 1, 1, 0);
		Give(Item.Type.copper_helm, 1, 2, 0);
		Give(Item.Type.bronze_helm, 1, 3, 0);
		Give(Item.Type.copper_body, 1, 0, 1);
		Play.Do("Inventory");

		// Tool slot: swaps with the club in hand.
		Use(1, 0, 0, -1);
		Assert.Equal(Item.Type.stone_base, p.Tool.ItemType);
		Assert.Equal(Item.Type.wooden_club, At(1, 0).ItemType);
		Assert.Equal(2, Units(Item.Type.wooden_club));

		// Head slot: the worn helm goes to the new one's slot.
		Use(2, 0, 1, -2);
		Assert.Equal(Item.Type.copper_helm, p.Head.ItemType);
		Use(3, 0, 1, -2);
		Assert.Equal(Item.Type.bronze_helm, p.Head.ItemType);
		Assert.Equal(Item.Type.copper_helm, At(3, 0).ItemType);
		Use(0, 1, 1, -1);
		Assert.Equal(Item.Type.copper_body, p.Body.ItemType);
		Assert.Null(At(0, 1));

		// Something that is not head armour is refused.
		int errors = Play.Count("sound: menu_error");
		Use(1, 0, 1, -2);
		Assert.Equal(errors + 1, Play.Count("sound: menu_error"));
		Assert.Equal(Item.Type.bronze_helm, p.Head.ItemType);
		Assert.Equal(Item.Type.wooden_club, At(1, 0).ItemType);

		// A bronze tool in hand is drawn.
		p.Tool = new Item(Item.Type.bronze_axe);
		Play.Do("wait 2");
		Assert.NotNull(p.toolObject.renderer.material.mainTexture);
		Play.NoExceptions();
	}

	[Fact]
	public void EatAndDrop()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Player p = Game.player;
		p.Health = 10;
		p.Hunger = 10;
		float saturation = p.Saturation;
		Give(Item.Type.berry, 3, 0, 0);
		Play.Do("Inventory", "Action");
		Assert.Equal(11, p.Health);
		Assert.Equal(11, p.Hunger);
		Assert.Equal(saturation + 5, p.Saturation);
		Assert.Equal(2, At(0, 0).Stack);
		Assert.Equal(1, Play.Count("sound: consume"));

		Play.Do("Pickup");
		Assert.Equal(1, At(0, 0).Stack);
		Assert.Equal(1, OnGround(Item.Type.berry));
		Play.Do("Pickup");
		Assert.Null(At(0, 0));
		Assert.Equal(2, OnGround(Item.Type.berry));
		Assert.Equal(2, Play.Count("sound: drop"));

		// Copper flakes have a picture to be drawn with, held and dropped.
		Give(Item.Type.copper_flakes, 1, 0, 0);
		Play.Do("Pickup");
		Assert.Equal(1, OnGround(Item.Type.copper_flakes));
		Play.NoExceptions();
	}

	[Fact]
	public void CombineAndCraft()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Give(Item.Type.stone_brick, 1, 0, 0);
		Give(Item.Type.stone_brick, 1, 1, 0);
		Give(Item.Type.flower_red, 1, 2, 0);
		Give(Item.Type.berry, 1, 3, 0);
		Play.Do("Inventory");

		// No recipe: the error sound, and nothing changes.
		Use(2, 0, 3, 0);
		Assert.Equal(1, Play.Count("sound: menu_error"));
		Assert.Equal(Game.State.inventory, Game.gameState);
		Assert.Equal(Item.Type.flower_red, At(2, 0).ItemType);
		Assert.Equal(Item.Type.berry, At(3, 0).ItemType);
		Play.Do("Action");

		// A single product: the timer runs in play, any key cancels it.
		Use(0, 0, 1, 0);
		Assert.Equal(Game.State.ingame, Game.gameState);
		Play.Do("wait 2", "Menu_up", "wait 150");
		Assert.Equal(Item.Type.stone_brick, At(0, 0).ItemType);
		Assert.Equal(Item.Type.stone_brick, At(1, 0).ItemType);

		// Run to its end: the inputs are used up, the product and its knowledge come once.
		Play.Do("Inventory");
		Use(0, 0, 1, 0);
		Play.Do("wait 150");
		Assert.Equal(Game.State.inventory, Game.gameState);
		Assert.Equal(0, Units(Item.Type.stone_brick));
		Assert.Equal(1, Units(Item.Type.stone_brick_block));
		Assert.Equal(6, Player.knowledge);
		Assert.Equal(UI.Sprite.hint_exclamation, UI.ActiveHint);
		Assert.Equal(1, Play.Count("sound: craft_new"));

		// Instant: done at once.
		Give(Item.Type.antler_light_spear, 1, 0, 1);
		Give(Item.Type.wooden_atlatl, 1, 1, 1);
		Use(0, 1, 1, 1);
		Assert.Equal(1, Units(Item.Type.wooden_atlatl_antler_light_spear));
		Assert.Equal(0, Units(Item.Type.wooden_atlatl));

		// A bone spear head on a short shaft makes a bone spear, not an antler one.
		Give(Item.Type.bone_spear_head, 1, 0, 1);
		Give(Item.Type.wooden_shaft_short, 1, 1, 1);
		Recipe.getRecipe(At(0, 1), At(1, 1)).chance = 1;
		Use(0, 1, 1, 1);
		Play.Do("wait 150");
		Assert.Equal(1, Units(Item.Type.bone_light_spear));

		// A knife cuts a short shaft into two arrow bases; a copper head on a long shaft makes a
		// copper spear.
		Give(Item.Type.copper_knife, 1, 0, 3);
		Give(Item.Type.wooden_shaft_short, 1, 1, 3);
		Give(Item.Type.copper_heavy_spear_head, 1, 2, 3);
		Give(Item.Type.wooden_shaft_long, 1, 3, 3);
		Recipe.getRecipe(At(0, 3), At(1, 3)).chance = 1;
		Recipe.getRecipe(At(2, 3), At(3, 3)).chance = 1;
		Use(0, 3, 1, 3);
		Play.Do("wait 150");
		Use(2, 3, 3, 3);
		Play.Do("wait 150");
		Assert.Equal(2, Units(Item.Type.wooden_arrow_base));
		Assert.Equal(1, Units(Item.Type.copper_spear_heavy));

		// Several products: the grid opens, Action goes back, Attack picks one. The recipe's
		// chance is set so that the first try succeeds and the second fails.
		Give(Item.Type.stone_base, 1, 0, 2);
		Give(Item.Type.stone_chopper, 1, 1, 2);
		Recipe r = Recipe.getRecipe(At(0, 2), At(1, 2));
		r.chance = 1;
		Use(0, 2, 1, 2);
		Assert.Equal(Game.State.crafting, Game.gameState);
		Play.Do("Action");
		Assert.Equal(Game.State.inventory, Game.gameState);
		Use(0, 2, 1, 2);
		Play.Do("Menu_right", "Attack", "wait 150");
		Assert.Equal(Item.Type.stone_base, At(0, 2).ItemType);
		Assert.Equal(Item.Type.stone_shovel_head, At(1, 2).ItemType);

		Give(Item.Type.stone_chopper, 1, 1, 2);
		r.chance = 0;
		Use(0, 2, 1, 2);
		Play.Do("Attack", "wait 150");
		Assert.Equal(Item.Type.stone_flakes, At(1, 2).ItemType);
		Assert.Equal(UI.Sprite.hint_failure, UI.ActiveHint);
		Play.NoExceptions();
	}

	// Recipe.getRecipe takes the pair in either order: the material selected first must give the
	// same result as the tool selected first.
	[Fact]
	public void CraftEitherOrder()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Give(Item.Type.iron_hammer, 1, 0, 0);
		Give(Item.Type.iron_ring, 4, 1, 0);
		Give(Item.Type.iron_hammer, 1, 0, 1);
		Give(Item.Type.iron_ring, 4, 1, 1);
		Recipe.getRecipe(At(0, 0), At(1, 0)).chance = 1;
		Play.Do("Inventory");
		Use(0, 0, 1, 0);
		Play.Do("wait 150");
		Use(1, 1, 0, 1);
		Play.Do("wait 150");
		foreach (int y in new int[] { 0, 1 }) {
			Assert.Equal(Item.Type.iron_hammer, At(0, y).ItemType);
			Assert.Equal(Item.Type.iron_body, At(1, y).ItemType);
		}
		Assert.Equal(0, Units(Item.Type.iron_ring));
		Assert.Equal(2, Units(Item.Type.iron_body));
		Play.NoExceptions();
	}
}
