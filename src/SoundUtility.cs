/*
 * Holds the game's shared audio clips as static fields and picks among them for crafting, tool
 * hits and loot. loadResources fills every field by asset name from Resources, and until it runs
 * each field, and so each lookup result, is null. The lookup methods only read these shared
 * fields, mapping a recipe action, a tool ability type or a loot entry to one clip, with a generic
 * clip as the fallback.
 */
using UnityEngine;

/*******************************************************************************
 * SoundUtility.cs
 * 
 * Provides relevant audio fields involved in gameplay, including combat,
 * crafting, item management, and menu control
 *********************************************************************************/
public class SoundUtility
{
	/// <summary>
	/// Public and writable, so any code can swap a clip after loading, and every later lookup then
	/// returns the new one.
	/// </summary>
	public static AudioClip menu_selector;
	public static AudioClip menu_select;
	public static AudioClip menu_back;
	public static AudioClip menu_error;
	public static AudioClip item_pickup;
	public static AudioClip item_drop;
	public static AudioClip item_drop_3d;
	public static AudioClip item_move;
	public static AudioClip consume;
	public static AudioClip craft_bone;
	public static AudioClip craft_fire;
	public static AudioClip craft_generic;
	public static AudioClip craft_metal;
	public static AudioClip craft_new;
	public static AudioClip craft_stone;
	public static AudioClip craft_wood;
	public static AudioClip craft_fail;
	public static AudioClip projectile_thrown;
	public static AudioClip projectile_launcher;
	public static AudioClip projectile_gun;
	public static AudioClip hit_generic;
	public static AudioClip hit_mob;
	public static AudioClip hit_wood;
	public static AudioClip hit_stone;
	public static AudioClip hit_fail;
	public static AudioClip death_high;
	public static AudioClip death_med;
	public static AudioClip death_low;
	public static AudioClip fire;

	/// <summary>
	/// The private constructor blocks instances, since all state and behaviour here is static.
	/// </summary>
	private SoundUtility ()
	{
	}

	/// <summary>
	/// Five actions get their own clip, and any other action falls through to craft_generic. For
	/// example, flame returns craft_fire, while an action not listed here returns craft_generic.
	/// </summary>
	public static AudioClip getRecipeAudio (Recipe.Action a)
	{
		if (a == Recipe.Action.bone_carving)
			return craft_bone;
		else if (a == Recipe.Action.flame)
			return craft_fire;
		else if (a == Recipe.Action.metal_working)
			return craft_metal;
		else if (a == Recipe.Action.stone_smash)
			return craft_stone;
		else if (a == Recipe.Action.wood_working)
			return craft_wood;
		else
			return craft_generic;
	}

	public static AudioClip getAbilitySound (Item.Tool.Ability.Type a)
	{
		// chisel, stone_hit and stone_destroy all share hit_stone. Any type not named here,
		// including none, gets hit_generic.
		if (a == Item.Tool.Ability.Type.chisel || a == Item.Tool.Ability.Type.stone_hit || a == Item.Tool.Ability.Type.stone_destroy)
			return hit_stone;
		else if (a == Item.Tool.Ability.Type.animal_cut)
			return hit_mob;
		else if (a == Item.Tool.Ability.Type.wood_hit || a == Item.Tool.Ability.Type.wood_destroy)
			return hit_wood;
		else
			return hit_generic;
	}

	public static AudioClip getLootSound (Loot l)
	{
		// Only the first item's req decides the sound, so items after it are ignored. An empty
		// array passes Type.none, which yields hit_generic, but a null loot or items array throws
		// instead.
		if (l.items.Length > 0)
			return getAbilitySound (l.items [0].req);
		else	//no items?
			return getAbilitySound (Item.Tool.Ability.Type.none);
	}

	//This can only be performed from the main thread
	public static void loadResources ()
	{
		// The cast with as returns null rather than throwing when an asset is missing or is not an
		// AudioClip. Some asset names differ from their field names, such as pickup, drop, drop_3d
		// and inv_move.
		menu_select = Resources.Load ("menu_select") as AudioClip;
		menu_selector = Resources.Load ("menu_selector") as AudioClip;
		menu_back = Resources.Load ("menu_back") as AudioClip;
		menu_error = Resources.Load ("menu_error") as AudioClip;
		item_pickup = Resources.Load ("pickup") as AudioClip;
		item_drop = Resources.Load ("drop") as AudioClip;
		item_drop_3d = Resources.Load ("drop_3d") as AudioClip;
		item_move = Resources.Load ("inv_move") as AudioClip;
		consume = Resources.Load ("consume") as AudioClip;
		craft_bone = Resources.Load ("craft_bone") as AudioClip;
		craft_fire = Resources.Load ("craft_fire") as AudioClip;
		craft_generic = Resources.Load ("craft_generic") as AudioClip;
		craft_metal = Resources.Load ("craft_metal") as AudioClip;
		craft_new = Resources.Load ("craft_new") as AudioClip;
		craft_stone = Resources.Load ("craft_stone") as AudioClip;
		craft_wood = Resources.Load ("craft_wood") as AudioClip;
		craft_fail = Resources.Load ("craft_fail") as AudioClip;
		projectile_thrown = Resources.Load ("projectile_thrown") as AudioClip;
		projectile_launcher = Resources.Load ("projectile_launcher") as AudioClip;
		projectile_gun = Resources.Load ("projectile_gun") as AudioClip;
		hit_generic = Resources.Load ("hit_generic") as AudioClip;
		hit_mob = Resources.Load ("hit_mob") as AudioClip;
		hit_wood = Resources.Load ("hit_wood") as AudioClip;
		hit_stone = Resources.Load ("hit_stone") as AudioClip;
		hit_fail = Resources.Load ("hit_fail") as AudioClip;
		death_high = Resources.Load ("death_high") as AudioClip;
		death_med = Resources.Load ("death_med") as AudioClip;
		death_low = Resources.Load ("death_low") as AudioClip;
		// The fire field is loaded from the asset named fire_loop, not from one named fire.
		fire = Resources.Load ("fire_loop") as AudioClip;
	}
}
