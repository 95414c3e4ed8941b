/*
 * Builds world chunks cell by cell from a global seed using layered, seeded noise, and decides
 * when animal packs spawn in a chunk. Each generate method creates a Chunk and loops over every
 * cell. For each cell it computes a world-space coordinate, then runs a chain of noise tests that
 * set the shared static tile t and block b. The private helpers read and overwrite t and b rather
 * than returning values. At the end of each cell the tile and block are linked and stored in the
 * chunk. Before each sample, currentSeed is set to mainSeed plus a fixed offset, so each feature
 * gets its own field and the same mainSeed and chunk coordinates give the same choices. Generation
 * sets needToGenerateMobs on the chunk, and spawnMob clears it, so the two run in that order and
 * all of them share one set of static fields.
 */
using UnityEngine;

public static class WorldGenerator
{
    /// <summary>
    /// Base seed for every field; each sampling step adds a constant to it, so changing it changes
    /// all terrain, ore and spawn decisions at once.
    /// </summary>
    public static int mainSeed;
    /// <summary>
    /// Read by noise as part of its mixing term, so it must be set right before each sample; any
    /// caller of noise or perlinNoise gets whatever seed was left here last.
    /// </summary>
    public static int currentSeed;
    
    /// <summary>
    /// Working tile, block and chunk for the cell being generated; helpers write these instead of
    /// returning results, so they only mean something while a generate loop is running.
    /// </summary>
    static Tile t;
    static Block b;
    static Chunk c;
    /// <summary>
    /// Byte loop counters, so the chunk loops end only if Chunk.DIMENSION is at most 255; the
    /// helpers use them to build replacement tiles at the current cell.
    /// </summary>
    static byte i1, i2;

    /// <summary>
    /// Cave tests pass when octave-0 noise is below the negative of this value; noise lies in (-1,
    /// 1], so this is roughly the lowest 0.015% of its range.
    /// </summary>
    static readonly float CAVE_CHANCE = 0.9997f;
    /// <summary>
    /// Slightly looser threshold for cells outside lowland and forest, about the lowest 0.02% of
    /// the noise range.
    /// </summary>
    static readonly float MOUNTAINS_CAVE_CHANCE = 0.9996f;

    /// <summary>
    /// Per-cell part of the world coordinate: world X is blockOffsetX + x * Chunk.DIMENSION; the
    /// helpers read it together with the chunk x, y they are given.
    /// </summary>
    static int blockOffsetX;
    static int blockOffsetY;

