using System.Linq;
using UnityEngine;
using Xunit;

// The land, fire, cooking, chests and caves (issue 8), driven through the game's input. The player
// starts facing down; each test puts what it needs on the tiles around the player first.
public class LandTests
{
	static Player P { get { return Game.player; } }

	static Tile Here() { return Game.activeWorld.getTileAt(P.Position); }

	// The tile the player faces, as playerAction picks it (its direction 0 and 2 swapped).
	static Tile Ahead()
	{
		int d = P.Direction;
		return Game.activeWorld.getTileAdjacents(Here())[d == 0 ? 2 : d == 2 ? 0 : d];
	}

	static void SetTile(Tile t, Tile.Type type) { t.TileType = type; t.construct(type); }

	static Block Put(Tile t, Block.Type type)
	{
		Block b = new Block(t, type);
		t.Block = b;
		t.chunk.setBlock(b, t.x, t.y);
		b.spawnGameObject(type.ToString());
		return b;
	}

	// Moves the player a quarter tile on, towards the tile it faces, so that the hand reaches that
	// tile alone rather than the edge it shares with the player's own.
	static void Step() { P.Position = P.Position + new Vector3(0, 0, 4); }

	static void Give(Item.Type type, int x, int y, int stack = 1) { P.setInventoryItem(new Item(type, stack), new Point(x, y)); }

	static Item Slot(int x, int y) { return P.getInventoryItem(new Point(x, y)); }

	// Waits in half-second steps, at most limit of them, until the log holds text count times.
	static void WaitFor(string text, int count = 1, int limit = 20)
	{
		for (int i = 0; i < limit && Play.Count(text) < count; i++) Play.Do("wait 30");
		Assert.True(Play.Count(text) >= count, Play.Log);
	}

	static Item Ground(Item.Type type) { return Here().chunk.Items.Concat(Ahead().chunk.Items).FirstOrDefault(i => i.ItemType == type); }

	[Fact]
	public void WorkingTheLand()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Vector3 start = P.Position;
		Step();
		Tile a = Ahead();

		// Dig dirt into tilled dirt, then plant wheat on it from the hand.
		SetTile(a, Tile.Type.dirt);
		P.Tool = new Item(Item.Type.debug_tool);
		Play.Do("Action", "wait 30");
		Assert.Equal(Tile.Type.dirt_tilted, a.TileType);
		P.Position = start + new Vector3(0, 0, 16);
		P.Tool = new Item(Item.Type.acorn);
		Play.Do("Action", "wait 30");
		Assert.Equal(Block.Type.tree_oak_baby, a.Block.BlockType);
		Assert.Null(P.Tool);

		// A chest block, then a dirt tile into a trench, both from the hand.
		Tile b = Ahead();
		P.Tool = new Item(Item.Type.wooden_chest);
		Play.Do("Action", "wait 30");
		Assert.Equal(Block.Type.chest, b.Block.BlockType);
		P.Position = start;
		SetTile(Ahead(), Tile.Type.trench);
		P.Tool = new Item(Item.Type.dirt);
		Play.Do("Action", "wait 30");
		Assert.Equal(Tile.Type.dirt, Ahead().TileType);

		// A chisel turns a stone brick block into an unlit furnace; the sand tile gives its loot.
		Put(Ahead(), Block.Type.stone_brick);
		Step();
		P.Tool = new Item(Item.Type.copper_hammer);
		Play.Do("Action", "wait 30");
		Assert.Equal(Block.Type.furnace, Ahead().Block.BlockType);
		Assert.Equal(0u, Ahead().Block.Data & 7);
		P.Position = start + new Vector3(0, 0, -12);
		SetTile(Ahead(), Tile.Type.sand);
		P.Tool = new Item(Item.Type.debug_tool);
		Play.Do("Action", "wait 30");
		Assert.NotNull(Ground(Item.Type.sand));

