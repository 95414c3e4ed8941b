/*
 * Models one ground cell of a chunk. Its type decides, through construct, the loot it yields,
 * whether it collides and whether its texture is picked from its neighbours. loadResources fills
 * the static texture table once, cutting each bordered source image into 16 variants with
 * buildTiles, and spawnGameObject then places a textured box for the tile. Each update turns a
 * tile whose loot has run out into dirt or trench, forwards to any Block on it and re-runs
 * autoTile. autoTile builds a 4-bit mask of differing neighbours and uses it as the index into
 * that table, so loadResources must run before any tile is spawned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tile
{
    /* PROPERTIES and FIELDS */
    public Chunk chunk;
    /// <summary>
    /// Box created by spawnGameObject; null until then, and destroyed by unload.
    /// </summary>
    public GameObject gameObject;
    /// <summary>
    /// Set by loadResources and copied once per variant in buildTiles, so it must be loaded before
    /// any buildTiles call.
    /// </summary>
    public static Texture2D textureBase;

    /// <summary>
    /// Cell coordinates inside the chunk, scaled by BLOCK_SCALE in getWorldPosition; as bytes they
    /// range from 0 to 255.
    /// </summary>
    public byte x, y;
    /// <summary>
    /// When true, the texture comes from a 16-entry variant array indexed by the neighbour mask.
    /// construct resets it to true and clears it for types that have only one or two plain
    /// textures.
    /// </summary>
    public bool autoTiles = true;
    public string debug;
    

    public enum Biome
    {
        plain,
        woodland,
        oak_forest,
        pine_forest,
        shield,
        mountain,
        lake,
        swamp,
        river
    }

    /// <summary>
    /// Shared material handed to every tile box; it is loaded when the class is first used.
    /// </summary>
    public static readonly Material material = (Material)Resources.Load("mat_t_tile");
    /// <summary>
    /// Per type, holds either the 16 border variants from buildTiles, indexed by the neighbour
    /// mask, or one or two plain textures read at index 0. Any type that keeps autoTiles true needs
    /// the 16-entry form, or a mask above 0 indexes past the array.
    /// </summary>
    public static Dictionary<Type, Texture2D[]> textures = new Dictionary<Type, Texture2D[]>();
    /// <summary>
    /// Optional object on the tile; when set, update, fixedUpdate and unload are passed on to it.
    /// </summary>
    public Block Block { get; set; }

    public byte Data { get; set; }
    public Type TileType { get; set; }
    public Biome biome;

    /// <summary>
    /// Replaced on every construct; update changes the tile's type once its dropsLeft reaches 0 or
    /// below.
    /// </summary>
    public Loot loot;
    public bool needUpdate = false;

    /// <summary>
    /// construct sets this true only for shallow and deep water; every other type leaves it false.
    /// </summary>
    public bool Collides { get; set; }

    /// <summary>
    /// Stores placement first, then sets type-dependent loot and flags through construct. No
    /// GameObject exists until spawnGameObject is called.
    /// </summary>
    public Tile(Chunk chunk, byte x, byte y, Type tileType)
    {
        this.TileType = tileType;
        this.chunk = chunk;
        this.x = x;
        this.y = y;

        construct(tileType);
    }
    /// <summary>
    /// Resets autoTiles to true and Collides to false, then applies one type's settings, so calling
    /// it again on a live tile fully replaces the old loot and flags. It does not assign TileType;
    /// callers set that themselves, as update does.
    /// </summary>
    public void construct(Type tileType)
    {
        this.autoTiles = true;
        this.Collides = false;
        if (tileType == Type.grass)
        {
            // Grass yields no_item with dirt_remove; update turns exhausted grass into dirt.
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.no_item), Item.Tool.Ability.Type.dirt_remove, 1) });
        }
        else if(tileType == Type.sand)
        {
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.sand), Item.Tool.Ability.Type.dirt_remove, 1) }, 1);
        }
        else if (tileType == Type.stone)
        {
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.stone_base), Item.Tool.Ability.Type.stone_destroy, 1) },3);
        }
        else if (tileType == Type.stone_brick)
        {
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.stone_brick), Item.Tool.Ability.Type.stone_destroy, 1) },2);
            this.autoTiles = false;
        }
        else if(tileType == Type.sulphur)
        {
            // Sulphur, like copper, has a single plain texture in loadResources, so it cannot use
            // the neighbour mask.
            this.autoTiles = false;
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.sulphur,2), Item.Tool.Ability.Type.stone_destroy, 1) }, 3,4); //3 - 4
        }
        else if (tileType == Type.copper)
        {
            this.autoTiles = false;
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.ore_copper), Item.Tool.Ability.Type.stone_destroy, 1) },3,4); //3 - 4
        }
        else if(tileType == Type.coal)
        {
            // Coal and the metal ores below share the same five gem entries after the main item.
            // They differ only in the first item and in the last two Loot arguments; salt's first
            // item also gets a second Item argument of 2.
            this.loot = new Loot(new Loot.Single[] {
                new Loot.Single(new Item(Item.Type.coal), Item.Tool.Ability.Type.stone_destroy, 200),
                new Loot.Single(new Item(Item.Type.gem_emerald), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_ruby), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_sapphire), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_topaz), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_diamond), Item.Tool.Ability.Type.stone_destroy, 1)
            },2,3); //2 - 3
        }
        else if (tileType == Type.silver)
        {
            this.loot = new Loot(new Loot.Single[] {
                new Loot.Single(new Item(Item.Type.ore_silver), Item.Tool.Ability.Type.stone_destroy, 200),
                new Loot.Single(new Item(Item.Type.gem_emerald), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_ruby), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_sapphire), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_topaz), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_diamond), Item.Tool.Ability.Type.stone_destroy, 1)
            },3,4); //3 - 4
        }
        else if (tileType == Type.gold)
        {
            this.loot = new Loot(new Loot.Single[] {
                new Loot.Single(new Item(Item.Type.ore_gold), Item.Tool.Ability.Type.stone_destroy, 200),
                new Loot.Single(new Item(Item.Type.gem_emerald), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_ruby), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_sapphire), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_topaz), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_diamond), Item.Tool.Ability.Type.stone_destroy, 1)
            },3,4); //3 - 4
        }
        else if (tileType == Type.iron)
        {
            this.loot = new Loot(new Loot.Single[] {
                new Loot.Single(new Item(Item.Type.ore_iron), Item.Tool.Ability.Type.stone_destroy, 200),
                new Loot.Single(new Item(Item.Type.gem_emerald), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_ruby), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_sapphire), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_topaz), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_diamond), Item.Tool.Ability.Type.stone_destroy, 1)
            },3,4); //3 - 4
        }
        else if (tileType == Type.tin)
        {
            this.loot = new Loot(new Loot.Single[] {
                new Loot.Single(new Item(Item.Type.ore_tin), Item.Tool.Ability.Type.stone_destroy, 200),
                new Loot.Single(new Item(Item.Type.gem_emerald), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_ruby), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_sapphire), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_topaz), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_diamond), Item.Tool.Ability.Type.stone_destroy, 1)
            },3,4); //3 - 4
        }
        else if (tileType == Type.salt)
        {
            this.loot = new Loot(new Loot.Single[] {
                new Loot.Single(new Item(Item.Type.ore_salt,2), Item.Tool.Ability.Type.stone_destroy, 200),
                new Loot.Single(new Item(Item.Type.gem_emerald), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_ruby), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_sapphire), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_topaz), Item.Tool.Ability.Type.stone_destroy, 5),
                new Loot.Single(new Item(Item.Type.gem_diamond), Item.Tool.Ability.Type.stone_destroy, 1)
            },1,2); //1 - 2
        }
        else if (tileType == Type.dirt)
        {
            // Dirt has one texture, so autoTiles is off; this is why update sets the dirt texture
            // itself after grass turns into dirt.
            this.autoTiles = false;
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.dirt), Item.Tool.Ability.Type.dirt_remove, 1) });
        }
        else if(tileType == Type.dirt_tilted)
        {
            this.autoTiles = false;
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.dirt), Item.Tool.Ability.Type.dirt_remove, 1) });
        }
        else if (tileType == Type.wood)
        {
            this.autoTiles = false;
            this.loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.wooden_plank), Item.Tool.Ability.Type.wood_destroy, 1) });
        }
        else if (tileType == Type.cave_in)
        {
            // Both cave types cannot be broken and use one texture each.
            this.loot = Loot.UNBREAKABLE;
            this.autoTiles = false;
        }
        else if (tileType == Type.cave_out)
        {
            this.loot = Loot.UNBREAKABLE;
            this.autoTiles = false;
        }
        else if (tileType == Type.water_shallow)
        {
            // Water keeps autoTiles on and is the only type that collides.
            this.loot = Loot.UNBREAKABLE;
            this.Collides = true;
        }
        else if (tileType == Type.water_deep)
        {
            this.loot = Loot.UNBREAKABLE;
            this.Collides = true;
        }
        else if (tileType == Type.fog)
        {
            // Fog has two whole pictures, not the 16 borders that autoTile picks from.
            this.loot = Loot.UNBREAKABLE;
            this.autoTiles = false;
        }
        else
        {
            // Covers trench, no_tile and any other type without a branch: unbreakable loot, with
            // autoTiles left true.
            this.loot = Loot.UNBREAKABLE;
        }
    }
    /// <summary>
    /// Runs the type change first, so Block and the closing autoTile see the new type. Example:
    /// grass with dropsLeft 0 becomes dirt and gets textures[dirt][0], and because dirt clears
    /// autoTiles it is not autotiled. Stone with dropsLeft 0 becomes trench, which keeps autoTiles
    /// true, so the closing autoTile picks a trench variant.
    /// </summary>
    public void update()
    {
        if (this.TileType == Type.grass)
        {
            if (this.loot.dropsLeft <= 0)
            {
                this.TileType = Type.dirt;
                this.construct(Type.dirt);
                // Set directly because dirt's autoTiles is false, so the closing autoTile call
                // will not run; this requires the tile to be spawned.
                this.gameObject.renderer.material.mainTexture = textures[this.TileType][0];
            }
        }
        else if(this.TileType == Type.water_shallow || this.TileType == Type.water_deep)
        {
            if (this.loot.dropsLeft <= 0)
            {
            }
        }
        else if(this.loot.dropsLeft <= 0)
        {
            // Every type except grass and the two waters becomes trench once its loot runs out. No
            // texture is set here, because trench keeps autoTiles true and the autoTile call at
            // the end of update picks its variant.
            this.TileType = Type.trench;
            this.construct(Type.trench);
        }
        if (this.Block != null)
        {
            this.Block.update();
        }
        // Runs on every update for autotiled types, so the texture follows neighbour changes
        // without any separate notification.
        if(this.autoTiles)
            this.autoTile();
    }
    /// <summary>
    /// Forwards the physics step to any Block on the tile.
    /// </summary>
    public void fixedUpdate()
    {
        if(this.TileType == Type.water_shallow)
        {
            
        }
        else if(this.TileType == Type.water_deep)
        {
            
        }

        if (this.Block != null)
        {
            this.Block.fixedUpdate();
        }
    }
    /// <summary>
    /// Reading renderer.material gives the renderer its own material instance, and destroying the
    /// GameObject does not free it. That instance is therefore destroyed explicitly, which requires
    /// spawnGameObject to have run.
    /// </summary>
    public void unload()
    {
        if (this.Block != null)
        {
            this.Block.unload();
        }
        // Block is unloaded before the tile's object is destroyed, with its own material.
        UnityEngine.Object.Destroy(this.gameObject.renderer.material);
        UnityEngine.Object.Destroy(this.gameObject);
    }
    public void spawnGameObject(string name)
    {
        Vector3 p = this.getWorldPosition();
        // Only the x and z of the computed position are kept, so every box sits at height 0.
        this.gameObject = Utility.createBox(name, material, new Vector3(p.x, 0, p.z), Utility.VECT_TILE_LAYER, Utility.BLOCK_SCALE_V3);
        // Index 0 is the plain texture, or the variant with no borders; for autotiled types the
        // autoTile call below replaces it. Null neighbours add no border bit, so a tile spawned
        // before its neighbours may show fewer edges until a later update runs autoTile again.
        this.gameObject.renderer.material.mainTexture = textures[this.TileType][0];
        if (this.autoTiles)
            this.autoTile();
    }
    /// <summary>
    /// Sets bit 1, 2, 4 or 8 when adjacents[0], [1], [2] or [3] exists and has a different type. In
    /// buildTiles these bits draw the top, right, bottom and left edge strips, in texture
    /// coordinates with y growing upward. Example: a grass tile with a sand neighbour at index 1
    /// and a null at index 3 gets mask 2 and textures[grass][2], right edge only.
    /// </summary>
    public void autoTile()
    {
        // Indexes 0 to 3 are read below, so the returned array needs at least four entries.
        Tile[] adjacents = this.chunk.world.getTileAdjacents(this);
        if (this.TileType == Type.water_deep || this.TileType == Type.water_shallow)
        {
            this.autoTileWater(adjacents);
            return;
        }
        else if (this.TileType == Type.stone || this.TileType == Type.coal || this.TileType == Type.salt ||this.TileType == Type.tin || this.TileType == Type.iron || this.TileType == Type.silver || this.TileType == Type.gold)
        {
            this.autoTileStones(adjacents);
            return;
        }

        int hash = 0;
        if (adjacents[0] != null && (adjacents[0].TileType != this.TileType))
            hash |= 1;

        if (adjacents[1] != null && (adjacents[1].TileType != this.TileType))
            hash |= 2;

        if (adjacents[2] != null && (adjacents[2].TileType != this.TileType))
            hash |= 4;

        if (adjacents[3] != null && (adjacents[3].TileType != this.TileType))
            hash |= 8;

        // Lets autoTile run before spawnGameObject; the water and stone variants read gameObject
        // directly and need a spawned tile.
        if (this.gameObject != null)    
            this.gameObject.renderer.material.mainTexture = textures[this.TileType][hash];
    }
    /// <summary>
    /// Cuts a 24 by 24 source into a 16 by 16 centre at 4 to 19 on both axes, with 4-pixel strips
    /// and corners around it. It then makes 16 copies of textureBase, one per neighbour mask, each
    /// starting from the centre. For each set bit the matching strip overwrites the outer 4 pixels
    /// on that side, and a corner is drawn only when both of its sides are set, always after both
    /// strips so it covers their overlap. Example: mask 3 gets the top strip, the right strip, then
    /// the top-right corner; mask 5 gets top and bottom strips and no corner.
    /// </summary>
    public static Texture2D[] buildTiles(Texture2D texture)
    {
        Color[] c = texture.GetPixels();
        Color[,] pix = new Color[24,24];
        // GetPixels returns rows from the bottom, so entry i is x = i % 24, y = i / 24. This holds
        // only when the source is 24 pixels wide, and the source needs at least 576 pixels.
        for (int i = 0; i < 24*24; i++)
        {
            pix[i%24,i/24] = c[i];
        }

        Texture2D[] texs = new Texture2D[16];
        for(int i = 0; i < 16; i++)
        {
            // Each variant is its own copy, so writes do not touch textureBase or the other
            // variants; only pixels 0 to 15 on each axis are written.
            Texture2D clone = UnityEngine.Object.Instantiate(textureBase) as Texture2D;
            clone.name = texture.name;

            //Plus Texture
            for (int j = 4; j < 20; j++)
            {
                for (int k = 4; k < 20; k++)
                {
                    clone.SetPixel((j - 4), (k - 4), pix[j, k]);
                }
            }

            // Top strip: source rows 20 to 23 land on rows 12 to 15.
            if((i & 1) == 1)
            {
                for (int j = 4; j < 20; j++)
                {
                    for (int k = 20; k < 24; k++)
                    {
                        clone.SetPixel((j - 4), (k - 8), pix[j, k]);
                    }
                }
            }
            // Right strip: source columns 20 to 23 land on 12 to 15; if bit 1 is also set, the
            // top-right corner follows.
            if((i & 2) == 2)
            {
                for (int j = 20; j < 24; j++)
                {
                    for (int k = 4; k < 20; k++)
                    {
                        clone.SetPixel((j - 8), (k - 4), pix[j, k]);
                    }
                }
                if((i & 1) == 1)
                {
                    for (int j = 20; j < 24; j++)
                    {
                        for (int k = 20; k < 24; k++)
                        {
                            clone.SetPixel((j - 8), (k - 8), pix[j, k]);
                        }
                    }
                }
            }
            // Bottom strip: source rows 0 to 3 stay at 0 to 3; the bottom-right corner also needs
            // bit 2.
            if((i & 4) == 4)
            {
                for (int j = 4; j < 20; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        clone.SetPixel((j - 4), k, pix[j, k]);
                    }
                }
                if((i & 2) == 2)
                {
                    for (int j = 20; j < 24; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            clone.SetPixel((j - 8), k, pix[j, k]);
                        }
                    }
                }
            }
            // Left strip: source columns 0 to 3 stay at 0 to 3, followed by the bottom-left or
            // top-left corner when bit 4 or bit 1 is also set.
            if((i & 8) == 8)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 4; k < 20; k++)
                    {
                        clone.SetPixel(j, (k - 4), pix[j, k]);
                    }
                }
                if((i & 4) == 4)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            clone.SetPixel(j, k, pix[j, k]);
                        }
                    }
                }
                if((i & 1) == 1)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        for (int k = 20; k < 24; k++)
                        {
                            clone.SetPixel(j, (k - 8), pix[j, k]);
                        }
                    }
                }
            }
            // Apply uploads the SetPixel changes; without it the variant would render the
            // unmodified copy.
            clone.Apply();
            texs[i] = clone;
        }
        return texs;
    }

    /// <summary>
    /// Builds the same mask as autoTile, but any water neighbour counts as the same. Shallow and
    /// deep water therefore meet without an edge, and only non-water sides get borders. Each call
    /// also appends the mask to the object name.
    /// </summary>
    private void autoTileWater(Tile[] adjacents)
    {
        int hash = 0;
        if (adjacents[0] != null && (adjacents[0].TileType != this.TileType && adjacents[0].TileType != Type.water_deep && adjacents[0].TileType != Type.water_shallow))
            hash |= 1;

        if (adjacents[1] != null && (adjacents[1].TileType != this.TileType && adjacents[1].TileType != Type.water_deep && adjacents[1].TileType != Type.water_shallow))
            hash |= 2;

        if (adjacents[2] != null && (adjacents[2].TileType != this.TileType && adjacents[2].TileType != Type.water_deep && adjacents[2].TileType != Type.water_shallow))
            hash |= 4;

        if (adjacents[3] != null && (adjacents[3].TileType != this.TileType && adjacents[3].TileType != Type.water_deep && adjacents[3].TileType != Type.water_shallow))
            hash |= 8;
        this.gameObject.name += " hash:" + hash;
        this.gameObject.renderer.material.mainTexture = textures[this.TileType][hash];
    }   
    /// <summary>
    /// Treats stone, coal, salt, tin, iron, silver and gold as one family, so a neighbour from any
    /// of them adds no bit. Copper and sulphur are outside the family and add border bits next to
    /// stone. Example: iron with stone at index 0 and dirt at index 2 gets mask 4.
    /// </summary>
    private void autoTileStones(Tile[] adjacents)
    {
        int hash = 0;
        if (adjacents[0] != null && (adjacents[0].TileType != this.TileType && adjacents[0].TileType != Type.stone && adjacents[0].TileType != Type.coal && adjacents[0].TileType != Type.salt && adjacents[0].TileType != Type.tin && adjacents[0].TileType != Type.iron && adjacents[0].TileType != Type.silver && adjacents[0].TileType != Type.gold))
            hash |= 1;

        if (adjacents[1] != null && (adjacents[1].TileType != this.TileType && adjacents[1].TileType != Type.stone && adjacents[1].TileType != Type.coal && adjacents[1].TileType != Type.salt && adjacents[1].TileType != Type.tin && adjacents[1].TileType != Type.iron && adjacents[1].TileType != Type.silver && adjacents[1].TileType != Type.gold))
            hash |= 2;

        if (adjacents[2] != null && (adjacents[2].TileType != this.TileType && adjacents[2].TileType != Type.stone && adjacents[2].TileType != Type.coal && adjacents[2].TileType != Type.salt && adjacents[2].TileType != Type.tin && adjacents[2].TileType != Type.iron && adjacents[2].TileType != Type.silver && adjacents[2].TileType != Type.gold))
            hash |= 4;

        if (adjacents[3] != null && (adjacents[3].TileType != this.TileType && adjacents[3].TileType != Type.stone && adjacents[3].TileType != Type.coal && adjacents[3].TileType != Type.salt && adjacents[3].TileType != Type.tin && adjacents[3].TileType != Type.iron && adjacents[3].TileType != Type.silver && adjacents[3].TileType != Type.gold))
            hash |= 8;
        this.gameObject.name += " hash:" + hash;
        this.gameObject.renderer.material.mainTexture = textures[this.TileType][hash];
    }   
    /// <summary>
    /// Adds CHUNK_SCALE times the chunk's X on world x and its Y on world z, then BLOCK_SCALE times
    /// x along VECT_RIGHT and BLOCK_SCALE times y along VECT_UP. Example: in chunk (2, 1), tile (3,
    /// 5) lies at 2·CHUNK_SCALE on x and 1·CHUNK_SCALE on z before the cell offsets are added.
    /// </summary>
    public Vector3 getWorldPosition()
    {
        return (float)Utility.CHUNK_SCALE * new Vector3(this.chunk.X, 0, 0) + (float)(Utility.BLOCK_SCALE * this.x) * Utility.VECT_RIGHT +
            ((float)Utility.CHUNK_SCALE * new Vector3(0, 0, this.chunk.Y) + (float)(Utility.BLOCK_SCALE * this.y) * Utility.VECT_UP);
    }
    /// <summary>
    /// Same formula for a chunk and cell without a Tile instance; keep it in step with the instance
    /// method.
    /// </summary>
    public static Vector3 getWorldPosition(Chunk c, byte x, byte y)
    {
        return (float)Utility.CHUNK_SCALE * new Vector3(c.X, 0, 0) + (float)(Utility.BLOCK_SCALE * x) * Utility.VECT_RIGHT +
            ((float)Utility.CHUNK_SCALE * new Vector3(0, 0, c.Y) + (float)(Utility.BLOCK_SCALE * y) * Utility.VECT_UP);
    }
    /// <summary>
    /// Keys the textures table and selects the branch in construct. no_tile has no textures entry,
    /// so a tile of that type cannot be spawned.
    /// </summary>
    public enum Type
    {
        no_tile,
        dirt,
        dirt_tilted,
        trench,
        grass,
        
        water_shallow,
        water_deep,
        sand,
        stone,
        cave_in,

        cave_out,
        sulphur,
        copper,
        iron,
        tin,

        silver,
        gold,
        coal,
        salt,
        wood,

        stone_brick,
        fog
    };
    /// <summary>
    /// Must run once before any tile is spawned or autotiled. textureBase is loaded first because
    /// buildTiles copies it, and Dictionary.Add throws if a second call repeats the same keys.
    /// Types with autoTiles off get a plain array; the rest get 16 variants from buildTiles.
    /// </summary>
    public static void loadResources()
    {
        textureBase = Resources.Load("t_base") as Texture2D;

        textures.Add(Type.dirt, new Texture2D[]{ Resources.Load("t_dirt") as Texture2D });
        textures.Add(Type.dirt_tilted, new Texture2D[] { Resources.Load("t_dirt_tilted") as Texture2D });
        textures.Add(Type.sulphur, new Texture2D[] { Resources.Load("t_sulphur") as Texture2D });
        textures.Add(Type.copper, new Texture2D[] { Resources.Load("t_copper") as Texture2D });
        textures.Add(Type.wood, new Texture2D[] { Resources.Load("t_wood") as Texture2D });
        textures.Add(Type.stone_brick, new Texture2D[] { Resources.Load("t_stone_brick") as Texture2D });
        textures.Add(Type.cave_in, new Texture2D[] { Resources.Load("t_cave_in") as Texture2D });
        textures.Add(Type.cave_out, new Texture2D[] { Resources.Load("t_cave_out") as Texture2D });


        textures.Add(Type.grass, Tile.buildTiles(Resources.Load("t_grass") as Texture2D));
        textures.Add(Type.water_shallow, Tile.buildTiles(Resources.Load("t_water_shallow") as Texture2D));
        textures.Add(Type.water_deep, Tile.buildTiles(Resources.Load("t_water_deep") as Texture2D));
        textures.Add(Type.sand, Tile.buildTiles(Resources.Load("t_sand") as Texture2D));
        textures.Add(Type.stone, Tile.buildTiles(Resources.Load("t_stone") as Texture2D));
        textures.Add(Type.trench, Tile.buildTiles(Resources.Load("t_trench") as Texture2D));

        textures.Add(Type.iron, Tile.buildTiles(Resources.Load("t_iron") as Texture2D));
        textures.Add(Type.tin, Tile.buildTiles(Resources.Load("t_tin") as Texture2D));
        textures.Add(Type.silver, Tile.buildTiles(Resources.Load("t_silver") as Texture2D));
        textures.Add(Type.gold, Tile.buildTiles(Resources.Load("t_gold") as Texture2D));
        textures.Add(Type.coal, Tile.buildTiles(Resources.Load("t_coal") as Texture2D));
        textures.Add(Type.salt, Tile.buildTiles(Resources.Load("t_salt") as Texture2D));

        textures.Add(Type.fog, new Texture2D[]{Resources.Load("fog_1") as Texture2D, Resources.Load("fog_2") as Texture2D});
    }
}
