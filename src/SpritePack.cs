/*
 * Builds a static library of character sprite textures. For every SpritePack.Type, loadResources
 * loads a dictionary from Mob.Frame to a texture read from Resources under a per-type file prefix.
 * loadSingleType fills one such dictionary with walking, attack, launcher and death frames. It
 * then derives four hurt frames from frames it has already added, using buildHurtTexture to copy a
 * texture and tint its visible pixels red. loadResources calls Add on the shared, pre-created
 * table, so it must run only once: a second call throws on duplicate keys.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// The class holds no instance state. All sprite data lives in the static textures table, keyed
/// first by body, head or tool type and then by animation frame.
/// </summary>
public class SpritePack
{
    /** TEXTURE LIBRARY **/
    public static Dictionary<Type, Dictionary<Mob.Frame, Texture2D>> textures = new Dictionary<Type, Dictionary<Mob.Frame, Texture2D>>();


    /// <summary>
    /// The type argument is ignored and nothing is stored.
    /// </summary>
    public SpritePack(Type type)
    {
    }

    /** BODY TEXTURES **/
    public static void loadResources()
    {
        /* loads body textures */
        Dictionary<Mob.Frame, Texture2D> textureDic = new Dictionary<Mob.Frame, Texture2D>();
        // Each type gets a fresh dictionary before its frames load. Reusing one dictionary across
        // types would make loadSingleType's Add calls throw on the repeated frame keys.
        loadSingleType(textureDic, Type.body_empty, "player_b_empty_");
        textures.Add(Type.body_empty, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.body_fur, "player_b_fur_");
        textures.Add(Type.body_fur, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        // body_cloth loads from files with the player_b_wool_ prefix, so here the type name and
        // the file prefix differ.
        loadSingleType(textureDic, Type.body_cloth, "player_b_wool_");
        textures.Add(Type.body_cloth, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.body_copper, "player_b_copper_");
        textures.Add(Type.body_copper, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.body_bronze, "player_b_bronze_");
        textures.Add(Type.body_bronze, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.body_iron, "player_b_iron_");
        textures.Add(Type.body_iron, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.body_steel, "player_b_steel_");
        textures.Add(Type.body_steel, textureDic);

        /** HEAD TEXTURES **/
        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        // Each head material has a plain set and two numbered variants, and each variant has its
        // own prefix. For example, head_fur_1 loads player_h_fur_1_2_0 for up_0.
        loadSingleType(textureDic, Type.head_empty, "player_h_empty_");
        textures.Add(Type.head_empty, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_empty_1, "player_h_empty_1_");
        textures.Add(Type.head_empty_1, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_empty_2, "player_h_empty_2_");
        textures.Add(Type.head_empty_2, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_fur, "player_h_fur_");
        textures.Add(Type.head_fur, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_fur_1, "player_h_fur_1_");
        textures.Add(Type.head_fur_1, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_fur_2, "player_h_fur_2_");
        textures.Add(Type.head_fur_2, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_copper, "player_h_copper_");
        textures.Add(Type.head_copper, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_copper_1, "player_h_copper_1_");
        textures.Add(Type.head_copper_1, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_copper_2, "player_h_copper_2_");
        textures.Add(Type.head_copper_2, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_iron, "player_h_iron_");
        textures.Add(Type.head_iron, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_iron_1, "player_h_iron_1_");
        textures.Add(Type.head_iron_1, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_iron_2, "player_h_iron_2_");
        textures.Add(Type.head_iron_2, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_bronze, "player_h_bronze_");
        textures.Add(Type.head_bronze, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_bronze_1, "player_h_bronze_1_");
        textures.Add(Type.head_bronze_1, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_bronze_2, "player_h_bronze_2_");
        textures.Add(Type.head_bronze_2, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_steel, "player_h_steel_");
        textures.Add(Type.head_steel, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_steel_1, "player_h_steel_1_");
        textures.Add(Type.head_steel_1, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.head_steel_2, "player_h_steel_2_");
        textures.Add(Type.head_steel_2, textureDic);

        /** TOOL TEXTURES **/
        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        // Tool and weapon prefixes have no player_ part but follow the same frame naming as bodies
        // and heads.
        loadSingleType(textureDic, Type.generic_tool, "generic_tool_");
        textures.Add(Type.generic_tool, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.stone_basic, "stone_basic_");
        textures.Add(Type.stone_basic, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.copper_basic, "copper_basic_");
        textures.Add(Type.copper_basic, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.bronze_basic, "bronze_basic_");
        textures.Add(Type.bronze_basic, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.iron_basic, "iron_basic_");
        textures.Add(Type.iron_basic, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.steel_basic, "steel_basic_");
        textures.Add(Type.steel_basic, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.stone_shafted, "stone_shafted_");
        textures.Add(Type.stone_shafted, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.copper_shafted, "copper_shafted_");
        textures.Add(Type.copper_shafted, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.bronze_shafted, "bronze_shafted_");
        textures.Add(Type.bronze_shafted, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.iron_shafted, "iron_shafted_");
        textures.Add(Type.iron_shafted, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.steel_shafted, "steel_shafted_");
        textures.Add(Type.steel_shafted, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.stone_spear, "stone_spear_");
        textures.Add(Type.stone_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.bone_spear, "bone_spear_");
        textures.Add(Type.bone_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.antler_spear, "antler_spear_");
        textures.Add(Type.antler_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.copper_spear, "copper_spear_");
        textures.Add(Type.copper_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.bronze_spear, "bronze_spear_");
        textures.Add(Type.bronze_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.iron_spear, "iron_spear_");
        textures.Add(Type.iron_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.steel_spear, "steel_spear_");
        textures.Add(Type.steel_spear, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.bow, "bow_");
        textures.Add(Type.bow, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        loadSingleType(textureDic, Type.gun, "gun_");
        textures.Add(Type.gun, textureDic);

        textureDic = new Dictionary<Mob.Frame, Texture2D>();
        // wood_basic loads from the shorter wood_ prefix.
        loadSingleType(textureDic, Type.wood_basic, "wood_");
        textures.Add(Type.wood_basic, textureDic);

    }

    /// <summary>
    /// Adds 29 frames to the given dictionary. That dictionary must not already hold any of them,
    /// because Add throws on a duplicate key. The type argument only decides which frame the hurt
    /// textures are built from.
    /// </summary>
    public static void loadSingleType(Dictionary<Mob.Frame, Texture2D> dictionary, Type type, string name)
    {
        //  INFO: Dictionary will load all from this file

        dictionary.Add(Mob.Frame.up_0, (Texture2D)Resources.Load(name + "2_0"));
        // File names are the prefix plus direction digit, underscore and step, with direction 0
        // down, 1 right, 2 up and 3 left. Attack frames put att_ before the digit, so prefix bow_
        // with left_att_1 loads bow_att_3_1.
        dictionary.Add(Mob.Frame.down_0, (Texture2D)Resources.Load(name + "0_0"));
        dictionary.Add(Mob.Frame.left_0, (Texture2D)Resources.Load(name + "3_0"));
        dictionary.Add(Mob.Frame.right_0, (Texture2D)Resources.Load(name + "1_0"));

        dictionary.Add(Mob.Frame.up_1, (Texture2D)Resources.Load(name + "2_1"));
        dictionary.Add(Mob.Frame.up_2, (Texture2D)Resources.Load(name + "2_2"));

        dictionary.Add(Mob.Frame.up_att_0, (Texture2D)Resources.Load(name + "att_2_0"));
        dictionary.Add(Mob.Frame.up_att_1, (Texture2D)Resources.Load(name + "att_2_1"));

        dictionary.Add(Mob.Frame.down_1, (Texture2D)Resources.Load(name + "0_1"));
        dictionary.Add(Mob.Frame.down_2, (Texture2D)Resources.Load(name + "0_2"));

        dictionary.Add(Mob.Frame.down_att_0, (Texture2D)Resources.Load(name + "att_0_0"));
        dictionary.Add(Mob.Frame.down_att_1, (Texture2D)Resources.Load(name + "att_0_1"));

        dictionary.Add(Mob.Frame.left_1, (Texture2D)Resources.Load(name + "3_1"));
        dictionary.Add(Mob.Frame.left_2, (Texture2D)Resources.Load(name + "3_2"));

        dictionary.Add(Mob.Frame.left_att_0, (Texture2D)Resources.Load(name + "att_3_0"));
        dictionary.Add(Mob.Frame.left_att_1, (Texture2D)Resources.Load(name + "att_3_1"));

        dictionary.Add(Mob.Frame.right_1, (Texture2D)Resources.Load(name + "1_1"));
        dictionary.Add(Mob.Frame.right_2, (Texture2D)Resources.Load(name + "1_2"));

        dictionary.Add(Mob.Frame.right_att_0, (Texture2D)Resources.Load(name + "att_1_0"));
        dictionary.Add(Mob.Frame.right_att_1, (Texture2D)Resources.Load(name + "att_1_1"));


        // Empty and fur heads tint their standing frame 0 for the hurt pose, while every other
        // type tints walking frame 1. Both branches read entries added above, so this step must
        // stay after them or the indexer throws KeyNotFoundException.
        if (type == Type.head_empty || type == Type.head_empty_1 || type == Type.head_empty_2 || type == Type.head_fur || type == Type.head_fur_1 || type == Type.head_fur_2)
        {
            dictionary.Add(Mob.Frame.up_hurt, buildHurtTexture(dictionary[Mob.Frame.up_0]));
            dictionary.Add(Mob.Frame.down_hurt, buildHurtTexture(dictionary[Mob.Frame.down_0]));
            dictionary.Add(Mob.Frame.left_hurt, buildHurtTexture(dictionary[Mob.Frame.left_0]));
            dictionary.Add(Mob.Frame.right_hurt, buildHurtTexture(dictionary[Mob.Frame.right_0]));
        }
        else
        {
            dictionary.Add(Mob.Frame.up_hurt, buildHurtTexture(dictionary[Mob.Frame.up_1]));
            dictionary.Add(Mob.Frame.down_hurt, buildHurtTexture(dictionary[Mob.Frame.down_1]));
            dictionary.Add(Mob.Frame.left_hurt, buildHurtTexture(dictionary[Mob.Frame.left_1]));
            dictionary.Add(Mob.Frame.right_hurt, buildHurtTexture(dictionary[Mob.Frame.right_1]));
        }

        // These are the launcher poses, one per direction, loaded by name only and with no hurt
        // variant.
        dictionary.Add(Mob.Frame.up_launcher, (Texture2D)Resources.Load(name + "2_launcher"));
        dictionary.Add(Mob.Frame.down_launcher, (Texture2D)Resources.Load(name + "0_launcher"));
        dictionary.Add(Mob.Frame.left_launcher, (Texture2D)Resources.Load(name + "3_launcher"));
        dictionary.Add(Mob.Frame.right_launcher, (Texture2D)Resources.Load(name + "1_launcher"));

        // A single death texture is used, with no direction digit.
        dictionary.Add(Mob.Frame.dead, (Texture2D)Resources.Load(name + "dead"));


    }

    /// <summary>
    /// Returns a red-tinted copy of original. It returns null when original is null, such as a
    /// frame whose file Resources.Load didn't find, so a missing frame also leaves its hurt frame
    /// null.
    /// </summary>
    public static Texture2D buildHurtTexture(Texture2D original)
    {

        if (original == null)
        {
            return null;
        }

        // Instantiate the new texture
        Texture2D hurt = Object.Instantiate(original) as Texture2D;

        // Change Name
        hurt.name = original.name + "_hurt"; ;

        // Reads come from original and writes go to the copy. GetPixel and SetPixel both need
        // textures whose pixel data is readable on the CPU.
        for (int yy = 0; yy < original.height; yy++)
        {
            for (int xx = 0; xx < original.width; xx++)
            {
                Color pixel = original.GetPixel(xx, yy);

                // Only pixels with nonzero alpha are tinted, and fully transparent pixels are
                // copied unchanged, so the sprite's outline stays the same.
                if (pixel.a != 0)
                {
                    // Red moves halfway toward 1 while green and blue halve, so (0.2, 0.6, 0.4)
                    // becomes (0.6, 0.3, 0.2) with alpha kept.
                    pixel.r = (pixel.r + 1) / 2;
                    pixel.g = pixel.g / 2;
                    pixel.b = pixel.b / 2;
                }

                hurt.SetPixel(xx, yy, pixel);

            }
        }

        // SetPixel changes stay in the CPU copy until Apply uploads them to the GPU.
        hurt.Apply();

        return hurt;
    }

    /** TYPE **/
    public enum Type
    {
        //  BODY PART
        body_empty, body_fur,
        /// <summary>
        /// loadResources registers every member of this enum. A new member without its own loading
        /// block has no key in textures, so looking it up throws.
        /// </summary>
        body_cloth,
        body_copper, body_bronze, body_iron, body_steel,
        //  HEAD PART
        head_empty, head_empty_1, head_empty_2, head_fur, head_fur_1, head_fur_2, 
        /// <summary>
        /// The _1 and _2 members are head variants, each loaded from its own numbered prefix.
        /// </summary>
        head_copper, head_copper_1, head_copper_2,
        head_bronze, head_bronze_1, head_bronze_2, head_iron, head_iron_1, head_iron_2,
        head_steel, head_steel_1, head_steel_2,
        //  TOOL
        generic_tool,
        /// <summary>
        /// Tool members map one to one onto file prefixes of the same name plus an underscore; only
        /// wood_basic differs.
        /// </summary>
        stone_basic, copper_basic, bronze_basic, iron_basic, steel_basic,
        stone_shafted, copper_shafted, bronze_shafted, iron_shafted, steel_shafted,
        stone_spear, bone_spear, antler_spear, copper_spear, bronze_spear, iron_spear, steel_spear,
        wood_basic,
        bow, gun,
    };

}
