/*
 * Models one placed object on a map tile, such as rock, a plant, a chest or a cooking fire, and
 * drives its life over time. The constructor and construct set the per-type flags, the loot table
 * and the item container. The owner then calls spawnGameObject to build the visible box, update
 * for per-frame checks and fixedUpdate for timed changes. Once a block's loot is used up, update
 * either swaps it to a follow-on type, such as tree to trunk to stump, or removes it. fixedUpdate
 * grows plants, ages stored items and runs fires, all sharing the static texture table that
 * loadResources must fill first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance belongs to one Tile (OnTile). It reaches its chunk, world and player through that
/// tile.
/// </summary>
public class Block
{
	/// <summary>
	/// Every value except no_block gets a texture entry in loadResources, and every lookup into
	/// textures uses one of these values as the key.
	/// </summary>
	public enum Type : int
	{
		no_block,
		
		// Stone
		stone,
		stone_cracked,
		stone_brick,
		
		// Wood / Trees
		trunk_oak,
		stump_oak,
		tree_oak,
		tree_oak_baby,
		tree_pine,
		tree_pine_baby,
	
		flax,
		flax_baby,
		berry_bush_baby,
		berry_bush,
		berry_bush_empty,
		
		tall_grass,
		
		// Flowers
		flower_red,
		flower_yellow,
		
		woad,
		white_mulberry_tree,
		camellia,
		
		// Mushrooms
		fungi_1,
		fungi_2,
		fungi_3,
		fungi_4,
		fungi_5,
		fungi_6,
		fungi_7,
		fungi_8,
		
		// Wheat
		wheat,
		
		// Crafting stuff
		fireplace,
		
		chest,
		
		furnace,
		
		wood
		
	};
	
	/// <summary>
	/// Fireplaces and furnaces get CONTAINER_WIDTH + 2 = 8 slots. Chests get CONTAINER_WIDTH *
	/// CHEST_HEIGHT = 6 * 3 = 18.
	/// </summary>
	public static readonly int CONTAINER_WIDTH = 6;
	public static readonly int CHEST_HEIGHT = 3;
	/// <summary>
	/// COOKING_TARGET (6) and COOKING_PRODUCT (7) are the last two of the eight slots a fireplace
	/// or furnace owns, after the six ordinary slots 0..5.
	/// </summary>
	public static readonly int COOKING_TARGET = 6;
	public static readonly int COOKING_PRODUCT = 7;
	
	/// <summary>
	/// Loaded once when the class is first initialized. It is the material handed to every block
	/// box made in spawnGameObject.
	/// </summary>
	public static readonly Material material =  Resources.Load("mat_b_block") as Material;
	
	/// <summary>
	/// Filled by loadResources and read by type. Auto-tiling types are read at a neighbour hash
	/// 0..15. Wheat is read at its growth stage 0..4. Fireplace and furnace are read at 0..8, for a
	/// stage and a flame frame.
	/// </summary>
	public static Dictionary<Block.Type, Texture2D[]> textures = new Dictionary<Block.Type, Texture2D[]>();
	public GameObject gameObject;
	
	
	/// <summary>
	/// Only the low three bits (Data &amp; 7) are read in this class. They hold the wheat growth
	/// stage, or the stage of a fireplace or furnace.
	/// </summary>
	public uint Data { get; set; }
	public Block.Type BlockType { get; set; }
	public Tile OnTile { get; set; }
	public bool Obscures { get; set; }
	public bool Collides { get; set; }
	/// <summary>
	/// When true, update and spawnGameObject choose the texture from the neighbouring tiles rather
	/// than leaving index 0.
	/// </summary>
	public bool autoTiles;
	public Loot loot;
	/// <summary>
	/// Null for every type except fireplace, furnace and chest. Those types index into it without
	/// null checks.
	/// </summary>
	public Item[] container;
	
	/// <summary>
	/// BlockType is set here before construct, because construct only reads its argument and never
	/// sets BlockType itself.
	/// </summary>
	public Block(Tile tile, Block.Type blockType)
	{
		BlockType = blockType;
		OnTile = tile;
		this.construct(blockType);
	}
	
	/// <summary>
	/// Resets the flags and container, then fills the loot table and type-specific fields from a
	/// chain of type tests. It does not touch BlockType, Data's existing bits or the texture, so
	/// callers that change type (see update) set BlockType and refresh the texture themselves.
	/// </summary>
	public void construct(Block.Type blockType)
	{
		// Defaults are restored on every call, so re-constructing as a new type never keeps the
		// old type's flags. It also drops any existing container reference.
		this.Obscures = true;
		this.Collides = true;
		this.autoTiles = false;
		this.container = null;
		
		if(blockType == Block.Type.stone)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.stone_chopper), Item.Tool.Ability.Type.stone_hit, 			2),
					new Loot.Single(new Item(Item.Type.stone_base), Item.Tool.Ability.Type.stone_hit, 			4),
					new Loot.Single(new Item(Item.Type.stone_flakes), Item.Tool.Ability.Type.stone_hit, 			10)
				},1,3
			);
			// The stone family draws its texture through autoTileStone, which joins stone and
			// cracked stone into one surface.
			this.autoTiles = true;
		}
		
		else if(blockType == Block.Type.stone_cracked)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.stone_base), 	Item.Tool.Ability.Type.stone_destroy, 	7),
					new Loot.Single(new Item(Item.Type.stone_flakes), 	Item.Tool.Ability.Type.stone_destroy, 	4)
				},3,4
			);
			this.autoTiles = true;
		}
		
		else if(blockType == Block.Type.stone_brick)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.stone_brick), 	Item.Tool.Ability.Type.stone_destroy, 	2),
				},2
			);
		}
		
		
		else if(blockType == Block.Type.tree_oak_baby)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			// Young plants neither collide nor obscure. The grow-up code in fixedUpdate checks for
			// player overlap because the grown tree does collide.
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.tree_pine_baby)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		
		else if(blockType == Block.Type.tree_oak)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_branch),	 				Item.Tool.Ability.Type.wood_hit, 		10),
					new Loot.Single(new Item(Item.Type.wooden_branch_long_straight_thin), 		Item.Tool.Ability.Type.wood_hit, 		6),
					new Loot.Single(new Item(Item.Type.wooden_branch_straight_thin), 	Item.Tool.Ability.Type.wood_hit, 		6),
					new Loot.Single(new Item(Item.Type.wooden_branch_thick), 			Item.Tool.Ability.Type.wood_hit, 		5),
					new Loot.Single(new Item(Item.Type.wooden_club),		 			Item.Tool.Ability.Type.wood_hit, 		5),
					new Loot.Single(new Item(Item.Type.acorn, 4),						Item.Tool.Ability.Type.wood_hit, 		9)
				},2,3
			);
		}
		
		else if(blockType == Block.Type.tree_pine)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_branch),	 				Item.Tool.Ability.Type.wood_hit, 		10),
					new Loot.Single(new Item(Item.Type.wooden_branch_long_straight_thin), 		Item.Tool.Ability.Type.wood_hit, 		6),
					new Loot.Single(new Item(Item.Type.wooden_branch_straight_thin), 	Item.Tool.Ability.Type.wood_hit, 		6),
					new Loot.Single(new Item(Item.Type.wooden_branch_thick), 			Item.Tool.Ability.Type.wood_hit, 		5),
					new Loot.Single(new Item(Item.Type.wooden_club),		 			Item.Tool.Ability.Type.wood_hit, 		5),
					new Loot.Single(new Item(Item.Type.pine_cone, 4),						Item.Tool.Ability.Type.wood_hit, 		9)
				},2,3
			);
		}
		
		else if(blockType == Block.Type.trunk_oak)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_trunk), 	Item.Tool.Ability.Type.wood_destroy, 	10),
				},1,2
			);
		}
		
		else if(blockType == Block.Type.stump_oak)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_trunk), 	Item.Tool.Ability.Type.dirt_remove, 	10),
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		
		else if(blockType == Block.Type.berry_bush)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.berry), 	Item.Tool.Ability.Type.none, 	10),
				},1,3
			);
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.berry_bush_empty)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_branch_thick), 	Item.Tool.Ability.Type.dirt_dig, 	10),
				},1
			);
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.berry_bush_baby)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item),	 	Item.Tool.Ability.Type.dirt_dig, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.flax)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.flax), 			Item.Tool.Ability.Type.plant_cut, 	10),
				},1,3
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.flax_baby)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.wheat)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.food_wheat), 	Item.Tool.Ability.Type.plant_cut, 	10),
				},2,3
			);
			this.Collides = false;
			this.Obscures = false;
			// Data starts at 0 on a new block, so this gives stage 4, the last wheat stage, where
			// the growth code in fixedUpdate stops. OR keeps any bits already set.
			this.Data |= 4;
		}
		
		else if(blockType == Block.Type.tall_grass)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.flower_red)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.flower_red),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_1)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_1),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_2)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_2),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_3)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_3),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_4)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_4),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_5)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_5),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_6)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_6),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_7)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_7),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fungi_8)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.fungi_8),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.flower_yellow)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.flower_yellow),	 	Item.Tool.Ability.Type.none, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.camellia)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.dye_green),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.white_mulberry_tree)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.dye_white),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.woad)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.dye_blue),	 	Item.Tool.Ability.Type.plant_cut, 		10)
				},1
			);
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.fireplace)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item),	 	Item.Tool.Ability.Type.none, 		1)
				}
			);
			// Eight slots: six ordinary slots plus the cooking target (6) and product (7).
			this.container = new Item[Block.CONTAINER_WIDTH + 2];
			// Sets the low bits to a nonzero stage, so a fresh fire counts as lit in fixedUpdate.
			// A fireplace whose stage later reaches 0 is removed there.
			this.Data |= 1;
			this.Collides = false;
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.furnace)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.stone_brick_block), 	Item.Tool.Ability.Type.stone_destroy, 		1)
				}
			);
			this.container = new Item[Block.CONTAINER_WIDTH + 2];
			this.Data |= 1;
			// Unlike the fireplace, the furnace keeps Collides true from the defaults.
			this.Obscures = false;
		}
		
		else if(blockType == Block.Type.chest)
		{
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_chest),	 	Item.Tool.Ability.Type.wood_destroy, 		10)
				},1
			);
			// Eighteen free slots, with no cooking slots.
			this.container = new Item[Block.CONTAINER_WIDTH * Block.CHEST_HEIGHT];
		}
		
		else if(blockType == Block.Type.wood)
		{
			this.autoTiles = true;
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.wooden_plank), 	Item.Tool.Ability.Type.wood_destroy, 	10),
				},1
			);
		}
		
		else
		{
			// Every named type has its own branch above, so only no_block reaches this fallback.
			this.loot = new Loot(
				new Loot.Single[]{
					new Loot.Single(new Item(Item.Type.no_item), 	Item.Tool.Ability.Type.none, 	1)
				}
			);
		}
	}
	
	
	/// <summary>
	/// Per-frame check on the loot table. A block whose dropsLeft has reached 0 is removed, unless
	/// its branch below turns it into a follow-on type or keeps it.
	/// </summary>
	public void update()
	{
		bool remove = false;
		
		// Default is removal. Each type branch can override it before the final step.
		if(this.loot.dropsLeft <= 0){ remove = true; }
		
		if(this.BlockType == Block.Type.stone)
		{
			// Exhausted stone becomes cracked stone with a fresh loot table. No texture is set
			// here, because stone_cracked has autoTiles and the autoTile call at the end picks its
			// texture.
			if(this.loot.dropsLeft <= 0)
			{
				remove = false;
				this.BlockType = Block.Type.stone_cracked;
				this.construct(Block.Type.stone_cracked);
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.tree_oak)
		{
			if(this.loot.dropsLeft <= 0)
			{
				// Tree types do not auto-tile, so the trunk texture is set directly after the type
				// change.
				remove = false;
				this.BlockType = Block.Type.trunk_oak;
				this.construct(Block.Type.trunk_oak);
				this.gameObject.renderer.material.mainTexture = Block.textures[Block.Type.trunk_oak][0];
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.tree_pine)
		{
			if(this.loot.dropsLeft <= 0)
			{
				remove = false;
				// An exhausted pine also becomes trunk_oak, so both tree kinds end as the same
				// trunk and then stump.
				this.BlockType = Block.Type.trunk_oak;
				this.construct(Block.Type.trunk_oak);
				this.gameObject.renderer.material.mainTexture = Block.textures[Block.Type.trunk_oak][0];
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.trunk_oak)
		{
			if(this.loot.dropsLeft <= 0)
			{
				remove = false;
				this.BlockType = Block.Type.stump_oak;
				this.construct(Block.Type.stump_oak);
				this.gameObject.renderer.material.mainTexture = Block.textures[Block.Type.stump_oak][0];
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.fireplace)
		{
			// Keeps the displayed stage in step with Data every frame. A fireplace is never
			// removed through its loot; fixedUpdate removes it when its stage reaches 0.
			this.gameObject.renderer.material.mainTexture = Block.textures[Block.Type.fireplace][Data & 7];
			if(this.loot.dropsLeft <= 0)
			{
				remove = false;
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.furnace)
		{
			this.gameObject.renderer.material.mainTexture = Block.textures[Block.Type.furnace][Data & 7];
			if(this.loot.dropsLeft <= 0)
			{
				// Drops slots 0..6, the six ordinary slots and the cooking target. The loop bound
				// Length - 1 skips slot 7, the product. remove stays true, so the furnace is then
				// removed at the end of update.
				for(int i = 0; i < this.container.Length - 1; i++)
				{
					Item curItem = this.container[i];
					if(curItem != null)
					{
						// Random.value lies in 0..1, so each coordinate gets an offset between -8
						// and -4 from the values taken from the block's position.
						curItem.spawnGameObject(-this.gameObject.transform.position.x + Random.value * 4 - 8, this.gameObject.transform.position.z + Random.value * 4 - 8);
						curItem.chunk = this.OnTile.chunk;
						this.OnTile.chunk.Items.Add(curItem);
					}
				}
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.berry_bush)
		{
			if(this.loot.dropsLeft <= 0)
			{
				remove = false;
				this.BlockType = Block.Type.berry_bush_empty;
				this.construct(Block.Type.berry_bush_empty);
				this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
			}
			else{ }
		}
		
		else if(this.BlockType == Block.Type.chest)
		{
			// Drops all 18 chest slots into the chunk's item list before the chest is removed at
			// the end of update.
			if(this.loot.dropsLeft <= 0)
			{
				foreach(Item curItem in this.container)
				{
					if(curItem != null)
					{
						curItem.spawnGameObject(-this.gameObject.transform.position.x + Random.value * 4 - 8, this.gameObject.transform.position.z + Random.value * 4 - 8);
						curItem.chunk = this.OnTile.chunk;
						this.OnTile.chunk.Items.Add(curItem);
					}
				}
			}
			else{ }
		}
		
		// autoTile runs before removal, so a block that turned into an auto-tiling type, such as
		// stone to cracked stone, gets its new texture the same frame.
		if(autoTiles){autoTile();}
		if(remove){ removeBlock(); }
	}
	
	/// <summary>
	/// Fixed-step logic. It ages chest contents, runs fireplace and furnace burning and cooking,
	/// and grows plants by random chance. The chest item aging below is a separate if, so chests
	/// also reach the chest decay branch at the end of the else-if chain.
	/// </summary>
	public void fixedUpdate()
	{
		if(this.BlockType == Block.Type.chest)
		{
			foreach(Item i in this.container)
			{
				if(i != null)
				{
					i.fixedUpdate();
				}
			}
		}
		
		if(this.BlockType == Block.Type.fireplace || this.BlockType == Block.Type.furnace)
		{
			// With no cooking target, every bit above the low three is cleared while the stage
			// bits are kept.
			if(this.container[COOKING_TARGET] == null)
			{
				this.Data &= 7;
			}
			
			// flameFrame only matters as zero versus nonzero. It selects between the two flame
			// textures for the current stage below.
			int flameFrame = Utility.animate(Time.time, 200, 2);
			uint index = Data & 7;
			if(index != 0)
			{
				// Starts the looping fire clip once and leaves it running while the stage is
				// nonzero. It relies on the AudioSource that spawnGameObject adds to fireplaces
				// and furnaces.
				if(!gameObject.audio.isPlaying)
				{
					gameObject.audio.clip = SoundUtility.fire;
					gameObject.audio.loop = true;
					gameObject.audio.Play();
				}
			}
			else
			{
				gameObject.audio.Stop();
			}
			// A fireplace at stage 0 burns out. It leaves an ash item, drops any cooking target,
			// removes itself and backs the cooking UI out one step. A furnace at stage 0 stays and
			// just shows its unlit texture.
			if(this.BlockType == Block.Type.fireplace && (this.Data & 7) == 0)
			{
				Item ash = new Item(Item.Type.ash);
				ash.chunk = this.OnTile.chunk;
				ash.spawnGameObject(-this.gameObject.transform.position.x, this.gameObject.transform.position.z);
				this.OnTile.chunk.Items.Add(ash);
				
				if(this.container[COOKING_TARGET] != null)
				{
					this.container[COOKING_TARGET].spawnGameObject(-this.gameObject.transform.position.x, this.gameObject.transform.position.z);
					this.container[COOKING_TARGET].chunk = this.OnTile.chunk;
					this.OnTile.chunk.Items.Add(this.container[COOKING_TARGET]);
				}
				
				// After the block is gone, an open cooking screen returns to in-game, and an open
				// recipe selection falls back to the cooking screen.
				this.removeBlock();
				if(Game.gameState == Game.State.cooking)
				{ 
					UI.inventoryPositionSelected = null;
					UI.inventoryPosition = new Point(0, 0);
					Game.gameState = Game.State.ingame; 
				}
				else if(Game.gameState == Game.State.cooking_selection)
				{ 
					Game.gameState = Game.State.cooking;
					UI.craftingPosition = new Point(0, 0);
				}
				// Returning skips the texture, cooking and aging steps, which would otherwise
				// touch the destroyed GameObject.
				return;
			}
			// Stage k with flameFrame 0 uses texture k. A nonzero frame uses k + 4: stage 2 gives
			// index 6, the second frame for stage 2 in loadResources. Stage 0 always shows index
			// 0, the unlit texture. The nine-entry arrays hold every index for stages 0..4.
			if(flameFrame == 0 || (Data & 7) == 0)
			{
				gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][index];
			}
			else
			{
				gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][index + 4];
			}
			
			// Hands the block, with its container and Data, to the shared cooking logic each fixed
			// step.
			CookingUtility.update(this);
			
			// Items of the listed hot iron and steel types are not aged or decayed by the cooking
			// target code below. Every other target is aged through its own fixedUpdate.
			if(this.container[COOKING_TARGET] != null && this.container[COOKING_TARGET].ItemType != Item.Type.iron_block_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.iron_sheet_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.iron_heavy_spear_head_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.iron_light_spear_head_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.iron_shovel_head_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.iron_scythe_head_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.steel_block_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.steel_sheet_hot
				&& this.container[COOKING_TARGET].ItemType != Item.Type.steel_heavy_spear_head_hot)
			{
				this.container[COOKING_TARGET].fixedUpdate();
				
				// When the target's life hits 0 it turns into its decayed type. A nonempty result
				// is re-set-up, and the product slot is refilled from the first product of its
				// recipe. Decaying to no_item empties the slot and clears any selected inventory
				// position on the open cooking screen.
				if(this.container[COOKING_TARGET].life == 0)
				{
					this.container[COOKING_TARGET].ItemType = Item.getDecayedItem(this.container[COOKING_TARGET].ItemType);
					if(this.container[COOKING_TARGET].ItemType != Item.Type.no_item)
					{
						Item.setupItem(this.container[COOKING_TARGET]);
						this.container[COOKING_PRODUCT] = new Item(CookingUtility.getRecipe(this.container[COOKING_TARGET]).products[0]);
					}
					else
					{
						this.container[COOKING_TARGET] = null;
						if(Game.gameState == Game.State.cooking)
						{
							UI.inventoryPositionSelected = null;
						}
					}
					// Once decay has been handled, every bit above the low three is cleared while
					// the stage is kept.
					this.Data &= 7;
				}
			}
			
		}
		
		else if(this.BlockType == Block.Type.wheat && Game.activeWorld.type == World.Type.overworld)
		{
			// Growth is tried only in the overworld and only below stage 4. Each fixed step draws
			// against a chance from Utility.MTTH. The same pattern with other arguments drives the
			// berry, flax and tree growth below.
			if(Random.value < Utility.MTTH(120 * Game.FIXED_UPDATED_INTERVAL) && (Data & 7) != 4)
			{
				// Advances the stage by one and drops every bit above the low three. For example,
				// Data 2 becomes 3, and the texture switches to wheat frame 3.
				Data = (Data & 7) + 1;
				this.gameObject.renderer.material.mainTexture = Block.textures[Block.Type.wheat][Data & 7];
				Debug.Log(Data & 7);
				if((Data & 7) == 4)
				{
					// On reaching stage 4 the loot table is rebuilt, with the same values
					// construct uses for wheat, and the tile below turns to dirt.
					this.loot = new Loot(
					new Loot.Single[]{
						new Loot.Single(new Item(Item.Type.food_wheat), 	Item.Tool.Ability.Type.plant_cut, 	10),
					},2,3
					);
					this.OnTile.TileType = Tile.Type.dirt;
					this.OnTile.construct(Tile.Type.dirt);
					this.OnTile.gameObject.renderer.material.mainTexture = Tile.textures[this.OnTile.TileType][0];
				}
			}
		}
		
		else if(this.BlockType == Block.Type.berry_bush_baby && Game.activeWorld.type == World.Type.overworld)
		{
			// Baby berry bushes mature only in the overworld. The grown bush collides, so growth
			// is skipped while the player's collider overlaps the block. The chance is rolled
			// again on later steps.
			if(Random.value < Utility.MTTH(1200 * Game.FIXED_UPDATED_INTERVAL))
			{
				Player p = this.OnTile.chunk.world.player;
				if(p.gameObject.collider.bounds.Intersects(this.gameObject.collider.bounds))
				{
					return;
				}
				this.BlockType = Block.Type.berry_bush;
				this.construct(Block.Type.berry_bush);
				this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
				this.OnTile.TileType = Tile.Type.dirt;
				this.OnTile.construct(Tile.Type.dirt);
				this.OnTile.gameObject.renderer.material.mainTexture = Tile.textures[this.OnTile.TileType][0];
			}
		}
		
		else if(this.BlockType == Block.Type.berry_bush_empty)
		{
			// Unlike the other growth branches, this one has no overworld test, so emptied bushes
			// regrow in any world.
			if(Random.value < Utility.MTTH(900 * Game.FIXED_UPDATED_INTERVAL))
			{
				this.BlockType = Block.Type.berry_bush;
				this.construct(Block.Type.berry_bush);
				this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
			}
		}
		
		else if(this.BlockType == Block.Type.flax_baby && Game.activeWorld.type == World.Type.overworld)
		{
			// Flax matures without the player-overlap check. Grown flax still has Collides false,
			// so it cannot trap the player.
			if(Random.value < Utility.MTTH(900 * Game.FIXED_UPDATED_INTERVAL))
			{
				this.BlockType = Block.Type.flax;
				this.construct(Block.Type.flax);
				this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
				this.OnTile.TileType = Tile.Type.dirt;
				this.OnTile.construct(Tile.Type.dirt);
				this.OnTile.gameObject.renderer.material.mainTexture = Tile.textures[this.OnTile.TileType][0];
			}
		}
		
		else if(this.BlockType == Block.Type.tree_oak_baby && Game.activeWorld.type == World.Type.overworld)
		{
			// Grows into a colliding tree, so it waits until the player is not overlapping the
			// sapling. As with the other plants, the tile below becomes dirt.
			if(Random.value < Utility.MTTH(1500 * Game.FIXED_UPDATED_INTERVAL))
			{
				Player p = this.OnTile.chunk.world.player;
				if(p.gameObject.collider.bounds.Intersects(this.gameObject.collider.bounds))
				{
					return;
				}
				this.BlockType = Block.Type.tree_oak;
				this.construct(Block.Type.tree_oak);
				this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
				this.OnTile.TileType = Tile.Type.dirt;
				this.OnTile.construct(Tile.Type.dirt);
				this.OnTile.gameObject.renderer.material.mainTexture = Tile.textures[this.OnTile.TileType][0];
			}
		}
		
		else if(this.BlockType == Block.Type.tree_pine_baby && Game.activeWorld.type == World.Type.overworld)
		{
			if(Random.value < Utility.MTTH(1500 * Game.FIXED_UPDATED_INTERVAL))
			{
				Player p = this.OnTile.chunk.world.player;
				if(p.gameObject.collider.bounds.Intersects(this.gameObject.collider.bounds))
				{
					return;
				}
				this.BlockType = Block.Type.tree_pine;
				this.construct(Block.Type.tree_pine);
				this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
				this.OnTile.TileType = Tile.Type.dirt;
				this.OnTile.construct(Tile.Type.dirt);
				this.OnTile.gameObject.renderer.material.mainTexture = Tile.textures[this.OnTile.TileType][0];
			}
		}
		
		else if(this.BlockType == Block.Type.chest)
		{
			// Chest items were aged at the top. An item whose life reaches 0 becomes its
			// decayed type, or the slot is emptied if it decays to nothing.
			for(int i = 0; i < Block.CONTAINER_WIDTH * Block.CHEST_HEIGHT; i++)
			{
				if(this.container[i] != null)
				{
					if(this.container[i].life == 0)
					{
						this.container[i].ItemType = Item.getDecayedItem(this.container[i].ItemType);
						if(this.container[i].ItemType != Item.Type.no_item)
						{
							Item.setupItem(this.container[i]);
						}
						else
						{
							this.container[i] = null;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only destroys the visible object. The tile and chunk keep their references to this block,
	/// unlike removeBlock.
	/// </summary>
	public void unload()
	{
		GameObject.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Full removal: the chunk's block list, the tile's Block reference and the GameObject are all
	/// cleared. The chunk is unlinked before OnTile.Block is nulled.
	/// </summary>
	public void removeBlock()
	{
		this.OnTile.chunk.removeBlock(this);
		this.OnTile.Block = null;
		GameObject.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Builds the block's box at the tile's world x and z with y 0. Texture index 0 is applied
	/// first, then overridden for wheat stages or by auto-tiling. BlockType must already have an
	/// entry in textures, or the lookup throws.
	/// </summary>
	public void spawnGameObject(string name)
	{
		Vector3 a = this.OnTile.getWorldPosition();
		this.gameObject =
			Utility.createBox(name, material, 
				new Vector3(a.x, 0, a.z), 
				Utility.VECT_BLOCK_LAYER, Utility.BLOCK_SCALE_V3
			);
		
		this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][0];
		if(this.BlockType == Block.Type.wheat)
		{
			this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][Data & 7];
		}
		else if(this.BlockType == Block.Type.furnace || this.BlockType == Block.Type.fireplace)
		{
			// fixedUpdate uses gameObject.audio for the fire sound, so only these two types get an
			// AudioSource.
			Utility.addAudioSource(this.gameObject);
		}
		
		if(autoTiles){ autoTile(); }
	}
	
	/// <summary>
	/// Picks one of 16 textures from the four neighbours returned by the world. A neighbour that is
	/// missing, empty or of another type sets its bit.
	/// </summary>
	public void autoTile()
	{
		Tile[] adjacents = OnTile.chunk.world.getTileAdjacents(OnTile);
		
		// Stone and cracked stone join each other, so they go through the family-aware variant
		// instead.
		if(this.BlockType == Block.Type.stone || this.BlockType == Block.Type.stone_cracked)
		{
			autoTileStone(adjacents);
			return;
		}
		
		// Bit values 1, 2, 4 and 8 stand for adjacents[0..3]. For example, differing neighbours 0
		// and 2 give 1 | 4 = 5, so texture 5 is used.
		int hash = 0;
		if(adjacents[0] == null || adjacents[0].Block == null || adjacents[0].Block.BlockType != this.BlockType){hash |= 1;}
		if(adjacents[1] == null || adjacents[1].Block == null || adjacents[1].Block.BlockType != this.BlockType){hash |= 2;}
		if(adjacents[2] == null || adjacents[2].Block == null || adjacents[2].Block.BlockType != this.BlockType){hash |= 4;}
		if(adjacents[3] == null || adjacents[3].Block == null || adjacents[3].Block.BlockType != this.BlockType){hash |= 8;}
		
		this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][hash];
	}
	
	/// <summary>
	/// Same hash as autoTile. The only change is that a neighbour counts as matching when it is
	/// either stone or cracked stone, whichever type this block is.
	/// </summary>
	public void autoTileStone(Tile[] adjacents)
	{
		int hash = 0;
		if(
			adjacents[0] == null || 
			adjacents[0].Block == null || 
			(
				adjacents[0].Block.BlockType != Block.Type.stone && 
				adjacents[0].Block.BlockType != Block.Type.stone_cracked
			)
		)
		{
			hash |= 1;
		}
		if(
			adjacents[1] == null || 
			adjacents[1].Block == null || 
			(
				adjacents[1].Block.BlockType != Block.Type.stone && 
				adjacents[1].Block.BlockType != Block.Type.stone_cracked
			)
		)
		{
			hash |= 2;
		}
		if(
			adjacents[2] == null || 
			adjacents[2].Block == null || 
			(
				adjacents[2].Block.BlockType != Block.Type.stone && 
				adjacents[2].Block.BlockType != Block.Type.stone_cracked
			)
		)
		{
			hash |= 4;
		}
		if(
			adjacents[3] == null || 
			adjacents[3].Block == null || 
			(
				adjacents[3].Block.BlockType != Block.Type.stone && 
				adjacents[3].Block.BlockType != Block.Type.stone_cracked
			)
		)
		{
			hash |= 8;
		}
		
		this.gameObject.renderer.material.mainTexture = Block.textures[this.BlockType][hash];
		
	}
	
	/// <summary>
	/// Must run once before any block is spawned or updated. Dictionary.Add throws on a key already
	/// present, so a second call fails. It also loads the cooking resources first.
	/// </summary>
	public static void loadResources()
	{
		CookingUtility.loadResources();
		// Stone, cracked stone and wood get a set built by Tile.buildTiles, which autoTile reads
		// at indices 0 to 15. Other types get hand-built arrays.
		textures.Add(
			Block.Type.stone,
			Tile.buildTiles(Resources.Load("b_stone") as Texture2D)
		);
		textures.Add(
			Block.Type.stone_cracked,
			Tile.buildTiles(Resources.Load("b_stone_cracked") as Texture2D)
		);
		textures.Add(Block.Type.wood, Tile.buildTiles(Resources.Load("b_wood") as Texture2D));
		textures.Add(
			Block.Type.stone_brick,
			new Texture2D[]{ Resources.Load("b_stone_brick") as Texture2D }
		);
		
		textures.Add(
			Block.Type.tree_oak_baby,
			new Texture2D[]{
				Resources.Load("b_tree_oak_baby") as Texture2D,
				}
		);
		// The pine sapling shares the oak sapling's image.
		textures.Add(
			Block.Type.tree_pine_baby,
			new Texture2D[]{
				Resources.Load("b_tree_oak_baby") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.tree_oak,
			new Texture2D[]{
				Resources.Load("b_tree_oak") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.trunk_oak,
			new Texture2D[]{
				Resources.Load("b_trunk_oak") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.stump_oak,
			new Texture2D[]{
				Resources.Load("b_stump_oak") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.tree_pine,
			new Texture2D[]{
				Resources.Load("b_tree_pine") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.flax,
			new Texture2D[]{
				Resources.Load("b_flax") as Texture2D,
				}
		);
		// Flax and berry seedlings both reuse the first wheat stage image.
		textures.Add(
			Block.Type.flax_baby,
			new Texture2D[]{
				Resources.Load("b_wheat_0") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.berry_bush_baby,
			new Texture2D[]{
				Resources.Load("b_wheat_0") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.berry_bush,
			new Texture2D[]{
				Resources.Load("b_berry_bush") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.berry_bush_empty,
			new Texture2D[]{
				Resources.Load("b_berry_bush_empty") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.tall_grass,
			new Texture2D[]{
				Resources.Load("b_tall_grass") as Texture2D,
				}
		);
		// Five entries, one per wheat stage 0..4, indexed by Data & 7.
		textures.Add(
			Block.Type.wheat,
			new Texture2D[]{
				Resources.Load("b_wheat_0") as Texture2D,
				Resources.Load("b_wheat_1") as Texture2D,
				Resources.Load("b_wheat_2") as Texture2D,
				Resources.Load("b_wheat_3") as Texture2D,
				Resources.Load("b_wheat_4") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.flower_red,
			new Texture2D[]{
				Resources.Load("b_flower_red") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.flower_yellow,
			new Texture2D[]{
				Resources.Load("b_flower_yellow") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.woad,
			new Texture2D[]{
				Resources.Load("b_woad") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.white_mulberry_tree,
			new Texture2D[]{
				Resources.Load("b_whitemulberrytree") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.camellia,
			new Texture2D[]{
				Resources.Load("b_camellia") as Texture2D,
				}
		);
		
		textures.Add(
			Block.Type.fungi_1,
			new Texture2D[]{
				Resources.Load("b_fungi_1") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_2,
			new Texture2D[]{
				Resources.Load("b_fungi_2") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_3,
			new Texture2D[]{
				Resources.Load("b_fungi_3") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_4,
			new Texture2D[]{
				Resources.Load("b_fungi_4") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_5,
			new Texture2D[]{
				Resources.Load("b_fungi_5") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_6,
			new Texture2D[]{
				Resources.Load("b_fungi_6") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_7,
			new Texture2D[]{
				Resources.Load("b_fungi_7") as Texture2D,
				}
		);
		textures.Add(
			Block.Type.fungi_8,
			new Texture2D[]{
				Resources.Load("b_fungi_8") as Texture2D,
				}
		);
		// Index 0 is the unlit image, 1..4 are the first frame of stages 1..4, and 5..8 the second
		// frame, matching index and index + 4 in fixedUpdate. The furnace array below uses the
		// same layout.
		textures.Add(
			Block.Type.fireplace,
			new Texture2D[]{
				Resources.Load("b_fireplace_0_0") as Texture2D,
				Resources.Load("b_fireplace_1_0") as Texture2D, 
				Resources.Load("b_fireplace_2_0") as Texture2D,
				Resources.Load("b_fireplace_3_0") as Texture2D, 
				Resources.Load("b_fireplace_4_0") as Texture2D, 
				Resources.Load("b_fireplace_1_1") as Texture2D,
				Resources.Load("b_fireplace_2_1") as Texture2D, 
				Resources.Load("b_fireplace_3_1") as Texture2D, 
				Resources.Load("b_fireplace_4_1") as Texture2D, 
				}
		);
		
		textures.Add(
			Block.Type.furnace,
			new Texture2D[]{
				Resources.Load("b_furnace_0_0") as Texture2D, 
				Resources.Load("b_furnace_1_0") as Texture2D, 
				Resources.Load("b_furnace_2_0") as Texture2D, 
				Resources.Load("b_furnace_3_0") as Texture2D, 
				Resources.Load("b_furnace_4_0") as Texture2D, 
				Resources.Load("b_furnace_1_1") as Texture2D, 
				Resources.Load("b_furnace_2_1") as Texture2D, 
				Resources.Load("b_furnace_3_1") as Texture2D, 
				Resources.Load("b_furnace_4_1") as Texture2D, 
				}
		);
		textures.Add(
			Block.Type.chest,
			new Texture2D[]{
				Resources.Load("b_chest") as Texture2D,
				}
		);
	}
}
