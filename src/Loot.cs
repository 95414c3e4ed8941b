/*
 * Describes what an object can drop: weighted candidate items, each tied to a required tool
 * ability, plus a count of remaining drops. dropLoot filters candidates by the tool, rolls each
 * one and lowers dropsLeft on a successful drop.
 */
using UnityEngine;

public class Loot
{
    public class Single
    {
        public Item item;
    	public int bias;
    	public Item.Tool.Ability.Type req;
        public Single(Item item, Item.Tool.Ability.Type req, int bias)
        {
            this.item = item;
            this.req = req;
            this.bias = bias;
        }
    }

    public int min;
    public int max;
    public int dropsLeft;
    public Single[] items;
    
    public Loot(Single[] items) 
    {
    	this.items = items;
    	this.min = this.max = 1;
    	this.dropsLeft = 1;
    }

    public Loot(Single[] items, int size) : this(items)
    {
        this.min = this.max = size;
        this.dropsLeft = size;
    }

    
    public Loot(Single[] items, int min, int max) : this(items)
    {
        this.min = min;
        this.max = max;
        // Integer Random.Range excludes its upper bound, so max+1 makes it inclusive: min 1, max 3
        // gives 1, 2 or 3 drops.
        this.dropsLeft = Random.Range(min,max+1);
    }
    
    public Loot(Item item, Item.Tool.Ability.Type req)
    {
        this.items = new Single[] {
            new Single(item, req, 1)
        };
        this.min = this.max = 1;
        this.dropsLeft = 1;
    }
    
    public static Loot UNBREAKABLE = new Loot (new Single[] {
        new Single(new Item(Item.Type.no_item), Item.Tool.Ability.Type.unbreakable, 1),
    });
    
    public Item dropLoot(Item.Tool tool) 
    {
		float value = -1;
		Single chosen = null;
		bool allowed = false;
		
		if (tool != null)
		{
			foreach(Single single in items)
			{
				if (tool.hasValidAbility(single))
				{
					if (!allowed)
					{
						// This efficiency roll runs once, at the first eligible candidate; with
						// efficiency 0.8, about one call in five returns an empty item and leaves
						// dropsLeft unchanged.
						if (Random.value > tool.getEfficiency(single.req))
						{
							return new Item(Item.Type.no_item);
						}
						allowed = true;
					}
					// Each candidate rolls between zero and its bias, and the highest roll wins,
					// so a larger bias favours that item.
					float r = Random.Range(0f, single.bias);
					if (r > value)
					{
						value = r;
						chosen = single;
					}
				}
			}
		} else {
			foreach(Single single in this.items)
			{
				// Without a tool, only items whose required ability is none are eligible.
				if (single.req == Item.Tool.Ability.Type.none)
				{
					float r = Random.Range(0f, single.bias);					
					if (r > value)
					{
						value = r;
						chosen = single;
					}
				}
			}
		}

		if (chosen == null)
		{
			// With no eligible candidate, the result is null and dropsLeft is not lowered.
			return null;
		}		

		this.dropsLeft--;
		
		return new Item (chosen.item);
	}
}
