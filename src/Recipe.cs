/*
 * Builds and queries a static crafting table. loadResources appends Recipe entries to the shared
 * recipes list. Each entry holds two ingredient Items, one or more product Items, an optional fail
 * product, an action kind, a recipe kind, a chance and a knowledge value. getRecipe walks that
 * list in insertion order and accepts the two offered items in either order when their types match
 * an entry and their stacks reach the entry's stacks. All the private constructors chain to one
 * base that sets defaults, and loadResources must run before any lookup can succeed.
 */
using System.Collections.Generic;
/// <summary>
/// Entries can only be built through the private constructors below, so the shared recipes list is
/// filled from inside this class by loadResources. Once an entry exists, its instance fields stay
/// public and writable.
/// </summary>
public class Recipe {

	/// <summary>
	/// Kind of recipe, stored in each entry's type field. getRecipe ignores it when matching, so
	/// entries are told apart only by their ingredient types and stacks. loadResources assigns
	/// merge or craft.
	/// </summary>
	public enum Type {
		merge,
		craft,
		consume,
		gather,
		craft_damage,
		merge_half
	}
	public Recipe.Type type;
	/// <summary>
	/// Ingredient templates. getRecipe compares only their ItemType and Stack against what is
	/// offered and also accepts the two in swapped order. Which slot an ingredient sits in
	/// therefore does not decide whether it matches.
	/// </summary>
	public Item item1;
	public Item item2;
	/// <summary>
	/// Constructors without a failProduct parameter leave this null, as in the bone tool and rope
	/// entries. In many merge entries it has the same type as one of the ingredients, for example
	/// stone_shovel_head on the stone shovel entry.
	/// </summary>
	public Item failProduct; //If set, there is a chance the crafting will go wrong, and will produce the fail product
	/// <summary>
	/// One or more output templates. Several entries list three to seven items, and some are built
	/// with a count, such as stone_arrow_head with 4.
	/// </summary>
	public Item[] product;
	/// <summary>
	/// Work category of the entry; getRecipe does not read it.
	/// </summary>
	public Action action;
	/// <summary>
	/// Starts at DEFAULT_KNOWLEDGE and is overwritten by the constructors that take an int. Values
	/// in the table range from 0, on the atlatl and lit-item entries, up to 50, on the ore_iron and
	/// coal entry.
	/// </summary>
	public int knowledge;

	/// <summary>
	/// Stays at 1 unless a constructor receives a float. In the table the float values lie between
	/// 0.5 and 0.95.
	/// </summary>
	public float chance; //higher chance means more likely to happen. 1 means its not determined by skill at all.


	/// <summary>
	/// Each of the seven values is used somewhere in loadResources. instant appears only on the
	/// atlatl and hand gun entries, and flame only on the final six entries.
	/// </summary>
	public enum Action {
		generic,
    instant,
		stone_smash,
		bone_carving,
		wood_working,
		metal_working,
		flame,
	}

	/// <summary>
	/// Shared by every caller and empty until loadResources runs. Its order is the lookup priority:
	/// getRecipe stops at the first entry whose ingredient types match. Adding an entry with a type
	/// pair that is already present therefore puts it behind the existing one.
	/// </summary>
	public static List<Recipe> recipes = new List<Recipe>();

	/// <summary>
	/// Takes no recipe and returns one duration for all crafting: twice
	/// Game.FIXED_UPDATED_INTERVAL. An interval of 25 yields 50, in the same unit.
	/// </summary>
	public static int getCraftingTime(){
		return 2 * Game.FIXED_UPDATED_INTERVAL;
	}

