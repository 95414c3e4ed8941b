/*
 * Runs one fixed-step tick of a fireplace or furnace block: it may burn one unit of a randomly
 * chosen fuel stack or nudge the fire level toward that fuel's strength, then advances cooking of
 * the item in the target slot and, on completion, moves the product in and refills the product
 * slot. State lives in the block's container slots and its Data word, whose low three bits hold
 * the fire level and bits 22 and up hold progress out of 1000. loadResources must fill the recipes
 * before update or getRecipe is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CookingUtility
{
	/// <summary>
	/// The burn mean is fuel^1.6 × FUEL_MEAN_LENGTH × FIXED_UPDATED_INTERVAL; fuel 4 gives 4^1.6 ≈
	/// 9.19, times 3 ≈ 27.6 intervals.
	/// </summary>
	public static readonly float FUEL_LEVEL_EXP = 1.6f;
	public static readonly int FUEL_MEAN_LENGTH = 3;
	public static readonly int FIREPLACE_MEAN_TIME_UPDATE = 5;
	public static readonly int FURNACE_MEAN_TIME_UPDATE = 10;
	
	/// <summary>
	/// Keyed by the item type in the cooking target slot; the no_item entry is the fallback for any
	/// type without its own recipe.
	/// </summary>
	static Dictionary<Item.Type, CookRecipe> recipes = new Dictionary<Item.Type, CookRecipe>();
	
	private CookingUtility()
	{
	}
	
	public static void update(Block b)
	{
		if(b == null || (b.BlockType != Block.Type.fireplace && b.BlockType != Block.Type.furnace))
		{
			return;
		}
		
		// A furnace at fire level 0 returns at once, so unlike a fireplace it cannot raise its own
		// fire from fuel.
		if(b.BlockType == Block.Type.furnace && (b.Data & 7) == 0)
		{
			return;
		}

		{
			Item fuelItem = null;
			int fuelIndex = -1;
			float bestRoll = -1.0f;
			// Picks one occupied fuel slot uniformly at random by keeping the highest roll; slots
			// from COOKING_TARGET up are not fuel.
			for(int i = 0; i < Block.COOKING_TARGET; ++i)
			{
				if(b.container[i] != null)
				{
					float roll = UnityEngine.Random.value;
					if(roll > bestRoll)
					{
						fuelItem = b.container[i];
						fuelIndex = i;
						bestRoll = roll;
					}
				}
			}
			if(fuelItem != null)
			{
				// Stronger fuel gives a larger mean passed to Utility.MTTH; on a hit one unit of
				// the chosen stack is used up, and the last unit empties the slot.
				double prob = Utility.MTTH(Mathf.Pow(fuelItem.fuel, FUEL_LEVEL_EXP)*FUEL_MEAN_LENGTH*Game.FIXED_UPDATED_INTERVAL);
				if(UnityEngine.Random.value < prob)
				{
					if(b.container[fuelIndex].Stack > 1)
					{
						b.container[fuelIndex].Stack -= 1;
					}
					else
					{
						b.container[fuelIndex] = null;
					}
				}
				else
				{
					double probFire = Utility.MTTH(FIREPLACE_MEAN_TIME_UPDATE * Game.FIXED_UPDATED_INTERVAL);
					if(UnityEngine.Random.value < probFire)
					{
						// The fire moves one level per hit toward fuel/2 capped at 5: fuel 7
						// targets 3, so a fire at 1 rises to 2; the += cannot carry into bit 3
						// because the level is at most 4 when it rises.
						int expectedFireLevel = fuelItem.fuel / 2;
						if (expectedFireLevel > 5)
						{
							expectedFireLevel = 5;
						}
						int updatedFireLevel = expectedFireLevel;
						if(updatedFireLevel > (b.Data & 7))
						{
							b.Data += 1;
						}
						else if(updatedFireLevel < (b.Data & 7) && (b.Data & 7) > 0)
						{
							b.Data -= 1;
						}
					}
				}
			}
			else
			{
				b.Data = b.Data & ~(uint)7; //clear fire level
			}
		}
		
		//cook
		Item cookTarget = b.container[Block.COOKING_TARGET];
		if(cookTarget != null)
		{
			CookRecipe curr = getRecipe(cookTarget);
			if(b.container[Block.COOKING_TARGET] != null)
			{
				int effectiveLength = getEffectiveLength(curr.length*Game.FIXED_UPDATED_INTERVAL, b);
				// A furnace counts one level hotter than stored, so a stored 4 meets a minimum of
				// 5.
				uint effectiveFireLevel = ((b.BlockType == Block.Type.furnace) ? ((b.Data & 7) + 1) : (b.Data & 7));
				
				if(effectiveFireLevel == 1 && b.BlockType == Block.Type.furnace)
				{
					return;
				}
				
				// 1000 needs ten bits, exactly what remains of the 32-bit Data above bit 22.
				uint progress = b.Data >> 22;
				// Every loaded recipe needs at least level 1, so a cold fireplace never advances
				// and the -1 from getEffectiveLength never reaches the step.
				if(effectiveFireLevel >= curr.minFireLevel)
				{
					// 1000 divided by the effective length, rounded: length 100 adds 10 per tick
					// and finishes in 100 ticks; length 3 adds 333 and finishes on the fourth tick
					// after the clamp.
					uint progressStep = (uint)Mathf.RoundToInt(1.0f / effectiveLength * 1000.0f); 
					progress += progressStep;
					if(progress > 1000)
					{
						progress = 1000;
					}
					// 4194303 is 2^22-1, so the fire level and other low bits stay and only
					// progress is replaced.
					b.Data = (b.Data & 4194303) | progress << 22;
				}
				if(progress >= 1000)
				{
					Debug.Log("Done. Progress: "+(b.Data>>22));
					// The target slot takes the product slot's item, so meat_raw becomes
					// meat_cooked and the refill below sets the product slot to meat_burnt.
					b.container[Block.COOKING_TARGET] = b.container[Block.COOKING_PRODUCT];
					// The first time a product type is made, the first recipe found that lists it
					// awards its knowledge and marks the type known.
					if(!Recipe.knownRecipes.Contains(b.container[Block.COOKING_PRODUCT].ItemType))
					{
						bool learned = false;
						foreach(KeyValuePair<Item.Type, CookRecipe> i in recipes)
						{
							foreach(Item j in i.Value.products)
							{
								if(j.ItemType == b.container[Block.COOKING_PRODUCT].ItemType)
								{
									Player.knowledge += i.Value.knowledge;
									Recipe.knownRecipes.Add(j.ItemType);
									UI.ActiveHint = UI.Sprite.hint_exclamation;
									learned = true;
									break;
								}
							}
							if(learned)
							{
								break;
							}
						}
					}
					// Ash is the end of the chain, so the ash product slot is left as is rather
					// than refilled.
					// The product slot is refilled with the first product of the new target's
					// recipe; a recipe with no products leaves it as it is.
					Item[] refill = getRecipe(b.container[Block.COOKING_TARGET]).products;
					if(b.container[Block.COOKING_PRODUCT].ItemType != Item.Type.ash && refill.Length > 0)
					{
						b.container[Block.COOKING_PRODUCT] = new Item(refill[0]);
					}
                    // Only progress is cleared, so the fire level carries into the next item's
                    // cooking.
                    b.Data = (b.Data & 4194303); //clear progress
				}
			}
		}
	}
	
	public static CookRecipe getRecipe(Item target)
	{
		// Types with no recipe cook to ash through the no_item entry; this lookup throws
		// KeyNotFoundException if loadResources has not run.
		return (recipes.ContainsKey(target.ItemType)) ? recipes[target.ItemType] : recipes[Item.Type.no_item];
	}
	
	/// <summary>
	/// Scans the full container width, the same fuel slots as the fuel loop, since CONTAINER_WIDTH
	/// equals COOKING_TARGET.
	/// </summary>
	public static bool hasFuel(Block b)
	{
		for(int i = 0; i < Block.CONTAINER_WIDTH; ++i)
		{
			if(b.container[i] != null)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Higher fire shortens cooking: level 1 doubles the length, 3 keeps it, 5 halves it (as
	/// does a furnace's 6, its stored 5); 100 becomes 200, 100, 50.
	/// </summary>
	public static int getEffectiveLength(int baseLength, Block b)
	{
		uint fireLevel = (b.Data & 7);
		if(b.BlockType == Block.Type.furnace)
		{
			fireLevel = (fireLevel <= 0) ? 0 : fireLevel + 1;
		}
		if(fireLevel == 1)
		{
			return (2*baseLength);
		}
		if(fireLevel == 2)
		{
			return (int)(1.5*baseLength);
		}
		if(fireLevel == 3)
		{
			return (1*baseLength);
		}
		if(fireLevel == 4)
		{
			return (int)(0.75*baseLength);
		}
		if(fireLevel >= 5)
		{
			return (int)(0.5*baseLength);
		}
		// Only level 0 gets here, and update never uses the result because no recipe accepts level
		// 0.
		return -1;
	}
	
	/// <summary>
	/// minFireLevel is compared with the effective level (furnace +1), length is scaled by
	/// FIXED_UPDATED_INTERVAL and the fire level, only the first product refills the product slot,
	/// and knowledge is granted when a product is first learned.
	/// </summary>
	public class CookRecipe
	{
		public int minFireLevel;
		public int length;
		public Item[] products;
		public int knowledge;
		
		public CookRecipe(Item[] products, int minFireLevel, int length, int knowledge)
		{
			this.products = products;
			this.minFireLevel = minFireLevel;
			this.length = length;
			this.knowledge = knowledge;
		}
		
		public CookRecipe(int minFireLevel, int length):this(new Item[0], minFireLevel, length, 0)
		{}
	}
	
	/// <summary>
	/// Must run only once: a second call makes Dictionary.Add throw ArgumentException on keys that
	/// already exist.
	/// </summary>
	public static void loadResources()
	{
		recipes.Add(Item.Type.no_item, new CookRecipe(new Item[]{new Item(Item.Type.ash)}, 1, 30, 0));
		// Ash needs fire level 999, which no block reaches, so ash in the target slot never
		// progresses.
		recipes.Add(Item.Type.ash, new CookRecipe(999, 10));
		
		recipes.Add(Item.Type.meat_raw, new CookRecipe(new Item[]{new Item(Item.Type.meat_cooked)}, 2, 10, 20));
		recipes.Add(Item.Type.food_flour, new CookRecipe(new Item[]{new Item(Item.Type.food_bread)}, 2, 15, 10));
		recipes.Add(Item.Type.sulphur, new CookRecipe(new Item[]{new Item(Item.Type.ash)}, 1, 2, 1));
		recipes.Add(Item.Type.gunpowder, new CookRecipe(new Item[]{new Item(Item.Type.ash)}, 1, 1, 1));
		
		recipes.Add(Item.Type.ore_copper, new CookRecipe(new Item[]{
			new Item(Item.Type.copper_axe_head), new Item(Item.Type.copper_arrow_head, 4), new Item(Item.Type.copper_heavy_spear_head), new Item(Item.Type.copper_light_spear_head),
			new Item(Item.Type.copper_pickaxe_head), new Item(Item.Type.copper_knife), new Item(Item.Type.copper_hammer_head), new Item(Item.Type.copper_shovel_head), new Item(Item.Type.copper_saw),
			new Item(Item.Type.copper_helm), new Item(Item.Type.copper_body)}, 3, 25, 10));
		recipes.Add(Item.Type.copper_axe_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_arrow_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_heavy_spear_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_light_spear_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_pickaxe_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_knife, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_hammer_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_shovel_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_saw, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_helm, new CookRecipe(2, 7));
		recipes.Add(Item.Type.copper_body, new CookRecipe(2, 7));
		
		recipes.Add(Item.Type.ore_bronze, new CookRecipe(new Item[]{
			new Item(Item.Type.bronze_axe_head), new Item(Item.Type.bronze_spear_heavy_head), new Item(Item.Type.bronze_pickaxe_head),
			new Item(Item.Type.bronze_knife), new Item(Item.Type.bronze_hammer_head), new Item(Item.Type.bronze_helm), new Item(Item.Type.bronze_body)}, 3, 25, 10));
		recipes.Add(Item.Type.bronze_axe_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.bronze_spear_heavy_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.bronze_pickaxe_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.bronze_knife, new CookRecipe(2, 7));
		recipes.Add(Item.Type.bronze_hammer_head, new CookRecipe(2, 7));
		recipes.Add(Item.Type.bronze_helm, new CookRecipe(2, 7));
		recipes.Add(Item.Type.bronze_body, new CookRecipe(2, 7));
		
		recipes.Add(Item.Type.ore_iron, new CookRecipe(new Item[]{new Item(Item.Type.iron_block_hot)}, 5, 25, 50));
		recipes.Add(Item.Type.iron_block, new CookRecipe(new Item[]{new Item(Item.Type.iron_block_hot)}, 5, 5, 0));
		recipes.Add(Item.Type.iron_hammer_head, new CookRecipe(new Item[]{new Item(Item.Type.iron_block_hot)}, 5, 5, 0));
		recipes.Add(Item.Type.iron_heavy_spear_head, new CookRecipe(new Item[]{new Item(Item.Type.iron_heavy_spear_head_hot)}, 5, 5, 10));
		recipes.Add(Item.Type.iron_sheet, new CookRecipe(new Item[]{new Item(Item.Type.iron_sheet_hot)}, 5, 5, 10));
		recipes.Add(Item.Type.iron_light_spear_head, new CookRecipe(new Item[]{new Item(Item.Type.iron_light_spear_head_hot)}, 5, 5, 6));
		recipes.Add(Item.Type.iron_shovel_head, new CookRecipe(new Item[]{new Item(Item.Type.iron_shovel_head_hot)}, 5, 5, 6));
		recipes.Add(Item.Type.iron_scythe_head, new CookRecipe(new Item[]{new Item(Item.Type.iron_scythe_head_hot)}, 5, 5, 6));

		recipes.Add(Item.Type.ore_steel, new CookRecipe(new Item[]{new Item(Item.Type.steel_block_hot)}, 5, 25, 40));
		recipes.Add(Item.Type.steel_block, new CookRecipe(new Item[]{new Item(Item.Type.steel_block_hot)}, 5, 5, 0));
		recipes.Add(Item.Type.steel_hammer_head, new CookRecipe(new Item[]{new Item(Item.Type.steel_block_hot)}, 5, 5, 0));
		recipes.Add(Item.Type.steel_heavy_spear_head, new CookRecipe(new Item[]{new Item(Item.Type.steel_heavy_spear_head_hot)}, 5, 5, 10));
		recipes.Add(Item.Type.steel_sheet, new CookRecipe(new Item[]{new Item(Item.Type.steel_sheet_hot)}, 5, 5, 10));
		
		recipes.Add(Item.Type.meat_cooked, new CookRecipe(new Item[]{new Item(Item.Type.meat_burnt)}, 1, 15, 1));
		
		// A trunk yields a stack of two charcoal; thick branches and planks yield one.
		recipes.Add(Item.Type.wooden_trunk, new CookRecipe(new Item[]{new Item(Item.Type.charcoal, 2)}, 4, 60, 40));
		recipes.Add(Item.Type.wooden_branch_thick, new CookRecipe(new Item[]{new Item(Item.Type.charcoal)}, 4, 60, 40));
		recipes.Add(Item.Type.wooden_plank, new CookRecipe(new Item[]{new Item(Item.Type.charcoal)}, 4, 60, 40));
		
		recipes.Add(Item.Type.wooden_club, new CookRecipe(new Item[]{new Item(Item.Type.wooden_branch_lit)}, 1, 2, 2));
		recipes.Add(Item.Type.wooden_branch, new CookRecipe(new Item[]{new Item(Item.Type.wooden_branch_lit)}, 1, 2, 2));
		recipes.Add(Item.Type.wooden_torch, new CookRecipe(new Item[]{new Item(Item.Type.wooden_torch_lit)}, 1, 2, 2));
	}
}