    /// <summary>
    /// Fills one overworld chunk at chunk coordinates x, y. Each cell is decided in three passes: a
    /// biome pass (lowland, forest or mountains), then two water fields plus a cave test that may
    /// override it, then a chance of a loose stone item. The finished chunk is marked as needing
    /// mobs.
    /// </summary>
    public static Chunk generateOverworldChunk(World world, long x, long y)
    {
        // Replaces the shared chunk reference; the returned chunk is the only one kept.
        c = new Chunk(world, x, y);

        for (i1 = 0; i1 < Chunk.DIMENSION; i1++)
        {
            for (i2 = 0; i2 < Chunk.DIMENSION; i2++)
            {
                // Reset so the helpers' b == null checks only see what this cell has placed.
                t = null;
                b = null;

                // Determine the relative position of the block
                // within the world
                if (x >= 0)
                {
                    // With a dimension of 16, i1 = 0 gives 16 and i1 = 15 gives 1, so index and
                    // world X run in opposite directions in non-negative chunks.
                    blockOffsetX = Chunk.DIMENSION - i1;
                }
                else
                {
                    // For negative chunks, i1 = 0 gives -1, so chunk -1 with a dimension of 16
                    // covers world X from -17 to -32.
                    blockOffsetX = -(i1 + 1);
                }

                if (y >= 0)
                {
                    blockOffsetY = Chunk.DIMENSION - i2;
                }
                else
                {
                    blockOffsetY = -(i2 + 1);
                }
                #region overworld ground
                // [Ground]

                currentSeed = mainSeed;

                // Simple overworld setup:

                // First, ground and trees:
                float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.075f, (blockOffsetY + y * Chunk.DIMENSION) * 0.075f, 0.25f);
                // A val below 0.2 selects lowland; otherwise the else branch splits forest from
                // mountains with a second field.
                if (val < 0.2f)
                {
                    // val2 splits lowland into three bands. Below 0.1 there is tall grass, rare
                    // oaks and wheat. From 0.1 to 0.15 there are denser oaks. From 0.15 up there
                    // are fine-grained oaks and berry bushes.
                    currentSeed = mainSeed + 3478;
                    float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.05f, (blockOffsetY + y * Chunk.DIMENSION) * 0.05f, 0.5f);
                    // Grass is the default tile; the stone field and wheat can replace it below.
                    t = new Tile(c, i1, i2, Tile.Type.grass);

                    if (val2 < 0.1f)
                    {
                        currentSeed = mainSeed + 2747;
                        float val3 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.4f, (blockOffsetY + y * Chunk.DIMENSION) * 0.4f, 0.6f);
                        // Tall grass is placed before the oak test, so an oak at the same cell
                        // overwrites it.
                        if (val3 < -0.1f)
                        {
                            // tall grass
                            b = new Block(t, Block.Type.tall_grass);
                        }

                        currentSeed = mainSeed + 7387;

                        // Octave-0 noise below -0.96 is about the lowest 2% of its range, giving
                        // scattered single oaks.
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.96f)
                        {
                            b = new Block(t, Block.Type.tree_oak);
                        }

                        // Wheat runs after the trees and only fills an empty cell, but it still
                        // turns the tile to dirt under an existing tree.
                        generateWheat(x, y);
                    }
                    else if (val2 < 0.15f)
                    {
                        currentSeed = mainSeed + 4807;
                        // A looser -0.4 threshold (about 30% of the range) makes this band denser
                        // in oaks.
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.4f)
                        {
                            b = new Block(t, Block.Type.tree_oak);
                        }
                    }
                    else
                    {
                        // no val2
                        currentSeed = mainSeed + 9857;
                        // Frequency 1.0 samples block-scale detail, so oaks here follow a fine
                        // noise pattern rather than isolated hash hits.
                        float val3 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 1.0f, (blockOffsetY + y * Chunk.DIMENSION) * 1.0f, 0.5f);
                        if (val3 < -0.05f)
                        {
                            b = new Block(t, Block.Type.tree_oak);
                        }

                        generateBerryBush(x, y);
                    }

                    // Flax and flowers run in every lowland band; each only fills an empty cell,
                    // so earlier placements win: trees, then wheat or berry bush, flax, flowers,
                    // then mushrooms.
                    generateFlax(x, y);
                    generateFlowers(x, y);
                    // Mushrooms are kept out of the lowest val2 band, up to 0.05.
                    if (val2 > 0.05f)
                    {
                        generateMushrooms(x, y);
                    }


                    // Stone generation
                    currentSeed = mainSeed + 7483;
                    // Uses the same seed, scale and persistence as the forest's stone field, so
                    // stone patches continue smoothly across the lowland/forest border.
                    float val4 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.4f, (blockOffsetY + y * Chunk.DIMENSION) * 0.4f, 0.7f);
                    // Boulder blocks sit at < -0.5, inside the stone-tile band (< -0.45), so a
                    // boulder always stands on stone ground. The forest's stone below uses
                    // thresholds the other way round.
                    if (val4 < -0.5f)
                    {
                        b = new Block(t, Block.Type.stone);
                    }

                    // A stone tile keeps a stone block but drops any other block, so nothing but a
                    // boulder remains on bare stone.
                    if (val4 < -0.45f)
                    {
                        t = new Tile(c, i1, i2, Tile.Type.stone);
                        if (b != null)
                        {
                            if (b.BlockType != Block.Type.stone)
                            {
                                b = null;
                            }
                        }
                    }
                    else if (val4 < -0.35f)
                    {
                        // Cells from -0.45 to -0.35 get a dirt rim around the stone and keep
                        // whatever block they had.
                        t = new Tile(c, i1, i2, Tile.Type.dirt);
                    }
                }
                else
                {
                    // With val at 0.2 or above, this val2 (seed offset 1427, unlike lowland's
                    // 3478) picks forest below 0.1 and mountains otherwise.
                    currentSeed = mainSeed + 1427;
                    float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.05f, (blockOffsetY + y * Chunk.DIMENSION) * 0.05f, 0.5f);
                    if (val2 < 0.1f)
                    {
                        // Ground:
                        t = new Tile(c, i1, i2, Tile.Type.grass);

                        currentSeed = mainSeed + 4517;
                        float val3 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 1.0f, (blockOffsetY + y * Chunk.DIMENSION) * 1.0f, 0.5f);
                        // Below -0.05 gives a pine; above 0.2 gives bare dirt; in between the
                        // grass stays empty for the later helpers.
                        if (val3 < -0.05f)
                        {
                            b = new Block(t, Block.Type.tree_pine);
                        }
                        if (val3 > 0.2f)
                        {
                            t = new Tile(c, i1, i2, Tile.Type.dirt);
                        }

                        // Stone generation
                        currentSeed = mainSeed + 7483;
                        float val4 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.4f, (blockOffsetY + y * Chunk.DIMENSION) * 0.4f, 0.7f);
                        // Example: val4 = -0.35 places a stone block, skips the stone tile (not
                        // below -0.4), and takes the dirt tile branch, so the boulder stands on
                        // dirt.
                        if (val4 < -0.3f)
                        {
                            b = new Block(t, Block.Type.stone);
                        }

                        if (val4 < -0.4f)
                        {
                            t = new Tile(c, i1, i2, Tile.Type.stone);
                            if (b != null)
                            {
                                if (b.BlockType != Block.Type.stone)
                                {
                                    b = null;
                                }
                            }
                        }
                        else if (val4 < -0.25f)
                        {
                            t = new Tile(c, i1, i2, Tile.Type.dirt);
                        }
                        // These helpers only fill cells left empty by pines and stone, in this
                        // order of priority.
                        generateFlowers(x, y);
                        generateMushrooms(x, y);
                        generateBerryBush(x, y);
                    }
                    else
                    {
                        // Mountains:
                        t = new Tile(c, i1, i2, Tile.Type.stone);
                        currentSeed = mainSeed + 9827;
                        float val3 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 1.0f, (blockOffsetY + y * Chunk.DIMENSION) * 1.0f, 0.5f);
                        // snow
                        if (val3 < 0.2f)
                        {
                            currentSeed = mainSeed + 7812;
                            float val4 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.05f, (blockOffsetY + y * Chunk.DIMENSION) * 0.05f, 0.9f);
                            // A coarse 0.05-scale field covers most of the band with stone blocks
                            // where it is below 0.3.
                            if (val4 < 0.3f)
                            {
                                b = new Block(t, Block.Type.stone);
                            }

                            currentSeed = mainSeed + 4871;
                            float val5 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.5f, (blockOffsetY + y * Chunk.DIMENSION) * 0.5f, 0.1f);
                            // Negative values of this field swap in dirt tiles but keep any stone
                            // block on them.
                            if (val5 < 0.0f)
                            {
                                t = new Tile(c, i1, i2, Tile.Type.dirt);
                            }
                        }
                        // Rocky mountains:
                        else if (val3 < 0.4f)
                        {
                            currentSeed = mainSeed + 5168;
                            // Frequency 2.0 gives a fine checkered mix of stone blocks and open
                            // stone.
                            float val4 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 2.0f, (blockOffsetY + y * Chunk.DIMENSION) * 2.0f, 0.9f);
                            if (val4 < 0.0f)
                            {
                                b = new Block(t, Block.Type.stone);
                            }
                        }
                    }
                }
                // Generate water:
                currentSeed = mainSeed + 123783;
                // First water field, applied over every biome. Below -0.45 is deep water and below
                // -0.4 is shallow water, both clearing the block. Below -0.35 is a dirt shore
                // where copper and sulphur may replace the tile.
                float val9 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.4f);
                if (val9 < -0.45)
                {
                    t = new Tile(c, i1, i2, Tile.Type.water_deep);
                    b = null;
                }
                else if (val9 < -0.4)
                {
                    t = new Tile(c, i1, i2, Tile.Type.water_shallow);
                    b = null;
                }
                else if (val9 < -0.35)
                {
                    t = new Tile(c, i1, i2, Tile.Type.dirt);
                    // The ore helpers only replace the tile; any block from the biome pass stays
                    // on it.
                    generateCopper(x, y);
                    generateSulphur(x, y);
                }

                currentSeed = mainSeed + 18737;

                currentSeed = mainSeed + 42787;
                // Second water field, with lower frequency and persistence 0.1 so it is smoother.
                // It overrides the first field with deep water, shallow water or a sand shore,
                // each clearing the block.
                float val10 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.1f, (blockOffsetY + y * Chunk.DIMENSION) * 0.1f, 0.1f);
                if (val10 < -0.35)
                {
                    t = new Tile(c, i1, i2, Tile.Type.water_deep);
                    b = null;
                }
                else if (val10 < -0.3)
                {
                    t = new Tile(c, i1, i2, Tile.Type.water_shallow);
                    b = null;
                }
                else if (val10 < -0.275)
                {
                    t = new Tile(c, i1, i2, Tile.Type.sand);
                    b = null;
                }
                else if (val9 > -0.35)
                {
                    currentSeed = mainSeed;

                    // Recomputes the biome values with the seeds the biome pass used for its
                    // lowland and forest split, because the earlier val2 values are out of scope
                    // here. val < 0.2 or val2 < 0.1 means lowland or forest.
                    val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.075f, (blockOffsetY + y * Chunk.DIMENSION) * 0.075f, 0.25f);
                    currentSeed = mainSeed + 1427;
                    float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.05f, (blockOffsetY + y * Chunk.DIMENSION) * 0.05f, 0.5f);
                    if (val < 0.2f || val2 < 0.1f)
                    {
                        currentSeed = mainSeed + 312378;
                        // A cave entrance replaces the tile and clears the block; mountains use
                        // the slightly looser threshold.
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -CAVE_CHANCE)
                        {
                            b = null;
                            t = new Tile(c, i1, i2, Tile.Type.cave_in);
                        }
                    }
                    else
                    {
                        currentSeed = mainSeed + 312378;
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -MOUNTAINS_CAVE_CHANCE)
                        {
                            b = null;
                            t = new Tile(c, i1, i2, Tile.Type.cave_in);
                        }
                    }
                }

                #endregion

                // Loose stones appear on dirt or stone with no colliding block. The seed here is
                // whatever the last step set: 42787 after a water or sand hit or on the first
                // field's shore, otherwise 312378. Noise above 0.9 is about the top 5% of its
                // range.
                if (t.TileType == Tile.Type.dirt || t.TileType == Tile.Type.stone)
                {
                    if (b == null || !b.Collides)
                    {
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > 0.9f)
                        {
                            Vector3 vec = t.getWorldPosition();
                            c.Items.Add(new Item(Item.Type.stone_base, c, -vec.x, vec.z));
                        }
                    }
                }

                // The chunk, tile and block are linked both ways; b may be null, which leaves the
                // tile with no block.
                c.setBlock(b, i1, i2);
                t.Block = b;
                if (b != null)
                {
                    b.OnTile = t;
                }
                c.setTile(t, i1, i2);
            }
        }
        // spawnMob checks this flag and clears it.
        c.needToGenerateMobs = true;
        return c;
    }

    /// <summary>
    /// Fills one underworld chunk. Every cell starts as stone ground, with stone blocks and ore
    /// veins added over it, then shallow pools. Cave exits are placed at positions chosen by the
    /// same fields the overworld uses for its cave entrances.
    /// </summary>
    public static Chunk generateUnderworldChunk(World world, long x, long y)
    {
        c = new Chunk(world, x, y);

        for (i1 = 0; i1 < Chunk.DIMENSION; i1++)
        {
            for (i2 = 0; i2 < Chunk.DIMENSION; i2++)
            {
                t = null;
                b = null;
                if (x >= 0)
                {
                    blockOffsetX = Chunk.DIMENSION - i1;
                }
                else
                {
                    blockOffsetX = -(i1 + 1);
                }

                if (y >= 0)
                {
                    blockOffsetY = Chunk.DIMENSION - i2;
                }
                else
                {
                    blockOffsetY = -(i2 + 1);
                }

                // Stone is the base tile; the dirt and ore branches below may replace it.
                t = new Tile(c, i1, i2, Tile.Type.stone);

                currentSeed = mainSeed;
                float val4 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.5f, (blockOffsetY + y * Chunk.DIMENSION) * 0.5f, 0.7f);
                // The threshold is 0.1 rather than a negative value, so a large share of cells
                // become stone blocks.
                if (val4 < 0.1f)
                {
                    b = new Block(t, Block.Type.stone);
                }

                currentSeed = mainSeed + 23461;
                float val9 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.3f, (blockOffsetY + y * Chunk.DIMENSION) * 0.3f, 0.7f);
                // Dirt patches carry copper and sulphur. Elsewhere the six ore helpers run in
                // order, and each replaces t when its test passes, so on overlap the later one
                // wins (gold over silver over iron and so on).
                if (val9 < -0.3f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.dirt);
                    generateCopper(x, y);
                    generateSulphur(x, y);
                }
                else
                {
                    generateSalt(x, y);
                    generateCoal(x, y);
                    generateTin(x, y);
                    generateIron(x, y);
                    generateSilver(x, y);
                    generateGold(x, y);
                }

                // Generate water:
                currentSeed = mainSeed + 42787;
                // Same seed, scale and persistence as the overworld's second water field, but only
                // a shallow pool below -0.4, which clears the block.
                float val8 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.1f, (blockOffsetY + y * Chunk.DIMENSION) * 0.1f, 0.1f);
                if (val8 < -0.4)
                {
                    t = new Tile(c, i1, i2, Tile.Type.water_shallow);
                    b = null;
                }

                currentSeed = mainSeed + 123783;
                float val10 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.4f);
                // val8 and val10 here match the overworld's val10 and val9. The cave test below
                // uses the same seeds, scales and thresholds as the overworld's cave_in test, so
                // at a given world position a cave_out comes from the same noise values as a
                // cave_in.
                if (val8 > -0.275 && val10 > -0.35)
                {
                    currentSeed = mainSeed;

                    float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.075f, (blockOffsetY + y * Chunk.DIMENSION) * 0.075f, 0.25f);
                    currentSeed = mainSeed + 1427;
                    float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.05f, (blockOffsetY + y * Chunk.DIMENSION) * 0.05f, 0.5f);
                    if (val < 0.2f || val2 < 0.1f)
                    {
                        currentSeed = mainSeed + 312378;
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -CAVE_CHANCE)
                        {
                            b = null;
                            t = new Tile(c, i1, i2, Tile.Type.cave_out);
                        }
                    }
                    else
                    {
                        currentSeed = mainSeed + 312378;
                        if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -MOUNTAINS_CAVE_CHANCE)
                        {
                            b = null;
                            t = new Tile(c, i1, i2, Tile.Type.cave_out);
                        }
                    }
                }

                // Same two-way linking as the overworld: the tile gets the block, possibly null,
                // and a placed block learns its tile.
                c.setBlock(b, i1, i2);
                t.Block = b;
                if (b != null)
                {
                    b.OnTile = t;
                }
                c.setTile(t, i1, i2);
            }
        }
        c.needToGenerateMobs = true;
        return c;
    }

    /// <summary>
    /// Decides from the chunk's coordinates whether one pack spawns there. Overworld tests run as a
    /// cascade, each with its own seed, and the first one that passes spawns its pack, so a chunk
    /// gets at most one pack per call. The chunk X and Y are cast to int before hashing.
    /// </summary>
    public static void spawnMob(World world, Chunk c)
    {
        if (world.type == World.Type.overworld)
        {
            currentSeed = mainSeed + 7247893;
            // Noise above 0.9715 is about the top 1.4% of its range; later tests are only reached
            // when earlier ones fail.
            if (noise((int)c.X, (int)c.Y, 0) > 0.9715)
            {
                Pack.spawnPack(Pack.Type.deer_pack, c);
            }
            else
            {
                currentSeed = mainSeed + 37452345;
                if (noise((int)c.X, (int)c.Y, 0) > 0.974)
                {
                    Pack.spawnPack(Pack.Type.sheep_pack, c);
                }
                else
                {
                    currentSeed = mainSeed + 6537875;
                    if (noise((int)c.X, (int)c.Y, 0) > 0.9765)
                    {
                        Pack.spawnPack(Pack.Type.wolf_pack, c);
                    }
                    else
                    {
                        currentSeed = mainSeed + 568263254;
                        if (noise((int)c.X, (int)c.Y, 0) > 0.99)
                        {
                            Pack.spawnPack(Pack.Type.neanderthal_pack, c);
                        }
                        else
                        {
                            currentSeed = mainSeed + 4878359;
                            if (noise((int)c.X, (int)c.Y, 0) > 0.97)
                            {
                                Pack.spawnPack(Pack.Type.rabbit, c);
                            }
                            else
                            {
                                currentSeed = mainSeed + 9555312;
                                if (noise((int)c.X, (int)c.Y, 0) > 0.982)
                                {
                                    Pack.spawnPack(Pack.Type.bear, c);
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (world.type == World.Type.underworld)
        {
            currentSeed = mainSeed + 72374888;
            // Underworld chunks pass above 0.6, which is about the top 20% of the noise range.
            if (noise((int)c.X, (int)c.Y, 0) > 0.6)
            {
                Pack.spawnPack(Pack.Type.flores_pack, c);
            }
        }
        // Cleared for every world type, so a chunk is only considered once unless the flag is set
        // again.
        c.needToGenerateMobs = false;
    }

    /// <summary>
    /// Tries eight fungus types in turn. Each has a 0.2-scale patch field that must be below -0.75,
    /// then an octave-0 scatter test below -0.3 (about 35% of the range). Every type requires b to
    /// be null, so the first match fills the cell and later types cannot replace it.
    /// </summary>
    static void generateMushrooms(long x, long y)
    {
        currentSeed = mainSeed + 289445;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val < -0.75f)
        {
            currentSeed = mainSeed + 7837;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_1);
            }
        }
        currentSeed = mainSeed + 12788;
        float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val2 < -0.75f)
        {
            currentSeed = mainSeed + 45377;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_2);
            }
        }
        currentSeed = mainSeed + 14378687;
        float val3 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val3 < -0.75f)
        {
            currentSeed = mainSeed + 12378;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_3);
            }
        }
        currentSeed = mainSeed + 12378;
        float val4 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val4 < -0.75f)
        {
            currentSeed = mainSeed + 45378;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_4);
            }
        }
        currentSeed = mainSeed + 34876;
        float val5 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val5 < -0.75f)
        {
            currentSeed = mainSeed + 453778;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_5);
            }
        }
        currentSeed = mainSeed + 3783724;
        float val6 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val6 < -0.75f)
        {
            currentSeed = mainSeed + 7381;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_6);
            }
        }
        currentSeed = mainSeed + 7981;
        float val7 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val7 < -0.75)
        {
            currentSeed = mainSeed + 37876;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_7);
            }
        }
        currentSeed = mainSeed + 738783;
        float val8 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.7f);
        if (val8 < -0.75f)
        {
            currentSeed = mainSeed + 378345;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.3f && b == null)
            {
                b = new Block(t, Block.Type.fungi_8);
            }
        }
    }

    /// <summary>
    /// Flax needs a 0.4-scale patch below -0.7, then passes the scatter test on about 75% of those
    /// cells (noise above -0.5), and only on an empty cell.
    /// </summary>
    static void generateFlax(long x, long y)
    {
        currentSeed = mainSeed + 157861;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.4f, (blockOffsetY + y * Chunk.DIMENSION) * 0.4f, 0.7f);
        if (val < -0.7f)
        {
            currentSeed = mainSeed + 18732;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f && b == null)
            {
                b = new Block(t, Block.Type.flax);
            }
        }
    }

    /// <summary>
    /// Ore helpers share one shape: a coarse 0.2-scale field picks regions, a finer 0.6-scale field
    /// picks veins inside them, and a scatter test above -0.5 keeps about 75% of those cells. Only
    /// the tile is replaced, never the block.
    /// </summary>
    static void generateSulphur(long x, long y)
    {
        currentSeed = mainSeed + 9864653;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.15f)
        {
            currentSeed = mainSeed + 2123783;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.15f)
            {
                currentSeed = mainSeed + 123783;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.sulphur);
                }
            }
        }
    }

    /// <summary>
    /// Copper uses the same region threshold as sulphur but a stricter vein threshold, -0.25.
    /// </summary>
    static void generateCopper(long x, long y)
    {
        currentSeed = mainSeed + 561416231;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.15f)
        {
            currentSeed = mainSeed + 4789847;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.25f)
            {
                currentSeed = mainSeed + 8237867;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.copper);
                }
            }
        }
    }

    /// <summary>
    /// Salt needs both fields below -0.3.
    /// </summary>
    static void generateSalt(long x, long y)
    {
        currentSeed = mainSeed + 18497;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.3f)
        {
            currentSeed = mainSeed + 6486;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.3f)
            {
                currentSeed = mainSeed + 45384;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.salt);
                }
            }
        }
    }

    /// <summary>
    /// Coal has the widest region test, below 0, balanced by the strictest vein test, below -0.5.
    /// </summary>
    static void generateCoal(long x, long y)
    {
        currentSeed = mainSeed + 123783;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < 0.0f)
        {
            currentSeed = mainSeed + 12354;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.5f)
            {
                currentSeed = mainSeed + 123875;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.coal);
                }
            }
        }
    }

    /// <summary>
    /// Iron needs regions below -0.35 and veins below -0.4.
    /// </summary>
    static void generateIron(long x, long y)
    {
        currentSeed = mainSeed + 2437867;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.35f)
        {
            currentSeed = mainSeed + 456787;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.4f)
            {
                currentSeed = mainSeed + 789654;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.iron);
                }
            }
        }
    }

    /// <summary>
    /// Tin needs regions below -0.35 and veins below -0.35, so its veins are looser than iron's.
    /// </summary>
    static void generateTin(long x, long y)
    {
        currentSeed = mainSeed + 238645;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.35f)
        {
            currentSeed = mainSeed + 78645;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.35f)
            {
                currentSeed = mainSeed + 96753;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.tin);
                }
            }
        }
    }

    /// <summary>
    /// Gold shares silver's thresholds but uses different seeds, so the two form separate patterns
    /// that can overlap.
    /// </summary>
    static void generateGold(long x, long y)
    {
        currentSeed = mainSeed + 3785645;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.55f)
        {
            currentSeed = mainSeed + 7865244;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.3f)
            {
                currentSeed = mainSeed + 4568885;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.gold);
                }
            }
        }
    }

    /// <summary>
    /// Silver needs the strictest region test, below -0.55, and veins below -0.3.
    /// </summary>
    static void generateSilver(long x, long y)
    {
        currentSeed = mainSeed + 3126888;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.2f, (blockOffsetY + y * Chunk.DIMENSION) * 0.2f, 0.3f);
        if (val < -0.55f)
        {
            currentSeed = mainSeed + 974356;
            float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.6f, (blockOffsetY + y * Chunk.DIMENSION) * 0.6f, 0.9f);
            if (val2 < -0.3f)
            {
                currentSeed = mainSeed + 68765;
                if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) > -0.5f)
                {
                    t = new Tile(c, i1, i2, Tile.Type.silver);
                }
            }
        }
    }

    /// <summary>
    /// Tries red flowers, yellow flowers and woad in turn, each from a 0.3-scale patch below -0.5
    /// plus a scatter test below -0.4 (about 30% of the range), and only on an empty cell.
    /// </summary>
    static void generateFlowers(long x, long y)
    {
        currentSeed = mainSeed + 318723;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.3f, (blockOffsetY + y * Chunk.DIMENSION) * 0.3f, 0.7f);
        if (val < -0.5f)
        {
            currentSeed = mainSeed + 123748;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.4f && b == null)
            {
                b = new Block(t, Block.Type.flower_red);
            }
        }
        currentSeed = mainSeed + 43786;
        float val2 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.3f, (blockOffsetY + y * Chunk.DIMENSION) * 0.3f, 0.7f);
        if (val2 < -0.5f)
        {
            currentSeed = mainSeed + 27842;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.4f && b == null)
            {
                b = new Block(t, Block.Type.flower_yellow);
            }
        }
        currentSeed = mainSeed + 12378;
        float val3 = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.3f, (blockOffsetY + y * Chunk.DIMENSION) * 0.3f, 0.7f);
        if (val3 < -0.5f)
        {
            currentSeed = mainSeed + 27842;
            if (noise((int)(blockOffsetX + x * Chunk.DIMENSION), (int)(blockOffsetY + y * Chunk.DIMENSION), 0) < -0.4f && b == null)
            {
                b = new Block(t, Block.Type.woad);
            }
        }
    }

    /// <summary>
    /// A single 0.7-scale field with high persistence gives small, rough clumps of bushes on empty
    /// cells.
    /// </summary>
    static void generateBerryBush(long x, long y)
    {
        currentSeed = mainSeed + 3783127;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.7f, (blockOffsetY + y * Chunk.DIMENSION) * 0.7f, 0.9f);
        if (val < -0.7f && b == null)
        {
            b = new Block(t, Block.Type.berry_bush);
        }
    }

    /// <summary>
    /// A 0.05-scale field with persistence 0.2 gives broad, smooth wheat fields. Inside them, empty
    /// cells get wheat and every cell gets a dirt tile.
    /// </summary>
    static void generateWheat(long x, long y)
    {
        currentSeed = mainSeed + 774897;
        float val = perlinNoise((blockOffsetX + x * Chunk.DIMENSION) * 0.05f, (blockOffsetY + y * Chunk.DIMENSION) * 0.05f, 0.2f);
        if (val < -0.5f)
        {
            if (b == null)
            {
                b = new Block(t, Block.Type.wheat);
            }
            t = new Tile(c, i1, i2, Tile.Type.dirt);
        }
    }


    // Value noise
    public static float noise(int x, int y, int octave)
    {
        // Hashes the lattice point and seed into an int; overflow wraps in the default unchecked
        // context. The value masked to 31 bits lies in 0 to 2^31 - 1, and dividing by 2^30 and
        // subtracting from 1 gives a result in (-1, 1]. For example, a masked value of 0 gives 1.0
        // and 2^30 gives 0.0. Each octave uses its own constants, and any octave from 5 up takes
        // the last branch.
        int n = x + y * (57 + currentSeed);
        n = (n << 13) ^ n;

        if (octave == 0)
        {
            return (float)(1.0 - ((n * (n * n * 19571 + 576377) + 1376312589) & 0x7fffffff) / 1073741824.0);
        }
        else if (octave == 1)
        {
            return (float)(1.0 - ((n * (n * n * 22123 + 746939) + 1841957833) & 0x7fffffff) / 1073741824.0);
        }
        else if (octave == 2)
        {
            return (float)(1.0 - ((n * (n * n * 23623 + 365147) + 1419576371) & 0x7fffffff) / 1073741824.0);
        }
        else if (octave == 3)
        {
            return (float)(1.0 - ((n * (n * n * 25031 + 856343) + 1519576381) & 0x7fffffff) / 1073741824.0);
        }
        else if (octave == 4)
        {
            return (float)(1.0 - ((n * (n * n * 20269 + 277427) + 1119515899) & 0x7fffffff) / 1073741824.0);
        }
        else
        {
            return (float)(1.0 - ((n * (n * n * 32609 + 793379) + 1000085861) & 0x7fffffff) / 1073741824.0);
        }
    }

    // Interpolation between terrain
    public static float interpolate(float a, float b, float x)
    {
        // Cosine blend: x = 0 gives f = 0 and returns a, x = 0.5 gives f = 0.5 and the midpoint,
        // and x = 1 gives b. The curve is flat at both ends, so blended segments join without
        // corners.
        double ft = x * System.Math.PI;
        float f = (float)(1.0 - System.Math.Cos(ft)) * 0.5f;
        return  a*(1.0f-f) + b*f;
    }

    /// <summary>
    /// Weighted 3×3 average: each corner weighs 1/16, each side 1/8 and the centre 1/4. The weights
    /// sum to 1, so the result stays within the noise range while neighbouring points are blurred
    /// together.
    /// </summary>
    public static float smoothNoise2D(int a, int b, int octave)
    {
        float corners = (noise(a-1,  b-1,  octave)  + noise(a+1, b-1,  octave)  + noise(a-1, b+1, octave)  + noise(a+1, b+1, octave)) / 16f;
        float sides   = (noise(a-1,  b,    octave)  + noise(a+1, b,    octave)  + noise(a,   b-1, octave)  + noise(a,   b+1, octave)) /  8f;
        float center  =  noise(a,    b,    octave) / 4f;
        return (corners + sides + center);
    }

    /// <summary>
    /// Smoothed values at the four surrounding lattice points are blended along x, then along y.
    /// The local i1 and i2 hide the static loop counters, so chunk generation is not disturbed.
    /// </summary>
    public static float interpolatedNoise(float x, float y, int octave)
    {
        int intX    = (int)x;
        float fracX;

        if (x > 0)
        {
            // (int) truncates toward zero: x = 2.3 gives intX = 2 and a fraction of 0.3.
            fracX = x - intX;
        }
        else
        {
            // For x at or below 0, the fraction is 1 - (x - intX). For example, x = -2.3 gives
            // intX = -2 and a fraction of 1.3, which interpolate passes to its cosine as-is.
            fracX = 1 - (x - intX);
        }

        int intY    = (int)y;
        float fracY;

        if (y > 0)
        {
            fracY = y - intY;
        }
        else
        {
            fracY = 1 - (y - intY);
        }

        float v1 = smoothNoise2D(intX,     intY,     octave);
        float v2 = smoothNoise2D(intX + 1, intY,     octave);
        float v3 = smoothNoise2D(intX,     intY + 1, octave);
        float v4 = smoothNoise2D(intX + 1, intY + 1, octave);

        float i1 = interpolate(v1, v2, fracX);
        float i2 = interpolate(v3, v4, fracX);

        return interpolate(i1, i2, fracY);
    }

    /// <summary>
    /// Sums six octaves of interpolated noise. The frequency grows by 1.1 per octave (1 up to about
    /// 1.61) and the amplitude is p^i, so a lower p gives a smoother field. The result is bounded
    /// by the sum of p^i; for p = 0.5 that is about 1.97. Terrain thresholds are compared against
    /// this sum, not a normalised value.
    /// </summary>
    public static float perlinNoise(float x, float y, float p)
    {
        // Different smoothness based on the octave
        // x - more smooth, less high/low
        // x + more rough, more high/low

        float total = 0.0f;
        // The octave index i is also passed to noise, so octaves 0 to 5 each use a different hash
        // branch.
        int n = 6; // 6 octave loops

        for (int i = 0; i < n; i++)
        {
            float frequency = Mathf.Pow(1.1f, i);
            float amplitude = Mathf.Pow(p, i);

            total += interpolatedNoise(x * frequency, y * frequency, i) * amplitude;
        }
        return total;
    }
}