		// A pine drops pine cones (a felled one turns into a trunk, so a new pine is put back).
		for (int i = 0; i < 20 && Ground(Item.Type.pine_cone) == null; i++) {
			if (Ahead().Block == null || Ahead().Block.BlockType != Block.Type.tree_pine) Put(Ahead(), Block.Type.tree_pine);
			Play.Do("Attack", "wait 30");
		}
		Assert.NotNull(Ground(Item.Type.pine_cone));
		Play.NoExceptions();
	}

	// Growth is by chance each tick, so every free tile of the loaded chunks gets a crop or a
	// sapling, and half a minute of play must grow some of each.
	[Fact]
	public void CropsAndSaplingsGrow()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Tile here = Here();
		var planted = new System.Collections.Generic.List<Block>();
		for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
			foreach (Chunk c in Game.activeWorld.loadedChunks[i]) {
				for (int x = 0; x < Chunk.DIMENSION; x++) {
					for (int y = 0; y < Chunk.DIMENSION; y++) {
						Tile t = c.getTile(x, y);
						if (t != here && t.Block == null) planted.Add(Put(t, planted.Count % 2 == 0 ? Block.Type.wheat : Block.Type.tree_oak_baby));
					}
				}
			}
		}
		Play.Do("wait 1800");
		Assert.Contains(planted, b => b.BlockType == Block.Type.wheat && (b.Data & 7) > 0);
		Assert.Contains(planted, b => b.BlockType == Block.Type.tree_oak);
		Play.NoExceptions();
	}

	[Fact]
	public void MakingFire()
	{
		if (Child.Fork(this, 2)) return;
		Play.NewGame();
		P.Tool = new Item(Item.Type.wooden_bow);
		Give(Item.Type.wooden_branch, 0, 0, 2);
		Play.Do("Inventory", "Pickup", "Inventory", "wait 2");
		Assert.Equal(Item.Type.wooden_branch, P.targetItem.ItemType);

		// Any key stops the attempt.
		Play.Do("Action", "Menu_up");
		Assert.Equal(Player.NOT_CRAFTING, P.firemakingTimer);

		// Attempts until a fire is made; a failure shows its hint.
		bool failed = false;
		for (int i = 0; i < 10 && Here().Block == null; i++) {
			if (P.targetItem == null) {
				Give(Item.Type.wooden_branch, 0, 0);
				Play.Do("Inventory", "Pickup", "Inventory", "wait 2");
			}
			Play.Do("Action", "wait 150");
			failed |= Here().Block == null && UI.ActiveHint == UI.Sprite.hint_failure;
		}
		Assert.True(failed);
		Assert.Equal(Block.Type.fireplace, Here().Block.BlockType);
		Assert.Equal(Item.Type.wooden_branch, Here().Block.container[Block.CONTAINER_WIDTH - 1].ItemType);
		Assert.Null(Ground(Item.Type.wooden_branch));
		Play.NoExceptions();
	}

	[Fact]
	public void Cooking()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Block fire = Put(Ahead(), Block.Type.fireplace);
		fire.Data = 3;
		Step();
		Give(Item.Type.wooden_plank, 0, 0);
		Give(Item.Type.meat_raw, 1, 0);

		// Fuel into the fuel row, the meat onto the target.
		Play.Do("Action");
		Assert.Equal(Game.State.cooking, Game.gameState);
		Play.Do("Attack", "Menu_left", "Attack");
		Assert.Equal(Item.Type.wooden_plank, fire.container[0].ItemType);
		Play.Do("Menu_right", "Menu_right", "Attack", "Menu_left", "Menu_left", "Menu_up", "Attack");
		Assert.Equal(Item.Type.meat_raw, fire.container[Block.COOKING_TARGET].ItemType);
		Assert.Equal(Item.Type.meat_cooked, fire.container[Block.COOKING_PRODUCT].ItemType);

		// It cooks, the first time adds knowledge, and the cooked meat is taken back.
		WaitFor("Done. Progress");
		Assert.Equal(Item.Type.meat_cooked, fire.container[Block.COOKING_TARGET].ItemType);
		Assert.Equal(20, Player.knowledge);
		Play.Do("Attack", "Menu_right", "Attack");
		Assert.Equal(Item.Type.meat_cooked, Slot(0, 0).ItemType);
		Assert.Null(fire.container[Block.COOKING_TARGET]);

		// When its last fuel has burnt, the fireplace leaves ash and goes out.
		fire.container[0] = null;
		Play.Do("wait 30");
		Assert.Null(Ahead().Block);
		Assert.NotNull(Ground(Item.Type.ash));
		Assert.Equal(Game.State.ingame, Game.gameState);
		Play.NoExceptions();
	}

	// Smelting copper ore into arrow heads, picked in the cooking selection: the heads go on
	// cooking, with a recipe that has no products (this threw on every tick), and the picked
	// product is the block's own, not the recipe table's (dropping one changed the table).
	[Fact]
	public void SmeltingCopper()
	{
		if (Child.Fork(this, 2)) return;
		Play.NewGame();
		Block furnace = Put(Ahead(), Block.Type.furnace);
		furnace.Data = 4;
		furnace.container[0] = new Item(Item.Type.coal, 2);
		Step();
		Give(Item.Type.ore_copper, 0, 0);

		Play.Do("Action", "Attack", "Menu_left", "Menu_up", "Attack");
		Assert.Equal(Game.State.cooking_selection, Game.gameState);
		Play.Do("Action");
		Assert.Equal(Game.State.cooking, Game.gameState);
		Play.Do("Attack");
		Assert.Equal(Game.State.cooking_selection, Game.gameState);
		Play.Do("Menu_right", "Attack");
		Assert.Equal(Game.State.cooking, Game.gameState);
		Assert.Equal(Item.Type.ore_copper, furnace.container[Block.COOKING_TARGET].ItemType);

		WaitFor("Done. Progress", 2, 40);
		Assert.Equal(Item.Type.copper_arrow_head, furnace.container[Block.COOKING_TARGET].ItemType);
		Play.Do("Attack", "Menu_right", "Attack", "Pickup");
		Assert.Equal(3, Slot(0, 0).Stack);
		Assert.Equal(4, CookingUtility.getRecipe(new Item(Item.Type.ore_copper)).products[1].Stack);

		// At its highest stored level, 5, counted as 6, it smelts at the highest speed.
		furnace.Data = 5;
		Assert.Equal(50, CookingUtility.getEffectiveLength(100, furnace));
		Play.NoExceptions();
	}

	[Fact]
	public void Chest()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Block chest = Put(Ahead(), Block.Type.chest);
		chest.container[5] = new Item(Item.Type.flax);
		chest.container[0] = new Item(Item.Type.wooden_chest);
		chest.container[8] = new Item(Item.Type.berry);
		Give(Item.Type.berry, 3, 6);
		Step();
		Give(Item.Type.wooden_chest, 3, 7);
		Give(Item.Type.wooden_chest, 2, 7);
		Give(Item.Type.stone_brick_block, 1, 7);

		// Within the chest, from the chest to the inventory, and back.
		Play.Do("Action");
		Assert.Equal(Game.State.chest, Game.gameState);
		Play.Do("Menu_left", "Attack", "Menu_left", "Attack");
		Assert.Null(chest.container[5]);
		Assert.Equal(Item.Type.flax, chest.container[4].ItemType);
		Play.Do("Attack", "Menu_right", "Menu_right", "Attack");
		Assert.Equal(Item.Type.flax, Slot(0, 0).ItemType);
		Play.Do("Attack", "Menu_left", "Attack");
		Assert.Equal(Item.Type.flax, chest.container[5].ItemType);

		// The other chest inside would be too heavy to carry.
		Play.Do("Menu_left", "Menu_left", "Menu_left", "Menu_left", "Menu_left", "Attack", "Menu_right",
			"Menu_right", "Menu_right", "Menu_right", "Menu_right", "Menu_right", "Attack");
		Assert.Equal(Item.Type.wooden_chest, chest.container[0].ItemType);
		Assert.Null(Slot(0, 0));
		Assert.Equal(UI.Sprite.hint_weight, UI.ActiveHint);

		// Nor is it armour: Attack on the body and the head slot is refused.
		int errors = Play.Count("sound: menu_error");
		Play.Do("Menu_up", "Menu_right", "Attack", "Menu_up", "Attack");
		Assert.Equal(errors + 2, Play.Count("sound: menu_error"));
		Play.Do("Inventory");

		// A berry in the chest ages as one carried does.
		Assert.True(Slot(3, 6).life < new Item(Item.Type.berry).life);
		Assert.Equal(Slot(3, 6).life, chest.container[8].life);
		Assert.Equal(Game.State.ingame, Game.gameState);

		// Broken, it drops what it holds.
		P.Tool = new Item(Item.Type.debug_tool);
		Play.Do("Attack", "wait 30");
		Assert.Null(Ahead().Block);
		Assert.NotNull(Ground(Item.Type.flax));
		Play.NoExceptions();
	}

	[Fact]
	public void Caves()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		SetTile(Here(), Tile.Type.cave_in);
		Play.Do("Action", "wait 30");
		Assert.Same(Game.underworld, Game.activeWorld);
		Assert.Contains(Tile.Type.stone, Game.activeWorld.getTileAdjacents(Here()).Select(t => t.TileType));

		// Each chunk comes out the same whatever was made before it: here, in the other order.
		var chunks = Enumerable.Range(0, World.LOADED_CHUNKS_SIZE).SelectMany(i => Game.activeWorld.loadedChunks[i]).Reverse();
		foreach (Chunk c in chunks.ToList()) {
			Chunk again = WorldGenerator.generateUnderworldChunk(Game.underworld, c.X, c.Y);
			for (int x = 0; x < Chunk.DIMENSION; x++)
				for (int y = 0; y < Chunk.DIMENSION; y++) Assert.Equal(c.getBlock(x, y) == null, again.getBlock(x, y) == null);
		}
		SetTile(Here(), Tile.Type.cave_out);
		Play.Do("wait 30", "Action", "wait 30");
		Assert.Same(Game.overworld, Game.activeWorld);
		Assert.Equal(Tile.Type.cave_in, Here().TileType);
		Play.NoExceptions();
	}

	// What the player built stays when the player goes down a cave and back: the overworld was
	// unloaded without being saved.
	[Fact]
	public void CaveKeepsWhatWasBuilt()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		P.Tool = new Item(Item.Type.wooden_chest);
		Play.Do("Action");
		SetTile(Here(), Tile.Type.cave_in);
		Play.Do("wait 30", "Action", "wait 30");
		SetTile(Here(), Tile.Type.cave_out);
		Play.Do("wait 30", "Action", "wait 30");
		Assert.Same(Game.overworld, Game.activeWorld);
		Assert.Equal(Block.Type.chest, Ahead().Block.BlockType);
		Play.NoExceptions();
	}

	// A lit branch left on the ground burns away to nothing; its decayed type has no texture.
	[Fact]
	public void BurntOutBranchLeavesTheGround()
	{
		if (Child.Fork(this)) return;
		Play.NewGame();
		Give(Item.Type.wooden_branch_lit, 0, 0);
		Play.Do("Inventory", "Pickup", "Inventory");
		Item branch = Ground(Item.Type.wooden_branch_lit);
		branch.life = 1;
		Play.Do("wait 30");
		Assert.DoesNotContain(branch, branch.chunk.Items);
		Assert.True(branch.gameObject == null);
		Play.NoExceptions();
	}
}
