/*
 * Defines every kind of item and builds its stats: the Type enum names the kinds, setupItem fills
 * an instance's stack limit, weight, fuel, life, tool, armour and food values from its type, and
 * loadResources fills a shared texture table. Every constructor assigns ItemType before calling
 * setupItem, and only then assigns Stack, because the Stack setter clamps against the maxStack
 * that setupItem writes. The placing constructor also creates a textured box in the scene, so
 * loadResources must already have added that type's texture. fixedUpdate counts life down once per
 * call, while getDecayedItem and isGarbage are static lookups on types. The nested Tool, Armour
 * and Consumable classes hold per-type stats, and Tool answers ability and efficiency queries.
 */
using System;
using UnityEngine;
using System.Collections;

/* This class stores:
- item data
- physical item placed in-game */
public class Item : Entity
{
	// If written, this is the unique id of the item
	private static int CURRENT_WRITTEN_ID = 0;
	/// <summary>
	/// Set only by the placing constructor. destroy removes the item from this chunk's Items list,
	/// so it must be non-null before destroy runs.
	/// </summary>
	public Chunk chunk; // Chunk this is placed in
	/// <summary>
	/// Backing field for Stack. Write it through Stack so the count stays clamped to maxStack. The
	/// Weight getter multiplies by it.
	/// </summary>
	private int stack; // Item stacking
	/// <summary>
	/// Null unless the setupItem branch for the type creates one. The copy constructor carries over
	/// durability only when both the source and the copy have a tool.
	/// </summary>
	public Tool tool;
	public Armour armour;
	/// <summary>
	/// setupItem resets this to 0, and only burnable types raise it, e.g. 6 for wooden_plank and 8
	/// for charcoal.
	/// </summary>
	public int fuel;
	/// <summary>
	/// Remaining fixedUpdate calls before the countdown ends. NO_LIFE (-1) means there is no
	/// countdown, and fixedUpdate stops decrementing once the value reaches 0.
	/// </summary>
	public int life;
	/// <summary>
	/// Null except for the edible types that setupItem configures: berry, the raw, cooked and
	/// salted meats, bread and the two fungi groups.
	/// </summary>
	public Consumable consumable;
	// position used to store offline items
	public float X;
	/// <summary>
	/// Written by both the placing constructor and spawnGameObject. The copy constructor does not
	/// carry X or Y over, so a copy keeps the default 0.
	/// </summary>
	public float Y;
	// different from item type; this is what item places during construction or upgrading
	public Block.Type placeBlock;
	/// <summary>
	/// Both placeBlock and placeTile stay at no_block and no_tile unless a setupItem branch changes
	/// them. stone_brick_block sets both, wooden_chest and the flowers set only placeBlock, and
	/// dirt and sand set only placeTile.
	/// </summary>
	public Tile.Type placeTile;
	// max item stack
	public int maxStack;
	// weight per item
	protected int weight;
	/// <summary>
	/// no_item is the first member, so it is the enum's default value of 0. getDecayedItem also
	/// returns it for any type that has no decayed form.
	/// </summary>
	public enum Type
	{
		no_item,
		// stone
		stone_base				, stone_chopper				, stone_axe_head			,	stone_handaxe			,
		stone_arrow_head		, stone_rectangular			, stone_rectangular_written	,	stone_heavy_spear_head	,
		stone_light_spear_head	, stone_pickaxe_head		, stone_pen					,	stone_knife				,
		stone_scrapper			, stone_shovel_head 		, stone_pebbles				,	stone_flakes			,
		stone_brick				, stone_brick_block			, stone_useless1			,	stone_useless2			, 
		stone_useless3			, stone_useless4			, stone_useless5			,   stone_useless6			, 
		stone_useless7			, stone_axe					, stone_arrow				,	stone_spear_heavy		,
		stone_spear_light		, stone_shovel				, stone_scythe				,	stone_saw				,
		stone_pickaxe			, // copper
		copper_axe_head			, copper_arrow_head			, copper_heavy_spear_head	, copper_light_spear_head,
		copper_pickaxe_head		, copper_knife				, copper_hammer_head		, copper_shovel_head	,
		copper_flakes			, copper_axe				, copper_arrow				, copper_spear_heavy	,
		copper_spear_light		, copper_shovel				, copper_scythe				, copper_saw			,
		copper_pickaxe			, copper_hammer				, copper_helm				, copper_body			,
		// bronze
		bronze_axe_head			, bronze_spear_heavy_head	, bronze_pickaxe_head		, bronze_axe			,
		bronze_spear_heavy		, bronze_pickaxe			, bronze_knife				, bronze_hammer_head	,
		bronze_hammer			, bronze_flakes				, bronze_helm				, bronze_body			,
		// iron
		iron_axe_head			, iron_arrow_head			, iron_heavy_spear_head		, iron_light_spear_head	,
		iron_pickaxe_head		, iron_knife				, iron_axe					, iron_arrow			,
		iron_spear_heavy		, iron_spear_light			, iron_shovel				, iron_shovel_head		,
		iron_scythe_head		, iron_scythe				, iron_saw					, iron_pickaxe			,
		iron_needle				, iron_awl					, iron_hammer				, iron_hammer_head		,
		iron_body				, iron_ring					, iron_helm					,
		/// <summary>
		/// The three hand gun types are separate members with the same base stats. setupItem gives
		/// only iron_hand_gun_loaded the launcher_single_use ability.
		/// </summary>
		iron_bullet				, iron_hand_gun				, iron_hand_gun_gunpowder	,
		iron_hand_gun_loaded	, iron_fire_striker			, iron_flakes				,
		/// <summary>
		/// Each _hot member pairs with a cold member of the same name without _hot. getDecayedItem
		/// maps every _hot type to that cold form.
		/// </summary>
		iron_block				, iron_block_hot			, iron_sheet				,
		iron_sheet_hot			, iron_heavy_spear_head_hot	, iron_light_spear_head_hot	, iron_shovel_head_hot,
		iron_scythe_head_hot	,
		// steel
		steel_axe_head			, steel_heavy_spear_head	, steel_pickaxe_head		, steel_axe				,
		steel_spear_heavy		, steel_pickaxe				, steel_knife				, steel_hammer_head		,
		steel_hammer			, steel_flakes				, steel_helm				, steel_body			,
		steel_block				, steel_block_hot			, steel_sheet				, steel_sheet_hot		,
		steel_heavy_spear_head_hot,
		// cloth
		wool					, yarn						, cloth						, cloth_body			,
		cloth_written			, fur_armour				, fur_helm					, fur					,
		// bone
		bone_needle				, bone_awl					, bone_arrow_head			, bone_spear_head		,
		bone_arrow				, bone_light_spear			, bone						,
		// food
		berry					, berry_rotten				, meat_raw					, meat_cooked			,
		meat_salted				, meat_burnt				, meat_rotten				, food_wheat			,
		food_flour				, food_bread				,
		// ore
		ore_copper				, ore_tin					, ore_bronze				, ore_steel				,
		ore_iron				, ore_silver				, ore_gold					, ore_salt				,
		// dye
		dye_black				, dye_red					, dye_yellow				, dye_blue				,
		dye_white				, dye_green					,
		// fungi
		fungi_1					, fungi_2					, fungi_3					, fungi_4				,
		fungi_5					, fungi_6					, fungi_7					, fungi_8				,
		// fibre
		flax					,
		// gem
		gem_diamond				, gem_ruby					, gem_sapphire				, gem_emerald			,
		gem_topaz				,
		// wooden
		wooden_block			, wooden_plank				, wooden_bow_unstrung		, wooden_bow_crude_unstrung,
		wooden_branch			, wooden_branch_long_straight_thin,	wooden_branch_straight_thin,wooden_branch_thick	,
		wooden_club				, wooden_shaft_long			, wooden_shaft_short		,
		wooden_branch_lit		, wooden_trunk				, wooden_torch				, wooden_torch_lit		,
		wooden_arrow_base		, wooden_bow				, wooden_bow_crude			,
		/// <summary>
		/// The atlatl variants with a spear loaded are separate types, so the loaded state is part
		/// of the type rather than item data.
		/// </summary>
		wooden_atlatl			, wooden_atlatl_stone_light_spear,wooden_atlatl_antler_light_spear,
		wooden_atlatl_bone_light_spear,wooden_atlatl_copper_light_spear,wooden_atlatl_iron_light_spear,
		wooden_chest,
		// antler
		antler , antler_half , antler_arrow_head , antler_arrow , antler_spear_head , antler_light_spear ,
		// cord
		rope , sling ,
		clay , clay_written ,
		stone_furnace ,
		// foraging
		acorn , pine_cone , ash , sulphur , gunpowder ,
		flower_yellow , flower_red , skull ,
		// charcoal
		coal, charcoal ,
		// soil
		sand , dirt ,
		// debug
		debug_tool
	};

/// <summary>
/// Filled by loadResources and read by spawnGameObject. Dictionary.Add throws on a duplicate key,
/// so a second loadResources call throws. Looking up a type that has no entry throws
/// KeyNotFoundException.
/// </summary>
public static System.Collections.Generic.Dictionary<Item.Type , Texture2D> textures = new System.Collections.Generic.Dictionary<Item.Type , Texture2D>();
/// <summary>
/// A static map from int keys to WrittenItem, shared by all items. In this class it is only
/// declared, with no reads or writes.
/// </summary>
public static System.Collections.Generic.Dictionary<int , WrittenItem> writtenItems = new System.Collections.Generic.Dictionary<int , WrittenItem>();

/// <summary>
/// Resources.Load runs when the class is first initialised. Every spawned item box is created with
/// this one material, and spawnGameObject then sets a per-instance texture.
/// </summary>
public static readonly Material material = (Material)Resources.Load("mat_i_item");
/// <summary>
/// The value -1 marks an item with no countdown. setupItem assigns it before any type branch, and
/// only the timed types overwrite it.
/// </summary>
public static readonly int NO_LIFE = -1;
/// <summary>
/// The base reach for tools. setupItem writes reach as an offset from it, e.g. stone_spear_heavy
/// gets 8 + 10 = 18, while stone_pen keeps 8.
/// </summary>
public static readonly int EMPTY_TOOL_RANGE = 8;

	/// <summary>
	/// The post-increment returns the counter and then advances it. With the counter at 5, the call
	/// returns 5 and leaves 6, so repeated calls give 5, 6, 7 and so on.
	/// </summary>
	public static int getNewID()
	{
		return CURRENT_WRITTEN_ID++;
	}
	/// <summary>
	/// Reads the next ID to be handed out without using it up, so the counter can be stored and
	/// later restored through setCurrentID.
	/// </summary>
	public static int getCurrentID()
	{
		return CURRENT_WRITTEN_ID;
	}
	/// <summary>
	/// Overwrites the shared counter, and later getNewID calls continue from id. Setting id below
	/// an ID already handed out makes getNewID return that ID again.
	/// </summary>
	public static void setCurrentID(int id)
	{
		CURRENT_WRITTEN_ID = id;
	}

	/// <summary>
	/// Builds a fresh item of the same type, and setupItem gives it new Tool, Armour and Consumable
	/// objects instead of sharing the source's. Only the stack, Data, life and tool durability are
	/// copied across. The base receives (0,0), chunk stays null and no game object is spawned, so
	/// the copy is not placed in the world.
	/// </summary>
	public Item(Item item) : base(0,0)
	{	
		this.ItemType = item.ItemType;
		// setupItem must run before Stack is assigned, because it sets maxStack. If Stack were
		// assigned first, maxStack would still hold the default 0: a stack of 3 fails the first
		// test (3 <= 0) and hits the second, leaving stack at 0.
		setupItem(this);
		this.Stack = item.Stack;
		this.Data = item.Data;
		// Copying life keeps the remaining countdown. Without it, the copy would restart at
		// setupItem's full value, e.g. 120 * Game.FIXED_UPDATED_INTERVAL for a berry.
		this.life = item.life;
		// The source's tool is checked because it may be null. this.tool is checked because
		// setupItem leaves it null for types without a tool branch.
		if (item.tool != null && this.tool != null)
		{
			this.tool.durability = item.tool.durability;
		}
	}