	/// <summary>
	/// Base constructor that every other overload chains to. It stores the ingredient and product
	/// references as given and sets the defaults that the longer overloads then overwrite: chance 1
	/// and knowledge DEFAULT_KNOWLEDGE. failProduct is left null.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Action action, Recipe.Type type){
		this.item1 = item1;
		this.item2 = item2;
		this.product = product;
		this.action = action;
		this.type = type;
		// 1 is the value kept by every entry whose constructor receives no float, including the
		// knowledge-only entries that end in an int.
		chance = 1;
		// DEFAULT_KNOWLEDGE is declared further down. It is a static field, though, and its
		// initializer runs before the field is first read, so this assigns 2 rather than 0.
		knowledge = DEFAULT_KNOWLEDGE;
	}

	/// <summary>
	/// Knowledge given to entries whose constructor takes no knowledge argument. The bone tool
	/// entries and the wooden_chest entry, for example, end up with knowledge 2.
	/// </summary>
	public static readonly int DEFAULT_KNOWLEDGE = 2;

	/// <summary>
	/// Adds a knowledge value. A trailing int literal picks this overload over the float one. The
	/// stone_brick_block entry's final 6 therefore sets knowledge to 6, and chance remains 1.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Action action, Recipe.Type type, int knowledge) : this(item1, item2, product, action, type){
		this.knowledge = knowledge;
	}

	/// <summary>
	/// Adds a fail product while keeping chance 1 and the default knowledge. The steel
	/// head-and-shaft merges use this form.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Item failProduct, Action action, Recipe.Type type) : this(item1, item2, product, action, type){
		this.failProduct = failProduct;
	}



	/// <summary>
	/// Adds a chance. From the table only a float argument reaches it, for example 0.8f on the
	/// bone_awl and wool entry, which leaves knowledge at 2. Writing 0.8 without the suffix would
	/// be a double and match no constructor.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Action action, Recipe.Type type, float chance) : this(item1, item2, product, action, type){
		this.chance = chance;
	}

	/// <summary>
	/// Chance and knowledge without a fail product. It chains through the chance overload, so this
	/// body only replaces knowledge. Rope from bone_awl and flax ends at chance 0.7 and knowledge 5
	/// this way.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Action action, Recipe.Type type, float chance, int knowledge) : this(item1, item2, product, action, type, chance){
		this.knowledge = knowledge;
	}

	/// <summary>
	/// Fail product plus chance, reached through the fail-product overload and then the base. The
	/// bone_arrow merge gets failProduct bone_arrow_head, chance 0.95 and knowledge 2 this way.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Item failProduct, Action action, Recipe.Type type, float chance) : this(item1, item2, product, failProduct, action, type){
		this.chance = chance;
	}

	/// <summary>
	/// Full form, used by most of the table. This body runs last, after the fail-product-and-chance
	/// overload, the fail-product overload and the base. For the stone_chopper entry the base first
	/// sets chance 1 and knowledge 2, and then 0.85 and 10 replace them.
	/// </summary>
	private Recipe(Item item1, Item item2, Item[] product, Item failProduct, Action action, Recipe.Type type, float chance, int knowledge) : this(item1, item2, product, failProduct, action, type, chance){
		this.knowledge = knowledge;
	}

	/// <summary>
	/// Holds item types, not Recipe objects. Like recipes it is static, so every caller sees and
	/// changes the same list.
	/// </summary>
	public static List<Item.Type> knownRecipes = new List<Item.Type>(); //Recipes that the player can craft with their current knowledge

	/// <summary>
	/// Finds the entry for an offered pair of items. Neither argument may be null, since its
	/// ItemType is read at once. The result is the stored Recipe reference itself, so changing its
	/// fields changes the table entry.
	/// </summary>
	public static Recipe getRecipe(Item item1, Item item2){
		// Scans in insertion order. With an empty list, as before loadResources runs, the loop
		// body never runs and null is returned.
		foreach (Recipe recipe in recipes){
			// The offered order matches the entry's order. When both ingredients share a type, as
			// with stone_base and stone_base, this branch always handles the match.
			if (item1.ItemType == recipe.item1.ItemType && item2.ItemType == recipe.item2.ItemType){
				// Each offered stack must be at least the entry's stack; larger stacks pass. For
				// example, if the entry's second ingredient has Stack 4, offering 5 passes and
				// offering 3 fails.
				if (item1.Stack >= recipe.item1.Stack && item2.Stack >= recipe.item2.Stack){
					return recipe;
				}
				else {
					// A type match with too small a stack ends the search here. Later entries with
					// the same types are not tried, and null is returned.
					return null;
				}
			}
			else if (item1.ItemType == recipe.item2.ItemType && item2.ItemType == recipe.item1.ItemType){
				// Offering iron_ring first and iron_hammer second reaches the iron_body entry only
				// through this branch. There the rings' Stack is checked against that entry's ring
				// ingredient.
				if (item1.Stack >= recipe.item2.Stack && item2.Stack >= recipe.item1.Stack){
					return recipe;
				}
				else {
					// As above, the swapped-order type match alone settles the result, even when
					// the stacks fall short.
					return null;
				}
			}
		}
		// No entry has these two types in either order.
		return null;
	}

	/// <summary>
	/// Appends the whole table to recipes without clearing the list first. A second call adds every
	/// entry again behind the first set, and lookups still return the first copies. Within a group,
	/// the same material often appears once per tool, each as its own entry, because matching is by
	/// exact type.
	/// </summary>
	public static void loadResources(){
		//Stone
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_base), new Item[]{new Item(Item.Type.stone_chopper)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash,	Recipe.Type.craft, 0.85f, 10));
		// One stone_base with the chopper lists four products. stone_axe_head and
		// stone_shovel_head are the second ingredients of the two entries that follow.
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_chopper), new Item[]{new Item(Item.Type.stone_axe_head), new Item(Item.Type.stone_shovel_head), new Item(Item.Type.stone_useless3), new Item(Item.Type.stone_rectangular)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 4));
		// The axe head entry yields stone_handaxe and stone_pickaxe_head, and the shovel head
		// entry yields stone_scrapper and stone_heavy_spear_head. Each of these is in turn a
		// second ingredient further down this group.
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_axe_head), new Item[]{new Item(Item.Type.stone_handaxe), new Item(Item.Type.stone_pickaxe_head), new Item(Item.Type.stone_useless2)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_shovel_head), new Item[]{new Item(Item.Type.stone_useless4), new Item(Item.Type.stone_scrapper), new Item(Item.Type.stone_heavy_spear_head)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 6));
		// stone_arrow_head is listed with a count of 4 among single items. The stone_knife from
		// this entry is a tool ingredient in the wood, bone and antler sections.
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_handaxe), new Item[]{new Item(Item.Type.stone_arrow_head, 4), new Item(Item.Type.stone_useless1), new Item(Item.Type.stone_knife), new Item(Item.Type.stone_light_spear_head)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_pickaxe_head), new Item[]{new Item(Item.Type.stone_arrow_head, 4), new Item(Item.Type.stone_knife), new Item(Item.Type.stone_useless5), new Item(Item.Type.stone_scythe)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_scrapper), new Item[]{new Item(Item.Type.stone_light_spear_head), new Item(Item.Type.stone_useless6), new Item(Item.Type.stone_knife), new Item(Item.Type.stone_scythe)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_heavy_spear_head), new Item[]{new Item(Item.Type.stone_light_spear_head), new Item(Item.Type.stone_knife), new Item(Item.Type.stone_arrow_head, 4), new Item(Item.Type.stone_useless7)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.75f, 6));
		// Knife and light spear head both lead to stone_pen, at 0.6, the lowest chance in this
		// group, with knowledge 10.
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_knife), new Item[]{new Item(Item.Type.stone_pen)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.6f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_light_spear_head), new Item[]{new Item(Item.Type.stone_pen)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.6f, 10));
		// stone_rectangular, a product of the chopper entry, combines with either knife or handaxe
		// into stone_saw. The wood section uses that saw on wooden_trunk and wooden_plank.
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.stone_rectangular), new Item[]{new Item(Item.Type.stone_saw)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.9f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.stone_rectangular), new Item[]{new Item(Item.Type.stone_saw)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, 	Recipe.Type.craft, 0.9f, 10));

		// Head-and-shaft merges keep the head ingredient itself as the fail product. Their
		// knowledge values run 4, 4, 4, 6, 12 and 20, and all use chance 0.9 except the pickaxe at
		// 0.85.
		recipes.Add(new Recipe(new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.stone_shovel_head), new Item[]{new Item(Item.Type.stone_shovel)}, new Item(Item.Type.stone_shovel_head), Recipe.Action.generic, Recipe.Type.merge, 0.9f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.stone_heavy_spear_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.stone_spear_heavy)}, new Item(Item.Type.stone_heavy_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.9f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.stone_light_spear_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.stone_spear_light)}, new Item(Item.Type.stone_light_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.9f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.stone_axe_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.stone_axe)}, new Item(Item.Type.stone_axe_head), Recipe.Action.generic, Recipe.Type.merge, 0.9f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.stone_arrow_head), new Item(Item.Type.wooden_arrow_base), new Item[]{new Item(Item.Type.stone_arrow)}, new Item(Item.Type.stone_arrow_head), Recipe.Action.generic, Recipe.Type.merge, 0.9f, 12));
		recipes.Add(new Recipe(new Item(Item.Type.stone_pickaxe_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.stone_pickaxe)}, new Item(Item.Type.stone_pickaxe_head), Recipe.Action.generic, Recipe.Type.merge, 0.85f, 20));
		// copper_hammer with stone_base gives stone_brick, and two bricks then merge into
		// stone_brick_block in the next entry through the knowledge-only overload.
		recipes.Add(new Recipe(new Item(Item.Type.copper_hammer), new Item(Item.Type.stone_base), new Item[]{new Item(Item.Type.stone_brick)}, new Item(Item.Type.stone_flakes), Recipe.Action.stone_smash, Recipe.Type.craft, 0.9f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.stone_brick), new Item(Item.Type.stone_brick), new Item[]{new Item(Item.Type.stone_brick_block)}, Recipe.Action.generic, Recipe.Type.merge, 6));
		// stone_flakes, the fail product of most stone entries above, is an ingredient here
		// together with stone_base. Chance is 0.8 and knowledge stays 2.
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.stone_flakes), new Item[]{new Item(Item.Type.stone_pebbles)}, Recipe.Action.stone_smash, Recipe.Type.craft, 0.8f));

		// Copper and bronze heads merge with shafts in the same way as the stone heads, at chance
		// 0.8. Knowledge is 4 for each copper entry except the pickaxe at 8, and 8 for each bronze
		// entry.
		recipes.Add(new Recipe(new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.copper_shovel_head), new Item[]{new Item(Item.Type.copper_shovel)}, new Item(Item.Type.copper_shovel_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.copper_heavy_spear_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.copper_spear_heavy)}, new Item(Item.Type.copper_heavy_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.copper_light_spear_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.copper_spear_light)}, new Item(Item.Type.copper_light_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.copper_axe_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.copper_axe)}, new Item(Item.Type.copper_axe_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.copper_arrow_head), new Item(Item.Type.wooden_arrow_base), new Item[]{new Item(Item.Type.copper_arrow)}, new Item(Item.Type.copper_arrow_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.copper_pickaxe_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.copper_pickaxe)}, new Item(Item.Type.copper_pickaxe_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 8));
		// The copper_hammer made here is the tool in the stone_brick entry and in the first hot
		// iron block entry.
		recipes.Add(new Recipe(new Item(Item.Type.copper_hammer_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.copper_hammer)}, new Item(Item.Type.copper_hammer_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 4));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_spear_heavy_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.bronze_spear_heavy)}, new Item(Item.Type.bronze_spear_heavy_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_axe_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.bronze_axe)}, new Item(Item.Type.bronze_axe_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_pickaxe_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.bronze_pickaxe)}, new Item(Item.Type.bronze_pickaxe_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.bronze_hammer)}, new Item(Item.Type.bronze_hammer_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 8));
		// ore_copper and ore_tin merge into ore_bronze. The trailing 40 is an int, so it sets
		// knowledge 40 and leaves chance at 1.
		recipes.Add(new Recipe(new Item(Item.Type.ore_copper), new Item(Item.Type.ore_tin), new Item[]{new Item(Item.Type.ore_bronze)}, Recipe.Action.generic, Recipe.Type.merge, 40));

		//Iron
		recipes.Add(new Recipe(new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.iron_shovel_head), new Item[]{new Item(Item.Type.iron_shovel)}, new Item(Item.Type.iron_shovel_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_heavy_spear_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.iron_spear_heavy)}, new Item(Item.Type.iron_heavy_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_light_spear_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.iron_spear_light)}, new Item(Item.Type.iron_light_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_axe_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.iron_axe)}, new Item(Item.Type.iron_axe_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_arrow_head), new Item(Item.Type.wooden_arrow_base), new Item[]{new Item(Item.Type.iron_arrow)}, new Item(Item.Type.iron_arrow_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_pickaxe_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.iron_pickaxe)}, new Item(Item.Type.iron_pickaxe_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.iron_hammer)}, new Item(Item.Type.iron_hammer_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 6));
		// Four iron_ring with an iron or steel hammer make iron_body, and the fail product is
		// iron_ring with a count of 2. The steel hammer entry has chance 0.9 against 0.8.
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_ring, 4), new Item[]{new Item(Item.Type.iron_body)}, new Item(Item.Type.iron_ring, 2), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 30));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_ring, 4), new Item[]{new Item(Item.Type.iron_body)}, new Item(Item.Type.iron_ring, 2), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.9f, 30));
		// The same hot iron block is listed once per hammer, because matching is by exact item
		// type. Chance climbs with the hammer: copper 0.65, bronze 0.75, iron 0.8, steel 0.85.
		// Knowledge stays 10, and iron_flakes is the fail product.
		recipes.Add(new Recipe(new Item(Item.Type.copper_hammer), new Item(Item.Type.iron_block_hot), new Item[]{new Item(Item.Type.iron_hammer_head), new Item(Item.Type.iron_heavy_spear_head), new Item(Item.Type.iron_sheet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.65f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_block_hot), new Item[]{new Item(Item.Type.iron_hammer_head), new Item(Item.Type.iron_heavy_spear_head), new Item(Item.Type.iron_sheet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_block_hot), new Item[]{new Item(Item.Type.iron_hammer_head), new Item(Item.Type.iron_heavy_spear_head), new Item(Item.Type.iron_sheet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_block_hot), new Item[]{new Item(Item.Type.iron_hammer_head), new Item(Item.Type.iron_heavy_spear_head), new Item(Item.Type.iron_sheet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));
		// The hot heavy spear head entries start at the bronze hammer and have no copper entry.
		// Their three chances are 0.75, 0.8 and 0.85.
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_heavy_spear_head_hot), new Item[]{new Item(Item.Type.iron_arrow_head, 4), new Item(Item.Type.iron_light_spear_head), new Item(Item.Type.iron_knife)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_heavy_spear_head_hot), new Item[]{new Item(Item.Type.iron_arrow_head, 4), new Item(Item.Type.iron_light_spear_head), new Item(Item.Type.iron_knife)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_heavy_spear_head_hot), new Item[]{new Item(Item.Type.iron_arrow_head, 4), new Item(Item.Type.iron_light_spear_head), new Item(Item.Type.iron_knife)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));
		// The hot sheet lists seven products, the longest product list in the table. They include
		// iron_hand_gun and iron_bullet, which the hand gun entries near the end combine with
		// gunpowder.
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_sheet_hot), new Item[]{new Item(Item.Type.iron_saw), new Item(Item.Type.iron_helm), new Item(Item.Type.iron_shovel_head), new Item(Item.Type.iron_scythe_head), new Item(Item.Type.iron_hand_gun), new Item(Item.Type.iron_ring), new Item(Item.Type.iron_bullet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_sheet_hot), new Item[]{new Item(Item.Type.iron_saw), new Item(Item.Type.iron_helm), new Item(Item.Type.iron_shovel_head), new Item(Item.Type.iron_scythe_head), new Item(Item.Type.iron_hand_gun), new Item(Item.Type.iron_ring), new Item(Item.Type.iron_bullet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_sheet_hot), new Item[]{new Item(Item.Type.iron_saw), new Item(Item.Type.iron_helm), new Item(Item.Type.iron_shovel_head), new Item(Item.Type.iron_scythe_head), new Item(Item.Type.iron_hand_gun), new Item(Item.Type.iron_ring), new Item(Item.Type.iron_bullet)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));
		// Hot light spear heads give iron_needle, iron_awl and iron_fire_striker. iron_needle and
		// iron_awl reappear as tools in the cloth and rope entries.
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_light_spear_head_hot), new Item[]{new Item(Item.Type.iron_needle), new Item(Item.Type.iron_awl), new Item(Item.Type.iron_fire_striker)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_light_spear_head_hot), new Item[]{new Item(Item.Type.iron_needle), new Item(Item.Type.iron_awl), new Item(Item.Type.iron_fire_striker)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_light_spear_head_hot), new Item[]{new Item(Item.Type.iron_needle), new Item(Item.Type.iron_awl), new Item(Item.Type.iron_fire_striker)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));
		// Hot shovel heads become iron_axe_head and hot scythe heads become iron_pickaxe_head, and
		// each output feeds a head-and-shaft merge above.
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_shovel_head_hot), new Item[]{new Item(Item.Type.iron_axe_head)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_shovel_head_hot), new Item[]{new Item(Item.Type.iron_axe_head)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_shovel_head_hot), new Item[]{new Item(Item.Type.iron_axe_head)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_scythe_head_hot), new Item[]{new Item(Item.Type.iron_pickaxe_head)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_scythe_head_hot), new Item[]{new Item(Item.Type.iron_pickaxe_head)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_scythe_head_hot), new Item[]{new Item(Item.Type.iron_pickaxe_head)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));
		// Four iron_flakes, the fail product of the hot iron entries, are worked into iron_block,
		// again with iron_flakes as the fail product. Flakes from failed entries are thus an
		// ingredient here.
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.iron_flakes, 4), new Item[]{new Item(Item.Type.iron_block)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.iron_flakes, 4), new Item[]{new Item(Item.Type.iron_block)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.iron_flakes, 4), new Item[]{new Item(Item.Type.iron_block)}, new Item(Item.Type.iron_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.85f, 10));

		//Steel
		recipes.Add(new Recipe(new Item(Item.Type.steel_heavy_spear_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.steel_spear_heavy)}, new Item(Item.Type.steel_heavy_spear_head), Recipe.Action.generic, 	Recipe.Type.merge));
		recipes.Add(new Recipe(new Item(Item.Type.steel_axe_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.steel_axe)}, new Item(Item.Type.steel_axe_head), Recipe.Action.generic, 			Recipe.Type.merge));
		recipes.Add(new Recipe(new Item(Item.Type.steel_pickaxe_head), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.steel_pickaxe)}, new Item(Item.Type.steel_pickaxe_head), Recipe.Action.generic, 	Recipe.Type.merge));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.steel_hammer)}, new Item(Item.Type.steel_hammer_head), Recipe.Action.generic, 	Recipe.Type.merge));
		// ore_iron and coal merge into ore_steel with knowledge 50, the largest value in the
		// table. Chance stays 1.
		recipes.Add(new Recipe(new Item(Item.Type.ore_iron), new Item(Item.Type.coal), new Item[]{new Item(Item.Type.ore_steel)}, Recipe.Action.generic, 	Recipe.Type.merge, 50));
		// Hot steel block entries begin at the bronze hammer. Their chances of 0.6, 0.65 and 0.75
		// are lower than the matching iron entries' 0.75, 0.8 and 0.85.
		recipes.Add(new Recipe(new Item(Item.Type.bronze_hammer), new Item(Item.Type.steel_block_hot), new Item[]{new Item(Item.Type.steel_hammer_head), new Item(Item.Type.steel_heavy_spear_head), new Item(Item.Type.steel_sheet)}, new Item(Item.Type.steel_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.6f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hammer), new Item(Item.Type.steel_block_hot), new Item[]{new Item(Item.Type.steel_hammer_head), new Item(Item.Type.steel_heavy_spear_head), new Item(Item.Type.steel_sheet)}, new Item(Item.Type.steel_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.65f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.steel_block_hot), new Item[]{new Item(Item.Type.steel_hammer_head), new Item(Item.Type.steel_heavy_spear_head), new Item(Item.Type.steel_sheet)}, new Item(Item.Type.steel_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.75f, 10));
		// The remaining steel shaping entries accept only steel_hammer, and steel_flakes in fours
		// make steel_block.
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.steel_heavy_spear_head_hot), new Item[]{new Item(Item.Type.steel_knife)}, new Item(Item.Type.steel_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.7f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.steel_sheet_hot), new Item[]{new Item(Item.Type.steel_axe_head), new Item(Item.Type.steel_pickaxe_head), new Item(Item.Type.steel_helm), new Item(Item.Type.steel_body)}, new Item(Item.Type.steel_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.65f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_hammer), new Item(Item.Type.steel_flakes, 4), new Item[]{new Item(Item.Type.steel_block)}, new Item(Item.Type.steel_flakes), Recipe.Action.metal_working, 	Recipe.Type.craft, 0.8f, 10));

		// Wood shaping repeats each entry for six tools: stone_knife, stone_handaxe, copper_knife,
		// bronze_knife, iron_knife and steel_knife. In this block their chances are 0.7, 0.7, 0.8,
		// 0.9, 0.9 and 0.95. A long straight thin branch gives wooden_shaft_long plus
		// wooden_atlatl.
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.wooden_atlatl)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.wooden_atlatl)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.wooden_atlatl)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.wooden_atlatl)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.wooden_atlatl)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_long), new Item(Item.Type.wooden_atlatl)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.95f, 8));
		// A straight thin branch gives wooden_shaft_short with knowledge 6. That shaft is used by
		// the light spear and axe merges and by the iron and steel hammer merges.
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_branch_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_short)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_branch_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_short)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_branch_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_short)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_branch_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_short)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_branch_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_short)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 6));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_branch_straight_thin), new Item[]{new Item(Item.Type.wooden_shaft_short)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.95f, 6));
		// Cutting a long shaft gives wooden_arrow_base with a count of 4, and cutting a short
		// shaft in the entries that follow gives a count of 2. Arrow bases are the second
		// ingredient of every arrow merge in the table.
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.wooden_arrow_base, 4)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.wooden_arrow_base, 4)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.wooden_arrow_base, 4)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.wooden_arrow_base, 4)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.wooden_arrow_base, 4)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_shaft_long), new Item[]{new Item(Item.Type.wooden_arrow_base, 4)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.95f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.wooden_arrow_base, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.wooden_arrow_base, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.7f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.wooden_arrow_base, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.wooden_arrow_base, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.wooden_arrow_base, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 8));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.wooden_arrow_base, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.95f, 8));
		// These entries list wooden_bow_crude_unstrung and wooden_branch_straight_thin as products
		// of a cutting tool and a long straight thin branch, at chance 0.5 or 0.6 and knowledge
		// 10.
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_crude_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working,  Recipe.Type.craft, 0.5f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_crude_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, Recipe.Type.craft, 0.5f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.stone_scrapper), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_crude_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, Recipe.Type.craft, 0.6f, 10));
		// Rope strings the crude bow with chance 0.8 and knowledge 15, and a later entry does the
		// same for wooden_bow_unstrung.
		recipes.Add(new Recipe(new Item(Item.Type.wooden_bow_crude_unstrung), new Item(Item.Type.rope), new Item[]{new Item(Item.Type.wooden_bow_crude)}, new Item(Item.Type.wooden_branch), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 15));
		// The metal knives yield wooden_bow_unstrung rather than the crude blank, with chances
		// from 0.6 to 0.85.
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working,  Recipe.Type.craft, 0.6f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working,  Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working,  Recipe.Type.craft, 0.75f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_branch_long_straight_thin), new Item[]{new Item(Item.Type.wooden_bow_unstrung), new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working,  Recipe.Type.craft, 0.85f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.wooden_bow_unstrung), new Item(Item.Type.rope), new Item[]{new Item(Item.Type.wooden_bow)}, new Item(Item.Type.wooden_branch), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 15));
		// Saws split wooden_trunk into two wooden_plank, with a plank as fail product, and cut a
		// plank into two clubs and two long straight thin branches. Knowledge here is an explicit
		// 2, equal to the default.
		recipes.Add(new Recipe(new Item(Item.Type.stone_saw), new Item(Item.Type.wooden_trunk), new Item[]{new Item(Item.Type.wooden_plank, 2)}, new Item(Item.Type.wooden_plank), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.stone_saw), new Item(Item.Type.wooden_plank), new Item[]{new Item(Item.Type.wooden_club, 2), new Item(Item.Type.wooden_branch_long_straight_thin, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 2));
		// Clubs come from thick branches and are cut down into straight thin branches, which the
		// short shaft entries above take as input.
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_branch_thick), new Item[]{new Item(Item.Type.wooden_club)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_branch_thick), new Item[]{new Item(Item.Type.wooden_club)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.8f, 2));
		// Copper saw and copper knife entries use chance 0.85, bronze and iron 0.9, and steel
		// 0.95, all with knowledge 2.
		recipes.Add(new Recipe(new Item(Item.Type.copper_saw), new Item(Item.Type.wooden_trunk), new Item[]{new Item(Item.Type.wooden_plank, 2)}, new Item(Item.Type.wooden_plank), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.85f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.copper_saw), new Item(Item.Type.wooden_plank), new Item[]{new Item(Item.Type.wooden_club, 2), new Item(Item.Type.wooden_branch_long_straight_thin, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.85f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_branch_thick), new Item[]{new Item(Item.Type.wooden_club)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.85f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.85f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_branch_thick), new Item[]{new Item(Item.Type.wooden_club)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.iron_saw), new Item(Item.Type.wooden_trunk), new Item[]{new Item(Item.Type.wooden_plank, 2)}, new Item(Item.Type.wooden_plank), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.iron_saw), new Item(Item.Type.wooden_plank), new Item[]{new Item(Item.Type.wooden_club, 2), new Item(Item.Type.wooden_branch_long_straight_thin, 2)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_branch_thick), new Item[]{new Item(Item.Type.wooden_club)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.9f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_branch_thick), new Item[]{new Item(Item.Type.wooden_club)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.95f, 2));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_straight_thin)}, new Item(Item.Type.wooden_branch), Recipe.Action.wood_working, 	Recipe.Type.craft, 0.95f, 2));
		// Two planks merge into wooden_chest through the base constructor, giving chance 1,
		// knowledge 2 and no fail product.
		recipes.Add(new Recipe(new Item(Item.Type.wooden_plank), new Item(Item.Type.wooden_plank), new Item[]{new Item(Item.Type.wooden_chest)}, Recipe.Action.wood_working, 	Recipe.Type.merge));

		//Bone
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.bone), new Item[]{new Item(Item.Type.bone_awl), new Item(Item.Type.bone_needle), new Item(Item.Type.bone_arrow_head), new Item(Item.Type.bone_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.bone), new Item[]{new Item(Item.Type.bone_awl), new Item(Item.Type.bone_needle), new Item(Item.Type.bone_arrow_head), new Item(Item.Type.bone_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.7f));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.bone), new Item[]{new Item(Item.Type.bone_awl), new Item(Item.Type.bone_needle), new Item(Item.Type.bone_arrow_head), new Item(Item.Type.bone_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.bone), new Item[]{new Item(Item.Type.bone_awl), new Item(Item.Type.bone_needle), new Item(Item.Type.bone_arrow_head), new Item(Item.Type.bone_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.9f));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.bone), new Item[]{new Item(Item.Type.bone_awl), new Item(Item.Type.bone_needle), new Item(Item.Type.bone_arrow_head), new Item(Item.Type.bone_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.9f));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.bone), new Item[]{new Item(Item.Type.bone_awl), new Item(Item.Type.bone_needle), new Item(Item.Type.bone_arrow_head), new Item(Item.Type.bone_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.95f));
		// Bone heads merge with an arrow base or a short shaft, keep the head as the fail product,
		// and have chance 0.95.
		recipes.Add(new Recipe(new Item(Item.Type.bone_arrow_head), new Item(Item.Type.wooden_arrow_base), new Item[]{new Item(Item.Type.bone_arrow)}, new Item(Item.Type.bone_arrow_head), 	Recipe.Action.bone_carving, Recipe.Type.merge, 0.95f));
		recipes.Add(new Recipe(new Item(Item.Type.bone_spear_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.bone_light_spear)}, new Item(Item.Type.bone_spear_head), 	Recipe.Action.bone_carving, Recipe.Type.merge, 0.95f));
		// bone_awl turns wool into yarn, and a needle turns yarn into cloth and cloth into
		// cloth_body. The iron needle entries have chance 0.9 against 0.8 for bone.
		recipes.Add(new Recipe(new Item(Item.Type.bone_awl), new Item(Item.Type.wool), new Item[]{new Item(Item.Type.yarn)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.bone_needle), new Item(Item.Type.yarn), new Item[]{new Item(Item.Type.cloth)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.iron_needle), new Item(Item.Type.yarn), new Item[]{new Item(Item.Type.cloth)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.9f));
		recipes.Add(new Recipe(new Item(Item.Type.bone_needle), new Item(Item.Type.cloth), new Item[]{new Item(Item.Type.cloth_body)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.iron_needle), new Item(Item.Type.cloth), new Item[]{new Item(Item.Type.cloth_body)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.9f));
		// Two fur with a needle list fur_helm and fur_armour, with knowledge 10.
		recipes.Add(new Recipe(new Item(Item.Type.bone_needle), new Item(Item.Type.fur, 2), new Item[]{new Item(Item.Type.fur_helm), new Item(Item.Type.fur_armour)}, Recipe.Action.generic,		Recipe.Type.craft, 0.8f, 10));
		recipes.Add(new Recipe(new Item(Item.Type.iron_needle), new Item(Item.Type.fur, 2), new Item[]{new Item(Item.Type.fur_helm), new Item(Item.Type.fur_armour)}, Recipe.Action.generic,		Recipe.Type.craft, 0.9f, 10));
		// Salting cooked meat and grinding wheat use the base constructor, so both have chance 1
		// and knowledge 2. The wheat entry is a craft with stone_smash and pairs the wheat with
		// stone_base.
		recipes.Add(new Recipe(new Item(Item.Type.meat_cooked), new Item(Item.Type.ore_salt), new Item[]{new Item(Item.Type.meat_salted)}, Recipe.Action.generic, 	Recipe.Type.merge));
		recipes.Add(new Recipe(new Item(Item.Type.stone_base), new Item(Item.Type.food_wheat), new Item[]{new Item(Item.Type.food_flour)}, Recipe.Action.stone_smash,	Recipe.Type.craft));

		//ANTLER
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.antler), new Item[]{new Item(Item.Type.antler_half, 2)}, new Item(Item.Type.antler_half), Recipe.Action.bone_carving, Recipe.Type.craft, 0.7f));
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.antler), new Item[]{new Item(Item.Type.antler_half, 2)}, new Item(Item.Type.antler_half), Recipe.Action.bone_carving, Recipe.Type.craft, 0.7f));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.antler), new Item[]{new Item(Item.Type.antler_half, 2)}, new Item(Item.Type.antler_half), Recipe.Action.bone_carving, Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.antler), new Item[]{new Item(Item.Type.antler_half, 2)}, new Item(Item.Type.antler_half), Recipe.Action.bone_carving, Recipe.Type.craft, 0.9f));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.antler), new Item[]{new Item(Item.Type.antler_half, 2)}, new Item(Item.Type.antler_half), Recipe.Action.bone_carving, Recipe.Type.craft, 0.9f));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.antler), new Item[]{new Item(Item.Type.antler_half, 2)}, new Item(Item.Type.antler_half), Recipe.Action.bone_carving, Recipe.Type.craft, 0.95f));
		// Each antler_half lists four antler_arrow_head and one antler_spear_head, without a fail
		// product.
		recipes.Add(new Recipe(new Item(Item.Type.stone_handaxe), new Item(Item.Type.antler_half), new Item[]{new Item(Item.Type.antler_arrow_head, 4), new Item(Item.Type.antler_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.7f));
		recipes.Add(new Recipe(new Item(Item.Type.stone_knife), new Item(Item.Type.antler_half), new Item[]{new Item(Item.Type.antler_arrow_head, 4), new Item(Item.Type.antler_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.7f));
		recipes.Add(new Recipe(new Item(Item.Type.copper_knife), new Item(Item.Type.antler_half), new Item[]{new Item(Item.Type.antler_arrow_head, 4), new Item(Item.Type.antler_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.bronze_knife), new Item(Item.Type.antler_half), new Item[]{new Item(Item.Type.antler_arrow_head, 4), new Item(Item.Type.antler_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.85f));
		recipes.Add(new Recipe(new Item(Item.Type.iron_knife), new Item(Item.Type.antler_half), new Item[]{new Item(Item.Type.antler_arrow_head, 4), new Item(Item.Type.antler_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.85f));
		recipes.Add(new Recipe(new Item(Item.Type.steel_knife), new Item(Item.Type.antler_half), new Item[]{new Item(Item.Type.antler_arrow_head, 4), new Item(Item.Type.antler_spear_head)}, Recipe.Action.bone_carving, Recipe.Type.craft, 0.95f));
		// Antler heads merge into an arrow and a light spear at chance 0.8 with knowledge 2, and
		// that light spear then feeds the first atlatl entry.
		recipes.Add(new Recipe(new Item(Item.Type.antler_arrow_head), new Item(Item.Type.wooden_arrow_base), new Item[]{new Item(Item.Type.antler_arrow)}, new Item(Item.Type.antler_arrow_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f));
		recipes.Add(new Recipe(new Item(Item.Type.antler_spear_head), new Item(Item.Type.wooden_shaft_short), new Item[]{new Item(Item.Type.antler_light_spear)}, new Item(Item.Type.antler_spear_head), Recipe.Action.generic, Recipe.Type.merge, 0.8f));

		//Rope
		recipes.Add(new Recipe(new Item(Item.Type.bone_awl), new Item(Item.Type.flax), new Item[]{new Item(Item.Type.rope)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.7f, 5));
		recipes.Add(new Recipe(new Item(Item.Type.iron_awl), new Item(Item.Type.flax), new Item[]{new Item(Item.Type.rope)}, Recipe.Action.generic, 	Recipe.Type.craft, 0.9f, 5));
		recipes.Add(new Recipe(new Item(Item.Type.rope), new Item(Item.Type.rope), new Item[]{new Item(Item.Type.sling)}, new Item(Item.Type.rope), Recipe.Action.generic, Recipe.Type.merge, 0.8f, 10));
		// sulphur with charcoal gives gunpowder. The trailing 10 is knowledge, and chance stays 1.
		recipes.Add(new Recipe(new Item(Item.Type.sulphur), new Item(Item.Type.charcoal), new Item[]{new Item(Item.Type.gunpowder)}, Recipe.Action.generic, 	Recipe.Type.merge, 10));

		//ATLATL
		recipes.Add(new Recipe(new Item(Item.Type.antler_light_spear), new Item(Item.Type.wooden_atlatl), new Item[]{new Item(Item.Type.wooden_atlatl_antler_light_spear)}, Recipe.Action.instant, Recipe.Type.merge, 0));
		recipes.Add(new Recipe(new Item(Item.Type.stone_spear_light), new Item(Item.Type.wooden_atlatl), new Item[]{new Item(Item.Type.wooden_atlatl_stone_light_spear)}, Recipe.Action.instant, Recipe.Type.merge, 0));
		recipes.Add(new Recipe(new Item(Item.Type.bone_light_spear), new Item(Item.Type.wooden_atlatl), new Item[]{new Item(Item.Type.wooden_atlatl_bone_light_spear)}, Recipe.Action.instant, Recipe.Type.merge, 0));
		recipes.Add(new Recipe(new Item(Item.Type.copper_spear_light), new Item(Item.Type.wooden_atlatl), new Item[]{new Item(Item.Type.wooden_atlatl_copper_light_spear)}, Recipe.Action.instant, Recipe.Type.merge, 0));
		recipes.Add(new Recipe(new Item(Item.Type.iron_spear_light), new Item(Item.Type.wooden_atlatl), new Item[]{new Item(Item.Type.wooden_atlatl_iron_light_spear)}, Recipe.Action.instant, Recipe.Type.merge, 0));

		//IRON HAND GUN
		recipes.Add(new Recipe(new Item(Item.Type.iron_hand_gun), new Item(Item.Type.gunpowder), new Item[]{new Item(Item.Type.iron_hand_gun_gunpowder)}, Recipe.Action.instant, Recipe.Type.merge, 30));
		recipes.Add(new Recipe(new Item(Item.Type.iron_hand_gun_gunpowder), new Item(Item.Type.iron_bullet), new Item[]{new Item(Item.Type.iron_hand_gun_loaded)}, Recipe.Action.instant, Recipe.Type.merge, 30));

		// A club with sulphur merges into wooden_torch, with knowledge 30.
		recipes.Add(new Recipe(new Item(Item.Type.wooden_club), new Item(Item.Type.sulphur), new Item[]{new Item(Item.Type.wooden_torch)}, Recipe.Action.generic, 	Recipe.Type.merge, 30));
		// In these entries a lit torch or lit branch with a club or a branch gives
		// wooden_branch_lit, and with an unlit torch gives wooden_torch_lit. The trailing 0 again
		// sets knowledge 0 while chance stays 1, and none of these entries has a fail product.
		recipes.Add(new Recipe(new Item(Item.Type.wooden_torch_lit), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_lit)}, Recipe.Action.flame, 	Recipe.Type.craft, 0));
		recipes.Add(new Recipe(new Item(Item.Type.wooden_torch_lit), new Item(Item.Type.wooden_branch), new Item[]{new Item(Item.Type.wooden_branch_lit)}, Recipe.Action.flame, 	Recipe.Type.craft, 0));
		recipes.Add(new Recipe(new Item(Item.Type.wooden_branch_lit), new Item(Item.Type.wooden_club), new Item[]{new Item(Item.Type.wooden_branch_lit)}, Recipe.Action.flame, 	Recipe.Type.craft, 0));
		recipes.Add(new Recipe(new Item(Item.Type.wooden_branch_lit), new Item(Item.Type.wooden_branch), new Item[]{new Item(Item.Type.wooden_branch_lit)}, Recipe.Action.flame, 	Recipe.Type.craft, 0));
		recipes.Add(new Recipe(new Item(Item.Type.wooden_branch_lit), new Item(Item.Type.wooden_torch), new Item[]{new Item(Item.Type.wooden_torch_lit)}, Recipe.Action.flame, 	Recipe.Type.craft, 0));
		recipes.Add(new Recipe(new Item(Item.Type.wooden_torch_lit), new Item(Item.Type.wooden_torch), new Item[]{new Item(Item.Type.wooden_torch_lit)}, Recipe.Action.flame, 	Recipe.Type.craft, 0));
	}
}
