/*
 * Runs the whole game as one Unity behaviour that works as a state machine over menus, play and
 * several inventory-style screens. Update first reads input through processControls. Outside the
 * menu states it then refreshes the player's target item, updates the active world and finishes
 * crafting or firemaking once their timers reach 0. FixedUpdate counts ticks, and on every tenth
 * one it handles death, loads chunks near the player and queues distant chunks for a background
 * thread that writes them out. Nearly all state is static and shared: the two worlds, the player,
 * gameState, the block or item in use, and the UI class's cursor fields, which the input code
 * moves and reads. newGame, loadGame or respawn must set the player and activeWorld before any
 * ingame state runs, because both update methods read them directly.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so Unity calls Start once, Update every frame, FixedUpdate at each fixed step
/// and OnApplicationQuit on exit. Its static members can be reached without an instance.
/// </summary>
public class Game : MonoBehaviour {

    /// <summary>
    /// Read only by OnApplicationQuit. When it is false, quitting writes nothing to disk, whatever
    /// the state.
    /// </summary>
    private static bool SHOULD_SAVE_WORLD = true;
    /// <summary>
    /// Half the side of the square of chunks kept around the player. getLoadedChunkPoints builds a
    /// 6 by 6 grid of 36 points from it, and shouldRemoveChunk keeps one more ring before a chunk
    /// is unloaded.
    /// </summary>
    public static readonly int LOADED_CHUNK_RANGE = 3;
    /// <summary>
    /// Multiplies the other timing constants. PLAYER_DEATH_TIMER_MAX comes out at 25, and the
    /// crafting sounds test tick against 5 times this value.
    /// </summary>
    public static int FIXED_UPDATED_INTERVAL = 5; // Every 5 50[m]s.
    /// <summary>
    /// 5 times the interval gives 25. FixedUpdate raises playerDeathTimer once every 10 ticks, so a
    /// dead player lies for 250 fixed steps before the drop-and-save handling runs.
    /// </summary>
    public static readonly int PLAYER_DEATH_TIMER_MAX = 5 * FIXED_UPDATED_INTERVAL;
    public static bool FLYBY_MODE = false;
    public static int PLAYER_MAX_AGE = 3600 * FIXED_UPDATED_INTERVAL; // [how many * 50]ms = 3 minutes.

    /// <summary>
    /// Set to 1 when newGame finds no spawn tile. OnApplicationQuit saves only while this is 0, so
    /// a failed start writes nothing on quit.
    /// </summary>
    public static int exitCode = 0;

    /// <summary>
    /// Every screen the game can show. Update and FixedUpdate do no world work in splash_screen
    /// through new_player_name. Every state from ingame onward runs the active world, even
    /// inventory-style screens, so the world keeps moving while menus are open.
    /// </summary>
    public enum State {
        splash_screen,
        main_menu, 
        world_select,
        death_screen, 
        new_player,
        new_player_name, 
        ingame,
        inventory,
        crafting,
        naming, 
        language_creation, 
        cooking, 
        cooking_selection, 
        writing, 
        reading, 
        chest
    }
    /// <summary>
    /// The current screen. processControls picks one branch of its if/else chain from this value,
    /// and most handlers change it, so one frame's input is handled by at most one screen.
    /// </summary>
    public static State gameState;

    /// <summary>
    /// Both worlds are built once in Start and live for the whole session. activeWorld points at
    /// one of them, and only that world is updated, loaded around the player, saved on death and
    /// searched for collisions.
    /// </summary>
    public static World overworld;
    public static World underworld;
    public static World activeWorld;
    /// <summary>
    /// Null before a game starts and between death and respawn. FixedUpdate sets it to null after
    /// dropping the body's items, and respawn or loadGame set it again.
    /// </summary>
    public static Player player;

    public UI ui;

    /// <summary>
    /// Counts fixed steps. It is reset to 1 when it reaches 100, and the modulo tests in
    /// FixedUpdate time the periodic work from it.
    /// </summary>
    public int tick;
    public static List<Projectile> projectiles;

    /// <summary>
    /// Recipe chosen in the inventory. Update reads it when craftingTimer reaches 0, and
    /// FixedUpdate reads its action to choose the crafting sound.
    /// </summary>
    private Recipe currentRecipe;
    /// <summary>
    /// Index into UI.craftingProducts picked on the crafting grid. Update uses it only when the
    /// current recipe has more than one product.
    /// </summary>
    private int selectedRecipe;

    /// <summary>
    /// Raised once every 10 ticks while the player is dead and compared with
    /// PLAYER_DEATH_TIMER_MAX. respawn sets it back to 0.
    /// </summary>
    public static int playerDeathTimer = 0;
    /// <summary>
    /// Fireplace, furnace or chest opened by playerAction. The cooking, cooking selection and chest
    /// screens read and write its container array.
    /// </summary>
    public static Block interactingBlock;
    /// <summary>
    /// Item being written on or read. It is set when a writing tool meets a writable item or when a
    /// written item is opened. Leaving the writing screen rewrites its type and Data.
    /// </summary>
    public static Item interactingItem;

    /* Seed for the current world. */
    public static int SEED;

    /* DATA FILE-IO MANAGEMENT */
    private Thread chunkUnloadingThread;
    /// <summary>
    /// Chunks waiting to be written by a background thread. The list is also the lock shared by
    /// FixedUpdate, saveLoadedChunks and checkChunksToRemove, so two region writes never run at
    /// once.
    /// </summary>
    private List<Chunk> unloadChunks;

    /// <summary>
    /// Refreshed by loadChunksAroundPlayer. FixedUpdate's unload test measures each chunk's
    /// distance from it right after that call.
    /// </summary>
    private Point playerChunkCoor; // chunk goord. of player.

    /* Menu System Variables */
    public static int mainMenuSelection = 0;
    /// <summary>
    /// Index into UI.loadableWorlds, clamped to 0 through length minus 1 on the world select
    /// screen. Nothing here resets it between visits.
    /// </summary>
    public static int worldSelection = 0;

    /* Called prior to the start of this script. <---- Singleton Modules load here. */
    private void Start() {
        /************** Initialize Game Window ***********/
        Screen.SetResolution(800, 600, false);
        Application.targetFrameRate = 60;
        /************** Initialize Game Module ***********/
        Tile.loadResources();
        Block.loadResources();
        UI.loadResources();
        Entity.loadResources();
        Recipe.loadResources();
        Language.loadResources();
        SoundUtility.loadResources();
        /************** Initialize Game Data *************/
        overworld = new World("world",World.Type.overworld);
        underworld = new World("world_under", World.Type.underworld);
        // WorldIO keeps its own references to both worlds, so they are handed over right after
        // construction, before any save or load call.
        WorldIO.overworld = overworld;
        WorldIO.underworld = underworld;

        // The game opens on the splash screen. Update moves it to the main menu once 5 seconds of
        // play time have passed.
        gameState = State.splash_screen;
        // Created here, before FixedUpdate can queue chunks into it or lock on it.
        unloadChunks = new List<Chunk>();
    }

    /// <summary>
    /// Starts a fresh world. It picks a seed, prepares the save slot, generates chunks around the
    /// origin and puts a new player on the first spawnable tile found. On success the state becomes
    /// ingame. If no tile qualifies, it sets exitCode and asks Unity to quit.
    /// </summary>
    public void newGame() {
        activeWorld = overworld;

        // Random.Range with int arguments excludes the upper bound, so the seed lies in 0 through
        // 999999998. The generator reads it through WorldGenerator.mainSeed, and it is logged
        // below.
        SEED = UnityEngine.Random.Range(0, 999999999);
        WorldGenerator.mainSeed = SEED;

        // New world: Create the save slots.
        WorldIO.createNewWorldName();
        // Any save already under the overworld's name is cleared before the save is initialized,
        // so a new game never mixes with old region files of that name.
        WorldIO.clearSave(overworld.name);
        WorldIO.initializeSave();

        // Builds the loaded chunks around chunk (0, 0) before any player exists. This is why the
        // spawn search below can walk activeWorld.loadedChunks.
        activeWorld.initializeWorld(0, 0);

        // Grab one of the tiles from the chunks in play.
        Tile anySpawnTile = null;
        // loadedChunks is split into LOADED_CHUNKS_SIZE lists. Each chunk is searched with a
        // radius of 5 until a spawn tile turns up, so the first match in list order wins.
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                anySpawnTile = activeWorld.findNearestSpawn(chunk, 5);

                // A break only leaves the foreach, so the outer loop repeats the null test to stop
                // as well.
                if (anySpawnTile != null) {
                    break;
                }
            }

            if (anySpawnTile != null) { // FOUND. Should be much faster than looping through EVERY chunk...
                break;
            }
        }

        // No spawnable tile in any loaded chunk. exitCode 1 keeps OnApplicationQuit from saving
        // this half-built world.
        if (anySpawnTile == null) {
            Debug.Log("SPAWN FAILED. RESTART GAME");
            exitCode = 1;
            Application.Quit();
            return;
        }

        Vector3 spawnPos = anySpawnTile.getWorldPosition();

        // Player takes the tile's world x and z. The tile's y is not used, so the player keeps its
        // own layer.
        player = new Player(spawnPos.x, spawnPos.z);
        activeWorld.player = player;

        // The camera is placed at the player plus a fixed layer offset and then parented, so it
        // follows the player from here on. loadGame and respawn repeat these two steps.
        Camera.main.transform.position = player.gameObject.transform.position + Utility.VECT_CAMERA_LAYER;
        Camera.main.transform.parent = player.gameObject.transform;

        Debug.Log("Seed: " + SEED);

        // UI gets the player before the state becomes ingame, because ingame input and drawing
        // read the player.
        UI.player = player;
        gameState = State.ingame;
    }

    /// <summary>
    /// Opens a saved world by name. If the save holds no player, it goes to the new-player screen,
    /// which leads to respawn. Otherwise it rebuilds the chunk square around the saved player from
    /// disk, generates any chunk the file lacks, autotiles everything and enters ingame.
    /// </summary>
    public void loadGame(string worldName) {
        WorldIO.worldName = worldName;

        activeWorld = overworld;

        WorldIO.loadWorldData();
        // SEED is copied to the generator only after loadWorldData. Chunks generated below
        // therefore use whatever seed is in effect once the world data has been read.
        WorldGenerator.mainSeed = SEED;
        WorldIO.initializeSave();

        WorldIO.loadGame();

        // A null player means the save holds none, as after a death, where FixedUpdate wrote a
        // null player. The naming screen is prepared with an empty name and a reset cursor, and
        // respawn later creates the player.
        player = WorldIO.loadPlayer();
        if (player == null) {
            UI.namingPosition = new Point(0,0);
            UI.inventoryPositionSelected = null;

            UI.calculateNamingDimensions();

            UI.currentName = new List<Character>();
            gameState = State.new_player;

            return;
        }

        activeWorld.player = player;

        // Check the chunk load radius of the player and generate / load accord.
        Point playerChunkPoint = World.getChunkCoordinateAt(player.Position);

        // The 36 chunk points around the player's chunk. Only those not already present in the
        // world are read or generated.
        Point[] loadedChunks = getLoadedChunkPoints(playerChunkPoint);

        foreach (Point p in loadedChunks) {
            if (activeWorld.getChunk(p.x , p.y) == null) {
                // A read returns a list of chunks, and every non-null one is added to the world,
                // not only the chunk that was asked for.
                LinkedList<Chunk> loadedChunk = WorldIO.loadChunk(activeWorld.type, p.x, p.y);

                if (loadedChunk != null) {
                    foreach (Chunk c in loadedChunk) {
                        if (c != null) {
                            activeWorld.loadedChunks.add(c);
                        }
                    }
                }

                /* Chunk doesn't exist in file. Create new one. */
                if (activeWorld.getChunk(p.x, p.y) == null) {
                    // A chunk is generated only if reading left the requested chunk missing. The
                    // generator is chosen by world type, and a world of any other type gets no
                    // chunk here.
                    if (activeWorld.type == World.Type.overworld) {
                        activeWorld.loadedChunks.add(WorldGenerator.generateOverworldChunk(activeWorld, p.x, p.y)); // Overworld generation
                    } else if (activeWorld.type == World.Type.underworld) {
                        activeWorld.loadedChunks.add(WorldGenerator.generateUnderworldChunk(activeWorld, p.x, p.y)); // Underworld generation
                    }
                }
            }
        }

        // Autotile the loaded chunks. *Could be slow.*
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            // Every loaded list is autotiled here. loadChunksAroundPlayer, by contrast, builds
            // only the chunks it has just created.
            activeWorld.buildChunks(activeWorld.loadedChunks[i]);
        }

        Camera.main.transform.position = player.gameObject.transform.position + Utility.VECT_CAMERA_LAYER;
        Camera.main.transform.parent = player.gameObject.transform;

        Debug.Log("Seed: " + SEED);

        UI.player = player;
        gameState = State.ingame;
    }

    /* Input processing to the state machine should be here. */
    void Update() {
        // Input is handled first each frame and in every state, so the menus respond even though
        // the world is not updated in them.
        processControls();

        if (gameState == State.splash_screen) {
            // Time.time counts seconds since the game started, so the splash lasts through the
            // first 5 seconds no matter what is pressed.
            if (Time.time > 5.0f) {
                gameState = State.main_menu;
            }
            return;
        }

        // The menu and death screens have no world to run. Returning here also keeps the code
        // below from touching a player that may be null.
        if (gameState == State.main_menu || gameState == State.world_select || gameState == State.death_screen 
                || gameState == State.new_player || gameState == State.new_player_name) {
            return;
        }

        // gameUpdate refreshes player.targetItem before the world updates and before the
        // firemaking code below reads it.
        gameUpdate();

        activeWorld.update();

        // craftingTimer reaching 0 means the wait from Recipe.getCraftingTime has passed, or an
        // instant recipe set it to 0 directly. NOT_CRAFTING marks no crafting, and processControls
        // sets it on any key press to cancel.
        if (player.craftingTimer == 0) {
            // A recipe with several products uses the one chosen on the crafting grid. One with a
            // single product uses that product.
            if (currentRecipe.product.Length > 1) {
                craft(UI.craftingProducts[selectedRecipe], currentRecipe);
            } else {
                craft(currentRecipe.product[0], currentRecipe);
            }

            // After crafting, the player is back in the inventory with no cell selected. The timer
            // goes to NOT_CRAFTING so this block runs only once.
            gameState = State.inventory;
            player.craftingTimer = Player.NOT_CRAFTING;
            UI.inventoryPositionSelected = null;
        }

        // Firemaking follows the crafting pattern: playerAction starts the timer, and this block
        // finishes the attempt when the timer reads 0.
        if (player.firemakingTimer == 0) {
            // The success chance is the tool's firemaker efficiency. With an efficiency of 0.6,
            // Random.value falls below it about six times in ten.
            if (UnityEngine.Random.value < player.Tool.tool.getEfficiency(Item.Tool.Ability.Type.firemaker)) {
                Tile t = activeWorld.getTileAt(player.Position);
                // The fireplace is set on both the tile and its chunk and given a game object
                // before the target item goes into its container.
                t.Block = new Block(t, Block.Type.fireplace);
                t.chunk.setBlock(t.Block, t.x, t.y);

                t.Block.spawnGameObject("fireplace");

                // Put the target item in the cooking slot of the block.
                t.Block.container[Block.CONTAINER_WIDTH - 1] = new Item(player.targetItem);
                
                t.Block.update();

                // The item used as fuel leaves the world: its game object is destroyed and the
                // player's reference to it is cleared.
                player.targetItem.destroy();
                player.targetItem = null;
            } else {

                // On a failed attempt the target item is still used up one time in three.
                // Otherwise it stays on the ground and the player can try again.
                if (UnityEngine.Random.value < 0.33) {
                    player.targetItem.destroy();
                    player.targetItem = null;
                }

                UI.ActiveHint = UI.Sprite.hint_failure;

                this.audio.clip = SoundUtility.craft_fail;
                this.audio.PlayOneShot(this.audio.clip);
            }

            // Reset after both outcomes so the attempt ends and the block does not run again.
            player.firemakingTimer = Player.NOT_CRAFTING;
        }
        
    }

    /* Called at a fixed time constant. Updates separate from the physics engine to maintain a fixed rate. */
    void FixedUpdate() {
        // The same menu states Update skips, so tick does not advance and no chunks load before
        // play starts.
        if (gameState == State.splash_screen || gameState == State.main_menu || gameState == State.world_select
            || gameState == State.death_screen || gameState == State.new_player || gameState == State.new_player_name) {
            return;
        }

        tick++;

        // Processes once every ~.5 seconds.
        if (tick % 10 == 0) {

            // Every tenth tick, a dead player advances the death timer. After the player is
            // removed below, the state is death_screen, and this method returns at the top until
            // respawn.
            if (player.dead()) {
                playerDeathTimer++;

                // With a maximum of 25, the loot drop and save happen on the 25th beat after
                // death.
                if (playerDeathTimer >= PLAYER_DEATH_TIMER_MAX) {

                    // Drops are made only when the player stands on a loaded tile, since the
                    // tile's chunk takes ownership of them. The save below runs either way.
                    Tile t = activeWorld.getTileAt(player.Position);

                    if (t != null) {
                        // Spawn the player's items, loot.
                        Item[,] inventory = player.inventory;
                        // The inventory is a 2D array. Every non-null slot is spawned near the
                        // body and handed to the chunk of the player's tile.
                        int ilen = inventory.GetLength(0);
                        int jlen = inventory.GetLength(1);

                        for (int i = 0; i < ilen; i++) {
                            for (int j = 0; j < jlen; j++) {
                                Item item = inventory[i, j];
                                if (item != null) {
                                    // spawnGameObject receives the player's x negated, as in the
                                    // other drops near the player. Random.value * 8 - 16 adds an
                                    // offset of -16 to -8 to each coordinate.
                                    item.spawnGameObject(-player.Position.x + UnityEngine.Random.value * 8 - 16, player.Position.z + UnityEngine.Random.value * 8 - 16);
                                    item.chunk = t.chunk;

                                    t.chunk.Items.Add(item);
                                }
                            }
                        }

                        // The equipped tool, head and body items are not in the inventory array,
                        // so each one is dropped separately.
                        if (player.Tool != null) {
                            player.Tool.spawnGameObject(-player.Position.x + UnityEngine.Random.value * 8 - 16, player.Position.z + UnityEngine.Random.value * 8 - 16);
                            player.Tool.chunk = t.chunk;
                            t.chunk.Items.Add(player.Tool);
                        }

                        if (player.Head != null) {
                            player.Head.spawnGameObject(-player.Position.x + UnityEngine.Random.value * 8 - 16, player.Position.z + UnityEngine.Random.value * 8 - 16);
                            player.Head.chunk = t.chunk;
                            t.chunk.Items.Add(player.Head);
                        }

                        if (player.Body != null) {
                            player.Body.spawnGameObject(-player.Position.x + UnityEngine.Random.value * 8 - 16, player.Position.z + UnityEngine.Random.value * 8 - 16);
                            player.Body.chunk = t.chunk;
                            t.chunk.Items.Add(player.Body);
                        }

                        // The skull scatters less: its offset on each coordinate is -8 to -4.
                        Item skull = new Item(Item.Type.skull, t.chunk,
                            -player.Position.x + UnityEngine.Random.value * 4 - 8, player.Position.z + UnityEngine.Random.value * 4 - 8);

                        // Attach the player's ID to the skull.
                        skull.Data = (uint) player.id;

                        t.chunk.Items.Add(skull);


                        // The camera is unparented before the player's game object is destroyed.
                        // In Unity, destroying a parent also destroys its children.
                        Camera.main.transform.parent = null;
                        player.destroy();
                        player = null;
                    }

                    // The player is removed before the data is saved.
                    activeWorld.prepareUnload();

                    // Save the game.
                    saveLoadedChunks();

                    // The world is unloaded only after saveLoadedChunks has written every chunk
                    // that was loaded.
                    activeWorld.unload();

                    WorldIO.writeWorldInfo();
                    // A null player is written. This is how loadGame later knows to send the game
                    // to the naming screen.
                    WorldIO.writePlayer(null);
                    WorldIO.writeLanguage();

                    // The return skips chunk loading for this beat. Later calls return at the top
                    // while the death screen shows.
                    gameState = State.death_screen;
                    return;
                }
            }

            // The player is non-null here because the death branch returned. This call also
            // refreshes playerChunkCoor for the unload test below.
            loadChunksAroundPlayer();

            // A chunk is queued for unloading only once, thanks to the Contains check. It is
            // marked unloaded at the same time, so the collision checks skip it while it waits to
            // be written.
            // The unloading thread holds the list's lock while it saves, so the main thread takes
            // it too.
            lock (unloadChunks) {
                for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
                    foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                        // The chunk's X and Y are cast to int for the distance test against the
                        // player's chunk.
                        if (shouldRemoveChunk(playerChunkCoor, new Point((int) chunk.X, (int) chunk.Y))
                            && !unloadChunks.Contains(chunk)) {
                            unloadChunks.Add(chunk);
                            chunk.prepareUnload();
                            chunk.unloaded = true;
                        }
                    }
                }

                // Remove each chunks from GIVEN WORLD after being written to file.
                foreach (Chunk chunk in unloadChunks) {
                    // Removal runs under the lock on every beat for everything still queued. A
                    // chunk therefore leaves the world's lists while it still sits in unloadChunks
                    // waiting to be written.
                    activeWorld.removeChunk(chunk);
                }
            }

            // A new thread starts on every beat that has queued chunks. Each thread waits for the
            // lock, writes the whole list and clears it, so a later thread may find the list
            // already empty.
            if (unloadChunks.Count > 0) {
                new Thread(new ThreadStart(checkChunksToRemove)).Start();
            }


            activeWorld.fixedUpdate();

            // Sound effects.
            if (player != null) {
                // Both sound checks sit inside the every-10-ticks block, so adding the
                // multiple-of-25 test makes them play only at ticks 50 and 100.
                if (player.craftingTimer > 0 && tick % (5 * FIXED_UPDATED_INTERVAL) == 0) {
                    // The crafting sound depends on the recipe's action.
                    this.audio.clip = SoundUtility.getRecipeAudio(currentRecipe.action);
                    this.audio.PlayOneShot(this.audio.clip);
                }

                if (player.firemakingTimer > 0 && tick % (5 * FIXED_UPDATED_INTERVAL) == 0) {
                    this.audio.clip = SoundUtility.craft_generic;
                    this.audio.PlayOneShot(this.audio.clip);
                }
            }
        }

        // tick runs from 1 to 100. After the reset to 1, it reaches 100 again 99 steps later. Each
        // time, the chunk under the player gains one unit of playerTime, and respawn later uses
        // that to pick a chunk.
        if (tick == 100) {
            
            Point playerCoor = World.getChunkCoordinateAt(player.Position);

            Chunk chk = activeWorld.getChunk(playerCoor.x, playerCoor.y);

            chk.playerTime++;

            tick = 1;
        }
    }

    /* Loads all chunks around the player, in radius of game for the active world! */
    private void loadChunksAroundPlayer() {
        // playerChunkCoor is a field rather than a local because FixedUpdate's unload test reads
        // it right after this call.
        playerChunkCoor = World.getChunkCoordinateAt(player.Position);

        // needToAutoTile is cleared here and set again only if some chunk in the square was
        // missing.
        activeWorld.needToAutoTile = false;

        /* CHUNKS CREATED DUE TO THE CURRENT LOAD.
           When all chunks are created, we can use this to limit the scope of autotiling. */
        LinkedList<Chunk> createdChunks = new LinkedList<Chunk>();

        Point[] loadedChunks = getLoadedChunkPoints(playerChunkCoor);
        foreach (Point p in loadedChunks) {
            if (activeWorld.getChunk(p.x, p.y) == null) {

                // The file is read before anything is generated, so saved changes come back
                // instead of a fresh chunk.
                LinkedList<Chunk> loadedChunk = WorldIO.loadChunk(activeWorld.type, p.x, p.y);

                if (loadedChunk != null) {
                    foreach (Chunk c in loadedChunk) {
                        if (c != null) {
                            activeWorld.loadedChunks.add(c);
                            // Each chunk the read returns is recorded, so only the chunks that are
                            // new in this call are autotiled below.
                            createdChunks.AddLast(c);
                        }
                    }
                }

                /* Chunk doesn't exist in file. Create new one. */
                if (activeWorld.getChunk(p.x, p.y) == null) {
                    Chunk chk = null;
                    if (activeWorld.type == World.Type.overworld) {
                        chk = WorldGenerator.generateOverworldChunk(activeWorld, p.x, p.y); // Overworld generation
                    } else if (activeWorld.type == World.Type.underworld) {
                        chk = WorldGenerator.generateUnderworldChunk(activeWorld, p.x, p.y); // Underworld generation
                    }

                    if (chk != null && !createdChunks.Contains(chk)) {
                        activeWorld.loadedChunks.add(chk);
                        createdChunks.AddLast(chk);
                    }
                }

                // This chunk needs to be autotiled now.
                activeWorld.needToAutoTile = true;
            }
        }

        // Autotile the loaded chunks. *Could be slow.*
        // If "need to re-tile" is false, no changes to autotiling.
        if (createdChunks.First != null) {
            // Only the chunks created in this call are autotiled, which limits the cost to the new
            // ring as the player moves. When no chunk was created, nothing is built.
            activeWorld.buildChunks(createdChunks);
        }
    }

    /* Respawns the player at the coordinate of the highest player time. */
    public void respawn(List<Character> name) {

        // Respawn always happens in the overworld, whatever world the player died in.
        activeWorld = overworld;

        /* Grab the chunk with the highest player time; respawn there. */
        Point respawnPoint = WorldIO.getHighestPlayerTime();

        // Turns the chunk coordinate into a world position. Player is given that position's x
        // negated.
        Vector2 respawnChunk = World.getChunkWorldPosition(respawnPoint.x, respawnPoint.y);

        player = new Player(-respawnChunk.x, respawnChunk.y);
        player.name = name;
        // Each respawn makes a new player. Player.currentID is raised first and then used, so the
        // new player gets the next free ID.
        player.id = ++Player.currentID;

        // Load the language up for the player if nothing else exists.
        Language.playerNames.Add(player.id, name);

        // Loads and autotiles the square around the respawn chunk before it is searched for a
        // spawn.
        loadChunksAroundPlayer();

        // The spawn is looked for in the chunk of most time first, then in the other loaded chunks.
        Tile anySpawnTile = activeWorld.findNearestSpawn(activeWorld.getChunk(respawnPoint.x, respawnPoint.y), 5);
        // The loop condition stops once the first search, or any later one, has found a tile. The
        // breaks below also leave early.
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE && anySpawnTile == null; i++) {
            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                anySpawnTile = activeWorld.findNearestSpawn(chunk, 5);

                if (anySpawnTile != null) {
                    break;
                }
            }

            if (anySpawnTile != null) {
                break;
            }
        }

        // If nothing is found, the player stays at the chunk's world position and play continues
        // anyway.
        if (anySpawnTile == null) {
            Debug.Log("COULDN'T FIND A SPAWN! GOOD LUCK PLAYER");
        } else {
            Vector3 axisLockedPos = anySpawnTile.getWorldPosition();
            // Only x and z are taken from the tile. The player's y stays on its own layer.
            player.Position = new Vector3(axisLockedPos.x, player.Position.y, axisLockedPos.z);
        }


        UI.player = player;
        activeWorld.player = player;

        Camera.main.transform.position = player.gameObject.transform.position + Utility.VECT_CAMERA_LAYER;
        Camera.main.transform.parent = player.gameObject.transform;

        playerDeathTimer = 0;

        gameState = State.ingame;
    }

    /// <summary>
    /// Writes the active world's loaded chunks to their region files, as the world is left (on
    /// death or through a cave). The
    /// unloading thread's lock keeps the two from writing a region file at once.
    /// </summary>
    private void saveLoadedChunks() {
        // All LOADED_CHUNKS_SIZE lists are flattened into one list for a single saveChunks call.
        List<Chunk> chunks = new List<Chunk>();
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            chunks.AddRange(activeWorld.loadedChunks[i]);
        }
        lock (unloadChunks) {
            WorldIO.saveChunks(chunks);
        }
    }

    /// <summary>
    /// Runs on a background thread started by FixedUpdate. The write and the Clear happen under one
    /// lock, so FixedUpdate cannot queue a chunk between them that would then be cleared without
    /// being written.
    /// </summary>
    private void checkChunksToRemove() {
        lock (unloadChunks) {
            WorldIO.saveChunks(unloadChunks);
            // Cleared only after writing, so each queued chunk is written and then dropped.
            unloadChunks.Clear();
        }
    }


    /* This function needs to only process when the game needs to be on track. For example, the splash screen 
     * or main menu should not receive critical game updates. */
    private void gameUpdate() {
        /* Check all items, make sure player is able to interact with them. */
        bool targetItem = false;

        // Scans every item in every loaded chunk for bounds overlap with the player. The break
        // leaves only the item loop of the current chunk, so an overlapping item in a later chunk
        // replaces the earlier choice.
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                foreach (Item item in chunk.Items) {
                    if (player.gameObject.collider.bounds.Intersects(item.gameObject.collider.bounds)) {
                        player.targetItem = item;
                        targetItem = true;
                        break;
                    }
                }
            }
        }

        // With no overlap at all the target is cleared, so pickup and firemaking need an overlap
        // in the current frame.
        if (!targetItem) {
            player.targetItem = null;
        }
    }

    /* Processes player button input. */
    private void processControls() {

        /******************** MENU INPUTS  **********************/

        /* THE FOLLOWING CONDITIONS DO NOT REQUIRE THE PLAYER TO EVEN BE ALIVE... */

        if (gameState == State.death_screen) {
            // On the death screen only Attack is read. It opens the new-player screen with a reset
            // naming cursor and an empty name.
            if (Input.GetButtonDown("Attack")) {
                this.audio.clip = SoundUtility.menu_select;
                this.audio.PlayOneShot(this.audio.clip);

                UI.namingPosition = new Point(0, 0);
                UI.inventoryPositionSelected = null;
            
                UI.calculateNamingDimensions();
                UI.currentName = new List<Character>();
                gameState = State.new_player;   
            }

            // Returning here skips every other branch, including the player input that would read
            // the null player.
            return;
        }

        /* When the player reaches the main menu. */

        if (gameState == State.main_menu) {

            // The main menu has two entries, so the selection is clamped to 0 and 1. Pressing past
            // either end still plays the selector sound.
            if (Input.GetButtonDown("Menu_up")) {
                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                mainMenuSelection--;
                if (mainMenuSelection < 0) {
                    mainMenuSelection = 0;
                }

            } else if (Input.GetButtonDown("Menu_down")) {
                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                mainMenuSelection++;
                if (mainMenuSelection > 1) {
                    mainMenuSelection = 1;
                }


            } else if (Input.GetButtonDown("Attack")) {

                // Entry 0 starts a new game. Entry 1 lists the saved games and goes to world
                // select only when there is at least one; otherwise it plays the error sound.
                if (mainMenuSelection == 0) {
                    this.audio.clip = SoundUtility.menu_select;
                    this.audio.PlayOneShot(this.audio.clip);

                    newGame();
                } else {
                        UI.loadableWorlds = WorldIO.getSavedGames();
                        if (UI.loadableWorlds.Length > 0) {
                            this.audio.clip = SoundUtility.menu_select;
                            this.audio.PlayOneShot(this.audio.clip);

                            gameState = State.world_select;
                        } else {
                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                }
            }

            /* world select */
        } else if (gameState == State.world_select) {

            if (Input.GetButtonDown("Menu_up")) {
                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                worldSelection--;
                if (worldSelection < 0) {
                    worldSelection = 0;
                }

            } else if (Input.GetButtonDown("Menu_down")) {
                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                worldSelection++;
                // Clamped to the last saved world. With three worlds the cursor stops at 2.
                if (worldSelection > UI.loadableWorlds.Length - 1) {
                    worldSelection = UI.loadableWorlds.Length - 1;
                }
            } else if (Input.GetButtonDown("Attack")) {
                // Attack loads the highlighted world by name, and loadGame sets the next state.
                this.audio.clip = SoundUtility.menu_select;
                this.audio.PlayOneShot(this.audio.clip);

                // Load the world from the file system.
                loadGame(UI.loadableWorlds[worldSelection]);

            } else if (Input.GetButtonDown("Action")) {
                this.audio.clip = SoundUtility.menu_back;
                this.audio.PlayOneShot(this.audio.clip);

                gameState = State.main_menu;
            }

            /* Player naming */
        } else if (gameState == State.new_player) {
            if (Input.GetButtonDown("Attack")) {
                this.audio.clip = SoundUtility.menu_select;
                this.audio.PlayOneShot(this.audio.clip);

                // With fewer than 5 characters in the language, the naming step is skipped and
                // respawn gets a null name.
                if (Language.characters.Count >= 5) {
                    gameState = State.new_player_name;
                } else {
                    respawn(null);
                }
            }

        } else if (gameState == State.new_player_name) {

            // Up moves the cursor. On the top row it instead scrolls the character list while
            // there is more above.
            if (Input.GetButtonDown("Menu_up")) {
                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                if (UI.namingPosition.y - 1 >= 0) {
                    UI.namingPosition.y -= 1;
                } else if (UI.namingPosition.y == 0 && UI.languageScrollY > 0) {
                    UI.languageScrollY--;
                }

            } else if (Input.GetButtonDown("Menu_down")) {

                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                // Down mirrors up. On the last row it scrolls until languageMaxScrollY is reached.
                if (UI.namingPosition.y + 1 < UI.namingGridY) {
                    UI.namingPosition.y += 1;
                } else if (UI.namingPosition.y == UI.namingGridY - 1 && UI.languageScrollY < UI.languageMaxScrollY) {
                    UI.languageScrollY++;
                }
            } else if (Input.GetButtonDown("Menu_left")) {

                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                // Left from the new-character button jumps back to the last column of the top row.
                if (UI.namingPosition.x - 1 >= 0) {
                    UI.namingPosition.x -= 1;
                } else if (UI.namingPosition.equals(UI.NEW_CHARACTER_BUTTON)) {
                    UI.namingPosition = new Point(UI.namingGridX - 1, 0);
                }

            } else if (Input.GetButtonDown("Menu_right")) {

                this.audio.clip = SoundUtility.menu_selector;
                this.audio.PlayOneShot(this.audio.clip);

                // Right past the last column moves onto the new-character button, from any row.
                if (UI.namingPosition.x + 1 < UI.namingGridX) {
                    UI.namingPosition.x += 1;
                } else if (UI.namingPosition.x == UI.namingGridX - 1) {
                    UI.namingPosition = new Point(UI.NEW_CHARACTER_BUTTON);
                }
            } else if (Input.GetButtonDown("Attack")) {

                this.audio.clip = SoundUtility.menu_select;
                this.audio.PlayOneShot(this.audio.clip);

                // Attack on the button finishes naming and respawns with the name built so far.
                // Anywhere else it appends the character under the cursor.
                if (UI.namingPosition.equals(UI.NEW_CHARACTER_BUTTON)) {
                    respawn(UI.currentName);
                } else {
                    Character hovering = UI.getOnCharacter();
                    if (hovering != null) {

                        if (UI.currentName == null) {
                            UI.currentName = new List<Character>();
                        }

                        UI.currentName.Add(hovering);

                        /* Prevent appending over size of the naming box. */
                        if (Language.getTextWidth(UI.currentName) > Language.NAME_MAX_PIXEL_LENGTH) {
                            // Removing the last entry undoes exactly the append above, so the name
                            // never grows past the width limit.
                            UI.currentName.RemoveAt(UI.currentName.Count - 1);
                        }
                    }
                }
            } else if (Input.GetButtonDown("Action")) {

                this.audio.clip = SoundUtility.menu_back;
                this.audio.PlayOneShot(this.audio.clip);

                // Back out from the naming system.
                if (UI.currentName != null && UI.currentName.Count > 0) {
                    // Action deletes the last character and does nothing on an empty name.
                    UI.currentName.RemoveAt(UI.currentName.Count - 1);
                }
            }
        }


        else if (player != null && !player.dead()) {

            // Any key press while crafting or firemaking cancels it. The same press is then also
            // handled by the branches below.
            if (player.craftingTimer != Player.NOT_CRAFTING && Input.anyKeyDown) {
                player.craftingTimer = Player.NOT_CRAFTING;
                UI.inventoryPositionSelected = null;
            }

            if (player.firemakingTimer != Player.NOT_CRAFTING && Input.anyKeyDown) {
                player.firemakingTimer = Player.NOT_CRAFTING;
            }

            if (gameState == State.ingame) {

                // Vertical input wins over horizontal, so the player moves in only one direction
                // per frame. Attack and action are read only while standing still.
                if (Input.GetAxis("Vertical") > 0f) {
                    player.move(Utility.VECT_UP);
                } else if (Input.GetAxis("Vertical") < 0f) {
                    player.move(Utility.VECT_DOWN);
                } else if (Input.GetAxis("Horizontal") < 0f) {
                    player.move(Utility.VECT_LEFT);
                } else if (Input.GetAxis("Horizontal") > 0f) {
                    player.move(Utility.VECT_RIGHT);
                } else {
                    player.Moving = false;
                    if (Input.GetButtonDown("Attack")) {
                        playerAttack();
                    } else if (Input.GetButtonDown("Action")) {
                        playerAction();
                    }
                }

                // Opening the inventory stops movement, so the player does not keep walking while
                // the screen is up.
                if (Input.GetButtonDown("Inventory")) {
                    this.audio.clip = SoundUtility.menu_select;
                    this.audio.PlayOneShot(this.audio.clip);

                    player.Moving = false;
                    gameState = State.inventory;
                }

                /***************** FROM - INGAME *********************/
                if (Input.GetButtonDown("Pickup")) {
                    /* Make sure this item isn't already in the inventory. */
                    if (player.targetItem != null) {
                        // addItem returns null when the item was taken in completely, and only
                        // then is it removed from the world. With a leftover nothing changes, and
                        // the item stays on the ground.
                        if (player.addItem(player.targetItem) == null) {
                            this.audio.clip = SoundUtility.item_pickup;
                            this.audio.PlayOneShot(this.audio.clip);

                            // The world copy is hidden, taken out of its chunk's list and its game
                            // object destroyed, so gameUpdate no longer finds it.
                            player.targetItemObject.renderer.enabled = false;
                            player.targetItem.chunk.Items.Remove(player.targetItem);
                            UnityEngine.Object.Destroy(player.targetItem.gameObject);
                            player.targetItem = null;
                        }
                    }
                }
                /**************************************************/

            } else if (gameState == State.inventory || gameState == State.cooking || gameState == State.chest) {

                // The inventory, cooking and chest screens share one cursor, UI.inventoryPosition.
                // Negative x cells belong to the fireplace or chest grid on the left, and negative
                // y cells to the rows above the inventory grid.
                if (Input.GetButtonDown("Menu_up")) {
                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    /* Special condition - inventory position is < 0. */
                    if (gameState == State.cooking && UI.inventoryPosition.x < 0) {

                        // In the fireplace grid, pressing up from its row 1 jumps to the cooking
                        // target slot.
                        if (UI.inventoryPosition.x <= UI.FIREPLACE_GRID_LAST.x 
                            && UI.inventoryPosition.x >= UI.FIREPLACE_GRID_LAST.x - Block.CONTAINER_WIDTH && UI.inventoryPosition.y == 1) {
                            UI.inventoryPosition = UI.FIREPLACE_TARGET;
                        }


                    } else if (UI.inventoryPosition.y - 1 >= 0) {
                        // Inside the grid, up is a plain step. Above row 0 only some columns lead
                        // on: column 1 reaches y -2, while columns 0 and 3 reach y -1.
                        UI.inventoryPosition.y -= 1;
                    } else if (UI.inventoryPosition.y > -2 && UI.inventoryPosition.x == 1) {
                        UI.inventoryPosition.y -= 1;
                    } else if (UI.inventoryPosition.y > -1 && UI.inventoryPosition.x == 0) {
                        UI.inventoryPosition.y -= 1;
                    } else if (UI.inventoryPosition.y == 0 && UI.inventoryPosition.x == 3) {
                        UI.inventoryPosition.y -= 1;
                    }

                } else if (Input.GetButtonDown("Menu_down")) {

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    if (gameState == State.cooking && UI.inventoryPosition.x < 0) {

                        // Down from the cooking target returns to FIREPLACE_GRID_LAST.
                        if (UI.inventoryPosition.equals(UI.FIREPLACE_TARGET)) {
                            UI.inventoryPosition = new Point(UI.FIREPLACE_GRID_LAST);
                        }
                    } else if (gameState == State.chest && UI.inventoryPosition.x < 0) {
                        // Chest cells go down as far as row CHEST_HEIGHT - 1.
                        if (UI.inventoryPosition.y + 1 < Block.CHEST_HEIGHT ) {
                            UI.inventoryPosition.y += 1;
                        }
                    } else if (UI.inventoryPosition.y + 1 < UI.INVENTORY_GRID_Y && UI.inventoryPosition.y + 1 > 0) {
                        // Within the grid, down steps to the next row. From the negative rows,
                        // columns 0 and 1 come back down, and column 3 comes down from row -1.
                        UI.inventoryPosition.y += 1;
                    } else if (UI.inventoryPosition.x <= 1 && UI.inventoryPosition.y < 0) {
                        UI.inventoryPosition.y += 1;
                    } else if (UI.inventoryPosition.y == -1 && UI.inventoryPosition.x == 3) {
                        UI.inventoryPosition.y += 1;
                    }
                } else if (Input.GetButtonDown("Menu_left")) {

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    if (gameState == State.cooking && UI.inventoryPosition.x < 0) {
                        // In the fireplace grid, left moves along row 1 until it is
                        // CONTAINER_WIDTH - 1 cells past FIREPLACE_GRID_LAST, which gives the grid
                        // CONTAINER_WIDTH cells.
                        if (UI.inventoryPosition.x <= UI.FIREPLACE_GRID_LAST.x 
                            && UI.inventoryPosition.x > UI.FIREPLACE_GRID_LAST.x - Block.CONTAINER_WIDTH + 1 && UI.inventoryPosition.y == 1) {
                            UI.inventoryPosition.x -= 1;
                        }
                    } else if (gameState == State.chest && UI.inventoryPosition.x < 0) {
                        // Chest columns likewise run from CHEST_LAST.x back through
                        // CONTAINER_WIDTH - 1 more columns, on rows 0 through CHEST_LAST.y.
                        if (UI.inventoryPosition.x <= UI.CHEST_LAST.x && UI.inventoryPosition.x > UI.CHEST_LAST.x - Block.CONTAINER_WIDTH + 1 
                            && UI.inventoryPosition.y >= 0 && UI.inventoryPosition.y <= UI.CHEST_LAST.y) {
                            UI.inventoryPosition.x -= 1;
                        }
                    } else if (gameState == State.chest && UI.inventoryPosition.x == 0 && 
                        (UI.inventoryPosition.y >= 0 && UI.inventoryPosition.y <= UI.CHEST_LAST.y)) {
                            // Left from inventory column 0 jumps into the container: to the
                            // chest's rightmost column on the same row, or to the fireplace's last
                            // cell.
                            UI.inventoryPosition.x = UI.CHEST_LAST.x;
                    } else if (gameState == State.cooking && UI.inventoryPosition.x == 0) {
                        UI.inventoryPosition = new Point(UI.FIREPLACE_GRID_LAST);

                    } else if (UI.inventoryPosition.x - 1 >= 0 && UI.inventoryPosition.y >= 0) {
                        UI.inventoryPosition.x -= 1;

                    } else if (UI.inventoryPosition.x == 1 && UI.inventoryPosition.y == -1) {
                        // In row -1, only column 1 steps left to column 0.
                        UI.inventoryPosition.x -= 1;
                    }

                } else if (Input.GetButtonDown("Menu_right")) {

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    if (gameState == State.cooking && UI.inventoryPosition.x < 0) {
                        // Right in the fireplace row moves toward FIREPLACE_GRID_LAST. From that
                        // cell, or from the cooking target, it jumps to inventory cell (0, 0).
                        if (UI.inventoryPosition.x < UI.FIREPLACE_GRID_LAST.x 
                            && UI.inventoryPosition.x >= UI.FIREPLACE_GRID_LAST.x - Block.CONTAINER_WIDTH && UI.inventoryPosition.y == 1) {
                            UI.inventoryPosition.x += 1;
                        } else if (UI.inventoryPosition.equals(UI.FIREPLACE_GRID_LAST) || UI.inventoryPosition.equals(UI.FIREPLACE_TARGET)) {
                            UI.inventoryPosition = new Point(0,0);
                        }
                    } else if (gameState == State.chest && UI.inventoryPosition.x < 0) {
                        // From the chest's rightmost column, right crosses to inventory column 0
                        // on the same row.
                        if (UI.inventoryPosition.x == UI.CHEST_LAST.x) {
                            UI.inventoryPosition.x = 0;
                        } else if (UI.inventoryPosition.x < UI.CHEST_LAST.x) {
                            UI.inventoryPosition.x += 1;
                        }
                    } else if (UI.inventoryPosition.x + 1 < UI.INVENTORY_GRID_X && UI.inventoryPosition.y >= 0) {
                        UI.inventoryPosition.x += 1;
                    } else if(UI.inventoryPosition.x == 0 && UI.inventoryPosition.y == -1) {
                        // In row -1, only column 0 steps right to column 1, matching the left
                        // move.
                        UI.inventoryPosition.x += 1;
                    }

                } else if (Input.GetButtonDown("Attack")) {

                    // Attack is tested against special cells in this order: the rename button, the
                    // selected cell, no selection yet, the three equipment slots, then item
                    // combinations and container moves. The first match handles the press.
                    if (UI.inventoryPosition.equals(UI.RENAME_BUTTON)) {

                        // The item renamed is the selected one, not the one under the cursor. With
                        // nothing selected the press does nothing.
                        UI.renamingObject = player.getInventoryItem(UI.inventoryPositionSelected);
                        if (UI.renamingObject == null)
                            return;

                        // Renaming needs either enough knowledge to make a character or at least
                        // one existing character.
                        if (Player.knowledge >= Language.CHARACTER_MIN_COST || Language.characters.Count > 0) {
                            if (UI.inventoryPositionSelected != null && UI.renamingObject != null) {
                                // The cursor returns to the selected item's cell, and the
                                // selection is dropped before the naming screen opens.
                                UI.inventoryPosition = UI.inventoryPositionSelected;
                                UI.inventoryPositionSelected = null;

                                UI.calculateNamingDimensions();

                                if (UI.renamingObject is Item) {

                                    Item renamedItem = (Item) UI.renamingObject;
                                    if (renamedItem.ItemType == Item.Type.skull) // Skulls cannot be named.
                                        return;

                                    // The item's current name is loaded for editing. A renaming
                                    // object that is not an Item keeps whatever UI.currentName
                                    // already held.
                                    UI.currentName = Language.getName(renamedItem.ItemType);
                                }

                                gameState = State.naming;
                                if (gameState == State.cooking) {
                                    UI.inventoryPosition = new Point(0, 0);
                                }

                                this.audio.clip = SoundUtility.menu_select;
                                this.audio.PlayOneShot(this.audio.clip);
                            }
                        }
                    } else if (UI.inventoryPosition.equals(UI.inventoryPositionSelected)) {
                        // Attack on the selected cell again deselects it.
                        UI.inventoryPositionSelected = null;

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                    } else if (UI.inventoryPositionSelected == null) {
                        // With no selection, an occupied inventory cell becomes selected. Empty
                        // cells can be selected only in the container cases below.
                        if (player.getInventoryItem(UI.inventoryPosition) != null) {
                            UI.inventoryPositionSelected = new Point(UI.inventoryPosition);
                        } else {

                            // Special condition: If the player is cooking and the container is filled, we allow the player
                            // to grab the item out of the slot - while still selecting it. Then, hitting the target
                            // slot will place the item back.
                            if (gameState == State.cooking && UI.inventoryPosition.equals(UI.FIREPLACE_TARGET) 
                                && interactingBlock.container[Block.COOKING_TARGET] != null) {
                                UI.inventoryPositionSelected = new Point(UI.FIREPLACE_TARGET);
                            }
                            else if (gameState == State.chest ) {

                                // Chest slot index = (x - CHEST_LAST.x + CONTAINER_WIDTH - 1) + y
                                // * CONTAINER_WIDTH. The rightmost column, x == CHEST_LAST.x, maps
                                // to column CONTAINER_WIDTH - 1. Columns to its left count down
                                // from there. With a width of 6, the cell one left of CHEST_LAST
                                // on row 2 gives 4 + 12 = 16.
                                int offset = ( -UI.CHEST_LAST.x + UI.inventoryPosition.x + Block.CONTAINER_WIDTH - 1 ) + (UI.inventoryPosition.y * Block.CONTAINER_WIDTH);

                                // The bounds check keeps cursor cells outside the chest's
                                // container from indexing it. An empty chest slot is not selected.
                                if (offset >= 0 && offset < interactingBlock.container.Length
                                    && interactingBlock.container[offset] != null) {
                                    UI.inventoryPositionSelected = new Point(UI.inventoryPosition);
                                }
                            }
                        }

                        this.audio.clip = SoundUtility.menu_select;
                        this.audio.PlayOneShot(this.audio.clip);
                    } else if (UI.inventoryPosition.equals(UI.EQUIP_TOOL)) {
                        /* Player TRIES to place a tool back in this slot. */
                        Item inventItem = player.getInventoryItem(UI.inventoryPositionSelected);
                        // Only an item with tool data can go into the tool slot. Anything else
                        // plays the error sound and keeps the selection.
                        if (inventItem != null && inventItem.tool != null) {
                            if (player.Tool == null) {
                                // From a stack only one is equipped: a copy with Stack 1 goes to
                                // the tool slot and the stack shrinks by one. A stack of 4 leaves
                                // 3 in the cell.
                                if (inventItem.Stack > 1) {
                                    inventItem.Stack -= 1;
                                    player.Tool = new Item(inventItem);
                                    player.Tool.Stack = 1;
                                } else {
                                    player.Tool = inventItem;
                                    player.setInventoryItem(null, UI.inventoryPositionSelected);
                                }
                            } else {
                                // With a tool already equipped, a single item swaps places with
                                // it. From a stack, the old tool goes back through addItem, or to
                                // the ground if it does not fit, and one copy is equipped.
                                Item cacheTool = player.Tool;
                                if (inventItem.Stack > 1) {
                                    Item leftover = player.addItem(cacheTool);
                                    if (leftover != null) { // No item - addItem
                                        dropItem(leftover);
                                    }
                                    player.Tool = new Item(inventItem);
                                    player.Tool.Stack = 1;
                                    inventItem.Stack -= 1;
                                } else {
                                    player.Tool = inventItem;
                                    player.setInventoryItem(cacheTool, UI.inventoryPositionSelected);
                                }
                            }

                            UI.inventoryPositionSelected = null;

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    } else if (UI.inventoryPosition.equals(UI.EQUIP_HEAD)) {
                        /* Player TRIES to place head armour in this slot. */
                        Item inventItem = player.getInventoryItem(UI.inventoryPositionSelected);
                        // Head armour only. The old head item, if any, goes into the cell the new
                        // one came from.
                        if (inventItem != null && inventItem.armour != null && inventItem.armour.type == Item.Armour.Type.head) {
                            if (player.Head == null) {
                                player.Head = inventItem;
                                player.setInventoryItem(null, UI.inventoryPositionSelected);
                            } else {
                                player.setInventoryItem(player.Head, UI.inventoryPositionSelected);
                                player.Head = inventItem;
                            }

                            UI.inventoryPositionSelected = null;

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    } else if (UI.inventoryPosition.equals(UI.EQUIP_BODY)) {
                        /* Player TRIES to place body armour in this slot. */
                        Item inventItem = player.getInventoryItem(UI.inventoryPositionSelected);
                        // Body armour follows the same swap as the head slot.
                        if (inventItem != null && inventItem.armour != null && inventItem.armour.type == Item.Armour.Type.body) {
                            if (player.Body == null) {
                                player.Body = inventItem;
                                player.setInventoryItem(null, UI.inventoryPositionSelected);
                            } else {
                                player.setInventoryItem(player.Body, UI.inventoryPositionSelected);
                                player.Body = inventItem;
                            }

                            UI.inventoryPositionSelected = null;

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    } else if (player.getInventoryItem(UI.inventoryPosition) != null) {
                            
                        /* Interrupted: No combinations strictly within the cooking inventory. */
                        if (gameState != State.inventory) {
                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);

                            return;
                        }

                        // selected is the item picked first, and target is the one now under the
                        // cursor.
                        Item selected = player.getInventoryItem(UI.inventoryPositionSelected);
                        Item target = player.getInventoryItem(UI.inventoryPosition);

                        /* Player has units clicking a clay tablet w/ knife - special condition. */
                        if (selected.tool != null && selected.tool.hasAbility(Item.Tool.Ability.Type.writing) && gameState == State.inventory) {
                            // A writing tool on clay, a rectangular stone or cloth opens the
                            // writing screen with one empty line instead of looking up a recipe.
                            if (target.ItemType == Item.Type.clay || target.ItemType == Item.Type.stone_rectangular
                                || target.ItemType == Item.Type.cloth) {

                                    gameState = State.writing;
                                    interactingItem = target;

                                    UI.currentCharacter = null; // Needs to be null for naming to work.
                                    UI.calculateNamingDimensions(); // To restrict the maximum naming size.
                                    UI.namingPosition = new Point(0, 0); // Reset position of naming.

                                    UI.currentLineNumber = 0;
                                    UI.calculateNamingDimensions();

                                    // The WrittenItem is given the naming grid's cell height. Its
                                    // text is a list of lines, each a list of characters.
                                    UI.currentWrittenItem = new WrittenItem(UI.namingGridH);
                                    UI.currentWrittenItem.text.Add(new List<Character>());
                                    return;
                            }
                        }

                        /* Get the recipe for the given combination. */
                        Recipe r = Recipe.getRecipe(selected, target);

                        if (r != null) {

                            /* Handle the single-recipe cases. */
                            if (r.product.Length == 1) {

                                // An instant recipe sets the timer to 0, so the next Update crafts
                                // at once. Other recipes wait out getCraftingTime with the player
                                // back in the world, where any key cancels.
                                player.craftingTimer = Recipe.getCraftingTime();
                                if (r.action == Recipe.Action.instant) {
                                    player.craftingTimer = 0;
                                }

                                gameState = State.ingame;
                                currentRecipe = r;
                            } else {
                                // With several products, the crafting grid lets the player pick
                                // one, and the chosen index is later stored in selectedRecipe.
                                gameState = State.crafting;
                                UI.craftingProducts = r.product;
                                currentRecipe = r;

                                if (gameState == State.cooking) { // This is similar to an "open" on the naming system...
                                    UI.inventoryPosition = new Point(0,0);
                                }

                                this.audio.clip = SoundUtility.menu_select;
                                this.audio.PlayOneShot(this.audio.clip);
                            }
                        } else if (selected.ItemType == target.ItemType && target.Stack < target.maxStack) {


                            /* Combine the selected and target items somehow. */
                            int spaceRemaining = target.maxStack - target.Stack;

                            // With maxStack 6 and a target of 4, the space is 2. A held stack of 2
                            // moves in fully and its cell empties. A held stack of 3 fills the
                            // target to 6 and keeps 1.
                            if (spaceRemaining >= selected.Stack) { // Held is removed.
                                target.Stack += selected.Stack;
                                player.setInventoryItem(null, UI.inventoryPositionSelected);
                            } else { // Space is not >= selected; IE Stack = 2 - 1, Max = 6.
                                target.Stack = target.maxStack;
                                selected.Stack -= spaceRemaining;
                            }

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);

                            UI.inventoryPositionSelected = null;
                        } else { // No combination.

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }

                        /* SPECIAL CONDITIONS m-h */
                    } else if (gameState == State.cooking && UI.inventoryPositionSelected.equals(UI.FIREPLACE_TARGET)) {

                        // Moving the cooking target's item onto a fireplace cell works only for
                        // fuel items. The offset is FIREPLACE_GRID_LAST.x - x, so
                        // FIREPLACE_GRID_LAST is container slot 0 and each cell to its left is one
                        // higher.
                        if (UI.inventoryPosition.x < 0 && interactingBlock.container[Block.COOKING_TARGET] != null &&
                            interactingBlock.container[Block.COOKING_TARGET].fuel > 0) {

                            int offset = -(UI.inventoryPosition.x - UI.FIREPLACE_GRID_LAST.x);

                            interactingBlock.container[offset] = interactingBlock.container[Block.COOKING_TARGET];
                            interactingBlock.container[Block.COOKING_TARGET] = null;

                            UI.inventoryPositionSelected = null;

                            // EXTREME CONDITIONS: Light a furnace/lantern and raise the light when something is put in.
                            if (interactingBlock.container[offset].tool != null && interactingBlock.container[offset].tool.hasAbility(Item.Tool.Ability.Type.light)) {
                                // For a furnace, an item with the light ability sets bit 0 of Data
                                // when the low three bits are all clear.
                                if (interactingBlock.BlockType == Block.Type.furnace && ( interactingBlock.Data & 0x0007) == 0) {
                                    interactingBlock.Data |= 0x0001;
                                } 
                            }


                        } else if (player.getInventoryItem(UI.inventoryPosition) == null && interactingBlock.container[Block.COOKING_TARGET] != null) {
                            // Taking the item into an empty inventory cell is refused when it
                            // would push CarryingWeight over CarryableWeight. In that case the
                            // weight hint shows.
                            if (player.CarryingWeight + interactingBlock.container[Block.COOKING_TARGET].Weight <= player.CarryableWeight) {
                                player.setInventoryItem(interactingBlock.container[Block.COOKING_TARGET], UI.inventoryPosition);
                                interactingBlock.container[Block.COOKING_TARGET] = null;
                                UI.inventoryPositionSelected = null;
                            } else {
                                UI.ActiveHint = UI.Sprite.hint_weight;

                                this.audio.clip = SoundUtility.menu_error;
                                this.audio.PlayOneShot(this.audio.clip);
                            }


                        }

                        this.audio.clip = SoundUtility.item_move;
                        this.audio.PlayOneShot(this.audio.clip);

                    } else if (gameState == State.cooking && UI.inventoryPosition.x < 0) {

                        // Putting an item on the cooking target looks up its cooking recipe.
                        // Several products open cooking_selection, while a single product fills
                        // the target and product slots at once.
                        if (UI.inventoryPosition.equals(UI.FIREPLACE_TARGET)) {
                            if (interactingBlock.container[Block.COOKING_TARGET] == null) {
                                Item i = player.getInventoryItem(UI.inventoryPositionSelected);

                                CookingUtility.CookRecipe recipe = CookingUtility.getRecipe(i);
                                if (recipe.products.Length > 1) {
                                    gameState = State.cooking_selection;
                                    UI.cookingSelections = recipe.products;
                                } else if (recipe.products.Length == 1) {

                                    // Only one item from a stack goes into the fireplace, as with
                                    // equipping a tool.
                                    if (i.Stack > 1) {
                                        interactingBlock.container[Block.COOKING_TARGET] = new Item(i);
                                        interactingBlock.container[Block.COOKING_TARGET].Stack = 1;
                                        i.Stack -= 1;
                                    } else {
                                        interactingBlock.container[Block.COOKING_TARGET] = i;
                                        player.setInventoryItem(null, UI.inventoryPositionSelected);
                                    }

                                    UI.inventoryPositionSelected = null;

                                    // The product slot gets a fresh copy of the recipe's product.
                                    interactingBlock.container[Block.COOKING_PRODUCT] = new Item(recipe.products[0]);
                                }
                            }

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);

                            // Returns so the fuel branch below is not tried for the target cell.
                            return;
                        }

                        // Other fireplace cells take only fuel. An occupied cell plays the error
                        // sound and keeps the selection.
                        if (player.getInventoryItem(UI.inventoryPositionSelected).fuel > 0) {
                            int offset = -(UI.inventoryPosition.x - UI.FIREPLACE_GRID_LAST.x);
                            if (interactingBlock.container[offset] != null) {
                                this.audio.clip = SoundUtility.menu_error;
                                this.audio.PlayOneShot(this.audio.clip);
                                return;
                            }
                            interactingBlock.container[offset] = player.getInventoryItem(UI.inventoryPositionSelected);
                            player.setInventoryItem(null, UI.inventoryPositionSelected);
                            UI.inventoryPositionSelected = null;

                            // EXTREME CONDITIONS: Light a furnace/lantern and raise the light when something is put in.
                            if (interactingBlock.container[offset].tool != null && interactingBlock.container[offset].tool.hasAbility(Item.Tool.Ability.Type.light)) {
                                if (interactingBlock.BlockType == Block.Type.furnace &&  (interactingBlock.Data & 0x0007) == 0) {
                                    interactingBlock.Data |= 0x0001;
                                }
                            }

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);
                        }

                    } else if (gameState == State.chest && UI.inventoryPosition.x < 0 && UI.inventoryPositionSelected.x < 0) {

                        // Chest to chest: both cells map to container slots with the chest index
                        // formula used for selection. The move happens only into an empty slot.
                        int dest = -UI.CHEST_LAST.x + UI.inventoryPosition.x + Block.CONTAINER_WIDTH - 1 + (UI.inventoryPosition.y * Block.CONTAINER_WIDTH);
                        int first = -UI.CHEST_LAST.x + UI.inventoryPositionSelected.x + Block.CONTAINER_WIDTH - 1 + 
                            (UI.inventoryPositionSelected.y * Block.CONTAINER_WIDTH);

                        if (first >= 0 && first < interactingBlock.container.Length) {
                            if (interactingBlock.container[dest] == null) {
                                interactingBlock.container[dest] = interactingBlock.container[first];
                                interactingBlock.container[first] = null;
                                UI.inventoryPositionSelected = null;

                                this.audio.clip = SoundUtility.item_move;
                                this.audio.PlayOneShot(this.audio.clip);
                            } else {
                                this.audio.clip = SoundUtility.menu_error;
                                this.audio.PlayOneShot(this.audio.clip);
                            }
                        }

                    } else if (gameState == State.chest && UI.inventoryPosition.x < 0) {

                        // Inventory to chest moves the whole stack into an empty chest slot.
                        int dest = -UI.CHEST_LAST.x + UI.inventoryPosition.x + Block.CONTAINER_WIDTH - 1 + (UI.inventoryPosition.y * Block.CONTAINER_WIDTH);
                        
                        if (interactingBlock.container[dest] == null) {
                            interactingBlock.container[dest] = player.getInventoryItem(UI.inventoryPositionSelected);
                            player.setInventoryItem(null, UI.inventoryPositionSelected);
                            UI.inventoryPositionSelected = null;

                            this.audio.clip = SoundUtility.item_move;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {
                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    } else {

                        // Chest to inventory works only into an empty inventory cell and within
                        // the carrying weight. Otherwise nothing happens, or the weight hint
                        // shows.
                        if (gameState == State.chest && UI.inventoryPositionSelected.x < 0) {
                            int first = -UI.CHEST_LAST.x + UI.inventoryPositionSelected.x + Block.CONTAINER_WIDTH - 1 
                                + (UI.inventoryPositionSelected.y * Block.CONTAINER_WIDTH);

                            if (player.getInventoryItem(UI.inventoryPosition) == null) {

                                if (player.CarryingWeight + interactingBlock.container[first].Weight <= player.CarryableWeight) {

                                    player.setInventoryItem(interactingBlock.container[first], UI.inventoryPosition);
                                    interactingBlock.container[first] = null;

                                    UI.inventoryPositionSelected = null;

                                    this.audio.clip = SoundUtility.item_move;
                                    this.audio.PlayOneShot(this.audio.clip);
                                } else {
                                    UI.ActiveHint = UI.Sprite.hint_weight;

                                    this.audio.clip = SoundUtility.menu_error;
                                    this.audio.PlayOneShot(this.audio.clip);
                                }

                            }


                            // Returns so a chest item is never handled by the plain move below.
                            return;
                        }

                        // A plain move into an empty cell. An earlier branch caught occupied
                        // cells, so nothing is overwritten here.
                        player.setInventoryItem(player.getInventoryItem(UI.inventoryPositionSelected), UI.inventoryPosition);
                        player.setInventoryItem(null, UI.inventoryPositionSelected);
                        UI.inventoryPositionSelected = null;

                        this.audio.clip = SoundUtility.item_move;
                        this.audio.PlayOneShot(this.audio.clip);
                    }

                    /*********** FROM INVENTORY: END OF ACTIONS ***********/

                    /******************** READ A WRITTEN ITEM ***********************/
                } else if (Input.GetButtonDown("Action")) {

                    // Action with a selection only deselects. Without one, it eats a consumable or
                    // opens a written item under the cursor.
                    if (player.getInventoryItem(UI.inventoryPositionSelected) != null) {

                        UI.inventoryPositionSelected = null;

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                    } else {
                        Item cursorItem = player.getInventoryItem(UI.inventoryPosition);
                        if (cursorItem != null) {
                            if (cursorItem.consumable != null) {
                                player.consume(UI.inventoryPosition);

                                this.audio.clip = SoundUtility.consume;
                                this.audio.PlayOneShot(this.audio.clip);
                            } else if (cursorItem.ItemType == Item.Type.clay_written || cursorItem.ItemType == Item.Type.stone_rectangular_written
                                || cursorItem.ItemType == Item.Type.cloth_written) {

                                interactingItem = cursorItem;
                                // Written items keep their text in Item.writtenItems, keyed by the
                                // ID stored in Data when the writing ended.
                                UI.currentWrittenItem = Item.writtenItems[(int)cursorItem.Data];
                                gameState = State.reading; // Read something now...

                                this.audio.clip = SoundUtility.menu_select;
                                this.audio.PlayOneShot(this.audio.clip);
                            }
                        }
                    }

                    /****************** DROP PICKUP ***********************/
                } else if (Input.GetButtonDown("Pickup")) {

                    // Pickup in the inventory drops the item under the cursor, one at a time from
                    // a stack. A stack of 5 goes down to 4, with one copy on the ground.
                    if (player.getInventoryItem(UI.inventoryPosition) != null) {

                        Item dropItem = player.getInventoryItem(UI.inventoryPosition);

                        Tile playerTile = activeWorld.getTileAt(player.Position);
                        // Off any tile there is no chunk to own the item, so nothing drops.
                        if (playerTile == null)
                            return;

                        if (dropItem.Stack == 1) {

                            playerTile.chunk.Items.Add(dropItem);
                            // Random.Range with int arguments gives -8 to 7 on each axis.
                            dropItem.spawnGameObject(-player.Position.x + UnityEngine.Random.Range(-8, 8), player.Position.z + UnityEngine.Random.Range(-8, 8));
                            
                            dropItem.chunk = playerTile.chunk;

                            player.setInventoryItem(null, UI.inventoryPosition);

                            this.audio.clip = SoundUtility.item_drop;
                            this.audio.PlayOneShot(this.audio.clip);

                        } else {

                            Item singleItemToDrop = new Item(dropItem);
                            singleItemToDrop.Stack = 1;

                            playerTile.chunk.Items.Add(singleItemToDrop);
                            singleItemToDrop.spawnGameObject(-player.Position.x + UnityEngine.Random.Range(-8, 8), player.Position.z + UnityEngine.Random.Range(-8, 8));
                            singleItemToDrop.chunk = playerTile.chunk;

                            dropItem.Stack -= 1; // One less in the player inventory...

                            this.audio.clip = SoundUtility.item_drop;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    }

                    /**************** EXIT INVENTORY *******************/
                } else if (Input.GetButtonDown("Inventory")) {

                    // Leaving resets the selection, and also the cursor when leaving a fireplace.
                    UI.inventoryPositionSelected = null;
                    if (gameState == State.cooking) {
                        UI.inventoryPosition = new Point(0,0);
                    }

                    gameState = State.ingame;

                    this.audio.clip = SoundUtility.menu_back;
                    this.audio.PlayOneShot(this.audio.clip);
                }

            } else if (gameState == State.crafting || gameState == State.cooking_selection) {

                // The crafting and cooking selection grids share UI.craftingPosition, clamped to
                // CRAFTING_GRID_X by CRAFTING_GRID_Y.
                if (Input.GetButtonDown("Menu_up")) {
                    if (UI.craftingPosition.y - 1 >= 0) {
                        UI.craftingPosition.y--;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Menu_down")) {

                    if (UI.craftingPosition.y + 1 < UI.CRAFTING_GRID_Y) {
                        UI.craftingPosition.y++;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Menu_left")) {


                    if (UI.craftingPosition.x - 1 >= 0) {
                        UI.craftingPosition.x--;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Menu_right")) {

                    if (UI.craftingPosition.x + 1 < UI.CRAFTING_GRID_X) {
                        UI.craftingPosition.x++;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Attack")) {
                    // The grid is read row by row: index = x + y * CRAFTING_GRID_X. With a grid
                    // width of 6, the cell (1, 2) is product 13. An index past the product count is
                    // refused with an error sound.
                    selectedRecipe = UI.craftingPosition.x + UI.craftingPosition.y * UI.CRAFTING_GRID_X;

                    if (gameState == State.crafting) {
                        if (selectedRecipe < UI.craftingProducts.Length) {
                            // The timer starts, and Update crafts
                            // UI.craftingProducts[selectedRecipe] when it reaches 0.
                            player.craftingTimer = Recipe.getCraftingTime();

                            gameState = State.ingame;

                            UI.craftingPosition = new Point(0,0);

                            this.audio.clip = SoundUtility.menu_select;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    } else if (gameState == State.cooking_selection) {
                        if (selectedRecipe < UI.cookingSelections.Length) {


                            // The chosen cooking product is set now. The input item moves to the
                            // target slot one at a time, as in the single-product case.
                            Item prod = UI.cookingSelections[selectedRecipe];

                            Item i = player.getInventoryItem(UI.inventoryPositionSelected);

                            if (i.Stack > 1) {
                                interactingBlock.container[Block.COOKING_TARGET] = new Item(i);
                                interactingBlock.container[Block.COOKING_TARGET].Stack = 1;
                                i.Stack -= 1;
                            } else {
                                interactingBlock.container[Block.COOKING_TARGET] = i;
                                player.setInventoryItem(null, UI.inventoryPositionSelected);
                            }

                            interactingBlock.container[Block.COOKING_PRODUCT] = new Item(prod);

                            UI.inventoryPositionSelected = null;

                            gameState = State.cooking;
                            UI.craftingPosition = new Point(0,0);

                            this.audio.clip = SoundUtility.menu_select;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    }
                } else if (Input.GetButtonDown("Action")) {

                    /* Back to inventory selection. */
                    if (gameState == State.crafting) {
                        // Backing out of crafting drops the selection. Backing out of cooking
                        // selection keeps it, so another product can be chosen.
                        gameState = State.inventory;
                        UI.craftingPosition = new Point(0, 0);
                        UI.inventoryPositionSelected = null;

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                    } else if (gameState == State.cooking_selection) {
                        gameState = State.cooking;
                        UI.craftingPosition = new Point(0, 0);

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                    }

                }

            } else if (gameState == State.naming || gameState == State.writing) {

                // Cursor moves on the naming grid work as on the new-player name screen, except
                // that right reaches the new-character button only while naming.
                if (Input.GetButtonDown("Menu_up")) {
                    if (UI.namingPosition.y - 1 >= 0) {
                        UI.namingPosition.y -= 1;
                    } else if (UI.namingPosition.y == 0 && UI.languageScrollY > 0) {
                        UI.languageScrollY--;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                } else if (Input.GetButtonDown("Menu_down")) {


                    if (UI.namingPosition.y + 1 < UI.namingGridY) {
                        UI.namingPosition.y += 1;
                    } else if (UI.namingPosition.y == UI.namingGridY - 1 && UI.languageScrollY < UI.languageMaxScrollY) {
                        UI.languageScrollY++;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                } else if (Input.GetButtonDown("Menu_left")) {


                    if (UI.namingPosition.x - 1 >= 0) {
                        UI.namingPosition.x -= 1;
                    } else if (UI.namingPosition.equals(UI.NEW_CHARACTER_BUTTON)) {
                        UI.namingPosition = new Point(UI.namingGridX - 1, 0);
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                } else if (Input.GetButtonDown("Menu_right")) {

                    if (UI.namingPosition.x + 1 < UI.namingGridX) {
                        UI.namingPosition.x += 1;
                    } else if (UI.namingPosition.x == UI.namingGridX - 1 && gameState == State.naming) {
                        UI.namingPosition = new Point(UI.NEW_CHARACTER_BUTTON);
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Attack")) {
                    if (gameState == State.naming) {
                        // A new character needs knowledge above CHARACTER_MIN_COST and starts at
                        // the minimum size in both dimensions.
                        if (UI.namingPosition.equals(UI.NEW_CHARACTER_BUTTON) && Player.knowledge > Language.CHARACTER_MIN_COST) {
                            UI.currentCharacter = new Character(Language.CHARACTER_MIN_DIMENSION, Language.CHARACTER_MIN_DIMENSION);
                            UI.originalCharacter = null;

                            UI.characterPosition = new Point(0, 0);

                            UI.renderCurrentCharacter();
                            UI.updateLanguageButtons();

                            gameState = State.language_creation;

                            this.audio.clip = SoundUtility.menu_select;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            Character hovering = UI.getOnCharacter();
                            if (hovering != null) {

                                if (UI.currentName == null) {
                                    UI.currentName = new List<Character>();
                                }

                                UI.currentName.Add(hovering);
                                // The width check that refuses an over-long name also plays the
                                // error sound here.
                                if (Language.getTextWidth(UI.currentName) > Language.NAME_MAX_PIXEL_LENGTH) {
                                    UI.currentName.RemoveAt(UI.currentName.Count - 1);

                                    this.audio.clip = SoundUtility.menu_error;
                                    this.audio.PlayOneShot(this.audio.clip);
                                } else {
                                    this.audio.clip = SoundUtility.menu_select;
                                    this.audio.PlayOneShot(this.audio.clip);
                                }
                            }
                        }
                    } else if (gameState == State.writing) {

                        Character hovering = UI.getOnCharacter();
                        if (hovering != null) {
                            
                            if (UI.currentName == null) {
                                UI.currentName = new List<Character>();
                            }

                            // Append the written item to the last line of the buffer.
                            UI.currentWrittenItem.text[UI.currentLineNumber].Add(hovering);

                            // Line is at max when:
                            if (( Language.getTextWidth(UI.currentWrittenItem.text[UI.currentLineNumber]) * 5 ) > UI.WRITING_MAX_WIDTH) {

                                // Add new line when there is STILL SPACE for another line.
                                if ((UI.currentLineNumber + 1) * (UI.namingGridH + 5) <= UI.WRITING_MAX_HEIGHT) {

                                    // Remove and burden the next line.
                                    UI.currentWrittenItem.text[UI.currentLineNumber].RemoveAt(
                                        UI.currentWrittenItem.text[UI.currentLineNumber].Count - 1
                                        );

                                    // The character that overflowed moves from the full line to a
                                    // new one, so wrapping does not lose it.
                                    UI.currentLineNumber++;

                                    // Create new line and start the next entry there.
                                    UI.currentWrittenItem.text.Add(new List<Character>());
                                    UI.currentWrittenItem.text[UI.currentLineNumber].Add(hovering);

                                } else {
                                    // Remove from the CURRENT line - overflow.
                                    UI.currentWrittenItem.text[UI.currentLineNumber].RemoveAt(
                                        UI.currentWrittenItem.text[UI.currentLineNumber].Count - 1);
                                }


                                // The select sound plays only when the width limit was hit. An
                                // ordinary append is silent.
                                this.audio.clip = SoundUtility.menu_select;
                                this.audio.PlayOneShot(this.audio.clip);

                            }
                        }
                    }
                } else if (Input.GetButtonDown("Action")) {
                    if (gameState == State.naming) {
                        // Back out from the naming system.
                        if (UI.currentName != null && UI.currentName.Count > 0) {
                            UI.currentName.RemoveAt(UI.currentName.Count - 1);
                        }

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                    } else if (gameState == State.writing) {

                        // Action deletes the last character. On an empty line it removes that line
                        // and goes back to the previous one.
                        if (UI.currentWrittenItem.text[UI.currentLineNumber].Count > 0) {
                            // Back over the stream of chars
                            UI.currentWrittenItem.text[UI.currentLineNumber].RemoveAt(
                                UI.currentWrittenItem.text[UI.currentLineNumber].Count - 1);
                        } else if (UI.currentLineNumber > 0) {
                            // Go to the previous line (empty, but has previously with written text)
                            UI.currentLineNumber--;
                            UI.currentWrittenItem.text.RemoveAt(UI.currentWrittenItem.text.Count - 1);
                        }

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                    }
                } else if (Input.GetButtonDown("Pickup")) {

                    if (gameState == State.naming) {
                        // Pickup on a character opens it for editing, which needs some knowledge.
                        // charEditL and charEditU restart at 0 for the edit.
                        if (Player.knowledge > 0) {
                            Character overChar = UI.getOnCharacter();

                            if (overChar != null) {
                                UI.charEditL = UI.charEditU = 0;

                                UI.currentCharacter = new Character(overChar);
                                UI.originalCharacter = overChar;
                                UI.characterPosition = new Point(0, 0);

                                UI.renderCurrentCharacter();
                                UI.updateLanguageButtons();

                                gameState = State.language_creation;

                                this.audio.clip = SoundUtility.menu_select;
                                this.audio.PlayOneShot(this.audio.clip);

                            } else {

                                this.audio.clip = SoundUtility.menu_error;
                                this.audio.PlayOneShot(this.audio.clip);
                            }
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }

                    } else if (gameState == State.writing) {


                        if ((UI.currentLineNumber + 1) * (UI.namingGridH + 5) <= UI.WRITING_MAX_HEIGHT) {

                            UI.currentLineNumber++;
                            UI.currentWrittenItem.text.Add(new List<Character>());

                            this.audio.clip = SoundUtility.menu_selector;
                            this.audio.PlayOneShot(this.audio.clip);
                        } else {

                            this.audio.clip = SoundUtility.menu_error;
                            this.audio.PlayOneShot(this.audio.clip);
                        }
                    }

                } else if (Input.GetButtonDown("Inventory")) {

                    if (gameState == State.naming) {
                        // Exit naming system.
                        if (Language.getName(UI.renamingObject) == null) {
                            // The name is stored only if the object had none, so an existing name
                            // is not overwritten here.
                            Language.addName(UI.renamingObject, UI.currentName);
                        }

                        gameState = State.inventory;

                        UI.namingPosition = new Point(0, 0);
                    } else if (gameState == State.writing) {
                        // Finishing writing stores the text under a new ID, turns the blank into
                        // its written type and puts the ID in Data, which reading uses as the key.
                        int id = Item.getNewID();

                        Item.writtenItems.Add(id, UI.currentWrittenItem);

                        if (interactingItem.ItemType == Item.Type.clay) {
                            interactingItem.ItemType = Item.Type.clay_written;
                        } else if (interactingItem.ItemType == Item.Type.stone_rectangular) {
                            interactingItem.ItemType = Item.Type.stone_rectangular_written;
                        } else if (interactingItem.ItemType == Item.Type.cloth) {
                            interactingItem.ItemType = Item.Type.cloth_written;
                        }

                        Item.setupItem(interactingItem); // The item type or data DIDN'T change. However, this structure is here for expansion.
                        interactingItem.Data = (uint) id;

                        UI.currentWrittenItem = null;
                        UI.currentLineNumber = 0;

                        UI.namingPosition = new Point(0, 0);
                        gameState = State.inventory;
                        UI.inventoryPositionSelected = null;
                    }

                    this.audio.clip = SoundUtility.menu_back;
                    this.audio.PlayOneShot(this.audio.clip);
                }
            } else if (gameState == State.language_creation) {

                // The editor cursor is either on a pixel (0 to w-1, 0 to h-1) or on one of the
                // resize and OK/Cancel buttons. Up from row 0 goes to the top buttons, and from
                // the bottom buttons back to the middle column of the last row.
                if (Input.GetButtonDown("Menu_up")) {
                    if (UI.characterPosition.y == 0) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_UD);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_UD)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_UU);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_DU)) {
                        UI.characterPosition = new Point(UI.currentCharacter.w / 2, UI.currentCharacter.h - 1);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_DD)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_DU);
                    } else if (UI.characterPosition.equals(UI.CHARACTER_OK)) {
                        UI.characterPosition = new Point(UI.CHARACTER_CANCEL);
                    } else if (UI.characterPosition.y - 1 >= 0) {
                        UI.characterPosition.y -= 1;
                    }

                    UI.renderCurrentCharacter();
                    UI.updateLanguageButtons();

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Menu_down")) {
                    // Down mirrors up: past the last row it goes to the bottom buttons, and from
                    // the top buttons it returns to the middle of row 0.
                    if (UI.characterPosition.y == UI.currentCharacter.h - 1) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_DU);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_DU)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_DD);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_UU)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_UD);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_UD)) {
                        UI.characterPosition = new Point(UI.currentCharacter.w / 2, 0);
                    } else if (UI.characterPosition.equals(UI.CHARACTER_CANCEL)) {
                        UI.characterPosition = new Point(UI.CHARACTER_OK);
                    } else if (UI.characterPosition.y + 1 < UI.currentCharacter.h ) {
                        UI.characterPosition.y += 1;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    UI.renderCurrentCharacter();
                    UI.updateLanguageButtons();
                } else if (Input.GetButtonDown("Menu_left")) {
                    // Left and right do the same with the side buttons and enter the grid at the
                    // middle row. OK and Cancel sit on the right and lead back to the rightmost
                    // column.
                    if (UI.characterPosition.x == 0) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_LR);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_LR)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_LL);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_RL)) {
                        UI.characterPosition = new Point(UI.currentCharacter.w - 1, UI.currentCharacter.h / 2);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_RR)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_RL);
                    } else if (UI.characterPosition.equals(UI.CHARACTER_CANCEL)) {
                        UI.characterPosition = new Point(UI.currentCharacter.w - 1, 0);
                    } else if (UI.characterPosition.equals(UI.CHARACTER_OK)) {
                        UI.characterPosition = new Point(UI.currentCharacter.w - 1, UI.currentCharacter.h - 1);
                    } else if (UI.characterPosition.x - 1 >= 0) {
                        UI.characterPosition.x -= 1;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    UI.renderCurrentCharacter();
                    UI.updateLanguageButtons();
                } else if (Input.GetButtonDown("Menu_right")) {
                    // Right past the last column goes to the right-hand buttons. From RR it
                    // continues to Cancel.
                    if (UI.characterPosition.x == UI.currentCharacter.w - 1) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_RL);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_RL)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_RR);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_LL)) {
                        UI.characterPosition = new Point(UI.CHAR_BUTTON_LR);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_LR)) {
                        UI.characterPosition = new Point(0, UI.currentCharacter.h / 2);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_RR)) {
                        UI.characterPosition = new Point(UI.CHARACTER_CANCEL);
                    } else if (UI.characterPosition.x + 1 < UI.currentCharacter.w) {
                        UI.characterPosition.x += 1;
                    }

                    this.audio.clip = SoundUtility.menu_selector;
                    this.audio.PlayOneShot(this.audio.clip);

                    UI.renderCurrentCharacter();
                    UI.updateLanguageButtons();
                } else if (Input.GetButtonDown("Attack")) {
                    if (UI.characterPosition.x >= 0 && UI.characterPosition.x < UI.currentCharacter.w &&
                        UI.characterPosition.y >= 0 && UI.characterPosition.y < UI.currentCharacter.h) {

                        // Cursor row y maps to pixel row h - 1 - y, so the array is stored
                        // bottom-up. With h of 5, cursor row 0 sets pixel row 4.
                        UI.currentCharacter.pixels[UI.characterPosition.x, UI.currentCharacter.h - 1 - UI.characterPosition.y] = 1;
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_UU) && UI.currentCharacter.h < Language.CHARACTER_MAX_DIMENSION) {
                        // Growing is capped at CHARACTER_MAX_DIMENSION. Shrinking is allowed only
                        // for a new character, never for one being edited.
                        Character.resize(UI.currentCharacter, 1, Character.Anchor.BOTTOM);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_DD) && UI.currentCharacter.h < Language.CHARACTER_MAX_DIMENSION) {
                        Character.resize(UI.currentCharacter, 1, Character.Anchor.TOP);
                        // When an existing character is edited, growth through the DD and LL
                        // buttons is counted in charEditU and charEditL.
                        if (UI.originalCharacter != null)
                            UI.charEditU++;
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_LL) && UI.currentCharacter.w < Language.CHARACTER_MAX_DIMENSION) {
                        Character.resize(UI.currentCharacter, 1, Character.Anchor.RIGHT);
                        if (UI.originalCharacter != null)
                            UI.charEditL++;
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_RR) && UI.currentCharacter.w < Language.CHARACTER_MAX_DIMENSION) {
                        Character.resize(UI.currentCharacter, 1, Character.Anchor.LEFT);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_UD) && UI.currentCharacter.h > Language.CHARACTER_MIN_DIMENSION
                        && UI.originalCharacter == null) {
                        Character.resize(UI.currentCharacter, -1, Character.Anchor.BOTTOM);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_DU) && UI.currentCharacter.h > Language.CHARACTER_MIN_DIMENSION
                        && UI.originalCharacter == null) {
                        Character.resize(UI.currentCharacter, -1, Character.Anchor.TOP);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_LR) && UI.currentCharacter.w > Language.CHARACTER_MIN_DIMENSION
                        && UI.originalCharacter == null) {
                        Character.resize(UI.currentCharacter, -1, Character.Anchor.RIGHT);
                    } else if (UI.characterPosition.equals(UI.CHAR_BUTTON_RL) && UI.currentCharacter.w > Language.CHARACTER_MIN_DIMENSION
                        && UI.originalCharacter == null) {
                        Character.resize(UI.currentCharacter, -1, Character.Anchor.LEFT);
                    } else if (UI.characterPosition.equals(UI.CHARACTER_OK)) {
                        // A new character is added only if knowledge covers getDimensionCost for
                        // its size, and that cost is then subtracted. With too little knowledge
                        // the editor stays open.
                        if (UI.originalCharacter == null) {
                            if (Player.knowledge >= Language.getDimensionCost(UI.currentCharacter.w, UI.currentCharacter.h)) {
                                Language.characters.Add(UI.currentCharacter);

                                Player.knowledge -= Language.getDimensionCost(UI.currentCharacter.w, UI.currentCharacter.h);

                                UI.currentCharacter = null;

                                UI.calculateNamingDimensions();

                                UI.namingPosition = new Point(0, 0);

                                gameState = State.naming;
                            }
                        } else {
                            // Editing an existing character costs calculateEditingCost. The copy
                            // gets a new ID and replaces the original in the language.
                            if (Player.knowledge >= UI.calculateEditingCost()) {
                                // Take away knowledge and replace character.
                                Player.knowledge -= UI.calculateEditingCost();

                                UI.currentCharacter.id = Language.getNewID();
                                Language.replaceCharacter(UI.originalCharacter, UI.currentCharacter);

                                UI.originalCharacter = null;

                                UI.currentCharacter = null;

                                UI.calculateNamingDimensions();

                                UI.namingPosition = new Point(0, 0);

                                gameState = State.naming;
                            }


                        }

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                        // Returns so the pixel sound and the re-render below are skipped after OK
                        // or Cancel.
                        return;
                    } else if (UI.characterPosition.equals(UI.CHARACTER_CANCEL)) {
                        gameState = State.naming;

                        this.audio.clip = SoundUtility.menu_back;
                        this.audio.PlayOneShot(this.audio.clip);
                        return;
                    }

                    this.audio.clip = SoundUtility.item_pickup;
                    this.audio.PlayOneShot(this.audio.clip);

                    UI.renderCurrentCharacter();
                    UI.updateLanguageButtons();
                } else if (Input.GetButtonDown("Action")) {
                    if (UI.characterPosition.x >= 0 && UI.characterPosition.x < UI.currentCharacter.w &&
                        UI.characterPosition.y >= 0 && UI.characterPosition.y < UI.currentCharacter.h) {

                        // Action clears the pixel under the cursor, using the same row flip.
                        UI.currentCharacter.pixels[UI.characterPosition.x, UI.currentCharacter.h - 1 - UI.characterPosition.y] = 0;
                    }

                    this.audio.clip = SoundUtility.item_pickup;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (Input.GetButtonDown("Inventory")) {
                    gameState = State.naming;

                    this.audio.clip = SoundUtility.menu_back;
                    this.audio.PlayOneShot(this.audio.clip);
                }
            } else if ( gameState == State.reading ) {
                // Leaving the reader drops the shown text. The item itself keeps its Data.
                if (Input.GetButtonDown("Inventory")) {
                    gameState = State.inventory;
                    UI.currentWrittenItem = null;

                    this.audio.clip = SoundUtility.menu_back;
                    this.audio.PlayOneShot(this.audio.clip);
                }
            }

            /****************************************************************/
        }
    }

    /* Where, with a given entitiy e, the entity will collide with its surroundings if the condtion is met. */
    public static bool checkCollision(Entity e) {
        // Returns true when the entity's bounds overlap a colliding tile or block, another mob or
        // the player, or when it stands off any loaded tile. The scan visits every tile of every
        // loaded chunk, so its cost grows with the chunk count times DIMENSION squared.
        Bounds b = e.gameObject.collider.bounds;

        /* Collided with a "ZERO BLOCK:" Outside of the loaded range of the game. */
        if (activeWorld.getTileAt(e.gameObject.transform.position) == null) {
            // An entity off the loaded tiles is held back as if blocked.
            return true;
        }

        /* Look through all loaded tiles in all loaded chunks. */
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {

            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                // Chunks queued for unloading are skipped, using the flag FixedUpdate sets when
                // queuing them.
                if (chunk.unloaded) {
                    continue;
                }


                for (byte x = 0; x < Chunk.DIMENSION; x++) {
                    for (byte y = 0; y < Chunk.DIMENSION; y++) {

                        Tile t = chunk.getTile(x, y);
                        if (t.Collides) {
                            Bounds tb = t.gameObject.collider.bounds;
                            if (tb.Intersects(b)) {
                                return true;
                            }
                        }

                        Block bt = chunk.getBlock(x, y);
                        if (bt != null && bt.Collides) {
                            Bounds mb = bt.gameObject.collider.bounds;
                            if (mb.Intersects(b)) {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        /* Collided with most mobs */
        foreach (Pack pack in activeWorld.packs) {
            // Packs flagged unloaded are ignored.
            if (!pack.unloaded) {
                foreach (Mob mob in pack.mobs) {

                    /* Prevent collision detection with self... */
                    if (mob != e) {
                        Bounds mobBounds = mob.gameObject.collider.bounds;
                        if (mobBounds.Intersects(b)) {
                            return true;
                        }
                    }
                }
            }
        }

        /* Mob <-> player COLLISION - actually collides sometimes... */
        if (e != player) {
            // The player is tested only when the entity is something other than the player.
            if (player.gameObject.collider.bounds.Intersects(b)) {
                return true;
            }
        }

        /* No collision */
        return false;
    }

    /* Where, with a given entitiy e, the entity will collide with its surroundings if the condtion is met. */
    public static object checkProjectilesCollision(Entity e) {
        // Returns the first colliding Block or Mob that the entity overlaps, or null, typed as
        // object so either kind can come back. Tiles are not tested, and unlike checkCollision it
        // does not skip chunks or packs flagged unloaded.
        Bounds b = e.gameObject.collider.bounds;

        /* Look through all loaded tiles in all loaded chunks. */
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                for (byte x = 0; x < Chunk.DIMENSION; x++) {
                    for (byte y = 0; y < Chunk.DIMENSION; y++) {
                        Block bt = chunk.getBlock(x, y);
                        if (bt != null && bt.Collides) {
                            Bounds mb = bt.gameObject.collider.bounds;
                            if (mb.Intersects(b)) {
                                return bt;
                            }
                        }
                    }
                }
            }
        }

        /* Collided with most mobs */
        foreach (Pack pack in activeWorld.packs) {
            foreach (Mob mob in pack.mobs) {

                /* Prevent collision detection with self... */
                if (mob != e && mob.gameObject != null) {
                    // Mobs without a game object are passed over.
                    if (mob.gameObject.collider.bounds.Intersects(b)) {
                        return mob;
                    }
                }

            }
        }

        return null;
    }

    /******* WORLD CONTENTION RULES - These could be INTENSE!!! *******/
    private void craft(Item product, Recipe recipe) {
        Recipe.Type t = recipe.type;
        // failure is true when the roll exceeds the chance. With a chance of 0.8, about one craft
        // in five fails.
        bool failure = UnityEngine.Random.value > recipe.chance;

        // A copy of the fail product, made once and used only if the craft fails.
        Item failProduct = null;
        if (recipe.failProduct != null) {
            failProduct = new Item(recipe.failProduct);
        }

        // Recipe.getRecipe matches the two items in either order, so each input is taken from the
        // slot that holds it.
        Point slot1 = UI.inventoryPositionSelected;
        Point slot2 = UI.inventoryPosition;
        // If the selected cell does not hold item1's type, the two cells are swapped so that slot1
        // is the cell with item1's type.
        if (player.getInventoryItem(slot1).ItemType != recipe.item1.ItemType) {
            slot1 = UI.inventoryPosition;
            slot2 = UI.inventoryPositionSelected;
        }

        // merge uses up recipe.item1.Stack and recipe.item2.Stack from the two cells, and a cell
        // whose stack matches exactly is emptied. Taking 2 from a stack of 5 leaves 3.
        if (t == Recipe.Type.merge) {
            /* 1. Remove combining items from player inventory. */
            Item item1 = player.getInventoryItem(slot1);

            if (item1.Stack - recipe.item1.Stack == 0) {
                player.setInventoryItem(null, slot1);
            } else {
                item1.Stack -= recipe.item1.Stack;
            }

            Item item2 = player.getInventoryItem(slot2);

            if (item2.Stack - recipe.item2.Stack == 0) {
                player.setInventoryItem(null, slot2);
            } else {
                item2.Stack -= recipe.item2.Stack;
            }

            /* 2. New item created in player's inventory, dropped on ground if no space. */
            if (!failure) {
                // addItem's leftover, if any, is dropped at the player's feet.
                Item drop = player.addItem(new Item(product));
                if (drop != null) {
                    dropItem(drop);
                }
            } else {
                if (failProduct != null) {
                    Item drop = player.addItem(failProduct);
                    if (drop != null) {
                        dropItem(drop);
                    }
                }
            }

        } else if (t == Recipe.Type.craft) {
            
            // craft keeps item1 and uses up only item2. When item2 runs out exactly, the product
            // or fail product takes its cell, and with neither the cell empties.
            Item item2 = player.getInventoryItem(slot2);

            if (item2.Stack - recipe.item2.Stack == 0) {
                if (!failure) {
                    player.setInventoryItem(new Item(product), slot2);
                } else {
                    if (failProduct != null) {
                        player.setInventoryItem(failProduct, slot2);
                    } else {
                        player.setInventoryItem(null, slot2);
                    }
                }
            } else {
                // With item2 left over, the product goes through addItem, and any remainder is
                // dropped.
                item2.Stack -= recipe.item2.Stack;

                if (!failure) {
                    Item drop = player.addItem(new Item(product));
                    if (drop != null) {
                        dropItem(drop);
                    }
                } else {
                    if (failProduct != null) {
                        Item drop = player.addItem(failProduct);
                        if (drop != null) {
                            dropItem(drop);
                        }
                    } 
                }
            }
        } else if (t == Recipe.Type.consume) {
            /* Item is consumed. Item is NOT stacked. */
            player.setInventoryItem(new Item(product), UI.inventoryPositionSelected);

            /* 1. Remove one use of item */
            Item item1 = player.getInventoryItem(UI.inventoryPositionSelected);

            if (item1.Stack - recipe.item1.Stack == 0) {
                player.setInventoryItem(new Item(product), UI.inventoryPosition);
            } else {
                item1.Stack -= recipe.item1.Stack;

                Item drop = player.addItem(new Item(product));
                if (drop != null) {
                    dropItem(drop);
                }
            }
        } else if (t == Recipe.Type.gather) {
            /* Not implemented. */
        }

        /* New recipe discovered. */
        if (!failure && !Recipe.knownRecipes.Contains(product.ItemType)) {

            // The first successful craft of a product type plays the discovery sound, records the
            // type and adds the recipe's knowledge. Later crafts of the same type add no
            // knowledge.
            this.audio.clip = SoundUtility.craft_new;
            this.audio.PlayOneShot(this.audio.clip);

            Recipe.knownRecipes.Add(product.ItemType);
            Player.knowledge += recipe.knowledge;
            UI.ActiveHint = UI.Sprite.hint_exclamation;
        } 

        if (failure) {
            this.audio.clip = SoundUtility.craft_fail;
            this.audio.PlayOneShot(this.audio.clip);
            UI.ActiveHint = UI.Sprite.hint_failure;
        }
    }

    /// <summary>
    /// A swing in the facing direction. It tests live mobs on the ray first, then dead mobs and
    /// blocks chunk by chunk, and ends at the first hit. A swing that hits nothing still calls
    /// player.playerAttack(null).
    /// </summary>
    private void playerAttack() {
        if (!player.playerCanAttack()) {
            return;
        }

        /* AABB raycasting intersect for the distance of the hand. */
        Vector3 collidePoint;

        // Reach is the tool's, or EMPTY_TOOL_RANGE bare-handed. t then stays null, and loot is
        // rolled with a null tool.
        int dist;
        Item.Tool t = null;
        if (player.Tool != null) {
            t = player.Tool.tool;
            dist = t.reach;
        } else {
            dist = Item.EMPTY_TOOL_RANGE;
        }

        // collidePoint is the point at reach distance in front of the player and is used for block
        // hits. The ray below is used for mobs.
        if (player.Direction == Utility.DOWN) {
            collidePoint = player.gameObject.transform.position + Utility.VECT_DOWN * dist;
        } else if (player.Direction == Utility.RIGHT) {
            collidePoint = player.gameObject.transform.position + Utility.VECT_RIGHT * dist;
        } else if (player.Direction == Utility.UP) {
            collidePoint = player.gameObject.transform.position + Utility.VECT_UP * dist;
        } else {
            collidePoint = player.gameObject.transform.position + Utility.VECT_LEFT * dist;
        }

        Ray r;
        if (player.Direction == Utility.DOWN) {
            r = new Ray(player.Position, Utility.VECT_DOWN);
        } else if (player.Direction == Utility.RIGHT) {
            r = new Ray(player.Position, Utility.VECT_RIGHT);
        } else if (player.Direction == Utility.UP) {
            r = new Ray(player.Position, Utility.VECT_UP);
        } else {
            r = new Ray(player.Position, Utility.VECT_LEFT);
        }

        /* Special condition for mobs. */
        foreach (Pack p in activeWorld.packs) {
            foreach (Mob m in p.mobs) {

                Bounds mobBounds = m.gameObject.collider.bounds;

                if (mobBounds.IntersectRay(r)) {
                    /* Make sure we're within distance of the player. */
                    Vector3 playerToMob = m.Position - player.Position;

                    // A mob on the ray counts only within reach plus 8 units and once its hurt
                    // time has passed, so it cannot be hit twice within HURT_LENGTH seconds.
                    if (playerToMob.magnitude <= dist + 8 && m.hurtTime + Mob.HURT_LENGTH < Time.time) {
                        player.playerAttack(m);
                        return;
                    }
                } 
            }
        }

        /* Player attacking ghost mobs, then blocks, chunk by chunk. */
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                // Dead mobs in a chunk can be struck for loot. Those without a game object are
                // skipped.
                foreach (Mob m in chunk.deadMobs) {

                    if (m.gameObject == null)
                        continue;

                    Bounds mobBounds = m.gameObject.collider.bounds;

                    if (mobBounds.IntersectRay(r)) {
                        /* Make sure we're within distance of the player. */
                        Vector3 delta = m.Position - player.Position;

                        /* Therefore the player successfully killed the mob. Drop loot. */
                        if (delta.magnitude <= dist + 8) {

                            if (m is NPC) {
                                NPC npc = (NPC)m;
                                Loot loot = npc.loot;
                                // A break here leaves the dead-mob loop, and the scan goes on to
                                // the blocks of the same chunk.
                                if (loot == null)
                                    break;

                                // A null roll plays the fail sound. A no_item result counts as a
                                // hit that spawns nothing.
                                Item item = loot.dropLoot(t);
                                if (item == null) {
                                    player.gameObject.audio.clip = SoundUtility.hit_fail;
                                    player.gameObject.audio.PlayOneShot(player.gameObject.audio.clip);
                                    break;
                                }

                                player.gameObject.audio.clip = SoundUtility.getLootSound(loot);
                                player.gameObject.audio.PlayOneShot(player.gameObject.audio.clip);

                                if (!item.ItemType.Equals(Item.Type.no_item)) {
                                    Vector3 pos = npc.Position;

                                    chunk.Items.Add(item);
                                    item.chunk = chunk;
                                    // The drop lands at the mob's position, with x negated for
                                    // spawnGameObject, scattered by up to a quarter block each
                                    // way.
                                    item.spawnGameObject(-pos.x + UnityEngine.Random.Range(-Utility.BLOCK_SCALE / 4, Utility.BLOCK_SCALE / 4),
                                        pos.z + UnityEngine.Random.Range(-Utility.BLOCK_SCALE / 4, Utility.BLOCK_SCALE / 4));

                                    /* Play paper sound during the time of the kill! */
                                    GameObject snd = Utility.createBox("sound", Item.material, m.Position, Utility.VECT_BLOCK_LAYER,
                                        Utility.MOB_SMALL_SCALE_V3);

                                    // An invisible box gets a SoundEffect component added by name
                                    // at the kill spot.
                                    snd.renderer.enabled = false;
                                    snd.AddComponent("SoundEffect");
                                }
                            }

                            m.update();
                            player.playerAttack(m);

                            return;
                        }
                    } 

                    
                }

                /* Player attacking blocks. */
                for (byte x = 0; x < Chunk.DIMENSION; x++) {
                    for (byte y = 0; y < Chunk.DIMENSION; y++) {

                        Block hitBlock = chunk.getBlock(x, y);
                        if (hitBlock != null) {
                            // Blocks are hit when their bounds contain collidePoint, not by the
                            // ray.
                            if (hitBlock.gameObject.collider.bounds.Contains(collidePoint)) {
                                Loot loot = hitBlock.loot;
                                // A break here leaves only the y loop, so the scan continues with
                                // the next column.
                                if (loot == null)
                                    break;

                                Item item = loot.dropLoot(t);
                                if (item == null) {
                                    player.gameObject.audio.clip = SoundUtility.hit_fail;
                                    player.gameObject.audio.PlayOneShot(player.gameObject.audio.clip);
                                    break;
                                }

                                player.gameObject.audio.clip = SoundUtility.getLootSound(loot);
                                player.gameObject.audio.PlayOneShot(player.gameObject.audio.clip);

                                if (!item.ItemType.Equals(Item.Type.no_item)) {
                                    // The drop position starts at the chunk's world position plus
                                    // the block's grid offset, with y growing downward, then
                                    // shifts half a block along the facing axis.
                                    Vector2 position = World.getChunkWorldPosition(chunk.X, chunk.Y);
                                    position.x += (x * Utility.BLOCK_SCALE);
                                    position.y += (-y * Utility.BLOCK_SCALE);

                                    if (player.Direction == Utility.DOWN) {
                                        position.y -= Utility.BLOCK_SCALE / 2;
                                    } else if (player.Direction == Utility.RIGHT) {
                                        position.x -= Utility.BLOCK_SCALE / 2;
                                    } else if (player.Direction == Utility.UP) {
                                        position.y += Utility.BLOCK_SCALE / 2;
                                    } else if (player.Direction == Utility.LEFT) {
                                        position.x += Utility.BLOCK_SCALE / 2;
                                    }


                                    chunk.Items.Add(item);
                                    item.chunk = chunk;
                                    item.spawnGameObject(
                                        position.x + UnityEngine.Random.Range(-Utility.BLOCK_SCALE / 4, Utility.BLOCK_SCALE / 4),
                                        position.y + UnityEngine.Random.Range(-Utility.BLOCK_SCALE / 4, Utility.BLOCK_SCALE / 4));

                                    /* Play paper sound during the time of the kill! */
                                    GameObject snd = Utility.createBox("sound", Item.material, item.gameObject.renderer.transform.position, 
                                        Utility.VECT_BLOCK_LAYER, Utility.MOB_SMALL_SCALE_V3);

                                    snd.renderer.enabled = false;
                                    snd.AddComponent("SoundEffect");
                                }

                                /* Block construction */
                                Tile[] neighbouringTiles = activeWorld.getTileAdjacents(hitBlock.OnTile);

                                // The hit block's tile and all its non-null neighbours are
                                // updated, so the tiling around the block is refreshed.
                                hitBlock.OnTile.update();
                                foreach (Tile neighbour in neighbouringTiles) {
                                    if (neighbour != null) {
                                        neighbour.update();
                                    }
                                }

                                /* Player attack block */
                                player.playerAttack(hitBlock);
                                return;

                            }
                        }
                    }
                }
            }
        }

        player.playerAttack(null);
    }

    /// <summary>
    /// Uses the tile, the held item or the facing tile. Cave tiles switch worlds and seeds plant on
    /// tilled dirt. Tool abilities are then tried in a fixed order: firemaking, throwing,
    /// launchers, tile placing and block placing. Last, the tile in front is opened, chiseled, dug
    /// or looted. Most branches return right after acting.
    /// </summary>
    private void playerAction() {
        if (!player.playerCanAttack()) {
            return;
        }

        /* AABB raycasting intersect for the distance of the hand. */
        Vector3 collidePoint;

        int dist;
        Item.Tool t = null;

        // The tile under the player, or null off the loaded area.
        Tile playerTile = activeWorld.getTileAt(player.Position);

        if(playerTile != null) {
            // Entering or leaving a cave saves and unloads the current world before switching. The
            // new world's chunks are loaded around the player on the next FixedUpdate beat.
            if (playerTile.TileType == Tile.Type.cave_in) {
                activeWorld.prepareUnload();
                saveLoadedChunks();
                activeWorld.unload();
                activeWorld = underworld;
                underworld.player = player;
                overworld.player = null;
                return;
            } else if (playerTile.TileType == Tile.Type.cave_out) {
                activeWorld.prepareUnload();
                saveLoadedChunks();
                activeWorld.unload();
                activeWorld = overworld;
                overworld.player = player;
                underworld.player = null;
                return;
            } else if (playerTile.TileType == Tile.Type.dirt_tilted && player.Tool != null) {

                // Planting: each seed type takes one from the tool stack and puts its young plant
                // block on the tile, both in the tile and in the chunk.
                if (player.Tool.ItemType == Item.Type.food_wheat) {
                    if (player.Tool.Stack > 1) {
                        player.Tool.Stack -= 1;
                    } else {
                        player.Tool = null;
                    }

                    Block newBlock = new Block(playerTile, Block.Type.wheat);
                    playerTile.Block = newBlock;
                    playerTile.chunk.setBlock(newBlock, playerTile.x, playerTile.y);

                    // Only wheat gets loot set here: a single no_item entry tied to the plant_cut
                    // ability.
                    newBlock.loot = new Loot(new Loot.Single[] {
                        new Loot.Single(new Item(Item.Type.no_item), Item.Tool.Ability.Type.plant_cut, 10)
                    } , 1);

                    // Clears the three low bits of Data and keeps the rest.
                    newBlock.Data = (uint)(newBlock.Data & ~(0x07UL));


                    newBlock.spawnGameObject("wheat");

                    this.audio.clip = SoundUtility.item_drop;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (player.Tool.ItemType == Item.Type.berry) {
                    if (player.Tool.Stack > 1) {
                        player.Tool.Stack -= 1;
                    } else {
                        player.Tool = null;
                    }

                    Block newBlock = new Block(playerTile, Block.Type.berry_bush_baby);
                    playerTile.Block = newBlock;
                    playerTile.chunk.setBlock(newBlock, playerTile.x, playerTile.y);

                    newBlock.spawnGameObject("berry_bush_baby");

                    this.audio.clip = SoundUtility.item_drop;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (player.Tool.ItemType == Item.Type.flax) {
                    if (player.Tool.Stack > 1) {
                        player.Tool.Stack -= 1;
                    } else {
                        player.Tool = null;
                    }

                    Block newBlock = new Block(playerTile, Block.Type.flax_baby);
                    playerTile.Block = newBlock;
                    playerTile.chunk.setBlock(newBlock, playerTile.x, playerTile.y);

                    newBlock.spawnGameObject("flax_baby");

                    this.audio.clip = SoundUtility.item_drop;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (player.Tool.ItemType == Item.Type.acorn) {
                    if (player.Tool.Stack > 1) {
                        player.Tool.Stack -= 1;
                    } else {
                        player.Tool = null;
                    }

                    Block newBlock = new Block(playerTile, Block.Type.tree_oak_baby);
                    playerTile.Block = newBlock;
                    playerTile.chunk.setBlock(newBlock, playerTile.x, playerTile.y);

                    newBlock.spawnGameObject("tree_oak_baby");

                    this.audio.clip = SoundUtility.item_drop;
                    this.audio.PlayOneShot(this.audio.clip);
                } else if (player.Tool.ItemType == Item.Type.pine_cone) {
                    if (player.Tool.Stack > 1) {
                        player.Tool.Stack -= 1;
                    } else {
                        player.Tool = null;
                    }

                    Block newBlock = new Block(playerTile, Block.Type.tree_pine_baby);
                    playerTile.Block = newBlock;
                    playerTile.chunk.setBlock(newBlock, playerTile.x, playerTile.y);

                    newBlock.spawnGameObject("tree_pine_baby");

                    this.audio.clip = SoundUtility.item_drop;
                    this.audio.PlayOneShot(this.audio.clip);
                }

            }
        }

        // From here the held item decides. With nothing held, reach falls back to bare hands, and
        // only the facing-tile interaction is tried.
        if (player.Tool != null) {
            t = player.Tool.tool;
            dist = t.reach;

            /* Firemaking. */
            if (player.targetItem != null && player.Tool.tool.hasAbility(Item.Tool.Ability.Type.firemaker)
                && player.targetItem.fuel > 1 && playerTile != null &&
                playerTile.Block == null) {

                // Firemaking needs a firemaker tool, a target item with fuel above 1 and a tile
                // without a block. Update finishes the attempt when the timer reaches 0.
                player.firemakingTimer = Recipe.getCraftingTime();
                return;
            }

            /* Throwing an item */
            if ( player.Tool.tool.hasAbility(Item.Tool.Ability.Type.missile) ) {
                // A missile tool throws itself: a projectile is spawned from the held item, and
                // one is taken from the stack.
                activeWorld.projectiles.Add(Projectile.spawnProjectile(player, null, player.Tool, player.Position.x, player.Position.z,
                    player.Direction));

                if (player.Tool.Stack == 1) {
                    player.Tool = null;
                } else {
                    player.Tool.Stack -= 1;
                }

                player.playerAttack(null);

                this.audio.clip = SoundUtility.projectile_thrown;
                this.audio.PlayOneShot(this.audio.clip);
                return;
            }

            /* Launching an item with a type of homing missile. */
            if ( player.Tool.tool.hasAbility(Item.Tool.Ability.Type.launcher) ) {
                // Launchers fire one matching ammo item from the inventory. With no ammo the press
                // does nothing, but it still returns.
                Point ammoOffset = player.getInventoryItem(Projectile.getLauncherAmmo(player.Tool.ItemType));
                if (ammoOffset != null) {

                    Item ammoItem = player.getInventoryItem(ammoOffset);
                    if (ammoItem.Stack == 1) {
                        player.setInventoryItem(null, ammoOffset);
                    } else {
                        ammoItem.Stack -= 1;
                    }

                    activeWorld.projectiles.Add(Projectile.spawnProjectile(player, player.Tool, ammoItem, 
                        player.Position.x, player.Position.z, player.Direction));

                    if (player.Tool.ItemType == Item.Type.wooden_bow || player.Tool.ItemType == Item.Type.wooden_bow_crude) {
                        player.playerAttack("launcher_special");
                    } else {
                        player.playerAttack("launcher");
                    }

                    this.audio.clip = SoundUtility.projectile_launcher;
                    this.audio.PlayOneShot(this.audio.clip);
                }
                return;
            }

            /* Launching an item consumes only one of its uses. */
            if (player.Tool.tool.hasAbility(Item.Tool.Ability.Type.launcher_single_use)) {
                // A single-use launcher fires the first ammo type listed for it without taking
                // inventory ammo, then is swapped for its unloaded form.
                List<Item.Type> ammos = Projectile.getLauncherAmmo(player.Tool.ItemType);
                if (ammos.Count == 0) {
                    return;
                }

                Item.Type ammoType = ammos[0]; // Default first.

                activeWorld.projectiles.Add(Projectile.spawnProjectile(player, player.Tool, new Item(ammoType), 
                    player.Position.x, player.Position.z, player.Direction));

                if (player.Tool.ItemType == Item.Type.iron_hand_gun_loaded) {
                    player.playerAttack("launcher_single_special");

                    this.audio.clip = SoundUtility.projectile_gun;
                    this.audio.PlayOneShot(this.audio.clip);
                } else {
                    player.playerAttack(null);

                    this.audio.clip = SoundUtility.projectile_launcher;
                    this.audio.PlayOneShot(this.audio.clip);
                }

                // The shot unloads the launcher.
                player.Tool = new Item(Projectile.getLauncherSingleUnloaded(player.Tool.ItemType));
                return;
            }

            /* Tile building LATERAL - only in sides right now... */
            if (player.Tool.placeTile != Tile.Type.no_tile) {
                /* In the direction the player is facing, look for a tile ADJ to the active tile they are on. */

                int dir = player.Direction;
                // DOWN and UP are remapped to 2 and 0 to index getTileAdjacents. Other directions
                // are used as their own index.
                if (dir == Utility.DOWN) {
                    dir = 2;
                } else if (dir == Utility.UP) {
                    dir = 0;
                }

                /* Is there a tile for us to work with? */
                Tile neighbour = activeWorld.getTileAdjacents(playerTile)[dir];

                /* Is the tile air and able to be built on? */
                if (neighbour != null && neighbour.TileType == Tile.Type.trench) {

                    // Only trench tiles can be filled. The tile takes the tool's placeTile type,
                    // texture and construction, and then it and its neighbours autotile again.
                    neighbour.TileType = player.Tool.placeTile;
                    neighbour.gameObject.renderer.material.mainTexture = Tile.textures[neighbour.TileType][0];
                    neighbour.construct(neighbour.TileType);

                    Tile[] surroundings = activeWorld.getTileAdjacents(neighbour);

                    // Autotile removal and addition.
                    neighbour.update();
                    foreach (Tile surrounding in surroundings) {
                        if (surrounding != null) {
                            surrounding.update();
                        }
                    }

                    /* Remove the item from the player's inventory at the block placing point. */
                    if (player.Tool.Stack > 1) {
                        player.Tool.Stack -= 1;
                    } else {
                        player.Tool = null;
                    }

                    this.audio.clip = SoundUtility.item_drop;
                    this.audio.PlayOneShot(this.audio.clip);
                    return;

                }
            }

            // Block placing goes into the facing tile when that tile has no block.
            if (player.Tool.placeBlock != Block.Type.no_block) { // Block building.
                int dir = player.Direction;
                if (dir == Utility.DOWN) {
                    dir = 2;
                } else if (dir == Utility.UP) {
                    dir = 0;
                }

                /* Is there a tile for us to work with? */
                Tile neighbour = activeWorld.getTileAdjacents(playerTile)[dir];

                /* Is the tile air and able to be built on? */
                if (neighbour != null && neighbour.Block == null) {

                    /* Make sure the player doesn't phase in/out of a block when placing it... */
                    Bounds neighbourBlockBounds = neighbour.gameObject.collider.bounds;
                    // Refused when the new block would overlap the player, so the player is not
                    // placed inside a block.
                    if (!neighbourBlockBounds.Intersects(player.gameObject.collider.bounds)) {
                        Block newBlock = new Block(neighbour, player.Tool.placeBlock);

                        neighbour.Block = newBlock;
                        neighbour.chunk.setBlock(newBlock, neighbour.x, neighbour.y);

                        // The block's game object is named after the first texture of its type.
                        newBlock.spawnGameObject(Block.textures[newBlock.BlockType][0].name);

                        Tile[] surroundings = activeWorld.getTileAdjacents(neighbour);

                        // Autotile removal and addition.
                        neighbour.update();
                        foreach (Tile surrounding in surroundings) {
                            if (surrounding != null) {
                                surrounding.update();
                            }
                        }

                        /* Remove the item from the player's inventory at the block placing point. */
                        if (player.Tool.Stack > 1) {
                            player.Tool.Stack -= 1;
                        } else {
                            player.Tool = null;
                        }

                        this.audio.clip = SoundUtility.item_drop;
                        this.audio.PlayOneShot(this.audio.clip);
                        return;
                    }
                }
            }

        } else {
            dist = Item.EMPTY_TOOL_RANGE; // Bare-handed reach.
        }

        if (player.Direction == Utility.DOWN) {
            collidePoint = player.gameObject.transform.position + Utility.VECT_DOWN * dist;
        } else if (player.Direction == Utility.RIGHT) {
            collidePoint = player.gameObject.transform.position + Utility.VECT_RIGHT * dist;
        } else if (player.Direction == Utility.UP) {
            collidePoint = player.gameObject.transform.position + Utility.VECT_UP * dist;
        } else {
            collidePoint = player.gameObject.transform.position + Utility.VECT_LEFT * dist;
        }
        // The point is moved to the tile layer so that it falls inside tile bounds.
        collidePoint.y = Utility.VECT_TILE_LAYER.y;

        /* Player attacking tiles. */
        for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
            foreach (Chunk chunk in activeWorld.loadedChunks[i]) {
                for (byte x = 0; x < Chunk.DIMENSION; x++) {
                    for (byte y = 0; y < Chunk.DIMENSION; y++) {

                        Tile hitTile = chunk.getTile(x, y);
                        if (hitTile != null) {
                            // Only the tile whose bounds contain the point in front is acted on.
                            if (hitTile.gameObject.collider.bounds.Contains(collidePoint)) {
                                if (hitTile.Block != null) { // Pull up the container menu...
                                    // Fireplaces and furnaces open the cooking screen, and chests
                                    // open the chest screen, with the block kept in
                                    // interactingBlock.
                                    if (hitTile.Block.BlockType == Block.Type.fireplace || hitTile.Block.BlockType == Block.Type.furnace) {
                                        gameState = State.cooking;
                                        interactingBlock = hitTile.Block;
                                    } else if (hitTile.Block.BlockType == Block.Type.chest) {
                                        gameState = State.chest;
                                        interactingBlock = hitTile.Block;
                                    } else if (player.Tool != null) { // Player can chisel up stone for different items.
                                        // A chisel turns a stone_brick block into a furnace in
                                        // place, clearing Data and giving the block an audio
                                        // source.
                                        if (player.Tool.tool.hasAbility(Item.Tool.Ability.Type.chisel) && hitTile.Block.BlockType == Block.Type.stone_brick) {

                                            hitTile.Block.BlockType = Block.Type.furnace;

                                            hitTile.Block.construct(hitTile.Block.BlockType);
                                            hitTile.Block.Data = 0x00;

                                            Utility.addAudioSource(hitTile.Block.gameObject);
                                        }
                                    }
                                } else { // Tile can have loot.

                                    // Digging dirt with a dirt_dig tool fails when the roll is
                                    // above the tool's efficiency. Success turns the tile into
                                    // tilled dirt, where seeds can then be planted.
                                    if (hitTile.TileType == Tile.Type.dirt && player.Tool != null && player.Tool.tool.hasAbility(Item.Tool.Ability.Type.dirt_dig)) {
                                        if (UnityEngine.Random.value > t.getEfficiency(Item.Tool.Ability.Type.dirt_dig)) {
                                            player.playerAttack(hitTile);
                                            return;
                                        }

                                        hitTile.TileType = Tile.Type.dirt_tilted;
                                        hitTile.construct(Tile.Type.dirt_tilted);
                                        hitTile.gameObject.renderer.material.mainTexture = Tile.textures[Tile.Type.dirt_tilted][0];

                                        player.playerAttack(hitTile);
                                        return;

                                    }

                                    // Other tiles drop loot the way blocks do. The breaks leave
                                    // only the y loop.
                                    Loot loot = hitTile.loot;
                                    if (loot == null)
                                        break;

                                    Item item = loot.dropLoot(t);
                                    if (item == null) {
                                        player.gameObject.audio.clip = SoundUtility.hit_fail;
                                        player.gameObject.audio.PlayOneShot(player.gameObject.audio.clip);
                                        break;
                                    }

                                    player.gameObject.audio.clip = SoundUtility.getLootSound(loot);
                                    player.gameObject.audio.PlayOneShot(player.gameObject.audio.clip);

                                    if (!item.ItemType.Equals(Item.Type.no_item)) {
                                        Vector2 position = World.getChunkWorldPosition(chunk.X, chunk.Y);
                                        position.x += (x * Utility.BLOCK_SCALE);
                                        position.y += (-y * Utility.BLOCK_SCALE);

                                        if (player.Direction == Utility.DOWN) {
                                            position.y -= Utility.BLOCK_SCALE / 2;
                                        } else if (player.Direction == Utility.RIGHT) {
                                            position.x -= Utility.BLOCK_SCALE / 2;
                                        } else if (player.Direction == Utility.UP) {
                                            position.y += Utility.BLOCK_SCALE / 2;
                                        } else if (player.Direction == Utility.LEFT) {
                                            position.x += Utility.BLOCK_SCALE / 2;
                                        }

                                        chunk.Items.Add(item);
                                        item.chunk = chunk;
                                        // Unlike the block drop, the position is cast to int
                                        // before the scatter is added.
                                        item.spawnGameObject(
                                            (int)position.x + UnityEngine.Random.Range(-Utility.BLOCK_SCALE / 4, Utility.BLOCK_SCALE / 4),
                                            (int)position.y + UnityEngine.Random.Range(-Utility.BLOCK_SCALE / 4, Utility.BLOCK_SCALE / 4));
                                    }


                                    /* Block construction */
                                    Tile[] neighbouringTiles = activeWorld.getTileAdjacents(hitTile);

                                    hitTile.update();
                                    foreach (Tile neighbour in neighbouringTiles) {
                                        if (neighbour != null) {
                                            neighbour.update();
                                        }
                                    }

                                    /* Player attack block */
                                    player.playerAttack(hitTile);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns the 6 by 6 square of chunk coordinates from p - 3 to p + 2 on each axis, row by row.
    /// For p (10, 4), x runs 7 to 12 and y runs 1 to 6, and (8, 3) sits at index 2 * 6 + 1 = 13.
    /// </summary>
    public static Point[] getLoadedChunkPoints(Point p) {
        /* Left corner of loaded chunk grid. */
        Point[] retVal = new Point[LOADED_CHUNK_RANGE * LOADED_CHUNK_RANGE * 4];

        for (int x = 0; x < LOADED_CHUNK_RANGE * 2; x++) {
            for (int y = 0; y < LOADED_CHUNK_RANGE * 2; y++) {
                retVal[y * LOADED_CHUNK_RANGE * 2 + x] = new Point(x + p.x - LOADED_CHUNK_RANGE, y + p.y - LOADED_CHUNK_RANGE);
            }
        }

        return retVal;
    }

    /// <summary>
    /// A chunk is unloaded only outside p - 4 to p + 3 on either axis, one chunk beyond the loaded
    /// square on each side, so chunks just left stay loaded. With the player at x 10, chunk 13
    /// stays and 14 goes, and chunk 6 stays and 5 goes.
    /// </summary>
    public static bool shouldRemoveChunk(Point playerChunk, Point chunk) {
        if (chunk.x >= playerChunk.x + LOADED_CHUNK_RANGE + 1 || chunk.x < playerChunk.x - LOADED_CHUNK_RANGE - 1) {
            return true;
        }

        if (chunk.y >= playerChunk.y + LOADED_CHUNK_RANGE + 1 || chunk.y < playerChunk.y - LOADED_CHUNK_RANGE - 1) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Drops an item near the player into the chunk of the player's tile. Off any tile the item is
    /// not placed anywhere.
    /// </summary>
    public void dropItem(Item i) {
        /* First, find a tile for the chunk. */
        Tile playerTile = activeWorld.getTileAt(player.Position);
        if (playerTile == null)
            return;

        playerTile.chunk.Items.Add(i);
        i.spawnGameObject(-player.Position.x + UnityEngine.Random.Range(-8, 8), player.Position.z + UnityEngine.Random.Range(-8, 8));
        i.chunk = playerTile.chunk;
    }

    /* A tool for changing between the active worlds loaded. */
    public static void setActiveWorld(World.Type type) {
        // Any type other than underworld selects the overworld.
        if (type == World.Type.underworld) {
            activeWorld = underworld;
        } else {
            activeWorld = overworld;
        }
    }

    /* Close the game - save all data. */
    void OnApplicationQuit() {

        // Saving on quit needs exitCode 0, SHOULD_SAVE_WORLD and a state past the menus. On the
        // death screen it still runs, with a null player.
        if (exitCode == 0 && SHOULD_SAVE_WORLD
                && gameState != State.main_menu && gameState != State.splash_screen 
                && gameState != State.world_select && gameState != State.new_player
                && gameState != State.new_player_name) {
        // PlayerPrefs is flushed first. Then both worlds are prepared, and every loaded chunk of
        // each is written with one saveChunks call per chunk.
        PlayerPrefs.Save();


            overworld.prepareUnload();
            underworld.prepareUnload();

            for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
                foreach (Chunk chunk in overworld.loadedChunks[i]) {

                    List<Chunk> rc = new List<Chunk>();
                    rc.Add(chunk);

                    WorldIO.saveChunks(rc);
                }
            }

            for (int i = 0; i < World.LOADED_CHUNKS_SIZE; i++) {
                foreach (Chunk chunk in underworld.loadedChunks[i]) {

                    List<Chunk> rc = new List<Chunk>();
                    rc.Add(chunk);

                    WorldIO.saveChunks(rc);
                }
            }

            // World info, the player and the language are written last.
            WorldIO.writeWorldInfo();
            WorldIO.writePlayer(player);
            WorldIO.writeLanguage();
        }
    }

}