	/// <summary>
	/// Creates one unit of the type with no chunk and no scene object. This is the form used when
	/// an item is not lying in the world.
	/// </summary>
	public Item(Item.Type itemType) : base(0,0) { ItemType = itemType; setupItem(this); Stack = 1;	}
    /// <summary>
    /// The requested stack goes through the clamping setter after maxStack is known. For berry
    /// (maxStack 4), a stack of 10 ends at 4 and a stack of -2 ends at 1.
    /// </summary>
    public Item(Item.Type itemType, int stack) : base(0 , 0) { ItemType = itemType; setupItem(this); this.Stack = stack; }
	// place an item physically in world
	public Item (Item.Type itemType, Chunk chunk, float X, float Y) : base (X,Y)
	{
		// ItemType must be set before spawnGameObject, which looks up textures[ItemType]. Spawning
		// before setupItem works because spawnGameObject reads only the type and position, none of
		// the stats setupItem writes.
		this.ItemType = itemType;
		this.chunk = chunk;
		spawnGameObject(X,Y);
		setupItem(this);
		Stack = 1;
		this.X = X;
		this.Y = Y;
	}

	// get/set
	public uint Data { get; set; }
	/// <summary>
	/// Reassigning ItemType later changes no other field. setupItem reads it only when it is
	/// called.
	/// </summary>
	public Type ItemType { get; set; }
	/// <summary>
	/// The setter stores values from 1 to maxStack unchanged, turns larger values into maxStack,
	/// and turns negative values into 1. With maxStack 8 (stone_flakes), 5 stays 5, 12 becomes 8
	/// and -1 becomes 1.
	/// </summary>
	public int Stack
	{
		get { return stack; }
		set 
		{ 
			if (value <= maxStack && value > 0)
				stack = value;
			else if (value > maxStack)
				stack = maxStack;
			else if (value < 0)
				stack = 1;
		}
	}
	/// <summary>
	/// The getter returns the per-unit weight times the stack count, e.g. stone_arrow_head gives 10
	/// x 4 = 40 for a full stack. The setter writes the per-unit weight and ignores negative
	/// values, keeping the previous one.
	/// </summary>
	public int Weight 
	{
		get { return weight * stack; }
		set { if (value >= 0) weight = value; }
	}
	/// <summary>
	/// Per-unit weight, unaffected by the stack count. For stone_brick it is 35 whether the stack
	/// holds 1 or 2.
	/// </summary>
	public int SingleWeight
	{
		get { return weight; }
	}
	/// <summary>
	/// Records the position, then builds a box object from the texture entry for ItemType, using
	/// its name when creating the object and the texture itself for the renderer. A type with no
	/// entry throws KeyNotFoundException. An entry that Resources.Load left null throws
	/// NullReferenceException when .name is read.
	/// </summary>
	public override void spawnGameObject(float X , float Y)
	{
		this.X = X;
		this.Y = Y;
		// The scene x coordinate is -X while Y feeds z, so the item's X is mirrored along the
		// scene's x axis, and height is fixed at 0.
		this.gameObject = Utility.createBox(textures[ItemType].name , material , new Vector3(-X , 0f , Y) , Utility.VECT_ITEM_LAYER , Utility.ITEM_SCALE_V3);
		// Assigning through renderer.material gives this renderer its own material instance, so
		// changing mainTexture leaves the shared static material unchanged.
		this.gameObject.renderer.material.mainTexture = textures[ItemType];
		((BoxCollider) this.gameObject.collider).size = new Vector3(1.2f , 1.2f , 1.2f);
	}
	public void update()
	{

	}
	/// <summary>
	/// Lowers life by one per call while it is neither NO_LIFE nor 0, so the counter stops at 0 and
	/// never goes negative. For example, life 3 reaches 0 after three calls and then stays there.
	/// Items with NO_LIFE are never touched.
	/// </summary>
	public override void fixedUpdate()
	{
		if (life != NO_LIFE && life != 0)
		{
			if (ItemType == Type.iron_block_hot)
				Debug.Log(life + " " + Time.time);
			life--;
		}
	}
	/// <summary>
	/// Takes the item out of its chunk's Items list and then calls base.unload. chunk must be
	/// non-null here, which holds for items made by the placing constructor or given a chunk
	/// afterwards.
	/// </summary>
	public override void destroy()
	{
		this.chunk.Items.Remove(this);
		base.unload();
	}
	/// <summary>
	/// Resets the shared defaults, then runs one if/else chain on ItemType in which the first
	/// matching branch sets that type's values. Types with no branch, such as ore_steel and
	/// iron_needle, reach the final else and get only weight 1. Branches that build a Tool pass
	/// material, damage, reach, an optional durability and the abilities, in that order.
	/// </summary>
	public static void setupItem (Item i)
	{
		// default item
		i.fuel = 0;
		// With maxStack 1, any stack above 1 is clamped to 1, so only branches that raise maxStack
		// let the item stack.
		i.maxStack = 1;
		i.placeBlock = Block.Type.no_block;
		i.placeTile = Tile.Type.no_tile;
		// Every type starts without a countdown. Only the food, lit wood and hot metal branches
		// below assign a tick count.
		i.life = NO_LIFE;
		i.armour = null;
		i.consumable = null;
		// unique items
		if (i.ItemType == Type.debug_tool)
		{
			i.Weight = 40;
			i.fuel = 999;
			// Uses the four-argument Tool constructor, so durability is DUR_INFINITE.
			// getEfficiency returns 999 for each of the nine listed abilities and 0 for the rest.
			i.tool = new Tool (Tool.Mat.other , 99 ,EMPTY_TOOL_RANGE , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_fletch 	, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy	, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 999f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_remove 	, 999f)
			});
		}
		else if (i.ItemType == Type.stone_base)
		{
			i.Weight = 40;
			// Damage 3, reach 8 + 1 = 9, and durability and maxDurability both 30.
			// getEfficiency(stone_hit) returns 0.25, and any ability not listed returns 0.
			i.tool = new Tool (Tool.Mat.stone ,3 ,EMPTY_TOOL_RANGE + 1 , 30 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.30f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.25f)
			});
		}
		else if (i.ItemType == Type.stone_brick)
		{
			// Two bricks per stack at 35 each, so a full stack weighs 70 through Weight.
			i.maxStack = 2;
			i.Weight = 35;
			i.tool = new Tool (Tool.Mat.stone ,2 ,EMPTY_TOOL_RANGE + 1 , 20 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.4f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.35f)
			});
		}
		else if (i.ItemType == Type.stone_brick_block)
		{
			i.Weight = 80;
			// DUR_INFINITE durability and an empty abilities array, so hasAbility is false for
			// every type and getEfficiency returns 0 for everything except none.
			i.tool = new Tool (Tool.Mat.stone ,1 , EMPTY_TOOL_RANGE , Tool.DUR_INFINITE , new Tool.Ability[0]) ;
			// The block and tile placed are both stone_brick, which is a different enum value from
			// the item type stone_brick_block.
			i.placeBlock = Block.Type.stone_brick;
			i.placeTile = Tile.Type.stone_brick;
		}
		else if (i.ItemType == Type.stone_chopper)
		{
			i.Weight = 30;
			i.tool = new Tool (Tool.Mat.stone ,4,EMPTY_TOOL_RANGE + 1 , 40 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.25f) ,
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.25f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.5f)
			});
		}
		else if (i.ItemType == Type.stone_axe_head)
		{
			i.Weight = 30;
		}
		else if (i.ItemType == Type.stone_handaxe)
		{
			i.Weight = 25;
			// Damage 6, reach 9 and durability 45, with four abilities including dirt_dig at 0.2
			// and animal_cut at 0.5.
			i.tool = new Tool (Tool.Mat.stone , 6 ,EMPTY_TOOL_RANGE + 1 , 45 ,
				new Tool.Ability []
				{
				new Tool.Ability( Tool.Ability.Type.plant_cut 		, 0.3f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.5f)
			});
		}
		else if (i.ItemType == Type.stone_arrow_head)
		{
			// Four per stack at 10 each. A full stack weighs 40.
			i.maxStack = 4;
			i.Weight = 10;
		}
		else if (i.ItemType == Type.stone_rectangular)
		{
			i.Weight = 50;
		}
		else if (i.ItemType == Type.stone_rectangular_written)
		{
			i.Weight = 50;
		}
		else if (i.ItemType == Type.stone_heavy_spear_head)
		{
			i.Weight = 40;
		}
		else if (i.ItemType == Type.stone_light_spear_head)
		{
			i.Weight = 25;
		}
		else if (i.ItemType == Type.stone_pickaxe_head)
		{
			i.Weight = 25;
		}
		else if (i.ItemType == Type.stone_pen)
		{
			i.Weight = 10;
			// Reach is the bare EMPTY_TOOL_RANGE of 8. The single writing ability at 1.0 is all
			// hasAbility(writing) finds.
			i.tool = new Tool (Tool.Mat.stone , 2 ,EMPTY_TOOL_RANGE , 8 ,
				new Tool.Ability [] {new Tool.Ability (Tool.Ability.Type.writing , 1.0f)}) ;
		}
		else if (i.ItemType == Type.stone_knife)
		{
			i.Weight = 15;
			i.tool = new Tool (Tool.Mat.stone ,6,EMPTY_TOOL_RANGE + 1 , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.20f) ,
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.35f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.50f) 
			});
		}
		else if (i.ItemType == Type.stone_scrapper)
		{
			i.Weight = 15;
			i.tool = new Tool (Tool.Mat.stone ,2 , EMPTY_TOOL_RANGE , 40 ,
				new Tool.Ability [] {new Tool.Ability (Tool.Ability.Type.animal_cut , 0.60f)});
		}
		else if (i.ItemType == Type.stone_shovel_head)
		{
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.stone , 2 ,EMPTY_TOOL_RANGE + 1 , 40 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.20f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.30f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 0.60f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.30f)
			});
		}
		else if (i.ItemType == Type.stone_pebbles)
		{
			// Four per stack at weight 4, so a full stack weighs 16. The tool's missile ability
			// has efficiency 0.5.
			i.maxStack = 4;
			i.Weight = 4;
			i.tool = new Tool (Tool.Mat.stone , 1 , EMPTY_TOOL_RANGE ,5 ,
				new Tool.Ability [] {new Tool.Ability (Tool.Ability.Type.missile , 0.50f)});
		}
		else if (i.ItemType == Type.stone_flakes)
		{
			// Eight per stack at weight 2, so a full stack weighs 16. There is no tool, so tool
			// stays null.
			i.maxStack = 8;
			i.Weight = 2;
		}
		else if (i.ItemType == Type.stone_useless1 || i.ItemType == Type.stone_useless2 || i.ItemType == Type.stone_useless3 ||
		         i.ItemType == Type.stone_useless4 || i.ItemType == Type.stone_useless5 || i.ItemType == Type.stone_useless6 || i.ItemType == Type.stone_useless7)
		{
			// The seven stone_useless types share this branch. Each gets weight 10 and no tool.
			i.Weight = 10;
		}
		// tier 1 - stone
		
		else if (i.ItemType == Type.stone_axe)
		{
			i.Weight = 35;
			// The Tool constructor first sets the stone_basic sprite for Mat.stone, so the sprite
			// has to be assigned after construction to end up as stone_shafted. Reach is 8 + 3 =
			// 11.
			i.tool = new Tool (Tool.Mat.stone ,7 ,EMPTY_TOOL_RANGE + 3 , 45 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.7f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.2f) 
			}); i.tool.sprite = SpritePack.Type.stone_shafted;
		}
		else if (i.ItemType == Type.stone_arrow)
		{
			i.maxStack = 4;
			i.Weight = 4;
		}
		else if (i.ItemType == Type.stone_spear_heavy)
		{
			i.Weight = 30;
			// Reach 8 + 10 = 18 and missile efficiency 1.0. The sprite is replaced with
			// stone_spear after construction.
			i.tool = new Tool (Tool.Mat.stone ,5 ,EMPTY_TOOL_RANGE + 10 , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 	, 1.0f) 
			}); i.tool.sprite = SpritePack.Type.stone_spear;
		}
		else if (i.ItemType == Type.stone_spear_light)
		{
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.stone ,7, EMPTY_TOOL_RANGE + 6 , 30 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.missile 		, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.stone_spear;
		}
		else if (i.ItemType == Type.stone_shovel)
		{
			i.Weight = 10;
			// Reach 13, with dirt_remove at 0.5 alongside wood_hit, stone_hit and plant_cut.
			i.tool = new Tool (Tool.Mat.stone , 4 , EMPTY_TOOL_RANGE + 5 , 40 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.4f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 	, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_remove 	, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.plant_cut 	, 0.2f)
			}); i.tool.sprite = SpritePack.Type.stone_shafted;
		}
		else if (i.ItemType == Type.stone_scythe)
		{
			i.Weight = 25;
			i.tool = new Tool (Tool.Mat.stone , 2 , EMPTY_TOOL_RANGE + 1 , 25 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.4f) 
			});
		}
		else if (i.ItemType == Type.stone_saw)
		{
			i.Weight = 10;
			i.tool = new Tool (Tool.Mat.stone , 2 , EMPTY_TOOL_RANGE + 2, 30 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.6f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) 
			});
		}
		else if (i.ItemType == Type.stone_pickaxe)
		{
			i.Weight = 10;
			// getEfficiency gives 0.7 for stone_hit and 0.5 for stone_destroy. Because dirt_dig is
			// not listed, hasAbility(dirt_dig) is false.
			i.tool = new Tool (Tool.Mat.stone , 6 , EMPTY_TOOL_RANGE + 4, 40 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.7f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.5f) 
			}); i.tool.sprite = SpritePack.Type.stone_shafted;
		}
		// tier 2 - copper

		else if (i.ItemType == Type.copper_axe_head)
		{
			// Head parts like this one get only a weight, so their tool stays null and any
			// tool-ability check on them has no Tool to call.
			i.Weight = 30;
		}
		else if (i.ItemType == Type.copper_arrow_head)
		{
			i.maxStack = 4;
			i.Weight = 3;
		}
		else if (i.ItemType == Type.copper_heavy_spear_head)
		{
			i.Weight = 40;
		}
		else if (i.ItemType == Type.copper_light_spear_head)
		{
			i.Weight = 25;
		}
		else if (i.ItemType == Type.copper_pickaxe_head)
		{
			i.Weight = 25;
		}
		else if (i.ItemType == Type.copper_hammer_head)
		{
			i.Weight = 10;
		}
		else if (i.ItemType == Type.copper_knife)
		{
			i.Weight = 15;
			// The same ability set as stone_knife, but animal_cut is 0.60 instead of 0.50 and
			// durability is 50 instead of 40.
			i.tool = new Tool (Tool.Mat.copper ,6,EMPTY_TOOL_RANGE + 1 , 50 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.20f) ,
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.35f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.60f) 
			});
		}
		else if (i.ItemType == Type.copper_shovel_head)
		{
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.copper , 3 ,EMPTY_TOOL_RANGE + 1 , 40 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.30f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.40f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 0.70f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.40f)
			});
		}
		else if (i.ItemType == Type.copper_flakes)
		{
			i.maxStack = 4;
			i.Weight = 2;
		}
		else if (i.ItemType == Type.copper_axe)
		{
			i.Weight = 35;
			// wood_destroy is 1.0 here against 0.5 on stone_axe, and durability is 60. The sprite
			// is replaced with copper_shafted after construction.
			i.tool = new Tool (Tool.Mat.copper , 6 ,EMPTY_TOOL_RANGE + 3 , 60 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 1.0f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.75f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.2f) 
			}); i.tool.sprite = SpritePack.Type.copper_shafted;
		}
		else if (i.ItemType == Type.copper_arrow)
		{
			i.maxStack = 4;
			i.Weight = 3;
		}
		else if (i.ItemType == Type.copper_spear_heavy)
		{
			i.Weight = 30;
			// Reach 18 and durability 60. The copper_spear sprite overrides the constructor's
			// copper_basic.
			i.tool = new Tool (Tool.Mat.copper , 7 , EMPTY_TOOL_RANGE + 10 , 60 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 	, 1.0f) 
			}); i.tool.sprite = SpritePack.Type.copper_spear;
		}
		else if (i.ItemType == Type.copper_spear_light)
		{
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.copper , 9 , EMPTY_TOOL_RANGE + 6 , 50 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 		, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.copper_spear;
		}
		else if (i.ItemType == Type.copper_shovel)
		{
			i.Weight = 10;
			i.tool = new Tool (Tool.Mat.copper , 5 ,EMPTY_TOOL_RANGE + 5 , 50 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_remove 	, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.plant_cut 	, 0.2f)
			}); i.tool.sprite = SpritePack.Type.copper_shafted;
		}
		else if (i.ItemType == Type.copper_scythe)
		{
			i.Weight = 25;
			i.tool = new Tool (Tool.Mat.copper , 2 ,EMPTY_TOOL_RANGE + 1 , 45 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.5f) 
			}); i.tool.sprite = SpritePack.Type.copper_shafted;
		}
		else if (i.ItemType == Type.copper_saw)
		{
			i.Weight = 10;
			// All three abilities are at 1.0, and reach is 8 + 2 = 10.
			i.tool = new Tool (Tool.Mat.copper , 2 , EMPTY_TOOL_RANGE + 2 , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 1.0f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 1.0f) , 
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 1.0f) 
			});
		}
		else if (i.ItemType == Type.copper_pickaxe)
		{
			i.Weight = 10;
			i.tool = new Tool (Tool.Mat.copper , 5 , EMPTY_TOOL_RANGE + 3 , 45 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 1.0f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 1.0f) 
			}); i.tool.sprite = SpritePack.Type.copper_shafted;
		}
		else if (i.ItemType == Type.copper_hammer)
		{
			i.Weight = 15;
			// chisel 0.8 is the distinguishing ability. Durability is 20, low compared with the
			// other copper tools.
			i.tool = new Tool (Tool.Mat.copper , 4 , EMPTY_TOOL_RANGE + 1 , 20, new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.7f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.2f) ,
				new Tool.Ability ( Tool.Ability.Type.chisel 		, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.copper_shafted;
		}
		else if (i.ItemType == Type.copper_helm)
		{
			i.Weight = 30;
			// The Armour arguments are type, protection and durability. Durability and
			// maxDurability both start at 40.
			i.armour = new Armour (Armour.Type.head , 2 , 40);
		}
		else if (i.ItemType == Type.copper_body)
		{
			i.Weight = 50;
			// Item.Armour.Type is the same enum as Armour.Type used in the other branches.
			i.armour = new Armour (Item.Armour.Type.body , 2 , 50);
		}
		// tier 3 - bronze
		
		else if (i.ItemType == Type.bronze_pickaxe)
		{
			i.Weight = 40;
			// Mat.bronze has no case in Tool's sprite chain, so the constructor picks
			// generic_tool, and this statement then sets bronze_shafted.
			i.tool = new Tool (Tool.Mat.bronze , 7 , EMPTY_TOOL_RANGE + 3 , 100 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.9f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.7f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 0.6f) 
			}); i.tool.sprite = SpritePack.Type.bronze_shafted;
		}
		else if (i.ItemType == Type.bronze_axe)
		{
			i.Weight = 40;
			i.tool = new Tool (Tool.Mat.bronze , 8 , EMPTY_TOOL_RANGE + 3 , 120 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.9f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.6f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.5f) 
			}); i.tool.sprite = SpritePack.Type.bronze_shafted;
		}
		else if (i.ItemType == Type.bronze_knife)
		{
			i.Weight = 20;
			// No sprite is assigned afterwards, so this knife keeps the generic_tool sprite chosen
			// for Mat.bronze. Reach is 8 + 6 = 14.
			i.tool = new Tool (Tool.Mat.bronze , 8 , EMPTY_TOOL_RANGE + 6 , 140 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.9f) ,
			});
		}
		else if (i.ItemType == Type.bronze_spear_heavy)
		{
			i.Weight = 40;
			i.tool = new Tool (Tool.Mat.bronze , 8 , EMPTY_TOOL_RANGE + 6 , 120 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 	, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.bronze_spear;
		}
		else if (i.ItemType == Type.bronze_hammer)
		{
			i.Weight = 35;
			i.tool = new Tool (Tool.Mat.bronze , 3 , EMPTY_TOOL_RANGE + 1 , 140 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.6f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.chisel 		, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.bronze_shafted;
		}
		else if ( i.ItemType == Type.bronze_axe_head )
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Type.bronze_pickaxe_head )
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Type.bronze_spear_heavy_head )
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Type.bronze_hammer_head )
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Type.bronze_flakes )
		{
			// Weight 30 with maxStack left at 1, so bronze_flakes do not stack, unlike copper,
			// iron and steel flakes.
			i.Weight = 30;
		}
		else if ( i.ItemType == Type.bronze_helm)
		{
			i.Weight = 30;
			i.armour = new Armour (Armour.Type.head , 2 , 60);
		}
		else if ( i.ItemType == Type.bronze_body)
		{
			i.Weight = 60;
			// Protection 3 with durability and maxDurability 80.
			i.armour = new Armour (Armour.Type.body , 3 , 80);
		}
		// tier 4 - iron

		else if (i.ItemType == Type.iron_axe_head)
		{
			i.Weight = 30;
			// Four per stack at 30 each, so a full stack weighs 120.
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.iron_arrow_head)
		{
			i.Weight = 3;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.iron_heavy_spear_head)
		{
			i.Weight = 30;
		}
		else if (i.ItemType == Type.iron_heavy_spear_head_hot)
		{
			i.Weight = 30;
			// life is measured in fixedUpdate calls, one subtracted per call, so seconds are
			// multiplied by Game.FIXED_UPDATED_INTERVAL. getDecayedItem maps this type to
			// iron_heavy_spear_head.
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if (i.ItemType == Type.iron_light_spear_head)
		{
			i.Weight = 20;
		}
		else if (i.ItemType == Type.iron_light_spear_head_hot)
		{
			i.Weight = 20;
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if (i.ItemType == Type.iron_pickaxe_head)
		{
			i.Weight = 25;
		}
		else if (i.ItemType == Type.iron_scythe_head)
		{
			i.Weight = 30;
		}
		else if (i.ItemType == Type.iron_scythe_head_hot)
		{
			i.Weight = 30;
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if (i.ItemType == Type.iron_shovel_head)
		{
			i.Weight = 25;
			// The cold iron_shovel_head carries a dig tool (dirt_dig 0.9). The hot version in the
			// next branch has no tool, only a life.
			i.tool = new Tool (Tool.Mat.iron , 3 , EMPTY_TOOL_RANGE + 1 , 40 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.30f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.40f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 0.90f) ,
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.40f) 
			});
		}
		else if (i.ItemType == Type.iron_shovel_head_hot)
		{
			i.Weight = 25;
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if (i.ItemType == Type.iron_shovel)
		{
			i.Weight = 60;
			// Reach stays at the bare 8, and dirt_remove at 0.9 is the only ability.
			i.tool = new Tool  (Tool.Mat.iron , 7 , EMPTY_TOOL_RANGE , 120 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.dirt_remove 	, 0.90f) 
			}); i.tool.sprite = SpritePack.Type.iron_shafted;
		}
		else if (i.ItemType == Type.iron_scythe)
		{
			i.Weight = 50;
			i.tool = new Tool (Tool.Mat.iron , 6 , EMPTY_TOOL_RANGE + 1 , 100 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.plant_cut 		, 0.80f) 
			}); i.tool.sprite = SpritePack.Type.iron_shafted;
		}
		else if (i.ItemType == Type.iron_saw)
		{
			i.Weight = 60;
			i.tool = new Tool (Tool.Mat.iron , 3 , EMPTY_TOOL_RANGE + 2 , 90 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.90f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 1.00f) 
			});
		}
		else if (i.ItemType == Type.iron_pickaxe)
		{
			i.Weight = 45;
			i.tool = new Tool (Tool.Mat.iron , 8 , EMPTY_TOOL_RANGE + 5 , 160 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.90f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.80f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.70f) ,
				new Tool.Ability ( Tool.Ability.Type.dirt_dig 		, 0.60f) 
			}); i.tool.sprite = SpritePack.Type.iron_shafted;
		}
		else if (i.ItemType == Type.iron_axe)
		{
			i.Weight = 40;
			// Damage 10, reach 12 and durability 180, with only the two wood abilities.
			i.tool = new Tool (Tool.Mat.iron , 10 , EMPTY_TOOL_RANGE + 4 , 180 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_destroy 	, 0.85f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.90f) 
			}); i.tool.sprite = SpritePack.Type.iron_shafted;
		}
		else if (i.ItemType == Type.iron_knife)
		{
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.iron , 8 , EMPTY_TOOL_RANGE + 2 , 160 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.animal_cut 	, 0.90f) ,
			});
		}
		else if (i.ItemType == Type.iron_spear_heavy)
		{
			i.Weight = 60;
			i.tool = new Tool (Tool.Mat.iron , 8 ,EMPTY_TOOL_RANGE + 8 , 120 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 	, 0.80f) 
			}); i.tool.sprite = SpritePack.Type.iron_spear;
		}
		else if (i.ItemType == Type.iron_spear_light)
		{
			i.Weight = 50;
			i.tool = new Tool (Tool.Mat.iron , 10 , EMPTY_TOOL_RANGE + 5 , 100 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 		, 0.80f) 
			}); i.tool.sprite = SpritePack.Type.iron_spear;
		}
		else if (i.ItemType == Type.iron_hammer)
		{
			i.Weight = 40;
			i.tool = new Tool (Tool.Mat.iron , 6 , EMPTY_TOOL_RANGE + 2 , 140 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.80f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_destroy 		, 0.60f) ,
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.80f) ,
				new Tool.Ability ( Tool.Ability.Type.chisel 		, 0.80f) 
			}); i.tool.sprite = SpritePack.Type.iron_shafted;
		}
		else if (i.ItemType == Type.iron_hand_gun)
		{
			i.Weight = 80;
			// The three hand gun branches share weight, damage, reach, durability 10 and sprite.
			// Only the loaded one adds launcher_single_use, so hasAbility(launcher_single_use)
			// distinguishes it.
			i.tool = new Tool (Tool.Mat.iron , 6 , EMPTY_TOOL_RANGE + 4 , 10 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.gun;
		}
		else if (i.ItemType == Type.iron_hand_gun_gunpowder)
		{
			i.Weight = 80;
			i.tool = new Tool (Tool.Mat.iron , 6 , EMPTY_TOOL_RANGE + 4 , 10 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.8f) 
			}); i.tool.sprite = SpritePack.Type.gun;
		}
		else if (i.ItemType == Type.iron_hand_gun_loaded)
		{
			i.Weight = 80;
			i.tool = new Tool (Tool.Mat.iron , 6 , EMPTY_TOOL_RANGE + 4 , 10 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.8f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.8f) ,
				new Tool.Ability (Tool.Ability.Type.launcher_single_use , 1.0f)
			}); i.tool.sprite = SpritePack.Type.gun;
		}
		else if (i.ItemType == Type.iron_fire_striker)
		{
			i.Weight = 20;
			// Reach 8 and a single firemaker ability at 0.75.
			i.tool = new Tool (Tool.Mat.iron , 2, EMPTY_TOOL_RANGE , 60 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.firemaker 		, 0.75f) 
			});
		}
		else if (i.ItemType == Type.iron_bullet)
		{
			i.Weight = 4;
			// Up to eight per stack at weight 4 each.
			i.maxStack = 8;
		}
		else if ( i.ItemType == Type.iron_ring )
		{
			i.Weight = 17;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.iron_flakes)
		{
			i.Weight = 10;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.iron_hammer_head)
		{
			i.Weight = 20;
		}
		else if ( i.ItemType == Type.no_item )
		{
			// An explicit branch that gives the same weight as the final else.
			i.Weight = 1;
		}
		// tier 1 - wood
		
		else if (i.ItemType == Type.wooden_plank)
		{
			// Burns for fuel 6, stacks to 2, and places a wood block or tile. The tool has
			// DUR_INFINITE durability and no abilities.
			i.fuel = 6;
			i.Weight = 40;
			i.maxStack = 2;
			i.placeBlock = Block.Type.wood;
			i.placeTile = Tile.Type.wood;
			i.tool = new Tool (Tool.Mat.wood , 1 , EMPTY_TOOL_RANGE + 2 , Tool.DUR_INFINITE , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.wooden_bow_unstrung)
		{
			i.fuel = 4;
			i.Weight = 30;
		}
		else if (i.ItemType == Type.wooden_bow_crude_unstrung)
		{
			i.fuel = 4;
			i.Weight = 30;
		}
		else if (i.ItemType == Type.wooden_bow)
		{
			i.fuel = 4;
			i.Weight = 25;
			// launcher at 1.3 is the one efficiency above 1.0 among the bows and the sling. It
			// also has firemaker 0.3.
			i.tool = new Tool (Tool.Mat.wood , 6 , EMPTY_TOOL_RANGE + 2  , 100 , new Tool.Ability[]
			{
				new Tool.Ability (Tool.Ability.Type.launcher , 1.3f) ,
				new Tool.Ability ( Tool.Ability.Type.firemaker 		, 0.3f) 
			}); i.tool.sprite = SpritePack.Type.bow;
		}
		else if (i.ItemType == Type.wooden_bow_crude)
		{
			i.fuel = 4;
			i.Weight = 20;
			// launcher 1.0 with durability 40, against 1.3 and 100 on wooden_bow.
			i.tool = new Tool (Tool.Mat.wood , 4 , EMPTY_TOOL_RANGE + 2 , 40 , new Tool.Ability[]
			{
				new Tool.Ability (Tool.Ability.Type.launcher , 1.0f) ,
				new Tool.Ability ( Tool.Ability.Type.firemaker 		, 0.25f) 
			}); i.tool.sprite = SpritePack.Type.bow;
		}
		else if (i.ItemType == Type.wooden_trunk)
		{
			i.fuel = 7;
			i.Weight = 60;
		}
		else if (i.ItemType == Type.wooden_branch)
		{
			i.fuel = 5;
			i.maxStack = 2;
			i.Weight = 10;
			// Durability 5, no abilities, reach 11.
			i.tool = new Tool (Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 3 , 5 , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.wooden_branch_long_straight_thin)
		{
			i.fuel = 4;
			i.maxStack = 2;
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 5, 5 , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.wooden_branch_straight_thin)
		{
			i.fuel = 3;
			i.maxStack = 2;
			i.maxStack = 2;
			i.Weight = 10;
			// Both firemaker (0.15) and writing (1.0), so hasAbility returns true for either.
			i.tool = new Tool (Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 1 , 10 , new Tool.Ability[]
			{
				new Tool.Ability (Tool.Ability.Type.firemaker , 0.15f) ,
				new Tool.Ability (Tool.Ability.Type.writing , 1.0f)
			});
		}
		else if (i.ItemType == Type.wooden_branch_thick)
		{
			i.fuel = 6;
			i.maxStack = 2;
			i.Weight = 30;
			i.tool = new Tool (Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 2, 30 , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.wooden_club)
		{
			i.fuel = 5;
			i.maxStack = 2;
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.wood , 3 ,EMPTY_TOOL_RANGE + 4 , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.2f) 
			});
		}
		else if (i.ItemType == Type.wooden_branch_lit)
		{
			i.fuel = 6;
			i.Weight = 15;
			// A light ability plus a life of 30 seconds' worth of ticks. getDecayedItem has no
			// case for this type and returns no_item for it.
			i.tool = new Tool (Tool.Mat.wood , 8 , EMPTY_TOOL_RANGE + 4, 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.light 			, 1.0f) 
			});
			i.life = 30 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Type.wooden_torch)
		{
			i.fuel = 7;
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.wood , 3 , EMPTY_TOOL_RANGE + 4 , 80 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.wood_hit 		, 0.5f) ,
				new Tool.Ability ( Tool.Ability.Type.stone_hit 		, 0.2f) 
			});
		}
		else if (i.ItemType == Type.wooden_torch_lit)
		{
			i.fuel = 6;
			i.Weight = 20;
			i.tool = new Tool (Tool.Mat.wood , 8 , EMPTY_TOOL_RANGE + 4 , 80 , new Tool.Ability[]
			                   {
				new Tool.Ability ( Tool.Ability.Type.light 			, 1.0f) 
			});
			// The same light ability as the lit branch, with a life of 600 seconds' worth of
			// ticks.
			i.life = 600 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Type.wooden_shaft_long)
		{
			i.fuel = 5;
			i.Weight = 20;
		}
		else if (i.ItemType == Type.wooden_shaft_short)
		{
			i.fuel = 4;
			i.Weight = 10;
			i.tool = new Tool (Tool.Mat.wood  , 2 , EMPTY_TOOL_RANGE + 2 , 20 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.firemaker 		, 0.2f) 
			});
		}
		else if (i.ItemType == Type.wooden_arrow_base)
		{
			i.fuel = 2;
			i.maxStack = 4;
			i.Weight = 2;
		}
		else if (i.ItemType == Type.wooden_atlatl)
		{
			i.fuel = 5;
			i.Weight = 20;
			// The four-argument Tool constructor gives DUR_INFINITE, so atlatls carry no finite
			// durability.
			i.tool = new Tool(Tool.Mat.wood , 3 , EMPTY_TOOL_RANGE + 4 , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.wooden_atlatl_antler_light_spear)
		{
			i.fuel = 5;
			i.Weight = 40;
			// The five loaded atlatl types share identical stats, each with a single
			// launcher_single_use ability at 1.0.
			i.tool = new Tool(Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 4 , new Tool.Ability[]{new Tool.Ability(Tool.Ability.Type.launcher_single_use , 1.0f)});
		}
		else if (i.ItemType == Type.wooden_atlatl_stone_light_spear)
		{
			i.fuel = 5;
			i.Weight = 40;
			i.tool = new Tool(Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 4 , new Tool.Ability[]{new Tool.Ability(Tool.Ability.Type.launcher_single_use , 1.0f)});
		}
		else if (i.ItemType == Type.wooden_atlatl_bone_light_spear)
		{
			i.fuel = 5;
			i.Weight = 40;
			i.tool = new Tool(Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 4 , new Tool.Ability[]{new Tool.Ability(Tool.Ability.Type.launcher_single_use , 1.0f)});
		}
		else if (i.ItemType == Type.wooden_atlatl_copper_light_spear)
		{
			i.fuel = 5;
			i.Weight = 40;
			i.tool = new Tool(Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 4 , new Tool.Ability[]{new Tool.Ability(Tool.Ability.Type.launcher_single_use , 1.0f)});
		}
		else if (i.ItemType == Type.wooden_atlatl_iron_light_spear)
		{
			i.fuel = 5;
			i.Weight = 40;
			i.tool = new Tool(Tool.Mat.wood , 2 , EMPTY_TOOL_RANGE + 4 , new Tool.Ability[]{new Tool.Ability(Tool.Ability.Type.launcher_single_use , 1.0f)});
		}
		else if (i.ItemType == Type.wooden_chest)
		{
			i.fuel = 7;
			i.Weight = 80;
			// The Mat.wood tool starts with the wood_basic sprite, and the sprite is reassigned to
			// generic_tool below. placeBlock is chest.
			i.tool = new Tool(Tool.Mat.wood , 1 , EMPTY_TOOL_RANGE , new Tool.Ability[0]);
			i.placeBlock = Block.Type.chest;
			i.tool.sprite = SpritePack.Type.generic_tool;
		}
		// tier 1 - bone
		
		else if (i.ItemType == Type.bone_needle)
		{
			i.Weight = 10;
		}
		else if (i.ItemType == Type.bone_awl)
		{
			i.Weight = 10;
		}
		// tier 2 - antler
		
		else if (i.ItemType == Type.antler)
		{
			i.Weight = 10;
		}
		else if (i.ItemType == Type.antler_half)
		{
			i.Weight = 5;
			i.maxStack = 2;
		}
		else if (i.ItemType == Type.antler_arrow_head)
		{
			i.Weight = 3;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.antler_arrow)
		{
			i.Weight = 3;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.antler_spear_head)
		{
			i.Weight = 15;
		}
		else if (i.ItemType == Type.antler_light_spear)
		{
			i.Weight = 25;
			// Uses Mat.stone, so the constructor's stone_basic sprite is replaced with
			// antler_spear. missile efficiency is 0.7.
			i.tool = new Tool (Tool.Mat.stone , 7 , EMPTY_TOOL_RANGE + 3 , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 		, 0.7f) 
			}); i.tool.sprite = SpritePack.Type.antler_spear;
		}
		else if (i.ItemType == Type.rope)
		{
			i.Weight = 5;
		}
		else if (i.ItemType == Type.sling)
		{
			i.Weight = 10;
			// Mat.other gives the generic_tool sprite. launcher is at 1.0.
			i.tool = new Tool (Tool.Mat.other , 1 , EMPTY_TOOL_RANGE , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.launcher 		, 1.0f)
			});
		}
		// animal materials
		
		else if (i.ItemType == Type.fur)
		{
			i.Weight = 30;
			i.maxStack = 2;
		}
		else if (i.ItemType == Type.fur_armour)
		{
			i.Weight = 30;
			// Protection 1 with durability and maxDurability 40.
			i.armour = new Armour (Armour.Type.body , 1 ,40);
		}
		// food
		else if (i.ItemType == Type.berry)
		{
			i.maxStack = 4; // ~1 bushes worth
			i.Weight = 2;
			i.tool = new Tool (Tool.Mat.other , 1 , EMPTY_TOOL_RANGE , new Tool.Ability[0]);
			// The Consumable arguments are health, hunger and saturation: 1, 1 and 5 here. The
			// berry also gets 120 seconds' worth of ticks of life, and getDecayedItem maps it to
			// berry_rotten.
			i.consumable = new Consumable (1 , 1 , 5);
			i.life = 120 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Type.berry_rotten)
		{
			i.maxStack = 4;
			i.Weight = 2;
			i.tool = new Tool (Tool.Mat.other , 1, EMPTY_TOOL_RANGE , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.acorn)
		{
			i.maxStack = 8;
			i.Weight = 2;
			i.tool = new Tool (Tool.Mat.other , 1, EMPTY_TOOL_RANGE , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.pine_cone)
		{
			i.maxStack = 8;
			i.Weight = 2;
			i.tool = new Tool (Tool.Mat.other , 1, EMPTY_TOOL_RANGE , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.meat_raw)
		{
			i.Weight = 20;
			// Consumable values 2, 6 and 10, with a life of 120 seconds' worth of ticks.
			// getDecayedItem maps it to meat_rotten.
			i.consumable = new Consumable (2, 6, 10);
			i.life = 120 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Type.meat_cooked)
		{
			i.Weight = 20;
			// Cooked and salted meat share the values 8, 10 and 30. Salted meat's life of 480
			// against 90 is the only difference between them.
			i.consumable = new Consumable (8, 10, 30);
			i.life = 90 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Type.meat_salted)
		{
			i.Weight = 20;
			i.consumable = new Consumable (8, 10, 30);
			i.life = 480 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Type.meat_burnt)
		{
			// No consumable and no life, so meat_burnt never counts down. getDecayedItem also has
			// no case for it.
			i.Weight = 20;
		}
		else if (i.ItemType == Type.meat_rotten)
		{
			i.Weight = 20;
		}
		else if (i.ItemType == Type.food_wheat)
		{
			i.maxStack = 2;
			i.Weight = 8;
			// Two per stack. The tool has no abilities and DUR_INFINITE durability.
			i.tool = new Tool (Tool.Mat.other , 1, EMPTY_TOOL_RANGE , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.flax)
		{
			i.maxStack = 2;
			i.Weight = 6;
			i.tool = new Tool (Tool.Mat.other , 1, EMPTY_TOOL_RANGE , new Tool.Ability[0]);
		}
		else if (i.ItemType == Type.flower_red)
		{
			i.maxStack = 2;
			i.Weight = 1;
			i.tool = new Tool (Tool.Mat.other , 1 , EMPTY_TOOL_RANGE , new Tool.Ability[0]);
			// The block placed is flower_red, the same name as the item type.
			i.placeBlock = Block.Type.flower_red;
		}
		else if (i.ItemType == Type.flower_yellow)
		{
			i.maxStack = 2;
			i.Weight = 1;
			i.tool = new Tool (Tool.Mat.other , 1 , EMPTY_TOOL_RANGE , new Tool.Ability[0]);
			i.placeBlock = Block.Type.flower_yellow;
		}
		else if (i.ItemType == Type.food_flour)
		{
			i.Weight = 10;
		}
		else if (i.ItemType == Type.food_bread)
		{
			// Consumable values 5, 4 and 15, with a life of 240 seconds' worth of ticks.
			// getDecayedItem returns no_item for bread.
			i.consumable = new Consumable (5,4,15);
			i.Weight = 5;
			i.life = 240 * Game.FIXED_UPDATED_INTERVAL;
		}
		// animal armour
		else if (i.ItemType == Type.wool)
		{
			i.maxStack = 2;
			i.Weight = 12;
		}
		else if (i.ItemType == Type.yarn)
		{
			i.maxStack = 4;
			i.Weight = 3;
		}
		else if (i.ItemType == Type.cloth)
		{
			i.Weight = 3;
		}
		else if (i.ItemType == Type.cloth_body)
		{
			i.Weight = 6;
			// Protection 0, so this body armour adds durability 40 but no protection value.
			i.armour = new Armour (Armour.Type.body , 0 , 40);
		}
		else if (i.ItemType == Type.cloth_written)
		{
			i.Weight = 3;
		}
		else if (i.ItemType == Type.bone)
		{
			i.Weight = 10;
		}
		else if ( i.ItemType == Type.skull )
		{
			i.Weight = 15;
		}
		else if (i.ItemType == Type.bone_arrow_head)
		{
			i.Weight = 3;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.bone_arrow)
		{
			i.Weight = 3;
			i.maxStack = 4;
		}
		else if (i.ItemType == Type.bone_spear_head)
		{
			i.Weight = 15;
		}
		else if (i.ItemType == Type.bone_light_spear)
		{
			i.Weight = 30;
			// Mat.bone falls to generic_tool in the Tool constructor before bone_spear replaces
			// it.
			i.tool = new Tool (Tool.Mat.bone , 7 , EMPTY_TOOL_RANGE + 3 , 40 , new Tool.Ability[]
			{
				new Tool.Ability ( Tool.Ability.Type.missile 		, 0.65f) 
			}); i.tool.sprite = SpritePack.Type.bone_spear;
		}
		// soil
		else if (i.ItemType == Type.dirt)
		{
			i.Weight = 55;
			// Places a dirt tile. The infinite-durability tool has no abilities.
			i.tool = new Tool (Tool.Mat.other , 1 , EMPTY_TOOL_RANGE , Tool.DUR_INFINITE , new Tool.Ability[0]);
			i.placeTile = Tile.Type.dirt;
		}
		else if (i.ItemType == Type.sand)
		{
			i.Weight = 60;
			i.tool = new Tool (Tool.Mat.other , 1 , EMPTY_TOOL_RANGE , Tool.DUR_INFINITE , new Tool.Ability[0]);
			i.placeTile = Tile.Type.sand;
		}
		// charcoal
		else if (i.ItemType == Type.coal)
		{
			i.maxStack = 2;
			i.Weight = 30;
			// Fuel 7 and stacks to 2, with no tool, unlike charcoal below.
			i.fuel = 7;
		}
		else if (i.ItemType == Type.charcoal)
		{
			i.maxStack = 2;
			i.Weight = 30;
			i.fuel = 8;
			// Fuel 8, plus a Mat.stone tool with writing 1.0 and durability 30.
			i.tool = new Tool (Tool.Mat.stone , 2 , EMPTY_TOOL_RANGE , 30 , new Tool.Ability[]{new Tool.Ability (Tool.Ability.Type.writing , 1.0f)});
		}
		// dye
		else if (i.ItemType == Type.dye_red)
		{
			i.Weight = 20;
		}
		else if (i.ItemType == Type.dye_yellow)
		{
			i.Weight = 30;
		}
		else if (i.ItemType == Type.dye_blue)
		{
			i.maxStack = 4;
			i.Weight = 2;
			// Four per stack, plus a writing tool with durability 30.
			i.tool = new Tool (Tool.Mat.other , 2 , EMPTY_TOOL_RANGE , 30 , new Tool.Ability[]{new Tool.Ability (Tool.Ability.Type.writing , 1.0f)});
		}
		else if (i.ItemType == Type.dye_black)
		{
			i.maxStack = 8;
			i.Weight = 2;
		}
		else if (i.ItemType == Type.dye_white)
		{
			i.Weight = 20;
		}
		else if (i.ItemType == Type.dye_green)
		{
			i.Weight = 30;
		}
		// fungi
		else if (i.ItemType == Type.fungi_1 || 
		         i.ItemType == Type.fungi_2 ||
		         i.ItemType == Type.fungi_3 ||
		         i.ItemType == Type.fungi_4)
		{
			// Consumable values 2, 2 and 10 for all four fungi in this group.
			i.maxStack = 4; // ~1 fungi
			i.Weight = 2;
			i.consumable = new Consumable (2 , 2 , 10);
		}
		else if (i.ItemType == Type.fungi_5 || 
		         i.ItemType == Type.fungi_6 ||
		         i.ItemType == Type.fungi_7 ||
		         i.ItemType == Type.fungi_8)
		{
			i.maxStack = 4;
			i.Weight = 2;
			// Negative values are accepted: health is -1 and saturation is -20, while hunger is 2.
			i.consumable = new Consumable (-1 , 2 , -20);
		}
		// ore
		else if (i.ItemType == Type.ore_copper)
		{
			i.Weight = 30;
		}
		else if (i.ItemType == Type.ore_bronze)
		{
			i.Weight = 45;
		}
		else if (i.ItemType == Type.ore_gold)
		{
			i.Weight = 70;
		}
		else if (i.ItemType == Type.ore_iron)
		{
			i.Weight = 50;
		}
		else if (i.ItemType == Type.ore_silver)
		{
			i.Weight = 60;
		}
		else if (i.ItemType == Type.ore_tin)
		{
			i.Weight = 15;
		}
		// gem
		else if (i.ItemType == Type.gem_diamond)
		{
			i.Weight = 20;
			// plant_cut at 2.0 is the highest efficiency outside debug_tool. Durability is 200.
			i.tool = new Tool (Tool.Mat.other , 1, EMPTY_TOOL_RANGE , 200 , new Tool.Ability[]{new Tool.Ability (Tool.Ability.Type.plant_cut , 2.0f) , new Tool.Ability (Tool.Ability.Type.stone_destroy , 1.0f)});
		}
		else if (i.ItemType == Type.gem_emerald)
		{
			i.Weight = 20;
		}
		else if (i.ItemType == Type.gem_ruby)
		{
			i.Weight = 30;
		}
		else if (i.ItemType == Type.gem_sapphire)
		{
			i.maxStack = 4;
			i.Weight = 2;
		}
		else if (i.ItemType == Type.gem_topaz)
		{
			i.maxStack = 8;
			i.Weight = 2;
		}
		// wooden item
		else if (i.ItemType == Type.wooden_block)
		{
			i.maxStack = 4;
			i.Weight = 2;
		}
		// clay
		else if (i.ItemType == Type.clay)
		{
			// Sets maxStack 1 explicitly, the same value setupItem's defaults already assigned.
			i.maxStack = 1;
			i.Weight = 20;
		}
		else if (i.ItemType == Type.clay_written)
		{
			i.maxStack = 1;
			i.Weight = 20;
		}
		else if (i.ItemType == Type.stone_furnace)
		{
			i.Weight = 30;
		}
		// armour
		else if (i.ItemType == Item.Type.fur_helm)
		{
			i.Weight = 15;
			// Protection 1 with durability and maxDurability 60.
			i.armour = new Item.Armour (Armour.Type.head , 1 , 60);
		}
		// gunpowder
		else if (i.ItemType == Item.Type.ash)
		{
			i.maxStack = 8;
			i.Weight = 2;
		}
		else if (i.ItemType == Item.Type.gunpowder)
		{
			i.maxStack = 8;
			i.Weight = 2;
		}
		else if (i.ItemType == Item.Type.ore_salt)
		{
			i.maxStack = 4;
			i.Weight = 8;
		}
		else if ( i.ItemType == Item.Type.sulphur )
		{
			i.maxStack = 8;
			i.Weight = 4;
		}
		// iron structural
		else if (i.ItemType == Item.Type.iron_block)
		{
			i.Weight = 40;
		}
		else if (i.ItemType == Item.Type.iron_block_hot)
		{
			i.Weight = 40;
			// A life of 7 seconds' worth of ticks. getDecayedItem maps it to iron_block.
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if (i.ItemType == Item.Type.iron_sheet)
		{
			i.Weight = 40;
		}
		else if (i.ItemType == Item.Type.iron_sheet_hot)
		{
			i.Weight = 40;
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL;
		}
		else if (i.ItemType == Item.Type.iron_body)
		{
			i.Weight = 70;
			// Protection 4 with durability 160.
			i.armour = new Armour (Armour.Type.body , 4 , 160);
		}
		else if (i.ItemType == Item.Type.iron_helm)
		{
			i.Weight = 40;
			i.armour = new Armour (Armour.Type.head , 3 , 120);
		}
		else if (i.ItemType == Item.Type.iron_arrow)
		{
			i.Weight = 4;
			i.maxStack = 4;
		}
		else if ( i.ItemType == Item.Type.steel_axe_head )
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Item.Type.steel_heavy_spear_head)
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Item.Type.steel_pickaxe_head)
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Item.Type.steel_axe)
		{
			i.Weight = 50;
			// Damage 12, reach 11 and durability 240. The steel_shafted sprite replaces the
			// constructor's steel_basic.
			i.tool = new Tool (Tool.Mat.steel , 12 , EMPTY_TOOL_RANGE + 3, 240 , new Tool.Ability [] {
				new Tool.Ability (Tool.Ability.Type.wood_destroy , 0.9f) ,
				new Tool.Ability (Tool.Ability.Type.wood_hit , 0.9f) ,
				new Tool.Ability (Tool.Ability.Type.stone_hit , 0.6f) ,
				new Tool.Ability (Tool.Ability.Type.stone_destroy , 0.5f)
			}); i.tool.sprite = SpritePack.Type.steel_shafted;
		}
		else if ( i.ItemType == Item.Type.steel_spear_heavy)
		{
			i.Weight = 80;
			// Reach 18 and durability 160, with missile at 1.0.
			i.tool = new Tool (Tool.Mat.steel , 10 , EMPTY_TOOL_RANGE + 10 , 160 , new Tool.Ability [] {
				new Tool.Ability (Tool.Ability.Type.missile , 1.0f)});
			i.tool.sprite = SpritePack.Type.steel_spear;
		}
		else if ( i.ItemType == Item.Type.steel_pickaxe)
		{
			i.Weight = 50;
			i.tool = new Tool (Tool.Mat.steel , 12 , EMPTY_TOOL_RANGE + 3 , 200 , new Tool.Ability []
			{new Tool.Ability (Tool.Ability.Type.stone_hit , 0.95f) ,
				new Tool.Ability (Tool.Ability.Type.stone_destroy , 0.9f) ,
				new Tool.Ability (Tool.Ability.Type.wood_hit , 0.9f) ,
				new Tool.Ability (Tool.Ability.Type.dirt_dig , 0.75f) 
			}); i.tool.sprite = SpritePack.Type.steel_shafted;
		}
		else if ( i.ItemType == Item.Type.steel_knife )
		{
			i.Weight = 25;
			i.tool = new Tool (Tool.Mat.steel , 8 , EMPTY_TOOL_RANGE + 6 , 200 , new Tool.Ability []
			{
				new Tool.Ability (Tool.Ability.Type.animal_cut , 0.9f)});
		}
		else if ( i.ItemType == Item.Type.steel_hammer)
		{
			i.Weight = 35;
			i.tool = new Tool (Tool.Mat.steel , 5 , EMPTY_TOOL_RANGE + 1 , 140 , new Tool.Ability[]{
				new Tool.Ability (Tool.Ability.Type.stone_hit , 0.8f) , 	
				new Tool.Ability (Tool.Ability.Type.stone_destroy , 0.6f) ,
				new Tool.Ability (Tool.Ability.Type.wood_hit , 0.8f) ,
				new Tool.Ability (Tool.Ability.Type.chisel , 1.0f)
			}); i.tool.sprite = SpritePack.Type.steel_shafted;
		}
		else if ( i.ItemType == Item.Type.steel_hammer_head)
		{
			i.Weight = 30;
		}
		else if ( i.ItemType == Item.Type.steel_flakes)
		{
			i.maxStack = 4;
			i.Weight = 30;
		}
		else if ( i.ItemType == Item.Type.steel_body)
		{
			i.Weight = 100;
			// Protection 6 and durability 320, the highest body armour values set here.
			i.armour = new Armour (Armour.Type.body , 6 , 320);
		}
		else if ( i.ItemType == Item.Type.steel_helm)
		{
			i.Weight = 50;
			i.armour = new Armour (Armour.Type.head , 5, 240);
		}
		else if ( i.ItemType == Item.Type.steel_block )
		{
			i.Weight = 60;
		}
		else if ( i.ItemType == Item.Type.steel_block_hot )
		{
			i.Weight = 60;
			// A life of 7 seconds' worth of ticks. getDecayedItem maps it to steel_block.
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if ( i.ItemType == Item.Type.steel_sheet )
		{
			i.Weight = 60;
		}
		else if ( i.ItemType == Item.Type.steel_sheet_hot )
		{
			i.Weight = 60;
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else if ( i.ItemType == Item.Type.steel_heavy_spear_head_hot )
		{
			i.Weight = 40;
			i.life = 7 * Game.FIXED_UPDATED_INTERVAL; // 7 secs
		}
		else
		{
			// Reached by any type with no branch above, such as ore_steel, iron_needle or
			// iron_awl. It leaves every default untouched and sets only weight 1.
			i.Weight = 1;
		}
	}
	/// <summary>
	/// Maps a type to its decayed or cooled form. The three meats go to meat_rotten, berry goes to
	/// berry_rotten, and each _hot metal goes to its cold form. Any other type returns no_item,
	/// including food_bread and the lit wood types, which also have a life in setupItem.
	/// </summary>
	public static Item.Type getDecayedItem(Item.Type itemType)
	{
		if (itemType == Item.Type.meat_raw || itemType == Item.Type.meat_cooked ||
		    itemType == Item.Type.meat_salted)
			return Item.Type.meat_rotten;
		else if (itemType == Item.Type.berry)
			return Item.Type.berry_rotten;
		else if (itemType == Item.Type.iron_block_hot)
			return Item.Type.iron_block;
		else if (itemType == Item.Type.iron_sheet_hot)
			return Item.Type.iron_sheet;
		else if (itemType == Item.Type.iron_heavy_spear_head_hot)
			return Item.Type.iron_heavy_spear_head;
		else if (itemType == Item.Type.iron_light_spear_head_hot)
			return Item.Type.iron_light_spear_head;
		else if (itemType == Item.Type.iron_shovel_head_hot)
			return Item.Type.iron_shovel_head;
		else if (itemType == Item.Type.iron_scythe_head_hot)
			return Item.Type.iron_scythe_head;
		else if (itemType == Item.Type.steel_block_hot)
			return Item.Type.steel_block;
		else if (itemType == Item.Type.steel_sheet_hot)
			return Item.Type.steel_sheet;
		else if (itemType == Item.Type.steel_heavy_spear_head_hot)
			return Item.Type.steel_heavy_spear_head;
		else
			return Item.Type.no_item;
	}
	/// <summary>
	/// Returns true only for ash, meat_rotten and berry_rotten, and false for every other type,
	/// including meat_burnt.
	/// </summary>
	public static bool isGarbage(Item.Type type)
	{
		if (type == Item.Type.ash || 
		    type == Item.Type.meat_rotten || 
		    type == Item.Type.berry_rotten)
			return true;
		else
			return false;
	}
	/// <summary>
	/// Fills the static textures table and must run before any item is spawned. A second call
	/// throws from Dictionary.Add on the first duplicate key. Resources.Load returns null for a
	/// path it cannot find, and the cast lets null through, so a bad path only fails later in
	/// spawnGameObject. no_item gets no entry.
	/// </summary>
	public static void loadResources()
	{
		textures.Add (Item.Type.stone_base , (Texture2D) Resources.Load ("stone_base"));
		textures.Add (Item.Type.stone_brick , (Texture2D) Resources.Load ("stone_brick"));
		textures.Add (Item.Type.stone_brick_block , (Texture2D) Resources.Load ("stone_brick_block"));
		textures.Add (Item.Type.stone_chopper , (Texture2D) Resources.Load ("stone_chopper"));
		textures.Add (Item.Type.stone_handaxe , (Texture2D) Resources.Load ("stone_handaxe"));
		textures.Add (Item.Type.stone_axe_head , (Texture2D) Resources.Load ("stone_axe_head"));
		textures.Add (Item.Type.stone_rectangular , (Texture2D) Resources.Load ("stone_rectangular"));
		textures.Add (Item.Type.stone_rectangular_written , (Texture2D) Resources.Load ("stone_rectangular_written"));
		textures.Add (Item.Type.stone_arrow_head , (Texture2D) Resources.Load ("stone_arrow_head"));
		textures.Add (Item.Type.stone_heavy_spear_head , (Texture2D) Resources.Load ("stone_heavy_spear_head"));
		textures.Add (Item.Type.stone_light_spear_head , (Texture2D) Resources.Load ("stone_light_spear_head"));
		textures.Add (Item.Type.stone_pickaxe_head , (Texture2D) Resources.Load ("stone_pickaxe_head"));
		textures.Add (Item.Type.stone_pen , (Texture2D) Resources.Load ("stone_pen"));
		textures.Add (Item.Type.stone_knife , (Texture2D) Resources.Load ("stone_knife"));
		textures.Add (Item.Type.stone_scrapper , (Texture2D) Resources.Load ("stone_scrapper"));
		textures.Add (Item.Type.stone_shovel_head , (Texture2D) Resources.Load ("stone_shovel_head"));
		textures.Add (Item.Type.stone_pebbles , (Texture2D) Resources.Load ("stone_pebbles"));
		textures.Add (Item.Type.stone_flakes , (Texture2D) Resources.Load ("stone_flakes"));
		textures.Add (Item.Type.stone_useless1 , (Texture2D) Resources.Load ("stone_useless1"));
		textures.Add (Item.Type.stone_useless2 , (Texture2D) Resources.Load ("stone_useless2"));
		textures.Add (Item.Type.stone_useless3 , (Texture2D) Resources.Load ("stone_useless3"));
		textures.Add (Item.Type.stone_useless4 , (Texture2D) Resources.Load ("stone_useless4"));
		textures.Add (Item.Type.stone_useless5 , (Texture2D) Resources.Load ("stone_useless5"));
		textures.Add (Item.Type.stone_useless6 , (Texture2D) Resources.Load ("stone_useless6"));
		textures.Add (Item.Type.stone_useless7 , (Texture2D) Resources.Load ("stone_useless7"));
		// copper
		textures.Add(Item.Type.copper_axe_head ,				(Texture2D) Resources.Load ("copper_axe_head"));
		textures.Add(Item.Type.copper_arrow_head ,				(Texture2D) Resources.Load ("copper_arrow_head"));
		textures.Add(Item.Type.copper_heavy_spear_head ,		(Texture2D) Resources.Load ("copper_heavy_spear_head"));
		textures.Add(Item.Type.copper_light_spear_head ,		(Texture2D) Resources.Load ("copper_light_spear_head"));
		textures.Add(Item.Type.copper_pickaxe_head ,			(Texture2D) Resources.Load ("copper_pickaxe_head"));
		textures.Add(Item.Type.copper_knife ,					(Texture2D) Resources.Load ("copper_knife"));
		textures.Add(Item.Type.copper_shovel_head ,				(Texture2D) Resources.Load ("copper_shovel_head"));
		textures.Add(Item.Type.copper_hammer_head , 			(Texture2D) Resources.Load ("copper_hammer_head"));
		textures.Add(Item.Type.copper_flakes ,					(Texture2D) Resources.Load ("copper_flakes"));
		textures.Add(Item.Type.copper_axe ,						(Texture2D) Resources.Load ("copper_axe"));
		textures.Add(Item.Type.copper_arrow ,					(Texture2D) Resources.Load ("copper_arrow"));
		textures.Add(Item.Type.copper_spear_heavy ,				(Texture2D) Resources.Load ("copper_spear_heavy"));
		textures.Add(Item.Type.copper_spear_light ,				(Texture2D) Resources.Load ("copper_spear_light"));
		textures.Add(Item.Type.copper_shovel ,					(Texture2D) Resources.Load ("copper_shovel"));
		textures.Add(Item.Type.copper_scythe ,					(Texture2D) Resources.Load ("copper_scythe"));
		textures.Add(Item.Type.copper_saw ,						(Texture2D) Resources.Load ("copper_saw"));
		textures.Add(Item.Type.copper_pickaxe ,					(Texture2D) Resources.Load ("copper_pickaxe"));
		textures.Add(Item.Type.copper_hammer ,					(Texture2D) Resources.Load ("copper_hammer"));
		textures.Add(Item.Type.copper_helm ,					(Texture2D) Resources.Load ("copper_helm"));
		textures.Add(Item.Type.copper_body ,					(Texture2D) Resources.Load ("copper_body"));
		// bronze
		textures.Add(Item.Type.bronze_axe ,						(Texture2D) Resources.Load ("bronze_axe"));
		textures.Add(Item.Type.bronze_axe_head ,				(Texture2D) Resources.Load ("bronze_axe_head"));
		textures.Add(Item.Type.bronze_flakes ,					(Texture2D) Resources.Load ("bronze_flakes"));
		textures.Add(Item.Type.bronze_hammer ,					(Texture2D) Resources.Load ("bronze_hammer"));
		textures.Add(Item.Type.bronze_hammer_head , 			(Texture2D) Resources.Load ("bronze_hammer_head"));
		textures.Add(Item.Type.bronze_knife ,					(Texture2D) Resources.Load ("bronze_knife"));
		textures.Add(Item.Type.bronze_pickaxe ,					(Texture2D) Resources.Load ("bronze_pickaxe"));
		textures.Add(Item.Type.bronze_pickaxe_head ,			(Texture2D) Resources.Load ("bronze_pickaxe_head"));
		textures.Add(Item.Type.bronze_spear_heavy ,				(Texture2D) Resources.Load ("bronze_spear_heavy"));
		textures.Add(Item.Type.bronze_spear_heavy_head ,		(Texture2D) Resources.Load ("bronze_spear_heavy_head"));
		textures.Add(Item.Type.bronze_helm ,					(Texture2D) Resources.Load ("bronze_helm"));
		textures.Add(Item.Type.bronze_body ,					(Texture2D) Resources.Load ("bronze_body"));
		// iron
		textures.Add(Item.Type.iron_body ,						(Texture2D) Resources.Load ("iron_body"));
		textures.Add(Item.Type.iron_helm ,						(Texture2D) Resources.Load ("iron_helm"));
		textures.Add(Item.Type.iron_arrow ,						(Texture2D) Resources.Load ("iron_arrow"));
		textures.Add(Item.Type.iron_arrow_head ,				(Texture2D) Resources.Load ("iron_arrow_head"));
		textures.Add(Item.Type.iron_awl ,						(Texture2D) Resources.Load ("iron_awl"));
		textures.Add(Item.Type.iron_axe ,						(Texture2D) Resources.Load ("iron_axe"));
		textures.Add(Item.Type.iron_axe_head ,					(Texture2D) Resources.Load ("iron_axe_head"));
		textures.Add(Item.Type.iron_heavy_spear_head ,			(Texture2D) Resources.Load ("iron_heavy_spear_head"));
		textures.Add(Item.Type.iron_knife ,						(Texture2D) Resources.Load ("iron_knife"));
		textures.Add(Item.Type.iron_light_spear_head , 			(Texture2D) Resources.Load ("iron_light_spear_head"));
		textures.Add(Item.Type.iron_needle ,					(Texture2D) Resources.Load ("iron_needle"));
		textures.Add(Item.Type.iron_pickaxe ,					(Texture2D) Resources.Load ("iron_pickaxe"));
		textures.Add(Item.Type.iron_pickaxe_head ,				(Texture2D) Resources.Load ("iron_pickaxe_head"));
		textures.Add(Item.Type.iron_saw ,						(Texture2D) Resources.Load ("iron_saw"));
		textures.Add(Item.Type.iron_scythe ,					(Texture2D) Resources.Load ("iron_scythe"));
		textures.Add(Item.Type.iron_scythe_head ,				(Texture2D) Resources.Load ("iron_scythe_head"));
		textures.Add(Item.Type.iron_shovel ,					(Texture2D) Resources.Load ("iron_shovel"));
		textures.Add(Item.Type.iron_shovel_head ,				(Texture2D) Resources.Load ("iron_shovel_head"));
		textures.Add(Item.Type.iron_spear_heavy ,				(Texture2D) Resources.Load ("iron_spear_heavy"));
		textures.Add(Item.Type.iron_spear_light ,				(Texture2D) Resources.Load ("iron_spear_light"));
		textures.Add(Item.Type.iron_block , 					(Texture2D) Resources.Load ("iron_block"));
		textures.Add(Item.Type.iron_block_hot , 				(Texture2D) Resources.Load ("iron_block_hot"));
		textures.Add(Item.Type.iron_sheet ,						(Texture2D) Resources.Load ("iron_sheet"));
		textures.Add(Item.Type.iron_sheet_hot , 				(Texture2D) Resources.Load ("iron_sheet_hot"));
		textures.Add(Item.Type.iron_heavy_spear_head_hot ,		(Texture2D) Resources.Load ("iron_heavy_spear_head_hot"));
		textures.Add(Item.Type.iron_light_spear_head_hot , 		(Texture2D) Resources.Load ("iron_light_spear_head_hot"));
		textures.Add(Item.Type.iron_shovel_head_hot , 			(Texture2D) Resources.Load ("iron_shovel_head_hot"));
		textures.Add(Item.Type.iron_scythe_head_hot , 			(Texture2D) Resources.Load ("iron_scythe_head_hot"));
		textures.Add(Item.Type.iron_hammer_head , 				(Texture2D) Resources.Load ("iron_hammer_head"));
		textures.Add(Item.Type.iron_hammer , 					(Texture2D) Resources.Load ("iron_hammer"));
		textures.Add(Item.Type.iron_bullet , 					(Texture2D) Resources.Load ("iron_bullet"));
		textures.Add(Item.Type.iron_ring ,						(Texture2D) Resources.Load ("iron_ring"));
		textures.Add(Item.Type.iron_fire_striker ,				(Texture2D) Resources.Load ("iron_fire_striker"));
		textures.Add(Item.Type.iron_flakes ,					(Texture2D) Resources.Load ("iron_flakes"));
		// steel
		textures.Add(Item.Type.steel_axe ,						(Texture2D) Resources.Load ("steel_axe"));
		textures.Add(Item.Type.steel_axe_head ,					(Texture2D) Resources.Load ("steel_axe_head"));
		textures.Add(Item.Type.steel_flakes ,					(Texture2D) Resources.Load ("steel_flakes"));
		textures.Add(Item.Type.steel_hammer ,					(Texture2D) Resources.Load ("steel_hammer"));
		textures.Add(Item.Type.steel_hammer_head , 	  			(Texture2D) Resources.Load ("steel_hammer_head"));
		textures.Add(Item.Type.steel_knife , 			  		(Texture2D) Resources.Load ("steel_knife"));
		textures.Add(Item.Type.steel_pickaxe , 			  		(Texture2D) Resources.Load ("steel_pickaxe"));
		textures.Add(Item.Type.steel_pickaxe_head , 	  		(Texture2D) Resources.Load ("steel_pickaxe_head"));
		textures.Add(Item.Type.steel_spear_heavy , 		  		(Texture2D) Resources.Load ("steel_spear_heavy"));
		// The dictionary key and the resource path do not have to share a name:
		// steel_heavy_spear_head loads "steel_spear_heavy_head".
		textures.Add(Item.Type.steel_heavy_spear_head , 	  	(Texture2D) Resources.Load ("steel_spear_heavy_head"));
		textures.Add(Item.Type.steel_helm , 	  	  			(Texture2D) Resources.Load ("steel_helm"));
		textures.Add(Item.Type.steel_body , 	  	  			(Texture2D) Resources.Load ("steel_body"));
		textures.Add(Item.Type.steel_block , 	  	  			(Texture2D) Resources.Load ("steel_block"));
		textures.Add(Item.Type.steel_block_hot ,				(Texture2D) Resources.Load ("steel_block_hot"));
		textures.Add(Item.Type.steel_sheet , 	  	  			(Texture2D) Resources.Load ("steel_sheet"));
		textures.Add(Item.Type.steel_sheet_hot ,				(Texture2D) Resources.Load ("steel_sheet_hot"));
		// As above, the hot steel spear head loads a resource whose name puts heavy after spear.
		textures.Add(Item.Type.steel_heavy_spear_head_hot ,		(Texture2D) Resources.Load ("steel_spear_heavy_head_hot"));
		// wood
		textures.Add(Item.Type.wooden_plank , 					(Texture2D) Resources.Load ("wooden_plank"));
		textures.Add(Item.Type.wooden_chest , 	  				(Texture2D) Resources.Load ("wooden_chest"));
		textures.Add(Item.Type.wooden_bow_unstrung , 			(Texture2D) Resources.Load ("wooden_bow_unstrung"));
		textures.Add(Item.Type.wooden_bow_crude_unstrung ,		(Texture2D) Resources.Load ("wooden_bow_crude_unstrung"));
		textures.Add(Item.Type.wooden_bow , 					(Texture2D) Resources.Load ("wooden_bow"));
		textures.Add(Item.Type.wooden_bow_crude ,				(Texture2D) Resources.Load ("wooden_bow_crude"));
		textures.Add(Item.Type.wooden_branch ,					(Texture2D) Resources.Load ("wooden_branch"));
		textures.Add(Item.Type.wooden_trunk , 					(Texture2D) Resources.Load ("wooden_trunk"));
		textures.Add(Item.Type.wooden_branch_long_straight_thin ,(Texture2D) Resources.Load ("wooden_branch_long_straight_thin")); 
		textures.Add(Item.Type.wooden_branch_straight_thin , 	(Texture2D) Resources.Load ("wooden_branch_straight_thin"));
		textures.Add(Item.Type.wooden_branch_thick , 			(Texture2D) Resources.Load ("wooden_branch_thick"));
		textures.Add(Item.Type.wooden_club , 					(Texture2D) Resources.Load ("wooden_club"));
		textures.Add(Item.Type.wooden_branch_lit , 				(Texture2D) Resources.Load ("wooden_branch_lit"));
		textures.Add(Item.Type.wooden_torch , 					(Texture2D) Resources.Load ("wooden_torch"));
		textures.Add(Item.Type.wooden_torch_lit , 				(Texture2D) Resources.Load ("wooden_torch_lit"));
		textures.Add(Item.Type.wooden_shaft_long , 				(Texture2D) Resources.Load ("wooden_shaft_long"));  
		textures.Add(Item.Type.wooden_shaft_short , 			(Texture2D) Resources.Load ("wooden_shaft_short"));
		textures.Add(Item.Type.wooden_arrow_base , 				(Texture2D) Resources.Load ("wooden_arrow_base"));
		textures.Add(Item.Type.wooden_atlatl , 					(Texture2D) Resources.Load ("wooden_atlatl"));
		textures.Add(Item.Type.wooden_atlatl_antler_light_spear,(Texture2D) Resources.Load ("wooden_atlatl_antler_light_spear"));
		textures.Add(Item.Type.wooden_atlatl_stone_light_spear, (Texture2D) Resources.Load ("wooden_atlatl_stone_light_spear"));
		textures.Add(Item.Type.wooden_atlatl_bone_light_spear , (Texture2D) Resources.Load ("wooden_atlatl_bone_light_spear"));
		textures.Add(Item.Type.wooden_atlatl_copper_light_spear , (Texture2D) Resources.Load ("wooden_atlatl_copper_light_spear"));
		textures.Add(Item.Type.wooden_atlatl_iron_light_spear 	, (Texture2D) Resources.Load ("wooden_atlatl_iron_light_spear"));
		// foraged materials
		textures.Add(Item.Type.acorn , 	 						(Texture2D) Resources.Load ("acorn"));
		textures.Add(Item.Type.pine_cone , 						(Texture2D) Resources.Load ("pine_cone"));
		// stone
		textures.Add (Item.Type.stone_axe		,		(Texture2D) Resources.Load ("stone_axe"));
		textures.Add (Item.Type.stone_arrow		,		(Texture2D) Resources.Load ("stone_arrow"));
		textures.Add (Item.Type.stone_spear_heavy,		(Texture2D) Resources.Load ("stone_spear_heavy"));
		textures.Add (Item.Type.stone_spear_light,		(Texture2D) Resources.Load ("stone_spear_light"));
		textures.Add (Item.Type.stone_shovel	,		(Texture2D) Resources.Load ("stone_shovel"));
		textures.Add (Item.Type.stone_scythe	,		(Texture2D) Resources.Load ("stone_scythe"));
		textures.Add (Item.Type.stone_saw		,		(Texture2D) Resources.Load ("stone_saw"));
		textures.Add (Item.Type.stone_pickaxe	,		(Texture2D) Resources.Load ("stone_pickaxe"));
		// wool 
		textures.Add(Item.Type.wool , 					(Texture2D) Resources.Load ("wool"));
		textures.Add(Item.Type.yarn , 					(Texture2D) Resources.Load ("yarn"));
		textures.Add(Item.Type.cloth , 					(Texture2D) Resources.Load ("cloth"));
		textures.Add(Item.Type.cloth_body , 		  	(Texture2D) Resources.Load ("cloth_body"));
		textures.Add(Item.Type.cloth_written , 	  	  	(Texture2D) Resources.Load ("cloth_written"));
		textures.Add(Item.Type.fur_armour , 		  	(Texture2D) Resources.Load ("fur_armour"));
		textures.Add (Item.Type.fur_helm, (Texture2D) Resources.Load ("fur_helm"));
		textures.Add(Item.Type.fur , 				  	(Texture2D) Resources.Load ("fur"));
		textures.Add(Item.Type.skull , 				  	(Texture2D) Resources.Load ("skull"));
		// bone
		textures.Add(Item.Type.bone_needle , 			(Texture2D) Resources.Load ("bone_needle"));
		textures.Add(Item.Type.bone_awl , 				(Texture2D) Resources.Load ("bone_awl"));
		textures.Add(Item.Type.bone , 					(Texture2D) Resources.Load ("bone"));
		textures.Add(Item.Type.bone_arrow_head , 		(Texture2D) Resources.Load ("bone_arrow_head"));
		textures.Add(Item.Type.bone_arrow , 			(Texture2D) Resources.Load ("bone_arrow"));
		textures.Add(Item.Type.bone_spear_head , 		(Texture2D) Resources.Load ("bone_spear_head"));
		textures.Add(Item.Type.bone_light_spear , 		(Texture2D) Resources.Load ("bone_light_spear"));
		// charcoal
		textures.Add(Item.Type.coal , 					(Texture2D) Resources.Load ("coal"));
		textures.Add(Item.Type.charcoal , 				(Texture2D) Resources.Load ("charcoal"));
		// food
		textures.Add(Item.Type.berry , 					(Texture2D) Resources.Load ("berry"));
		textures.Add(Item.Type.berry_rotten , 			(Texture2D) Resources.Load ("berry_rotten"));
		textures.Add(Item.Type.meat_raw , 				(Texture2D) Resources.Load ("meat_raw"));
		textures.Add(Item.Type.meat_cooked , 			(Texture2D) Resources.Load ("meat_cooked"));
		textures.Add(Item.Type.meat_salted , 			(Texture2D) Resources.Load ("meat_salted"));
		textures.Add(Item.Type.meat_burnt , 			(Texture2D) Resources.Load ("meat_burnt"));
		textures.Add(Item.Type.meat_rotten , 			(Texture2D) Resources.Load ("meat_rotten"));
		textures.Add(Item.Type.food_wheat , 			(Texture2D) Resources.Load ("food_wheat"));
		textures.Add(Item.Type.food_flour , 			(Texture2D) Resources.Load ("food_flour"));
		textures.Add(Item.Type.food_bread , 			(Texture2D) Resources.Load ("food_bread"));
		// ore	
		textures.Add(Item.Type.ore_copper , 			(Texture2D) Resources.Load ("ore_copper"));
		textures.Add(Item.Type.ore_tin , 				(Texture2D) Resources.Load ("ore_tin"));
		textures.Add(Item.Type.ore_bronze , 			(Texture2D) Resources.Load ("ore_bronze"));
		textures.Add(Item.Type.ore_steel , 				(Texture2D) Resources.Load ("ore_steel"));
		textures.Add(Item.Type.ore_iron , 				(Texture2D) Resources.Load ("ore_iron"));
		textures.Add(Item.Type.ore_silver , 			(Texture2D) Resources.Load ("ore_silver"));
		textures.Add(Item.Type.ore_gold , 				(Texture2D) Resources.Load ("ore_gold"));
		textures.Add(Item.Type.ore_salt , 				(Texture2D) Resources.Load ("ore_salt"));
		// dye
		textures.Add(Item.Type.dye_black , 				(Texture2D) Resources.Load ("dye_black"));
		textures.Add(Item.Type.dye_red , 				(Texture2D) Resources.Load ("dye_red"));
		textures.Add(Item.Type.dye_yellow , 			(Texture2D) Resources.Load ("dye_yellow"));
		textures.Add(Item.Type.dye_blue , 				(Texture2D) Resources.Load ("dye_blue"));
		textures.Add(Item.Type.dye_white , 				(Texture2D) Resources.Load ("dye_white"));
		textures.Add(Item.Type.dye_green , 				(Texture2D) Resources.Load ("dye_green"));
		// fungi
		textures.Add(Item.Type.fungi_1,					(Texture2D) Resources.Load ("fungi_1"));
		textures.Add(Item.Type.fungi_2,					(Texture2D) Resources.Load ("fungi_2"));
		textures.Add(Item.Type.fungi_3,					(Texture2D) Resources.Load ("fungi_3"));
		textures.Add(Item.Type.fungi_4,					(Texture2D) Resources.Load ("fungi_4"));
		textures.Add(Item.Type.fungi_5,					(Texture2D) Resources.Load ("fungi_5"));
		textures.Add(Item.Type.fungi_6,					(Texture2D) Resources.Load ("fungi_6"));
		textures.Add(Item.Type.fungi_7,					(Texture2D) Resources.Load ("fungi_7"));
		textures.Add(Item.Type.fungi_8,					(Texture2D) Resources.Load ("fungi_8"));
		// flax
		textures.Add(Item.Type.flax , 					(Texture2D) Resources.Load ("flax"));
		// gem
		textures.Add(Item.Type.gem_diamond , 			(Texture2D) Resources.Load ("gem_diamond"));
		textures.Add(Item.Type.gem_ruby , 				(Texture2D) Resources.Load ("gem_ruby"));
		textures.Add(Item.Type.gem_sapphire , 			(Texture2D) Resources.Load ("gem_sapphire"));
		textures.Add(Item.Type.gem_emerald , 			(Texture2D) Resources.Load ("gem_emerald"));
		textures.Add(Item.Type.gem_topaz , 				(Texture2D) Resources.Load ("gem_topaz"));
		// antler
		textures.Add(Item.Type.antler , 				(Texture2D) Resources.Load ("antler"));
		textures.Add(Item.Type.antler_half , 			(Texture2D) Resources.Load ("antler_half"));
		textures.Add(Item.Type.antler_arrow_head , 		(Texture2D) Resources.Load ("antler_arrow_head"));
		textures.Add(Item.Type.antler_arrow , 			(Texture2D) Resources.Load ("antler_arrow"));
		textures.Add(Item.Type.antler_spear_head , 		(Texture2D) Resources.Load ("antler_spear_head"));
		textures.Add(Item.Type.antler_light_spear , 	(Texture2D) Resources.Load ("antler_light_spear"));
		// cord
		textures.Add(Item.Type.rope , 					(Texture2D) Resources.Load ("rope"));
		textures.Add(Item.Type.sling , 					(Texture2D) Resources.Load ("sling"));
		// stone furnace
		textures.Add(Item.Type.stone_furnace , 			(Texture2D) Resources.Load ("stone_furnace"));
		// clay
		textures.Add(Item.Type.clay , 					(Texture2D) Resources.Load ("clay"));
		textures.Add(Item.Type.clay_written , 			(Texture2D) Resources.Load ("clay_written"));
		textures.Add(Item.Type.wooden_block , 			(Texture2D) Resources.Load ("wooden_block"));
		// burnables
		textures.Add(Item.Type.ash , 					(Texture2D) Resources.Load ("ash"));
		textures.Add(Item.Type.sulphur , 				(Texture2D) Resources.Load ("sulphur"));
		// gunpowder
		textures.Add(Item.Type.gunpowder , 				(Texture2D) Resources.Load ("gunpowder"));
		// hand gun
		textures.Add(Item.Type.iron_hand_gun , 			(Texture2D) Resources.Load ("iron_hand_gun"));
		// All three hand gun types load the same "iron_hand_gun" resource, so they look the same
		// in the world.
		textures.Add(Item.Type.iron_hand_gun_gunpowder, (Texture2D) Resources.Load ("iron_hand_gun"));
		textures.Add(Item.Type.iron_hand_gun_loaded, 	(Texture2D) Resources.Load ("iron_hand_gun"));
		// flowers
		textures.Add(Item.Type.flower_red , 			(Texture2D) Resources.Load ("flower_red"));
		textures.Add(Item.Type.flower_yellow , 			(Texture2D) Resources.Load ("flower_yellow"));
		// soil
		textures.Add(Item.Type.dirt , 					(Texture2D) Resources.Load ("dirt"));
		textures.Add(Item.Type.sand , 					(Texture2D) Resources.Load ("sand"));
		// debug
		textures.Add(Item.Type.debug_tool , 			(Texture2D) Resources.Load ("debug_tool"));
	}
	/// <summary>
	/// Stats for an item that can be used as a tool. Each ability pairs an ability type with a
	/// float efficiency, which getEfficiency and hasAbility search in array order.
	/// </summary>
	public class Tool
	{
		/// <summary>
		/// The value -1 marks a tool with no durability limit. The four-argument constructor uses
		/// it for both durability and maxDurability.
		/// </summary>
		public static readonly int DUR_INFINITE = -1;
		public int damage;
		/// <summary>
		/// Starts equal to maxDurability. The copy constructor of Item copies this value so a
		/// copied tool keeps its wear.
		/// </summary>
		public int durability;
		public int maxDurability;
		/// <summary>
		/// Set by setupItem as EMPTY_TOOL_RANGE plus an offset from 0 to 10 in every branch.
		/// </summary>
		public int reach;
		public Ability[] abilities;
		public SpritePack.Type sprite;
		public Mat material;
		/// <summary>
		/// Sets durability to DUR_INFINITE and picks a default sprite from the material. setupItem
		/// often replaces that sprite right after construction.
		/// </summary>
		public Tool(Mat material , int damage , int reach , Ability[] abilities)
		{
			this.material = material;
			this.damage = damage;
			this.reach = reach;
			this.abilities = abilities;
			this.durability = DUR_INFINITE;
			this.maxDurability = DUR_INFINITE;
			// bronze, bone and other have no case here, so they get generic_tool. stone, copper,
			// iron, steel and wood get their own basic sprite.
			if (material == Mat.stone)
				sprite = SpritePack.Type.stone_basic;
			else if (material == Mat.copper)
				sprite = SpritePack.Type.copper_basic;
			else if (material == Mat.iron)
				sprite = SpritePack.Type.iron_basic;
			else if (material == Mat.steel)
				sprite = SpritePack.Type.steel_basic;
			else if (material == Mat.wood)
				sprite = SpritePack.Type.wood_basic;
			else
				sprite = SpritePack.Type.generic_tool;
		}
		/// <summary>
		/// Runs the four-argument constructor first and then overwrites both durability fields. For
		/// example, stone_axe gets 45 / 45.
		/// </summary>
		public Tool(Mat material , int damage , int reach , int durability , Ability[] abilities) : this(material , damage , reach , abilities)
		{
			this.durability = durability;
			this.maxDurability = durability;
		}
		/// <summary>
		/// Returns true at the first ability whose type equals single.req. The test for req == none
		/// is also made inside the loop, so it only applies when the tool has at least one ability.
		/// </summary>
		public bool hasValidAbility (Loot.Single single)
		{
			foreach ( Ability a in this.abilities)
			{
				if ( a.type == single.req || single.req == Ability.Type.none)
					return true;
			}
			return false;
		}
		/// <summary>
		/// A linear search that is true as soon as one ability has type a. For stone_pickaxe,
		/// hasAbility(stone_destroy) is true and hasAbility(dirt_dig) is false.
		/// </summary>
		public bool hasAbility(Ability.Type a)
		{
			foreach (Ability b in abilities)
				if (b.type == a)
					return true;
			return false;
		}
		/// <summary>
		/// Returns 1 for none, otherwise the efficiency of the first matching ability, or 0 when
		/// none matches. For stone_shovel, getEfficiency(dirt_remove) is 0.5 and
		/// getEfficiency(chisel) is 0.
		/// </summary>
		public float getEfficiency(Ability.Type a)
		{
			if (a == Ability.Type.none)
				return 1f;
			foreach (Ability b in abilities)
				if (b.type == a)
					return b.efficiency;
			return 0f;
		}
		public class Ability
		{
			/// <summary>
			/// none is what getEfficiency answers with 1 and what hasValidAbility treats as
			/// satisfied by any ability.
			/// </summary>
			public enum Type
			{
				none,
				unbreakable,
				wood_hit, wood_destroy, wood_fletch,
				stone_hit, stone_destroy,
				dirt_dig, dirt_remove,
				animal_cut, plant_cut,
				missile, launcher, launcher_single_use,
				writing, light, chisel,
				firemaker
			};
			public Type type;
			public float efficiency;
			public Ability(Type type, float efficiency)
			{
				this.type = type;
				this.efficiency = efficiency;
			}
		}
		/// <summary>
		/// other is the first member and therefore the enum default. The Tool constructor maps it
		/// to generic_tool.
		/// </summary>
		public enum Mat { other, bone, stone, wood, copper, bronze, iron, steel };
	}
	/// <summary>
	/// Protection and wear for a head or body item. durability and maxDurability both start at the
	/// constructor's durability argument.
	/// </summary>
	public class Armour
	{
		public int protection;
		public int durability;
		public int maxDurability;
		public Type type;
		/// <summary>
		/// The arguments are type, protection and durability, e.g. iron_helm passes head, 3 and
		/// 120.
		/// </summary>
		public Armour (Type type , int protection , int durability)
		{
			this.type = type;
			this.protection = protection;
			this.durability = durability;
			this.maxDurability = durability;
		}
		public enum Type {head , body};
	}
	/// <summary>
	/// Food values for edible items. setupItem passes them in the order health, hunger, saturation
	/// and allows negative values, as the second fungi group shows.
	/// </summary>
	public class Consumable
	{
		public int health;
		public int hunger;
		public int saturation;
		public Consumable (int health, int hunger, int saturation)
		{
			this.health = health;
			this.hunger = hunger;
			this.saturation = saturation;
		}
	}

}
