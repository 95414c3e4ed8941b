/*
 * Reads and writes one save folder, Application.persistentDataPath/saves/worldName, as plain text:
 * a world file holding the seed, a player file, a language file, and per-world-type folders of
 * region files holding chunks. All state is static, and the worldName field picks the folder in
 * every path, so it must be set before any load or save. Region files hold REGION_DIMENSION
 * squared slots of LINES_PER_CHUNK lines each at fixed offsets. saveChunks groups chunks by region
 * and writes or patches those slots, and loadChunk reads every slot back into overworld or
 * underworld. Each format nests different separators ('{', '}', '(', ')', '[', ']', ',', '|', '_')
 * so one Split per layer decodes it, and "-1" marks an absent line or element. loadGame reads only
 * the language file, and loadPlayer looks player names up in what it loaded.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class WorldIO {
    /// <summary>
    /// Folder name of the current save, inserted into every path this class builds;
    /// createNewWorldName is one way it gets set.
    /// </summary>
    public static string worldName;

    /// <summary>
    /// The worlds that loadChunk attaches chunks to, chosen by World.Type; the one for a type must
    /// be assigned before its chunks are loaded, since loadSingleChunk reads its loadedChunks.
    /// </summary>
    public static World overworld;
    public static World underworld;

    /// <summary>
    /// Only static members exist, so no instance is ever needed.
    /// </summary>
    private WorldIO() {}

    public static readonly string SAVES_DIRECTORY = "saves";
    public static readonly string REGION_EXT = ".rgn";

    /// <summary>
    /// Readers compare whole lines or fields against this, sometimes with a separator attached,
    /// such as "{-1" for an empty equipment slot or "-1{" for an empty block.
    /// </summary>
    public static readonly string EMPTY_ELEMENT = "-1";
    public static readonly string LANGUAGE_DATA_NAME = "language.dat";
    public static readonly string PLAYER_DATA_NAME = "player.dat";
    public static readonly string WORLD_DATA_NAME = "world.dat";

    /// <summary>
    /// Each slot is one header line "w_h_playerTime" and five body lines: tiles, blocks, ground
    /// items, packs and dead mobs. Slot i starts at line i * 6.
    /// </summary>
    public static readonly int LINES_PER_CHUNK = 6;

    public static readonly string DATA_PATH = Application.persistentDataPath;

    /// <summary>
    /// Loads only the language data; the world seed and the player come from their own calls.
    /// </summary>
    public static void loadGame() {
        loadLanguage();
    }

    public static void loadWorldData() {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + WORLD_DATA_NAME;
        if (!File.Exists(path)) {
            Debug.Log("ERROR: WORLD FILE NOT FOUND!");
            return;
        }

        string[] lines = File.ReadAllLines(path);
        Game.SEED = Convert.ToInt32(lines[0]);
    }

    public static Player loadPlayer() {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + PLAYER_DATA_NAME;
        if (!File.Exists(path)) {
            Debug.Log("ERROR: PLAYER FILE NOT FOUND!");
            return null;
        }

        string[] lines = File.ReadAllLines(path);
        
        Game.setActiveWorld((World.Type)Convert.ToInt32(lines[0]));
        Player.currentID = Convert.ToInt32(lines[1]);
        Player.knowledge = Convert.ToInt32(lines[2]);

        Player player = null;
        if (!lines[3].Equals(EMPTY_ELEMENT)) {
            // Fields are age, ageInterval, health, hunger, saturation, direction, then the two
            // position values, in the order writePlayer writes them.
            string[] playerData = lines[3].Split(',');
            player = new Player(
                (float)Convert.ToDouble(playerData[6]),
                (float)Convert.ToDouble(playerData[7])
            );
            player.id = Player.currentID;
            player.age = Convert.ToInt32(playerData[0]);
            player.ageInterval = Convert.ToInt32(playerData[1]);
            player.Health = Convert.ToInt32(playerData[2]);
            player.Hunger = Convert.ToInt32(playerData[3]);
            player.Saturation = (float)Convert.ToDouble(playerData[4]);
            player.Direction = Convert.ToByte(playerData[5]);

            // writeItem wraps each equipment item as "type{...}" or "{-1}", so splitting on '}'
            // leaves "{-1" for an empty slot. With only the head filled, "{-1}5{1,0,0,3}{-1}"
            // splits into "{-1", "5{1,0,0,3}", "{-1}", "" without their closing braces.
            string[] inventory = lines[4].Split('}');
            if (!inventory[0].Equals("{" + EMPTY_ELEMENT)) {
                player.Tool = loadItem(inventory[0], null, '{', false);
            }
            if (!inventory[1].Equals("{" + EMPTY_ELEMENT)) {
                player.Head = loadItem(inventory[1], null, '{', false);
            }
            if (!inventory[2].Equals("{" + EMPTY_ELEMENT)) {
                player.Body = loadItem(inventory[2], null, '{', false);
            }

            if (!lines[5].Equals(EMPTY_ELEMENT)) {
                //needs new separator since both player and item use commas
                string[] items = lines[5].Split(new string[] { "),"}, 
                    StringSplitOptions.None);
                for (int i=0; i<items.Length; i++) {
                    if (!items[i].Equals(string.Empty)) {
                        // Slot i maps to column i % INVENTORY_GRID_X and row i / INVENTORY_GRID_X,
                        // the same mapping writePlayer flattens with; if the grid were 5 wide,
                        // entry 7 would land at (2,1).
                        player.inventory[i % UI.INVENTORY_GRID_X, i / UI.INVENTORY_GRID_X] = 
                            loadItem(items[i], null, '(', false);
                    }
                }
            }

            player.calculateLightLevel();

            // The name is set only if loadLanguage already put an entry for this ID into
            // Language.playerNames.
            if (Language.playerNames.ContainsKey(player.id)) {
                player.name = Language.playerNames[player.id];
            }
        }

        if (!lines[6].Equals(EMPTY_ELEMENT)) {
            // Each recipe is an item type number followed by '|', so the piece after the last '|'
            // is empty and skipped.
            string[] recipes = lines[6].Split('|');
            foreach (string itemTypeString in recipes) {
                if (!itemTypeString.Equals(string.Empty)) {
                    Recipe.knownRecipes.Add((Item.Type)Convert.ToInt32(itemTypeString));
                }
            }
        }

        return player;
    }

    private static void loadLanguage() {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + LANGUAGE_DATA_NAME;
        if (!File.Exists(path)) {
            Debug.Log("ERROR: LANGUAGE FILE NOT FOUND!");
            return;
        }

        string[] lines = File.ReadAllLines(path);

        Language.setCurrentID(Convert.ToInt32(lines[0]));

        if (!lines[1].Equals(EMPTY_ELEMENT)) {
            // Every character is followed by '|', so the trailing empty piece is skipped.
            string[] charLines = lines[1].Split('|');
            foreach (string charLine in charLines) {
                if (charLine.Equals(string.Empty)) { continue; }

                Language.characters.Add(loadCharacter(charLine));
            }
        }
        if (!lines[2].Equals(EMPTY_ELEMENT)) {
            string[] charLines = lines[2].Split('|');
            foreach (string charLine in charLines) {
                if (charLine.Equals(string.Empty)) { continue; }
                
                Language.oldCharacters.Add(loadCharacter(charLine));
            }
        }

        Item.setCurrentID(Convert.ToInt32(lines[3]));

        if (!lines[4].Equals(EMPTY_ELEMENT)) {
            // writeWrittenItem ends each item with '}' and uses no '}' inside, so each piece is
            // "id,vSpacing{line|line|" for loadWrittenItem.
            string[] writtenItemLines = lines[4].Split('}');
            foreach (string writtenItemLine in writtenItemLines) {
                if (writtenItemLine.Equals(string.Empty)) { continue; }
                
                KeyValuePair<int, WrittenItem> writtenItemPair = 
                    loadWrittenItem(writtenItemLine);
                Item.writtenItems.Add(writtenItemPair.Key, writtenItemPair.Value);
            }
        }

        if (!lines[5].Equals(EMPTY_ELEMENT)) {
            // Each entry is "type{id,id,}" from writeLanguage; after the '}' split, the '{' split
            // separates the item type from its character IDs.
            string[] itemNameLines = lines[5].Split('}');
            foreach (string itemNameLine in itemNameLines) {
                if (itemNameLine.Equals(string.Empty)) { continue; }

                string[] itemNameParse = itemNameLine.Split('{');
                KeyValuePair<Item.Type, List<Character>> pair = 
                    new KeyValuePair<Item.Type, List<Character>>(
                        (Item.Type)Convert.ToInt32(itemNameParse[0]),
                        loadLine(itemNameParse[1])
                    );

                Language.itemNames.Add(pair.Key, pair.Value);
            }
        }

        if (!lines[6].Equals(EMPTY_ELEMENT)) {
            Language.deerName = loadLine(lines[6]);
        }
        if (!lines[7].Equals(EMPTY_ELEMENT)) {
            Language.wolfName = loadLine(lines[7]);
        }
        if (!lines[8].Equals(EMPTY_ELEMENT)) {
            Language.sheepName = loadLine(lines[8]);
        }
        if (!lines[9].Equals(EMPTY_ELEMENT)) {
            Language.rabbitName = loadLine(lines[9]);
        }
        if (!lines[10].Equals(EMPTY_ELEMENT)) {
            Language.neanderthalName = loadLine(lines[10]);
        }
        if (!lines[11].Equals(EMPTY_ELEMENT)) {
            Language.floresName = loadLine(lines[11]);
        }
        if (!lines[12].Equals(EMPTY_ELEMENT)) {
            Language.bearName = loadLine(lines[12]);
        }

        if (!lines[13].Equals(EMPTY_ELEMENT)) {
            // Same "key{id,id,}" layout as the item names, keyed by player ID so loadPlayer can
            // find the name.
            string[] playerNameLines = lines[13].Split('}');
            foreach (string playerNameLine in playerNameLines) {
                if (playerNameLine.Equals(string.Empty)) { continue; }

                string[] playerNameParse = playerNameLine.Split('{');
                KeyValuePair<int, List<Character>> pair = 
                    new KeyValuePair<int, List<Character>>(
                        Convert.ToInt32(playerNameParse[0]),
                        loadLine(playerNameParse[1])
                    );

                Language.playerNames.Add(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Parses "id,w,h,pixels", where the pixel run has one character per pixel, so each value must
    /// be a single digit. Index i*h+j walks column by column; with w=3 and h=2, pixel (2,1) is
    /// character 5.
    /// </summary>
    public static Character loadCharacter(string line) {
        string[] paramLines = line.Split(',');

        Character c = new Character(Convert.ToInt32(paramLines[1]),
            Convert.ToInt32(paramLines[2]),false);
        c.id = Convert.ToInt32(paramLines[0]);

        for (int i=0;i<c.w;i++) {
            for (int j=0;j<c.h;j++) {
                c.pixels[i,j] = Convert.ToByte("" + paramLines[3][i*c.h+j]);
            }
        }

        return c;
    }

    /// <summary>
    /// Expects "id,vSpacing{line|line|" with the closing '}' already removed by the caller's split.
    /// An item with no lines, "4,2{", splits to one empty piece and yields an empty text list.
    /// </summary>
    public static KeyValuePair<int, WrittenItem> loadWrittenItem(string line) {
        int id;
        List<List<Character>> text = new List<List<Character>>();
        string[] bigParams = line.Split('{');
        string[] paramLines = bigParams[0].Split(',');
        id = Convert.ToInt32(paramLines[0]);
        int vSpacing = Convert.ToInt32(paramLines[1]);
        // Every line ends with '|', so what follows the last one is no line.
        string[] lines = bigParams[1].Split('|');
        for (int i = 0; i < lines.Length - 1; i++) {
            text.Add(loadLine(lines[i]));
        }

        return new KeyValuePair<int, WrittenItem>(id, new WrittenItem(text,vSpacing));
    }

    /// <summary>
    /// IDs are each followed by a comma, so empty pieces are skipped; an empty string gives an
    /// empty list. Callers test for "-1" first, since it would otherwise be passed on as an ID.
    /// </summary>
    public static List<Character> loadLine(string line) {
        List<Character> charLine = new List<Character>();
        string[] charIDs = line.Split(',');
        foreach (string id in charIDs) {
            if (!id.Equals(string.Empty)) {
                charLine.Add(Language.getCharacter(Convert.ToInt32(id))); 
            }
        }
        return charLine;
    }

    /// <summary>
    /// X and Y are chunk coordinates; the region file holding them is named by regionName(X,Y).
    /// Returns null when that file does not exist. Otherwise there is one entry per slot, null
    /// where the slot is empty or the chunk is already loaded. Because of AddFirst, the list runs
    /// from the last slot to the first. For any other world type, nothing is added.
    /// </summary>
    public static LinkedList<Chunk> loadChunk(World.Type worldType, long X, long Y) {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(worldType) + "/" +
                      regionName(X,Y) + REGION_EXT;
        if (!File.Exists(path)) {
            return null;
        }

        string[] lines = File.ReadAllLines(path);
        LinkedList<Chunk> loaded = new LinkedList<Chunk>();
        // Region coordinates go to loadSingleChunk, which combines them with each slot's w and h
        // to get chunk coordinates again.
        long regionX = Chunk.getRegionX(X);
        long regionY = Chunk.getRegionY(Y);

        for (int i=0;i<Chunk.REGION_DIMENSION*Chunk.REGION_DIMENSION;i++) {
            if (worldType == World.Type.overworld) {
                loaded.AddFirst(loadSingleChunk(overworld, regionX, regionY, lines, i * LINES_PER_CHUNK));
            }
            else if (worldType == World.Type.underworld) {
                loaded.AddFirst(loadSingleChunk(underworld, regionX, regionY, lines, i * LINES_PER_CHUNK));
            }
        }

        return loaded;
    }

    /// <summary>
    /// Parses only a slot's header and builds a chunk with no world, carrying its coordinates and
    /// playerTime, so getHighestPlayerTime can compare slots without parsing their bodies. Empty
    /// slots still have a header and yield a chunk.
    /// </summary>
    private static Chunk loadChunkTime(long regionX, long regionY, string[] lines, int chunkStart) {
        string[] chunkLocation = lines[chunkStart].Split('_');
        Chunk c = new Chunk(null,
                            Chunk.regionXWToChunkX(regionX,Convert.ToInt32(chunkLocation[0])),
                            Chunk.regionYHToChunkY(regionY,Convert.ToInt32(chunkLocation[1])));
        c.playerTime = Convert.ToInt32(chunkLocation[2]);
        return c;
    }

    /// <summary>
    /// chunkStart is the slot's header line, and body lines follow at +1 to +5 in writeChunk's
    /// order. Returns null for an empty slot, marked by "-1" on the tile line. It also returns null
    /// when the world already holds a chunk at these coordinates, so a loaded chunk is never
    /// replaced.
    /// </summary>
    private static Chunk loadSingleChunk(World world, long regionX, long regionY, string[] lines, int chunkStart) {
        if (lines[chunkStart + 1].Equals(EMPTY_ELEMENT)) {
            return null;
        }

        string[] chunkLocation = lines[chunkStart].Split('_');
        Chunk c = new Chunk(world,
                            Chunk.regionXWToChunkX(regionX,Convert.ToInt32(chunkLocation[0])),
                            Chunk.regionYHToChunkY(regionY,Convert.ToInt32(chunkLocation[1])));
        if (world.loadedChunks.get(c.X,c.Y) != null) {
            return null;
        }

        c.playerTime = Convert.ToInt32(chunkLocation[2]);
        // Tiles end with "}," and so do blocks, so the split leaves "type{data,drops" per tile and
        // "type{data,drops,[...]" or "-1{" per block, plus a trailing empty piece that the loops
        // never reach.
        string[] tileLines = lines[chunkStart + 1].Split(new string[] { "},"}, StringSplitOptions.None);
        string[] blockLines = lines[chunkStart + 2].Split(new string[] { "},"}, StringSplitOptions.None);
        for (byte h = 0; h < Chunk.DIMENSION; h++) {
            for (byte w = 0; w < Chunk.DIMENSION; w++) {
                // The entries are row-major by h and then w, the same order writeChunk writes
                // them. With DIMENSION 8, tile (w=3,h=2) is entry 19.
                string tileString = tileLines[h * Chunk.DIMENSION + w];
                string[] tileParse = tileString.Split('{');
                Tile t = new Tile(c,w,h,(Tile.Type)Convert.ToInt32(tileParse[0]));

                string[] tileParams = tileParse[1].Split(',');
                // Tile params are Data then loot.dropsLeft, matching writeChunk.
                t.Data = Convert.ToByte(tileParams[0]);
                t.loot.dropsLeft = Convert.ToByte(tileParams[1]);

                c.setTile(t,w,h);
            
                string blockString = blockLines[h * Chunk.DIMENSION + w];
                if (!blockString.Equals(EMPTY_ELEMENT + "{")) {
                    string[] blockParse = blockString.Split('{');
                    Block b = new Block(t,(Block.Type)Convert.ToInt32(blockParse[0]));
                    // The part before '[' is "data,drops,", and the part after it is the
                    // container.
                    string[] blockParams = blockParse[1].Split('[');
                    string[] partialParams = blockParams[0].Split(',');

                    b.Data = Convert.ToUInt32(partialParams[0]);
                    b.loot.dropsLeft = Convert.ToInt32(partialParams[1]);

                    // A null container was written as "[-1]", and the '[' split leaves "-1]".
                    if (!blockParams[1].Equals(EMPTY_ELEMENT + "]")) {
                        // Container slots end with ")," so the last piece is the leftover "]". For
                        // "[5(1,0,0,3),(-1),]" the pieces are "5(1,0,0,3", "(-1" and "]", giving
                        // two slots, the second null.
                        string[] cont = blockParams[1].Split(new string[] { "),"}, StringSplitOptions.None);
                        b.container = new Item[cont.Length - 1];//because "-1]" shows up, part of baseElem
                        for (int c_i=0;c_i<b.container.Length;c_i++) {
                            b.container[c_i] = loadItem(cont[c_i],c,'(',false);
                        }
                    }

                    c.setBlock(b,w,h);
                    // The block is linked both ways: stored in the chunk and referenced by its
                    // tile.
                    t.Block = b;
                }
            }
        }

        if (!lines[chunkStart + 3].Equals(EMPTY_ELEMENT)) {//contains comma separators
            // Ground items use '{' and '}' and are spawned into this chunk at their saved x and y,
            // because shouldSpawn is true.
            string[] itemLines = lines[chunkStart + 3].Split(new string[] { "},"}, StringSplitOptions.None);
            foreach (string itemLine in itemLines) {
                if (!itemLine.Equals(string.Empty)) { c.Items.Add(loadItem(itemLine,c,'{',true)); }
            }
        }

        if (!lines[chunkStart + 4].Equals(EMPTY_ELEMENT)) {
            // Each pack is "type,state{mob),mob),}," from writePack. For "0,1{3(2,1,4.5,6.5),},"
            // the split leaves "0,1{3(2,1,4.5,6.5),". The '{' split then separates the pack fields
            // from the mob list.
            string[] sPacks = lines[chunkStart + 4].Split(new string[] { "},"}, StringSplitOptions.None);
            foreach (string packLine in sPacks) {
                if (packLine.Equals(string.Empty)) { continue; }
                string[] basic = packLine.Split('{');
                string[] basicParams = basic[0].Split(',');
                Pack p = new Pack((Pack.Type)Convert.ToInt32(basicParams[0]),c);
                p.state = (Pack.State)Convert.ToInt32(basicParams[1]);
                string[] mobLines = basic[1].Split(new string[] { "),"}, StringSplitOptions.None);
                foreach (string mobLine in mobLines) {
                    if (mobLine.Equals(string.Empty)) { continue; }
                    string[] mobParse = mobLine.Split('(');
                    // Living mob params are aiDirection, moving flag, x, y, as written by
                    // writeNPC.
                    string[] mobParams = mobParse[1].Split(',');

                    Mob.Type t = (Mob.Type)Convert.ToInt32(mobParse[0]);
                    NPC npc = null;
                    if (t == Mob.Type.deer_adult) {
                        npc = new Deer((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]), 
                                            Deer.Type.adult);
                    }
                    else if (t == Mob.Type.deer_baby) {
                        npc = new Deer((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]),
                                            Deer.Type.baby);
                    }
                    else if (t == Mob.Type.wolf) {
                        npc = new Wolf((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]));
                    }
                    else if (t == Mob.Type.sheep) {
                        npc = new Sheep((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]));
                    }
                    else if (t == Mob.Type.neanderthal) {
                        npc = new Neanderthal((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]));
                    }
                    else if (t == Mob.Type.flores) {
                        npc = new Flores((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]));
                    }
                    else if (t == Mob.Type.bear) {
                        npc = new Bear((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]));
                    }
                    else if (t == Mob.Type.rabbit) {
                        npc = new Rabbit((float)Convert.ToDouble(mobParams[2]),
                                            (float)Convert.ToDouble(mobParams[3]));
                    }
                    else {
                        Debug.Log("ERROR: FAILED TO LOAD A MOB TYPE: " + (int)t);
                        continue;
                    }
                    
                    npc.aiDirection = Convert.ToByte(mobParams[0]);
                    npc.Direction = npc.aiDirection;
                    // The moving flag was written as 1 or 0.
                    npc.moving = Convert.ToByte(mobParams[1]) == 1;
                    npc.pack = p;
                    p.add(npc);
                }

                Debug.Log(p.type + " " + p.mobs.Count + " " + p.chunk.X + " " + p.chunk.Y);
                
                // Packs live in the world's list, not in the chunk; writeChunk finds this one
                // again through p.chunk. The lock is the same one writeChunk takes.
                lock (c.world.packs) c.world.packs.Add(p);
            }
        }

        if (!lines[chunkStart + 5].Equals(EMPTY_ELEMENT)) {
            // Dead mobs are "type(dropsLeft,x,y)," from writeDeadNPC, so here the position is at
            // indices 1 and 2, one earlier than for pack members.
            string[] mobLines = lines[chunkStart + 5].Split(new string[] { "),"}, StringSplitOptions.None);
            foreach (string mobLine in mobLines) {
                if (mobLine.Equals(string.Empty)) { continue; }

                string[] mobParse = mobLine.Split('(');
                string[] mobParams = mobParse[1].Split(',');
                
                Mob.Type t = (Mob.Type)Convert.ToInt32(mobParse[0]);
                NPC npc = null;
                if (t == Mob.Type.deer_adult) {
                    npc = new Deer((float)Convert.ToDouble(mobParams[1]),
                                            (float)Convert.ToDouble(mobParams[2]), Deer.Type.adult);
                }
                else if (t == Mob.Type.deer_baby) {
                    npc = new Deer((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]), Deer.Type.baby);
                }
                else if (t == Mob.Type.wolf) {
                    npc = new Wolf((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]));
                }
                else if (t == Mob.Type.sheep) {
                    npc = new Sheep((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]));
                }
                else if (t == Mob.Type.rabbit) {
                    npc = new Rabbit((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]));
                }
                else if (t == Mob.Type.bear) {
                    npc = new Bear((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]));
                }
                else if (t == Mob.Type.neanderthal) {
                    npc = new Neanderthal((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]));
                }
                else if (t == Mob.Type.flores) {
                    npc = new Flores((float)Convert.ToDouble(mobParams[1]),
                                        (float)Convert.ToDouble(mobParams[2]));
                }
                else {
                    Debug.Log("ERROR: FAILED TO LOAD A MOB TYPE: " + (int)t);
                    continue;
                }
                npc.health = 0;
                npc.die();
                // dropsLeft is assigned after die(), so the saved count is the value that remains.
                npc.loot.dropsLeft = Convert.ToInt32(mobParams[0]);
                npc.chunk = c;
                c.deadMobs.Add(npc);
            }
        }

        return c;
    }

    /// <summary>
    /// All chunks are written to the folder of the first chunk's world type, so a call should hold
    /// chunks of one world. Chunks that share a region with an earlier entry are set to null in the
    /// caller's list, so each region file is written once per call.
    /// </summary>
    public static void saveChunks(List<Chunk> chunks) {
        if (chunks.Count == 0) {
            return;
        }

        string dir = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(chunks[0].world.type) + "/";

        // Names are computed before the loop, so entries nulled later still keep their region
        // names for comparison.
        string[] regionNames = new string[chunks.Count];
        int rI = 0;
        foreach (Chunk c in chunks) {
            regionNames[rI++] = regionName(c);
        }

        for (int i=0;i<chunks.Count;i++) {
            Chunk c1 = chunks[i];
            if (c1 == null) { continue; }
            string path = dir + regionNames[i] + REGION_EXT;
            // Only chunks after index i are gathered, since earlier ones in the same region were
            // already handled and nulled. A region has at most this many slots.
            Chunk[] others = new Chunk[Chunk.REGION_DIMENSION * Chunk.REGION_DIMENSION];
            int j = 0;
            for (int k=i+1;k<chunks.Count;k++) {
                if (regionNames[k].Equals(regionNames[i])) {
                    others[j++] = chunks[k];
                    chunks[k] = null;
                }
                if (j >= others.Length) { break; }
            }

            // A new file must contain every slot, or the fixed line offsets would not hold. Slots
            // with no chunk get a header followed by five "-1" lines, which loadSingleChunk reads
            // as empty. Each header carries the playerTime of its slot's chunk, and an empty slot 0.
            if (!File.Exists(path)) {
                // CreateText creates or overwrites the file. Slots are written with h outer and w
                // inner, the order getChunkLineNumber counts in.
                StreamWriter w = File.CreateText(path);
                for (int h=0;h<Chunk.REGION_DIMENSION;h++) {
                    for (int ww=0;ww<Chunk.REGION_DIMENSION;ww++) {
                        // The slot holding c1 itself is written in the else branch; every other
                        // slot is filled from others or left empty.
                        if (c1.getRegionW() != ww || c1.getRegionH() != h) {
                            bool found = false;
                            foreach (Chunk c2 in others) {
                                if (c2 != null &&
                                    c2.getRegionW() == ww && 
                                    c2.getRegionH() == h) 
                                {   
                                    // writeChunk returns the five body lines; the header is
                                    // written separately, before them.
                                    string[] lines = writeChunk(c2);
                                    w.WriteLine(ww + "_" + h + "_" + c2.playerTime);
                                    for (int l=0;l<LINES_PER_CHUNK-1;l++) {
                                        w.WriteLine(lines[l]);
                                    }
                                    found = true;
                                }
                            }
                            if (!found) {
                                w.WriteLine(ww + "_" + h + "_0");
                                for (int l=0;l<LINES_PER_CHUNK-1;l++) {
                                    w.WriteLine(EMPTY_ELEMENT);
                                }
                            }
                        }
                        else {
                            string[] lines = writeChunk(c1);
                            w.WriteLine(ww + "_" + h + "_" + c1.playerTime);
                            for (int l=0;l<LINES_PER_CHUNK-1;l++) {
                                w.WriteLine(lines[l]);
                            }
                        }
                    }
                }
                w.Close();
            }
            else {
                // Only the slots of chunks in this group are overwritten; every other slot keeps
                // its stored lines. The file must already hold all slots for the offsets to fit.
                string[] fileLines = File.ReadAllLines(path);
                
                for (int h=0;h<Chunk.REGION_DIMENSION;h++) {
                    for (int ww=0;ww<Chunk.REGION_DIMENSION;ww++) {
                        if (c1.getRegionW() != ww || c1.getRegionH() != h) {
                            foreach (Chunk c2 in others) {
                                if (c2 != null &&
                                    c2.getRegionW() == ww && 
                                    c2.getRegionH() == h) 
                                {
                                    string[] lines = writeChunk(c2);
                                    // The offset depends only on the chunk's position in its
                                    // region, so each chunk lands in the slot loadSingleChunk will
                                    // read.
                                    int lineNumber = getChunkLineNumber(c2);
                                    fileLines[lineNumber] = ww + "_" + h + "_" + c2.playerTime;
                                    for (int l=0;l<LINES_PER_CHUNK-1;l++) {
                                        fileLines[l + lineNumber + 1] = lines[l];
                                    }
                                }
                            }
                        }
                        else {
                            string[] lines = writeChunk(c1);
                            int lineNumber = getChunkLineNumber(c1);
                            fileLines[lineNumber] = ww + "_" + h + "_" + c1.playerTime;
                            for (int l=0;l<LINES_PER_CHUNK-1;l++) {
                                fileLines[l + lineNumber + 1] = lines[l];
                            }
                        }
                    }
                }
                
                File.WriteAllLines(path, fileLines);
            }
        }
    }

    /// <summary>
    /// Builds the five body lines (file lines +1 to +5 of a slot) in the formats loadSingleChunk
    /// parses, and marks the chunk saved. The tile line always has one entry per tile; with
    /// DIMENSION 8 it has 64 entries.
    /// </summary>
    private static string[] writeChunk(Chunk c) {
        string[] writeLines = new string[LINES_PER_CHUNK - 1];

        writeLines[0] = string.Empty;
        for (int h=0;h<Chunk.DIMENSION;h++) {
            for (int w=0;w<Chunk.DIMENSION;w++) {
                Tile t = c.getTile(w,h);
                writeLines[0] += (int)t.TileType;
                writeLines[0] += "{";
                writeLines[0] += t.Data;
                writeLines[0] += ",";
                writeLines[0] += t.loot.dropsLeft;
                writeLines[0] += "},";
            }
        }

        writeLines[1] = string.Empty;
        for (int h=0;h<Chunk.DIMENSION;h++) {
            for (int w=0;w<Chunk.DIMENSION;w++) {
                // A present block is "type{data,drops,[container]}," and an absent one is "-1{},",
                // which becomes "-1{" after the loader's split.
                Block b = c.getBlock(w,h);
                if (b != null) {
                    writeLines[1] += (int)b.BlockType;
                    writeLines[1] += "{";
                    writeLines[1] += b.Data;
                    writeLines[1] += ",";
                    writeLines[1] += b.loot.dropsLeft;
                    writeLines[1] += ",";
                    writeLines[1] += writeContainer(b.container,true);
                    writeLines[1] += "},";
                }
                else {
                    writeLines[1] += EMPTY_ELEMENT + "{},";
                }
            }
        }

        writeLines[2] = string.Empty;
        // Each ground item is "type{stack,x,y,data}" plus a comma; an empty list is written as
        // "-1".
        if (c.Items.Count != 0) {
            foreach (Item item in c.Items) {
                writeLines[2] += writeItem(item,'{','}');
                writeLines[2] += ",";
            }
        }
        else {
            writeLines[2] += EMPTY_ELEMENT;
        }

        bool any = false;
        writeLines[3] = string.Empty;
        // All packs of the world are scanned. A pack is saved with the chunk it currently points
        // to, so it is written in exactly one slot. The unloading thread runs this too, so the
        // scan holds the list's lock, which the main thread takes to add, remove or clear packs.
        lock (c.world.packs) {
            foreach (Pack p in c.world.packs) {
                // Matching on p.chunk stores a pack with whichever chunk it points to at save
                // time.
                if (p.chunk.equals(c)) {
                    writeLines[3] += writePack(p);
                    any = true;
                }
            }
        }
        if (!any) {
            writeLines[3] = EMPTY_ELEMENT;
        }

        // Only NPCs are written. If the list holds only other mobs, the line is "" rather than
        // "-1", which the loader reads as no entries.
        if (c.deadMobs.Count == 0) {
            writeLines[4] = EMPTY_ELEMENT;
        }
        else {
            writeLines[4] = string.Empty;
            foreach (Mob m in c.deadMobs) {
                if (m is NPC) {
                    NPC npc = (NPC)m;
                    writeLines[4] += writeDeadNPC(npc);
                }
            }
        }

        // Set when the lines are built, before the caller has written them to disk.
        c.saved = true;

        return writeLines;
    }

    public static int getChunkLineNumber(Chunk c) {
        // The slot index is regionH*REGION_DIMENSION + regionW, and each slot has six lines. For a
        // region 4 chunks wide, regionW 1 and regionH 2 give (2*4+1)*6 = 54.
        return (int)(c.getRegionH()*Chunk.REGION_DIMENSION + c.getRegionW())*LINES_PER_CHUNK;
    }

    /// <summary>
    /// "regionX_regionY" is used as the file name before REGION_EXT, and getHighestPlayerTime
    /// parses it back. Both overloads must agree.
    /// </summary>
    public static string regionName(Chunk c) {
        if (c == null) { return null; }
        return c.getRegionX() + "_" + c.getRegionY();
    }

    public static string regionName(long X, long Y) {
        return Chunk.getRegionX(X) + "_" + Chunk.getRegionY(Y);
    }

    /// <summary>
    /// Parses "type&lt;separator&gt;stack,x,y,data" and returns null for separator followed by
    /// "-1". The position is used only when shouldSpawn is true. The last field is read with the
    /// same priority as writeItem: life, then tool durability, then armour durability, else Data.
    /// </summary>
    public static Item loadItem(string line, Chunk c, 
                                char separator, bool shouldSpawn) 
    {
        if (line.Equals(separator + EMPTY_ELEMENT)) { return null; }
        
        string[] itemParse = line.Split(separator);
        Item.Type t = (Item.Type)Convert.ToInt32(itemParse[0]);
        string[] itemParams = itemParse[1].Split(',');
        Item i;
        if (shouldSpawn) {
            i = new Item(t,c,
                (float)Convert.ToDouble(itemParams[1]),
                (float)Convert.ToDouble(itemParams[2])
            );
        }
        else {
            i = new Item(t);
        }
        i.Stack = Convert.ToInt32(itemParams[0]);
        if (i.life != Item.NO_LIFE) {
            i.life = Convert.ToInt32(itemParams[3]);
        }
        else if (i.tool != null && i.tool.maxDurability != Item.Tool.DUR_INFINITE) {
            i.tool.durability = Convert.ToInt32(itemParams[3]);
        }
        else if (i.armour != null && i.armour.maxDurability != Item.Tool.DUR_INFINITE) {
            i.armour.durability = Convert.ToInt32(itemParams[3]);
        }
        else {
            i.Data = Convert.ToUInt32(itemParams[3]);
        }

        return i;
    }

    /// <summary>
    /// Writes "type&lt;separator1&gt;stack,x,y,data&lt;separator2&gt;". Life or a finite durability
    /// is copied into item.Data first, overwriting it, so the last field always holds the value
    /// loadItem will look for.
    /// </summary>
    public static string writeItem(Item item, char separator1, char separator2) {
        if (item == null) {
            return separator1 + EMPTY_ELEMENT + separator2;
        }
        
        string t = string.Empty;
        t += (int)item.ItemType;
        t += separator1;
        t += item.Stack + ",";
        t += item.X + "," + item.Y + ",";
        if (item.life != Item.NO_LIFE) {
            item.Data = (uint)item.life;
        }
        else if (item.tool != null && item.tool.maxDurability != Item.Tool.DUR_INFINITE) {
            item.Data = (uint)item.tool.durability;
        }
        else if (item.armour != null && item.armour.maxDurability != Item.Tool.DUR_INFINITE) {
            item.Data = (uint)item.armour.durability;
        }
        t += item.Data;
        t += separator2;
        
        return t;
    }

    /// <summary>
    /// Writes each slot as "(...)," with null slots as "(-1),". The bracketed form is for block
    /// containers and the plain form for the player inventory. A null array becomes "[-1]" or "-1".
    /// </summary>
    public static string writeContainer(Item[] items, bool useSeparator) {
        if (items == null) {
            if (useSeparator) {
                return "[" + EMPTY_ELEMENT + "]";
            }
            return EMPTY_ELEMENT;
        }
        string t;
        if (useSeparator) {
            t = "[";
        }
        else {
            t = string.Empty;
        }
        for (int i=0;i<items.Length;i++) {
            t += writeItem(items[i],'(',')');
            t += ",";
        }
        if (useSeparator) {
            t += "]";
        }

        return t;
    }

    public static string writeNPC(NPC npc) {
        string t = string.Empty;
        // float.Equals treats NaN as equal to NaN, unlike ==, so this catches an unset position.
        // Such an NPC is written as an empty string and vanishes from its pack.
        if (npc.X.Equals(float.NaN) || npc.Y.Equals(float.NaN)) {
            Debug.Log("tried saving a NPC that had not called prepareUnload()");
            return t;
        }
        // Format "type(aiDirection,moving,x,y),"; the trailing ")," is what the loader splits mobs
        // on.
        t += (int)Mob.getMobType(npc);
        t += "(";
        t += npc.aiDirection;
        t += ",";
        t += npc.aiMoving ? 1 : 0;
        t += ",";
        t += npc.X;
        t += ",";
        t += npc.Y;
        t += "),";
        return t;
    }

    /// <summary>
    /// Format "type(dropsLeft,x,y),", the layout loadSingleChunk expects for line +5.
    /// </summary>
    public static string writeDeadNPC(NPC npc) {
        string t = string.Empty;
        t += (int)Mob.getMobType(npc);
        t += "(";
        t += npc.loot.dropsLeft;
        t += ",";
        t += npc.X;
        t += ",";
        t += npc.Y;
        t += "),";
        return t;
    }

    /// <summary>
    /// Format "type,state{mobs}," with dead members left out. A pack with no living members is
    /// still written, as "type,state{},", and loads back empty.
    /// </summary>
    public static string writePack(Pack p) {
        string t = string.Empty;
        t += (int)p.type;
        t += ",";
        t += (int)p.state;
        t += "{";
        foreach (NPC npc in p.mobs) {
            if (!npc.dead()) { 
                t += writeNPC(npc);
            }
        }
        t += "},";
        return t;
    }

    /// <summary>
    /// Writes the 14 lines loadLanguage reads, in the same order.
    /// </summary>
    public static void writeLanguage() {
        string[] lines = new string[14];


        lines[0] = string.Empty + Language.getCurrentID();


        lines[1] = string.Empty;
        if (Language.characters.Count == 0) {
            lines[1] = EMPTY_ELEMENT;
        }
        else {
            foreach (Character c in Language.characters) {
                lines[1] += writeCharacter(c) + "|";
            }
        }

        lines[2] = string.Empty;
        if (Language.oldCharacters.Count == 0) {
            lines[2] = EMPTY_ELEMENT;
        }
        else {
            foreach (Character c in Language.oldCharacters) {
                lines[2] += writeCharacter(c) + "|";
            }
        }

        lines[3] = string.Empty + Item.getCurrentID();

        lines[4] = string.Empty;
        if (Item.writtenItems.Count == 0) {
            lines[4] = EMPTY_ELEMENT;
        }
        else {
            foreach (KeyValuePair<int,WrittenItem> pair in Item.writtenItems) {
                lines[4] += writeWrittenItem(pair.Key,pair.Value);
            }
        }

        lines[5] = string.Empty;
        if (Language.itemNames.Count == 0) {
            lines[5] = EMPTY_ELEMENT;
        }
        else {
            foreach (KeyValuePair<Item.Type, List<Character>> pair in Language.itemNames) {
                if (pair.Value != null && pair.Value.Count > 0) {
                    lines[5] += (int)pair.Key + "{" + writeLine(pair.Value) + "}";
                }
            }
        }

        // writeLine turns a null name into "-1", which the loader leaves unset.
        lines[6] = writeLine(Language.deerName);
        lines[7] = writeLine(Language.wolfName);
        lines[8] = writeLine(Language.sheepName);
        lines[9] = writeLine(Language.rabbitName);
        lines[10] = writeLine(Language.neanderthalName);
        lines[11] = writeLine(Language.floresName);
        lines[12] = writeLine(Language.bearName);

        if (Language.playerNames.Count == 0) {
            lines[13] = EMPTY_ELEMENT;
        }
        else {
            lines[13] = string.Empty;
            foreach (KeyValuePair<int, List<Character>> pair in Language.playerNames) {
                // Entries with a null list are left out.
                if (pair.Value != null && !pair.Value.Equals(string.Empty)) {
                    lines[13] += pair.Key + "{" + writeLine(pair.Value) + "}";
                }
            }
        }

        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + LANGUAGE_DATA_NAME;
        File.WriteAllLines(path,lines);
    }

    /// <summary>
    /// Pixels are written one value per pixel, dimension 0 outer and dimension 1 inner, the order
    /// loadCharacter reads with index i*h+j.
    /// </summary>
    public static string writeCharacter(Character c) {
        string t = string.Empty;
        t += c.id;
        t += ",";
        t += c.w;
        t += ",";
        t += c.h;
        t += ",";
        byte[,] pixels = c.pixels;
        for (int i=0;i<pixels.GetLength(0);i++) {
            for (int j=0;j<pixels.GetLength(1);j++) {
                t += pixels[i,j];
            }
        }
        return t;
    }

    /// <summary>
    /// Each text line is followed by '|' and the item by '}', giving "id,vSpacing{line|line|}". The
    /// loader splits on '}' first, then on '{' and '|'.
    /// </summary>
    public static string writeWrittenItem(int id, WrittenItem writtenItem) {
        string t = string.Empty;
        t += id;
        t += ",";
        t += writtenItem.vSpacing;
        t += "{";
        foreach (List<Character> text in writtenItem.text) {
            t += writeLine(text);
            t += "|";
        }
        t += "}";
        return t;
    }

    /// <summary>
    /// Each ID is followed by a comma. An empty list gives "", while null gives "-1".
    /// </summary>
    public static string writeLine(List<Character> name) {
        if (name == null) { return EMPTY_ELEMENT; }
        string t = string.Empty;
        foreach (Character c in name) {
            t += c.id;
            t += ",";
        }
        return t;
    }

    /// <summary>
    /// Writes the seven lines loadPlayer reads. With a null player, the stats, equipment and
    /// inventory lines are "-1", and the world type, ID counter, knowledge and recipes are still
    /// saved.
    /// </summary>
    public static void writePlayer(Player p) {
        string[] lines = new string[7];


        lines[0] = string.Empty + (int)Game.activeWorld.type;
        lines[1] = string.Empty + Player.currentID;
        lines[2] = string.Empty + Player.knowledge;

        if (p != null) {
            lines[3] = p.age + ",";
            lines[3] += p.ageInterval + ",";
            lines[3] += p.Health + ",";
            lines[3] += p.Hunger + ",";
            lines[3] += p.Saturation + ",";
            lines[3] += p.Direction + ",";
            // Position x and z are the two coordinates passed to the Player constructor on load.
            lines[3] += p.Position.x + ",";
            lines[3] += p.Position.z + ",";

            lines[4] = writeItem(p.Tool,'{','}');
            lines[4] += writeItem(p.Head,'{','}');
            lines[4] += writeItem(p.Body,'{','}');

            // Flattened with the same column and row mapping loadPlayer uses to place slots back
            // in the grid.
            Item[] arr = new Item[p.inventory.GetLength(0) * p.inventory.GetLength(1)];
            for (int i=0;i<arr.Length;i++) {
                arr[i] = p.inventory[i % UI.INVENTORY_GRID_X,i / UI.INVENTORY_GRID_X];
            }
            lines[5] = writeContainer(arr,false);
        }
        else {
            lines[3] = EMPTY_ELEMENT;
            lines[4] = EMPTY_ELEMENT;
            lines[5] = EMPTY_ELEMENT;
        }
        
        lines[6] = string.Empty;
        if (Recipe.knownRecipes.Count == 0) {
            lines[6] = EMPTY_ELEMENT;
        }
        else {
            // Each type is followed by '|', matching the split in loadPlayer.
            foreach (Item.Type t in Recipe.knownRecipes) {
                lines[6] += ((int)t) + "|";
            }
        }

        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + PLAYER_DATA_NAME;
        File.WriteAllLines(path,lines);
    }

    public static void writeWorldInfo() {
        string[] lines = new string[1];

        lines[0] = Game.SEED + string.Empty;

        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + WORLD_DATA_NAME;
        File.WriteAllLines(path,lines);
    }

    /// <summary>
    /// Creates the overworld and underworld folders. CreateDirectory also creates the saves and
    /// world folders above them, which saveChunks and the data writers need, since CreateText and
    /// WriteAllLines create no folders.
    /// </summary>
    public static void initializeSave() {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(World.Type.overworld);
        if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }

        path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(World.Type.underworld);
        if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
    }

    /// <summary>
    /// Uses its parameter, not the static worldName. Deletes only region files in both world-type
    /// folders; the world, player and language files remain.
    /// </summary>
    public static void clearSave(string worldName) {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(World.Type.overworld);
        if (Directory.Exists(path)) {
            string[] regionPaths = Directory.GetFiles(path,"*" + REGION_EXT);
            foreach (string p in regionPaths) {
                File.Delete(p);
            }
        }
        path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(World.Type.underworld);
        if (Directory.Exists(path)) {
            string[] regionPaths = Directory.GetFiles(path,"*" + REGION_EXT);
            foreach (string p in regionPaths) {
                File.Delete(p);
            }
        }
    }

    /// <summary>
    /// Folder names are taken after the last '\\' or '/', whichever the system's paths use.
    /// </summary>
    public static string[] getSavedGames() {
        // Returns an empty array if no saves folder exists yet.
        string path = DATA_PATH + "/" + SAVES_DIRECTORY;
        if (Directory.Exists(path)) {
            string[] saves = Directory.GetDirectories(path);
            for (int i=0;i<saves.Length;i++) {
                string[] dirParse = saves[i].Split('\\', '/');
                saves[i] = dirParse[dirParse.Length-1];
            }
            return saves;
        }
        return new string[0];
    }

    /// <summary>
    /// Scans every overworld slot header and returns the coordinates of the chunk with the greatest
    /// playerTime. Because of &gt;= and a start of 0, ties go to the slot read last, and empty
    /// slots with time 0 can be picked. At least one region file is needed, or c is still null at
    /// the end.
    /// </summary>
    public static Point getHighestPlayerTime() {
        string path = DATA_PATH + "/" + SAVES_DIRECTORY + "/" +
                      worldName + "/" + getWorldTypeName(World.Type.overworld);
        string[] paths = Directory.GetFiles(path,"*" + REGION_EXT);

        Chunk c = null;
        int highest = 0;

        foreach (string p in paths) {
            string[] lines = File.ReadAllLines(p);

            string[] pathNames = p.Split('\\', '/');
            string regionName = pathNames[pathNames.Length-1];
            // A name such as "3_-2.rgn" splits into "3" and "-2.rgn". TrimEnd drops any trailing
            // '.', 'r', 'g' or 'n' characters, leaving "-2".
            string[] regionNameParse = regionName.Split('_');
            regionNameParse[1] = regionNameParse[1].TrimEnd(REGION_EXT.ToCharArray());
            long regionX = Convert.ToInt32(regionNameParse[0]);
            long regionY = Convert.ToInt32(regionNameParse[1]);
            for (int i=0;i<Chunk.REGION_DIMENSION*Chunk.REGION_DIMENSION;i++) {
                Chunk check = loadChunkTime(regionX,regionY,lines,i * LINES_PER_CHUNK);
                if (check.playerTime >= highest) {
                    highest = check.playerTime;
                    c = check;
                }
            }
        }

        return new Point((int)c.X,(int)c.Y);
    }

    /// <summary>
    /// Gives each world type's folder name; any other type gives "".
    /// </summary>
    public static string getWorldTypeName(World.Type type) {
        if (type == World.Type.overworld) {
            return "overworld";
        }
        else if (type == World.Type.underworld) {
            return "underworld";
        }
        return string.Empty;
    }

    /// <summary>
    /// Picks the first name not already taken in the saves folder: the base name, then base_1,
    /// base_2 and so on. If the base name and _1 exist, it chooses _2.
    /// </summary>
    public static void createNewWorldName() {
        string[] worlds = getSavedGames();
        string defaultWorldName = "descendants_world";
        string check = defaultWorldName;
        int k = 1;
        while (contains(worlds,check)) {
            check = defaultWorldName + "_" + k++;
        }
        worldName = check;
    }

    private static bool contains(string[] worlds, string name) {
        foreach (string w in worlds) {
            // string.Equals compares ordinally, so the match is case-sensitive.
            if (name.Equals(w)) {
                return true;
            }
        }
        return false;
    }
}
