/*
 * Draws the game's whole immediate-mode GUI from OnGUI, choosing what to show by Game.gameState: a
 * timed splash fade, the menu and world lists, the death and new-player screens, and in the world
 * the HUD plus the inventory, crafting, chest, cooking, naming, letter-creation and writing
 * panels. Start derives every panel position from the screen size once. The drawing code and the
 * static helpers share these positions, along with static cursor, selection and text fields that
 * this class only reads. loadResources must fill the texture table before any screen that draws
 * from it, and calculateNamingDimensions, renderCurrentCharacter and updateLanguageButtons must
 * rerun after the language or the letter being edited changes, because OnGUI only draws the
 * textures they cached. Name and text textures built during a draw are destroyed once drawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// This class handles the GUI, including inventory

public class UI : MonoBehaviour
{
    /// <summary>
    /// Keys of the textures table; loadResources adds one entry for each member, so a new member
    /// needs a matching Add there, or drawing it throws KeyNotFoundException.
    /// </summary>
    public enum Sprite : int
    {
        // Barebones for any GUI item
        ok_up = 0,
        ok_on,
        ok_grey,
        ok_grey_on,
        cancel_up,
        cancel_on,
        durability_high, // 5 pixels tall
        durability_med,
        durability_low,

        // Splash
        black,

        // Title
        game_logo,

        // Health bar
        heart,
        heart_half,
        hunger,
        hunger_half,

        // Inventory
        inv_grid, // 40x40 pixel grid
        inv_current, // 50x50 pixel highlight for current square
        inv_selected, // 50x50 pixel highlight for selected square
        eq_grid, // 40x75 head and 40x40 tool
        knowledge,
        naming_up,
        naming_grey,
        weight_meter,
        weight_meter_mask,

        // Crafting
        craft_grid, // 40x40 pixel grid
        item_pickup, // Appears temporarily when an item is picked up, o-looking thingo

        // Language creation
        new_letter_up,
        new_letter_on,
        new_letter_grey,
        name_background,
        written_background,
        naming_object_background,
        single_grid,
        language_creation_background,
        up_arrow_up,
        up_arrow_on,
        up_arrow_grey,
        down_arrow_up,
        down_arrow_on,
        down_arrow_grey,
        left_arrow_up,
        left_arrow_on,
        left_arrow_grey,
        right_arrow_up,
        right_arrow_on,
        right_arrow_grey,

        // Cooking selection
        fireplace_frame,

        // Hint
        hint_button_1,
        hint_button_2,
        hint_button_3,
        hint_button_4,
        hint_progress,
        hint_exclamation,
        hint_failure,
        hint_knowledge,
        hint_hunger,
        hint_weight,
    }

    /// <summary>
    /// Filled by loadResources with Add, which throws on a key already present, so a second call
    /// would fail; OnGUI indexes it directly, so every sprite it draws must already have been
    /// added.
    /// </summary>
    public static Dictionary<UI.Sprite, Texture2D> textures = new Dictionary<UI.Sprite, Texture2D> ();

    /// <summary>
    /// Loaded template that renderCurrentCharacter and calculateNamingDimensions copy with
    /// Instantiate and resize to build the letter preview, the character grid and its cursor.
    /// </summary>
    public static Texture2D guiBaseTexture;

    /// <summary>
    /// Fill of each cell interior in languageGrid; the border and gridline texels are white.
    /// </summary>
    public static readonly Color GRID_BACKGROUND_COLOR = new Color(0.78f, 0.81f, 1.0f);
    /// <summary>
    /// Border of languageCursor and, in the letter editor, the colour of an empty pixel under the
    /// cursor; the dark variant marks an inked pixel under the cursor, so both states stay visible.
    /// </summary>
    public static readonly Color CURSOR_COLOR = new Color(1.0f, 0.85f, 0.0f);
    public static readonly Color CURSOR_DARK_COLOR = new Color (0.5f, 0.42f, 0.0f);

    public static readonly Color DURABILITY_HIGH = new Color (0.0f, 1.0f, 0.0f);
    public static readonly Color DURABILITY_MED = new Color (1.0f, 1.0f, 0.0f);
    public static readonly Color DURABILITY_LOW = new Color (1.0f, 0.0f, 0.0f);

    /// <summary>
    /// Left edge of the heart and hunger rows, set again to 10 in Start; HEALTH_Y sits 50 px above
    /// the screen bottom and HUNGER_Y one 45 px row higher.
    /// </summary>
    public static int HEALTH_X = 10;
    public static int HEALTH_Y;
    public static int HUNGER_Y;

    /// <summary>
    /// Top-left of the single tool slot shown in the ingame state, 60 px in from the right and
    /// bottom screen edges.
    /// </summary>
    public static int TOOL_X;
    public static int TOOL_Y;

    public GUISkin menuSkin;
    public GUISkin deathScreenSkin;

    public GUISkin inventorySkin;

    /// <summary>
    /// Columns and rows of the player's grid; with 40 px cells and 5 px gaps, Start makes
    /// invGridRect 4*40+5*5 = 185 px wide and 8*40+5*9 = 365 px tall.
    /// </summary>
    public static readonly int INVENTORY_GRID_X = 4;
    public static readonly int INVENTORY_GRID_Y = 8;
    /// <summary>
    /// Size of the inventory panel box; Start places it 2.5% of the screen width in from the right
    /// edge and centres it vertically.
    /// </summary>
    public static readonly int INVENTORY_WIDTH = 240;
    public static readonly int INVENTORY_HEIGHT = 560;

    /// <summary>
    /// Screen position of the inventory panel, computed in Start; the crafting, language and naming
    /// panels are all laid out leftwards from it.
    /// </summary>
    public static int inventoryX;
    public static int inventoryY;

    /// <summary>
    /// Item grid area; the cell at column i, row j has its 40 px item square at x + i*45 + 5, y +
    /// j*45 + 5, and its 50 px cursor frame at x + i*45, y + j*45, covering the gaps around it.
    /// </summary>
    public static Rect invGridRect;
    /// <summary>
    /// Equipment frame above the item grid, three rows tall (3*40+5*4 = 140 px); equipment slots
    /// are addressed with a negative y in inventoryPosition.
    /// </summary>
    public static Rect eqGridRect;

    // Either inventory or one of the grid panels
    // x < 0, outside of the player's inventory
    /* Inventory
	 * 6-7: Container
	 * 4-5: Furnace
	 * 2-3: Cooker
	 * 1: Chest
	 * 0: player's container
	 */
    public static Point inventoryPosition = new Point (0,0);
    /// <summary>
    /// Slot picked for a move or a rename; null means nothing is picked, and OnGUI tests for null
    /// before reading it. It uses the same row and column mapping as inventoryPosition.
    /// </summary>
    public static Point inventoryPositionSelected = null;

    /// <summary>
    /// Equipment slots keep the item grid's 45 px pitch but sit an extra 40 px higher: row -1 draws
    /// its item at invGridRect.y - 80 and row -2 at invGridRect.y - 125, which is where OnGUI draws
    /// the tool, body and head.
    /// </summary>
    public static readonly Point EQUIP_HEAD = new Point(1,-2);
    public static readonly Point EQUIP_BODY = new Point(1,-1);
    public static readonly Point EQUIP_TOOL = new Point(0,-1);

    /// <summary>
    /// Cursor spot over the naming button; OnGUI draws its frame 10 px lower than other
    /// equipment-row cells, so it lands at invGridRect.x + 135, invGridRect.y - 55, which is
    /// inventoryX+163, inventoryY+98, exactly where the button is drawn.
    /// </summary>
    public static readonly Point RENAME_BUTTON = new Point(3,-1);

    /// <summary>
    /// Name textures are drawn at twice their size, with a background padded by one scaled texel (2
    /// px) on each side.
    /// </summary>
    public static readonly int ITEM_NAME_SCALE = 2;

    public GUISkin craftingSkin;

    /// <summary>
    /// Only x is read here: the chest drawing maps a cursor x of -10 to the chest's last column,
    /// and each step lower moves one column further left.
    /// </summary>
    public static readonly Point CHEST_LAST = new Point(-10,2);

    /// <summary>
    /// Crafting grid of 6 by 3 cells; Start sizes craftGridRect to 275 by 140 px, and the product,
    /// cooking-selection and chest contents are all laid out in these cells.
    /// </summary>
    public static readonly int CRAFTING_GRID_X = 6;
    public static readonly int CRAFTING_GRID_Y = 3;
    public static readonly int CRAFTING_WIDTH = 325;
    public static readonly int CRAFTING_HEIGHT = 255;

    /// <summary>
    /// The crafting panel sits 5 px left of the inventory panel and is top-aligned with it.
    /// </summary>
    public static int craftingX;
    public static int craftingY;

    public static Rect craftGridRect;

    /// <summary>
    /// Products shown in the crafting state, placed row-major six to a row; it must be set before
    /// that state is drawn, because OnGUI enumerates it without a null check.
    /// </summary>
    public static Item[] craftingProducts;

    /// <summary>
    /// Cell cursor shared by the crafting and cooking-selection grids, in column and row units of
    /// the 6-column grid.
    /// </summary>
    public static Point craftingPosition = new Point(0,0);

    /// <summary>
    /// Player whose health, hunger, tool, armour, inventory and weight OnGUI shows; it must be set
    /// before any in-world state is drawn.
    /// </summary>
    public static Player player;

    /// <summary>
    /// One-pixel texture of black at 40% alpha, built in Start and stretched behind item and player
    /// names.
    /// </summary>
    public static Texture2D itemNameBackground;

    public GUISkin languageSkin;

    /// <summary>
    /// Thing being named; its runtime type picks the preview sprite in the naming panel.
    /// </summary>
    public static object renamingObject;

    /// <summary>
    /// The 514 px wide language box sits 5 px left of the inventory panel and 285 px below its top.
    /// The naming box uses the same x at the inventory's top, and the letter-creation panel is
    /// right-aligned with both (languageX + 514 - 320).
    /// </summary>
    public static int languageX;
    public static int languageY;

    public static int namingObjectX;
    public static int namingObjectY;

    public static int languageCreationX;
    public static int languageCreationY;

    /// <summary>
    /// Pixel size of one character cell: the largest letter width and height times 5, set by
    /// calculateNamingDimensions.
    /// </summary>
    public static int namingGridW;
    public static int namingGridH;

    /// <summary>
    /// Number of cell columns and rows that fit in the NAMING_MAX_WIDTH by NAMING_MAX_HEIGHT area,
    /// also set by calculateNamingDimensions.
    /// </summary>
    public static int namingGridX;
    public static int namingGridY;
    /// <summary>
    /// Cell under the naming cursor, counted from the first visible row; the value
    /// NEW_CHARACTER_BUTTON instead puts the cursor on the button to the right of the grid, and
    /// then no cell cursor is drawn.
    /// </summary>
    public static Point namingPosition = new Point (0, 0);
    public static readonly int NAMING_MAX_WIDTH = 370;
    public static readonly int NAMING_MAX_HEIGHT = 205;

    public static readonly Point NEW_CHARACTER_BUTTON = new Point (-1, -1);

    /// <summary>
    /// The grid and cursor are built at one fifth of screen size and drawn five times larger, so
    /// one texel becomes a 5 px gridline.
    /// </summary>
    public static Texture2D languageGrid;
    public static Texture2D languageCursor;
    public static int languageGridW;
    public static int languageGridH;

    /// <summary>
    /// Rows of characters scrolled past; both drawing and getOnCharacter add it to the cursor row,
    /// and languageMaxScrollY is set by calculateNamingDimensions.
    /// </summary>
    public static int languageScrollY = 0;
    public static int languageMaxScrollY;

    /// <summary>
    /// Letters of the name being entered, rendered at 6x in the naming box with the text cursor
    /// after them.
    /// </summary>
    public static List<Character> currentName;

    /// <summary>
    /// Line of currentWrittenItem that holds the text cursor; drawWriting indexes the text with it,
    /// so it must stay within the list.
    /// </summary>
    public static int currentLineNumber = 0;
    public static int currentFirstLine = 0;
    /// <summary>
    /// drawWriting keeps the cursor on the last line only while that line, plus one minimum-width
    /// letter, both at 5x, fits in this width.
    /// </summary>
    public static readonly int WRITING_MAX_WIDTH = 435;
    public static readonly int WRITING_MAX_HEIGHT = 200;

    public static readonly int READING_MAX_HEIGHT = 600;

    /// <summary>
    /// Text shown by drawWriting in the writing and reading states; each entry of text is one line
    /// of letters.
    /// </summary>
    public static WrittenItem currentWrittenItem;

    /// <summary>
    /// Centre of the 10x letter preview, set in Start to 120 px right of and 140 px below the
    /// creation panel's corner.
    /// </summary>
    public static int CHAR_CREATION_CENTER_X;
    public static int CHAR_CREATION_CENTER_Y;

    /// <summary>
    /// Sentinel values for characterPosition that put the editor cursor on the OK or Cancel button;
    /// being negative, they never match a pixel in renderCurrentCharacter.
    /// </summary>
    public static readonly Point CHARACTER_OK = new Point(-4, -4);
    public static readonly Point CHARACTER_CANCEL = new Point(-4, -5);

    /// <summary>
    /// Null while a new letter is being made. When set, the letter is an edit of it, priced by
    /// calculateEditingCost, and updateLanguageButtons greys both shrink arrows on each axis.
    /// </summary>
    public static Character originalCharacter;
    public static Character currentCharacter;
    /// <summary>
    /// Editor cursor: a pixel column and a row counted from the letter's top, or one of the button
    /// sentinels.
    /// </summary>
    public static Point characterPosition;
    /// <summary>
    /// Preview built by renderCurrentCharacter; OnGUI places the resize arrows around its width and
    /// height.
    /// </summary>
    public static Texture2D currentCharacterTexture;

    /// <summary>
    /// Sentinels for the eight resize arrows around the preview; negative values sit above or left
    /// of the letter, and 998 or 999 below or right of it.
    /// </summary>
    public static readonly Point CHAR_BUTTON_LR = new Point(-1,0);
    public static readonly Point CHAR_BUTTON_LL = new Point(-2,0);
    public static readonly Point CHAR_BUTTON_RL = new Point(998,0);
    public static readonly Point CHAR_BUTTON_RR = new Point(999,0);
    public static readonly Point CHAR_BUTTON_UU = new Point(0,-1);
    public static readonly Point CHAR_BUTTON_UD = new Point(0,-2);
    public static readonly Point CHAR_BUTTON_DD = new Point(0,998);
    public static readonly Point CHAR_BUTTON_DU = new Point(0,999);

    /// <summary>
    /// Textures for those arrows, chosen by updateLanguageButtons; OnGUI draws them as they are.
    /// </summary>
    public static Texture2D charButtonLR;
    public static Texture2D charButtonLL;
    public static Texture2D charButtonRR;
    public static Texture2D charButtonRL;
    public static Texture2D charButtonUU;
    public static Texture2D charButtonUD;
    public static Texture2D charButtonDU;
    public static Texture2D charButtonDD;

    // Which character in the language the player is editing right now
    public static int charEditL = 0;
    /// <summary>
    /// calculateEditingCost reads charEditL and charEditU as the column and row at which the
    /// original letter sits inside the current one.
    /// </summary>
    public static int charEditU = 0;

    /// <summary>
    /// Only x is read: in the cooking panel a cursor x of -10 is the rightmost provider cell, which
    /// holds container[0], and -11 is the next cell left, which holds container[1].
    /// </summary>
    public static readonly Point FIREPLACE_GRID_LAST = new Point(-10,1);

    /// <summary>
    /// Row of provider cells under the cooking preview, with the crafting grid's x and width and
    /// one 50 px row tall.
    /// </summary>
    public static Rect fireplaceFrameRect;
    /// <summary>
    /// Cursor value for the single target slot above the provider row.
    /// </summary>
    public static readonly Point FIREPLACE_TARGET = new Point(-10,0);

    /// <summary>
    /// Items offered in the cooking-selection state, laid out six to a row like craftingProducts.
    /// </summary>
    public static Item[] cookingSelections = null;
    // The orientation is the same as CraftingRecipe, reversed
    // From container back around front towards intial

    public static Rect hintRect;
    /// <summary>
    /// Time at which the active hint stops showing; OnGUI shows ActiveHint while Time.time is below
    /// it.
    /// </summary>
    public static float hintTime = -HINT_LENGTH;
    public static readonly int HINT_LENGTH = 1; // seconds
    private static Sprite activeHint;

    /// <summary>
    /// Setting a hint restarts its timer, so it shows for HINT_LENGTH seconds from the moment it is
    /// set; setting the same hint again extends it.
    /// </summary>
    public static Sprite ActiveHint {
        get {
            return activeHint;
        }
        set {
            activeHint = value;
            hintTime = Time.time + HINT_LENGTH;
        }
    }

    /// <summary>
    /// The list of loadable worlds
    /// </summary>
    public static string[] loadableWorlds;
    /// <summary>
    /// The maximum index of the world select list
    /// </summary>
    public static readonly int WORLD_SELECT_MAX_INDEX = 5;
    /// <summary>
    /// Derives every panel position from the current screen size, so positions do not follow a
    /// later resize because Start runs once. Example at 1024x768: inventoryX = 1024 - 240 - 25.6,
    /// truncated to 758, and inventoryY = 768 - 560 - 104 = 104.
    /// </summary>
    void Start()
    {
        // Inventory
        inventoryX = (int)(Screen.width - INVENTORY_WIDTH - Screen.width * 0.025);
        // Integer division puts the panel's top half the spare height down; for an odd spare
        // height such as 209, the top gap is 105 and the bottom gap is 104.
        inventoryY = Screen.height - INVENTORY_HEIGHT - (Screen.height - INVENTORY_HEIGHT) / 2;
        // The item grid starts 28 px into the panel and 153 px down, below the equipment frame,
        // which starts 23 px down.
        invGridRect = new Rect(inventoryX + 28, inventoryY + 153, 40 * INVENTORY_GRID_X + 5 * (INVENTORY_GRID_X + 1), 40 * INVENTORY_GRID_Y + 5 * (INVENTORY_GRID_Y + 1));
        eqGridRect = new Rect(inventoryX + 28, inventoryY + 23, 40 * INVENTORY_GRID_X + 5 * (INVENTORY_GRID_X + 1), 40 * 3 + 5 * 4);

        craftingX = inventoryX - CRAFTING_WIDTH -  5;
        craftingY = inventoryY;
        // The crafting grid starts 25 px into its panel and 90 px down, leaving the top of the
        // panel free.
        craftGridRect = new Rect(craftingX + 25, craftingY + 90, 40 * CRAFTING_GRID_X + 5 * (CRAFTING_GRID_X + 1), 40 * CRAFTING_GRID_Y + 5 * (CRAFTING_GRID_Y + 1));

        // Apply uploads the pixel just set; without it the texture would not show the translucent
        // colour.
        itemNameBackground = new Texture2D (1, 1);
        itemNameBackground.SetPixel (0, 0, new Color (0, 0, 0, 0.4f));
        itemNameBackground.Apply ();

        languageX = inventoryX - 514 - 5;
        languageY = inventoryY + 285;

        namingObjectX = languageX;
        namingObjectY = inventoryY;

        languageCreationX = languageX + 514 - 320;
        languageCreationY = inventoryY;

        CHAR_CREATION_CENTER_X = languageCreationX + 140 - 20;
        CHAR_CREATION_CENTER_Y = languageCreationY + 140;

        // Provider row 180 px into the crafting panel, below the cooking preview, one cell row
        // tall.
        fireplaceFrameRect = new Rect (craftingX + 25, craftingY + 180, 40 * CRAFTING_GRID_X + 5 * (CRAFTING_GRID_X + 1), 50);

        HEALTH_X = 10;
        HEALTH_Y = Screen.height - 50;
        HUNGER_Y = HEALTH_Y - 40 - 5;

        TOOL_X = Screen.width - 60;
        TOOL_Y = Screen.height - 60;

        // Hint square of 60 px, 20 px right of and 80 px above the screen centre.
        hintRect = new Rect (Screen.width / 2 + 20, Screen.height / 2 - 80, 60, 60);
    }

    /// <summary>
    /// Unity calls this for each GUI event, so a frame may run it several times, and each call
    /// redraws everything from the static state. The splash, menu, world-select, new-player and
    /// death states each draw a whole screen; every other state falls into the in-world branch,
    /// where each panel below draws only for the states it tests.
    /// </summary>
    void OnGUI()
    {
        // Alpha ramps from 0 to 1 over the first second (Lerp clamps t to 0..1), holds at 1 until
        // 3 s, then falls to 0 over the next second; at 0.5 s and at 3.5 s it is 0.5.
        if (Game.gameState == Game.State.splash_screen) {
            splash_logo.enabled = true;
            Color tempColor = splash_logo.color;
            if (Time.time < 3) {
                tempColor.a = Mathf.Lerp (0, 1, Time.time);
            }

            if (Time.time >= 3) {
                tempColor.a = Mathf.Lerp (1, 0, Time.time - 3);
            }

            splash_logo.color = tempColor;
        } else if (Game.gameState == Game.State.main_menu) {

            // ">" marks the chosen entry; a mainMenuSelection of 0 marks New Game, and any other
            // value marks Load Game.
            GUI.skin = menuSkin;

            GUI.DrawTexture (new Rect (92, 135, 615, 130), textures [UI.Sprite.game_logo]);

            GUI.BeginGroup (new Rect (Screen.width / 2 - 100, Screen.height / 2 + 50, 200, 200));
            if (Game.mainMenuSelection == 0) {
                GUILayout.TextField (">New Game");
                GUILayout.TextField ("Load Game");
            } else {
                GUILayout.TextField ("New Game");
                GUILayout.TextField (">Load Game");
            }
            GUI.EndGroup ();
        } else if (Game.gameState == Game.State.world_select) {

            GUI.skin = menuSkin;

            GUI.DrawTexture (new Rect (92, 135, 615, 130), textures [UI.Sprite.game_logo]);

            GUI.BeginGroup (new Rect (92, Screen.height / 2 + 50, 800, 400));

            // Shows a window of up to WORLD_SELECT_MAX_INDEX entries that scrolls so the selection
            // stays last once past the first five: worldSelection 7 gives entries 3 to 7, while 0
            // to 4 give entries 0 to 4. The loop also stops at the end of the list.
            int min = (Game.worldSelection <= WORLD_SELECT_MAX_INDEX - 1) ? 0 : Game.worldSelection - WORLD_SELECT_MAX_INDEX + 1;

            int max = (Game.worldSelection <= WORLD_SELECT_MAX_INDEX - 1) ? WORLD_SELECT_MAX_INDEX : Game.worldSelection + 1;

            for(int i = min; i < max && i < loadableWorlds.Length; i++) {
                if (Game.worldSelection == i) {
                    GUILayout.TextField (">" + loadableWorlds[i]);
                } else {
                    GUILayout.TextField (loadableWorlds[i]);
                }
            }
            GUI.EndGroup ();
        } else if (Game.gameState == Game.State.new_player) {

            // The black texture covers the whole screen before the logo and text are drawn on it.
            GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), textures [UI.Sprite.black]);

            GUI.DrawTexture (new Rect (92, 135, 615, 130), textures [UI.Sprite.game_logo]);

            GUI.skin = deathScreenSkin;

            GUI.BeginGroup (new Rect (Screen.width / 2 - 100, Screen.height / 2 + 25, 200, 200));
            GUILayout.TextField ("New player");
            // Empty fields act as spacers that push ">Start" lower.
            GUILayout.TextField ("");
            GUILayout.TextField ("");
            GUILayout.TextField (">Start");
            GUI.EndGroup ();
        } else if (Game.gameState == Game.State.death_screen) {
            GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), textures [UI.Sprite.black]);

            GUI.skin = deathScreenSkin;

            GUI.BeginGroup (new Rect (Screen.width / 2 - 300, Screen.height / 2 - 50, 600, 200));
            GUILayout.TextField ("You died!");
            GUILayout.TextField ("Pass the game on to the next player!");
            GUILayout.TextField ("");
            GUILayout.TextField (">OK");
            GUI.EndGroup ();
        } else {
            // First-name screen: the same character grid and name box as the naming panel, inside
            // a group shifted 120 px right that clips at 750x600. The empty body and head act as
            // the preview, and an OK button stands where the naming panel has its new-letter
            // button.
            if (Game.gameState == Game.State.new_player_name) {
                GUI.skin = languageSkin;

                GUI.BeginGroup (new Rect (120, 0, 750, 600));

                GUI.Box (new Rect (languageX, languageY, 514, 275), "");

                GUI.DrawTexture (new Rect (languageX + 30, languageY + 30, languageGridW * 5, languageGridH * 5), languageGrid);
                for (int i = 0; i < namingGridY; i++) {
                    for (int j = 0; j < namingGridX; j++) {
                        // Row-major index with scroll: with namingGridX 7 and languageScrollY 2,
                        // the cell at column 3 of the first visible row is letter 17. Past the
                        // last letter, break leaves the row, and each later row breaks on its
                        // first cell.
                        int gridNumber = (i + languageScrollY) * namingGridX + j;
                        if (gridNumber + 1 > Language.characters.Count) {
                            break;
                        }
                        Character tempChar = Language.characters [gridNumber];
                        Texture2D characterTexture = Character.render (tempChar, Color.black);
                        // The letter is centred across the cell and aligned to its bottom: for a
                        // 25 px cell and a letter 3 wide and 3 tall, the offsets are (25-15)/2 = 5
                        // and 25-15 = 10.
                        GUI.DrawTexture (new Rect (languageX + 30 + 5 + j * (namingGridW + 5) + (namingGridW - tempChar.w * 5) / 2, languageY + 30 + 5 + i * (namingGridH + 5) + (namingGridH - tempChar.h * 5), characterTexture.width * 5, characterTexture.height * 5), characterTexture);
                        // The rendered letter is destroyed right after drawing, so each call
                        // builds and frees one texture per visible cell.
                        Destroy (characterTexture);
                    }
                }

                if(namingPosition.equals(NEW_CHARACTER_BUTTON)) {
                    GUI.DrawTexture (new Rect (languageX + 420, languageY + 30, 65, 65), textures [UI.Sprite.ok_on]);
                } else {
                    GUI.DrawTexture (new Rect (languageX + 420, languageY + 30, 65, 65), textures [UI.Sprite.ok_up]);
                }

                if(!namingPosition.equals(NEW_CHARACTER_BUTTON)) {
                    // The cursor texture is 10 px larger than a cell and starts at the gridline
                    // before it, so its 5 px border overlays the gridlines around the cell.
                    GUI.DrawTexture (new Rect (languageX + 30 + namingPosition.x * (namingGridW + 5), languageY + 30 + namingPosition.y * (namingGridH + 5), languageCursor.width * 5, languageCursor.height * 5), languageCursor);
                }

                GUI.DrawTexture (new Rect (namingObjectX, namingObjectY, 514, 280), textures [UI.Sprite.naming_object_background]);
                GUI.DrawTexture (new Rect (namingObjectX + 30, namingObjectY + 30 + 105, 455, 115), textures [UI.Sprite.name_background]);
                GUI.DrawTexture (new Rect (namingObjectX + 207, namingObjectY + 25, 100, 100), textures [UI.Sprite.single_grid]);
                // Both frames fill the same 80 px square, body first, so the head draws over it.
                GUI.DrawTexture (new Rect (namingObjectX + 217, namingObjectY + 25 + 10, 80, 80), SpritePack.textures [SpritePack.Type.body_empty] [Mob.Frame.down_0]);
                GUI.DrawTexture (new Rect (namingObjectX + 217, namingObjectY + 25 + 10, 80, 80), SpritePack.textures [SpritePack.Type.head_empty] [Mob.Frame.down_0]);

                // A null result is handled: the name is skipped, and the text cursor goes to the
                // start of the box.
                Texture2D drawThis = Language.renderText (currentName, Color.black);
                if (drawThis != null) {
                    // At 6x, a letter shorter than CHARACTER_MAX_DIMENSION is pushed down by its
                    // missing rows times 6, so text bottoms line up; the name sits 5 px higher
                    // than the cursor baseline.
                    GUI.DrawTexture (new Rect (namingObjectX + 35 + 5, namingObjectY + 30 + 105 + 14 - 5 + (Language.CHARACTER_MAX_DIMENSION - drawThis.height) * 6, drawThis.width * 6, drawThis.height * 6), drawThis);
                }

                List<Character> cursorStringList = new List<Character> ();
                cursorStringList.Add (Language.cursor);
                Texture2D cursorTexture = Language.renderText (cursorStringList, Color.black);
                if (drawThis != null) {
                    // The cursor follows the name's right end, drawThis.width*6 px from the text
                    // start.
                    GUI.DrawTexture (new Rect (namingObjectX + 35 + 5 + drawThis.width * 6, namingObjectY + 30 + 105 + 14 + (Language.CHARACTER_MAX_DIMENSION - cursorTexture.height) * 6, cursorTexture.width * 6, cursorTexture.height * 6), cursorTexture);
                } else {
                    GUI.DrawTexture (new Rect (namingObjectX + 35 + 5, namingObjectY + 30 + 105 + 14 + (Language.CHARACTER_MAX_DIMENSION - cursorTexture.height) * 6, cursorTexture.width * 6, cursorTexture.height * 6), cursorTexture);
                }

                GUI.EndGroup ();

                // Both textures came from renderText in this call and are freed once drawn.
                Destroy (drawThis);
                Destroy (cursorTexture);
            } else {
                GUI.skin = inventorySkin;

                // A dead player gets no HUD and no panels; return leaves OnGUI for this event.
                if (player.dead()) {
                    return;
                }

                if (Game.gameState != Game.State.main_menu) {
                    // Draw HUD
                    for (int i = 0; i < player.Health / 2 && i < 10; i++) {
                        GUI.DrawTexture (new Rect (HEALTH_X + 45 * i, HEALTH_Y, 40, 40), textures [UI.Sprite.heart]);
                    }

                    if (player.health % 2 != 0) {
                        GUI.DrawTexture (new Rect (HEALTH_X + 45 * (player.health / 2), HEALTH_Y, 40, 40), textures [UI.Sprite.heart_half]);
                    }

                    // Hunger uses the same layout one row higher.
                    for (int i = 0; i < player.Hunger / 2 && i < 10; i++) {
                        GUI.DrawTexture (new Rect (HEALTH_X + 45 * i, HUNGER_Y, 40, 40), textures [UI.Sprite.hunger]);
                    }

                    if (player.Hunger % 2 != 0) {
                        GUI.DrawTexture (new Rect (HEALTH_X + 45 * (player.Hunger / 2), HUNGER_Y, 40, 40), textures [UI.Sprite.hunger_half]);
                    }

                    // For an exclamation hint the knowledge icon stays up HINT_LENGTH longer than
                    // the hint: set at t=10, the exclamation draws over it until 11, then the
                    // knowledge icon shows until 12, alone or under a progress or hunger icon.
                    if (ActiveHint == Sprite.hint_exclamation && hintTime + HINT_LENGTH > Time.time) {
                        GUI.DrawTexture (hintRect, textures [UI.Sprite.hint_knowledge]);
                    }

                    // Priority for the hint square: a live timed hint first, then the progress
                    // icon while a crafting or firemaking timer runs, then the hunger icon at zero
                    // hunger.
                    if (hintTime > Time.time) {
                        GUI.DrawTexture (hintRect, textures [ActiveHint]);
                    } else if (player.craftingTimer != Player.NOT_CRAFTING || player.firemakingTimer != Player.NOT_CRAFTING) {
                        GUI.DrawTexture (hintRect, textures [UI.Sprite.hint_progress]);
                    } else if (player.Hunger == 0) {
                        GUI.DrawTexture (hintRect, textures [UI.Sprite.hint_hunger]);
                    }

                    // Draw the player's name
                    if (player.name != null && player.name.Count > 0) {
                        Texture2D nameTexture = Language.renderText (player.name, Color.white);

                        // The name is drawn at 2x and centred on x = 400: a 30 px texture starts
                        // at 370 and spans 60 px, and its background pads 4 px on each side.
                        int drawX = 400 - nameTexture.width;
                        int drawY = 580 - 215 - 20;

                        GUI.DrawTexture (new Rect (drawX - 4, drawY - 4, nameTexture.width * 2 + 8, nameTexture.height * 2 + 8), itemNameBackground);
                        GUI.DrawTexture (new Rect (drawX, drawY, nameTexture.width * 2, nameTexture.height * 2), nameTexture);

                        Destroy (nameTexture);
                    }
                }

                // Draw the inventory
                if (Game.gameState == Game.State.ingame) {
                    // Draw tool
                    if (player.Tool != null) {
                        // In plain play only the current tool is shown, in its own slot at the
                        // screen corner, with its durability bar.
                        GUI.DrawTexture (new Rect (TOOL_X, TOOL_Y, 50, 50), textures [UI.Sprite.single_grid]);
                        GUI.DrawTexture (new Rect (TOOL_X + 5, TOOL_Y + 5, 40, 40), Item.textures [player.Tool.ItemType]);
                        drawDurability (TOOL_X + 5, TOOL_Y + 5, player.Tool);
                    }
                } else if (Game.gameState != Game.State.ingame && Game.gameState != Game.State.main_menu) {
                    GUI.skin = inventorySkin;

                    // Any in-world state other than ingame shows the inventory panel, and the
                    // crafting, chest, cooking and language panels appear beside it.
                    GUI.Box (new Rect (inventoryX, inventoryY, INVENTORY_WIDTH, INVENTORY_HEIGHT), "");

                    // Draw the grid behind all items
                    GUI.DrawTexture (invGridRect, textures [UI.Sprite.inv_grid]);
                    GUI.DrawTexture (eqGridRect, textures [UI.Sprite.eq_grid]);

                    GUI.DrawTexture (new Rect (inventoryX + 120, inventoryY + 17, 50, 50), textures [UI.Sprite.knowledge]);
                    // Current knowledge shown as a number beside its icon.
                    GUI.TextField (new Rect (inventoryX + 120 + 45, inventoryY + 17 + 20, 40, 40), "" + Player.knowledge);

                    // The naming button is lit only when a letter could be used (knowledge above
                    // CHARACTER_MIN_COST, or any letter existing) and the selected slot holds an
                    // item; otherwise it is grey.
                    if (Player.knowledge > Language.CHARACTER_MIN_COST || Language.characters.Count > 0) {
                        if (inventoryPositionSelected != null && player.getInventoryItem (inventoryPositionSelected) != null) {
                            GUI.DrawTexture (new Rect (inventoryX + 163, inventoryY + 98, 50, 50), textures [UI.Sprite.naming_up]);
                        } else {
                            GUI.DrawTexture (new Rect (inventoryX + 163, inventoryY + 98, 50, 50), textures [UI.Sprite.naming_grey]);
                        }
                    } else {
                        GUI.DrawTexture (new Rect (inventoryX + 163, inventoryY + 98, 50, 50), textures [UI.Sprite.naming_grey]);
                    }

                    // Name of the item under the cursor, built once here and destroyed at the end
                    // of this panel; getNameTexture may give null, and then no name is drawn.
                    Texture2D itemNameTexture = null;
                    if (player.getInventoryItem (inventoryPosition) != null) {
                        itemNameTexture = Language.getNameTexture (player.getInventoryItem (inventoryPosition), Color.white);
                    }

                    // Draw the items in the list
                    for (int j = 0; j < INVENTORY_GRID_Y; j++) {
                        for (int i = 0; i < INVENTORY_GRID_X; i++) {
                            Item currentItem = player.getInventoryItem (new Point (i, j));
                            if (currentItem != null) {
                                // Example: the cell at column 2, row 1 has its item square at
                                // invGridRect.x + 95, invGridRect.y + 50.
                                GUI.DrawTexture (new Rect (invGridRect.x + i * 40 + (i + 1) * 5, invGridRect.y + j * 40 + (j + 1) * 5, 40, 40), Item.textures [currentItem.ItemType]);
                                drawStack (invGridRect.x + i * 40 + (i + 1) * 5, invGridRect.y + j * 40 + (j + 1) * 5, currentItem.Stack);
                                drawDurability (invGridRect.x + i * 40 + (i + 1) * 5, invGridRect.y + j * 40 + (j + 1) * 5, currentItem);
                            }
                        }
                    }

                    if (player.Tool != null) {
                        // The tool sits at column 0 and the body at column 1 of equipment row -1,
                        // and the head at column 1 of row -2: invGridRect.y - 80 and - 125,
                        // matching the cursor mapping for those rows.
                        GUI.DrawTexture (new Rect (invGridRect.x + 5, invGridRect.y + 5 + -40 - 45, 40, 40), Item.textures [player.Tool.ItemType]);
                        drawDurability (invGridRect.x + 5, invGridRect.y + 5 + -40 - 45, player.Tool);
                    }

                    if (player.Head != null) {
                        GUI.DrawTexture (new Rect (invGridRect.x + 50, invGridRect.y + 5 + -130, 40, 40), Item.textures [player.Head.ItemType]);
                        drawDurability (invGridRect.x + 50, invGridRect.y + 5 + -130, player.Head);
                    }

                    if (player.Body != null) {
                        GUI.DrawTexture (new Rect (invGridRect.x + 50, invGridRect.y + 5 + -40 - 45, 40, 40), Item.textures [player.Body.ItemType]);
                        drawDurability (invGridRect.x + 50, invGridRect.y + 5 + -40 - 45, player.Body);
                    }

                    // The meter lies under the grid and is as wide as the equipment frame (185
                    // px).
                    GUI.DrawTexture (new Rect (invGridRect.x, invGridRect.y + invGridRect.height + 7, eqGridRect.width, 5), textures [UI.Sprite.weight_meter]);
                    // Capped so that weight above capacity fills the meter fully instead of
                    // overshooting.
                    float weightLevel = (float)player.CarryingWeight / player.CarryableWeight;
                    if (weightLevel > 1) {
                        weightLevel = 1;
                    }

                    // The mask has a negative width, so it reaches left from the meter's right end
                    // over the unfilled part: carrying 30 of 40 gives 0.75 and a mask 46.25 px
                    // wide.
                    GUI.DrawTexture (new Rect (invGridRect.x + eqGridRect.width, invGridRect.y + invGridRect.height + 7, -eqGridRect.width * (1 - weightLevel), 5), textures [UI.Sprite.weight_meter_mask]);

                    // Cursor frame: rows at or above zero are item cells, RENAME_BUTTON gets its
                    // own offset, and other negative rows use the 40 px equipment offset. Negative
                    // columns belong to the chest or cooking panel and are drawn there.
                    if (inventoryPosition.x >= 0) {
                        if (inventoryPosition.y >= 0) {
                            GUI.DrawTexture (new Rect (invGridRect.x + inventoryPosition.x * 45, invGridRect.y + inventoryPosition.y * 45, 50, 50), textures [UI.Sprite.inv_current]);

                            // Draw the item name texture
                            if (itemNameTexture != null) {
                                drawName (invGridRect.x + inventoryPosition.x * 45, invGridRect.y + inventoryPosition.y * 45, itemNameTexture);
                            }
                        } else if (inventoryPosition.equals (RENAME_BUTTON)) {
                            GUI.DrawTexture (new Rect (invGridRect.x + inventoryPosition.x * 45, invGridRect.y - 10 + inventoryPosition.y * 45, 50, 50), textures [UI.Sprite.inv_current]); // A bit odd but that's the gui code for drawing the button
                        } else {
                            GUI.DrawTexture (new Rect (invGridRect.x + inventoryPosition.x * 45, invGridRect.y - 40 + inventoryPosition.y * 45, 50, 50), textures [UI.Sprite.inv_current]);

                            // Draw the item name texture
                            if (itemNameTexture != null) {
                                drawName (invGridRect.x + inventoryPosition.x * 45, invGridRect.y - 40 + inventoryPosition.y * 45, itemNameTexture);
                            }
                        }
                    }
                    // The selection frame uses the same mapping, without the rename case.
                    if (inventoryPositionSelected != null && inventoryPositionSelected.x >= 0) {
                        if (inventoryPositionSelected.y >= 0) {
                            GUI.DrawTexture (new Rect (invGridRect.x + inventoryPositionSelected.x * 45, invGridRect.y + inventoryPositionSelected.y * 45, 50, 50), textures [UI.Sprite.inv_selected]);
                        } else {
                            GUI.DrawTexture (new Rect (invGridRect.x + inventoryPositionSelected.x * 45, invGridRect.y - 40 + inventoryPositionSelected.y * 45, 50, 50), textures [UI.Sprite.inv_selected]);
                        }
                    }

                    if (itemNameTexture != null) {
                        Destroy (itemNameTexture);
                    }
                }

                // Draw the crafting
                if (Game.gameState == Game.State.crafting || Game.gameState == Game.State.cooking_selection || Game.gameState == Game.State.chest) {
                    // Crafting, cooking selection and chest share the crafting panel and its 6x3
                    // grid; each state fills the cells differently.
                    GUI.skin = craftingSkin;

                    GUI.Box (new Rect (craftingX, craftingY, CRAFTING_WIDTH, CRAFTING_HEIGHT), "");

                    // Draw the grid behind all items
                    GUI.DrawTexture (craftGridRect, textures [UI.Sprite.craft_grid]);

                    if (Game.gameState == Game.State.crafting) {
                        GUI.DrawTexture (new Rect (craftGridRect.x + craftingPosition.x * 45, craftGridRect.y + craftingPosition.y * 45, 50, 50), textures [UI.Sprite.inv_current]);

                        // Index to cell, row-major: index 7 gives column 1, row 1. The name shows
                        // only for the product under craftingPosition.
                        int index = 0;
                        foreach (Item item in craftingProducts) {
                            int i = index % CRAFTING_GRID_X;
                            int j = index++ / CRAFTING_GRID_X;
                            GUI.DrawTexture (new Rect (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, 40, 40), Item.textures [item.ItemType]);

                            if (craftingPosition.x == i && craftingPosition.y == j) {
                                // Draw the item name texture
                                Texture2D itemName = Language.getNameTexture (item.ItemType, Color.white);
                                // getNameTexture may return null; a name that was built is
                                // destroyed right after it is drawn.
                                if (itemName != null) {
                                    drawName (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, itemName);
                                    Destroy (itemName);
                                }
                            }
                            drawStack (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, item.Stack);
                        }
                    } else if (Game.gameState == Game.State.cooking_selection) {
                        GUI.DrawTexture (new Rect (craftGridRect.x + craftingPosition.x * 45, craftGridRect.y + craftingPosition.y * 45, 50, 50), textures [UI.Sprite.inv_current]);

                        // Same layout as the products, without stack counts.
                        int index = 0;
                        foreach (Item item in cookingSelections) {
                            int i = index % CRAFTING_GRID_X;
                            int j = index++ / CRAFTING_GRID_X;
                            GUI.DrawTexture (new Rect (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, 40, 40), Item.textures [item.ItemType]);

                            if (craftingPosition.x == i && craftingPosition.y == j) {
                                // Draw the item name texture
                                Texture2D itemName = Language.getNameTexture (item.ItemType, Color.white);
                                if (itemName != null) {
                                    drawName (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, itemName);
                                    Destroy (itemName);
                                }
                            }
                        }
                    } else if (Game.gameState == Game.State.chest) {
                        // Container slots are read row-major, CONTAINER_WIDTH to a row, for
                        // CHEST_HEIGHT rows.
                        for (int j = 0; j < Block.CHEST_HEIGHT; j++) {
                            for (int i = 0; i < Block.CONTAINER_WIDTH; i++) {
                                Item currentItem = Game.interactingBlock.container [j * Block.CONTAINER_WIDTH + i];
                                if (currentItem != null) {
                                    GUI.DrawTexture (new Rect (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, 40, 40), Item.textures [currentItem.ItemType]);
                                    drawStack (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, currentItem.Stack);
                                    drawDurability (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, currentItem);
                                    // Converts the cursor to a container index with the CHEST_LAST
                                    // mapping: were CONTAINER_WIDTH 5, cursor (-10, 1) would give
                                    // 10-10+5-1+5 = 9, the last slot of row 1. The name shows only
                                    // when that slot holds an item, since this sits inside the
                                    // null check.
                                    int cursorSlot = -CHEST_LAST.x + inventoryPosition.x + Block.CONTAINER_WIDTH - 1 + inventoryPosition.y * Block.CONTAINER_WIDTH;
                                    if (cursorSlot == j * Block.CONTAINER_WIDTH + i) {
                                        Texture2D itemName = Language.getNameTexture (currentItem, Color.white);
                                        if (itemName != null) {
                                            drawName (craftGridRect.x + i * 40 + (i + 1) * 5, craftGridRect.y + j * 40 + (j + 1) * 5, itemName);
                                            Destroy (itemName);
                                        }
                                    }
                                }
                            }
                        }

                        // Cursor frame for negative columns, converted to a grid column with the
                        // same mapping.
                        if (inventoryPosition.x < 0) {
                            Point fixedActual = new Point (-CHEST_LAST.x + inventoryPosition.x + Block.CONTAINER_WIDTH - 1, inventoryPosition.y); // Yay for the boring expansion of this!

                            GUI.DrawTexture (new Rect (craftGridRect.x + fixedActual.x * 45, craftGridRect.y + fixedActual.y * 45, 50, 50), textures [UI.Sprite.inv_current]);
                        }

                        // Selection frame for a picked chest slot, mapped the same way.
                        if (inventoryPositionSelected != null && inventoryPositionSelected.x < 0) {
                            Point fixedActual = new Point (-CHEST_LAST.x + inventoryPositionSelected.x + Block.CONTAINER_WIDTH - 1, inventoryPositionSelected.y); // Yay for the boring expansion of this!

                            GUI.DrawTexture (new Rect (craftGridRect.x + fixedActual.x * 45, craftGridRect.y + fixedActual.y * 45, 50, 50), textures [UI.Sprite.inv_selected]);
                        }
                    }
                }

                // Draw the language interface
                if (Game.gameState == Game.State.naming || Game.gameState == Game.State.language_creation || Game.gameState == Game.State.writing) {
                    // Naming, letter creation and writing share the character grid at the bottom,
                    // plus a second panel above it that depends on the state.
                    GUI.skin = languageSkin;

                    GUI.Box (new Rect (languageX, languageY, 514, 275), "");

                    // Draw the grid
                    GUI.DrawTexture (new Rect (languageX + 30, languageY + 30, languageGridW * 5, languageGridH * 5), languageGrid);

                    // Same grid drawing as on the first-name screen, using the sizes from
                    // calculateNamingDimensions.
                    for (int i = 0; i < namingGridY; i++) {
                        for (int j = 0; j < namingGridX; j++) {
                            int gridNumber = (i + languageScrollY) * namingGridX + j;
                            if (gridNumber + 1 > Language.characters.Count) {
                                break;
                            }
                            Character tempChar = Language.characters [gridNumber];
                            Texture2D characterTexture = Character.render (tempChar, Color.black);
                            GUI.DrawTexture (new Rect (languageX + 30 + 5 + j * (namingGridW + 5) + (namingGridW - tempChar.w * 5) / 2, languageY + 30 + 5 + i * (namingGridH + 5) + (namingGridH - tempChar.h * 5), characterTexture.width * 5, characterTexture.height * 5), characterTexture);
                            Destroy (characterTexture);
                        }
                    }

                    if(Game.gameState == Game.State.naming) {
                        // The new-letter button is usable only with knowledge strictly above
                        // CHARACTER_MIN_COST, and it appears only in the naming state.
                        if (Player.knowledge > Language.CHARACTER_MIN_COST) {
                            if (namingPosition.equals (NEW_CHARACTER_BUTTON)) {
                                GUI.DrawTexture (new Rect (languageX + 420, languageY + 30, 65, 65), textures [UI.Sprite.new_letter_on]);
                            } else {
                                GUI.DrawTexture (new Rect (languageX + 420, languageY + 30, 65, 65), textures [UI.Sprite.new_letter_up]);
                            }
                        } else {
                            GUI.DrawTexture (new Rect (languageX + 420, languageY + 30, 65, 65), textures [UI.Sprite.new_letter_grey]);
                        }
                    }

                    // The cell cursor is hidden while the cursor sits on the button.
                    if(!namingPosition.equals(NEW_CHARACTER_BUTTON)) {
                        GUI.DrawTexture (new Rect (languageX + 30 + namingPosition.x * (namingGridW + 5), languageY + 30 + namingPosition.y * (namingGridH + 5), languageCursor.width * 5, languageCursor.height * 5), languageCursor);
                    }

                    // Draw the character creation
                    if (Game.gameState == Game.State.language_creation) {
                        int LANGUAGE_CREATION_X = languageCreationX;
                        int LANGUAGE_CREATION_Y = languageCreationY;

                        GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X, LANGUAGE_CREATION_Y, 320, 280), textures [UI.Sprite.language_creation_background]);

                        // The OK button has four looks: highlighted or not, and grey when
                        // canAffordCharacter is false.
                        if (characterPosition.equals (CHARACTER_OK)) {
                            if (canAffordCharacter ()) {
                                GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 225, LANGUAGE_CREATION_Y + 185, 65, 65), textures [UI.Sprite.ok_on]);
                            } else {
                                GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 225, LANGUAGE_CREATION_Y + 185, 65, 65), textures [UI.Sprite.ok_grey_on]);
                            }
                        } else {
                            if (canAffordCharacter ()) {
                                GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 225, LANGUAGE_CREATION_Y + 185, 65, 65), textures [UI.Sprite.ok_up]);
                            } else {
                                GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 225, LANGUAGE_CREATION_Y + 185, 65, 65), textures [UI.Sprite.ok_grey]);
                            }
                        }
                        if (characterPosition.equals (CHARACTER_CANCEL)) {
                            GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 225, LANGUAGE_CREATION_Y + 105, 65, 65), textures [UI.Sprite.cancel_on]);
                        } else {
                            GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 225, LANGUAGE_CREATION_Y + 105, 65, 65), textures [UI.Sprite.cancel_up]);
                        }

                        GUI.DrawTexture (new Rect (LANGUAGE_CREATION_X + 140 + 35 + 40, LANGUAGE_CREATION_Y + 30, 50, 50), textures [UI.Sprite.knowledge]);

                        // Red tints the cost while it exceeds knowledge; GUI.color is reset to
                        // white right after, since otherwise every later draw would be tinted too.
                        if (!canAffordCharacter ()) {
                            GUI.color = Color.red;
                        }

                        // A new letter costs the price of its dimensions; an edit costs
                        // calculateEditingCost.
                        if (originalCharacter == null) {
                            GUI.TextField (new Rect (LANGUAGE_CREATION_X + 140 + 35 + 45 + 40, LANGUAGE_CREATION_Y + 20 + 30, 40, 40), "" + Language.getDimensionCost (currentCharacter.w, currentCharacter.h));
                        } else {
                            GUI.TextField (new Rect (LANGUAGE_CREATION_X + 140 + 35 + 45 + 40, LANGUAGE_CREATION_Y + 20 + 30, 40, 40), "" + calculateEditingCost ());
                        }

                        GUI.color = Color.white;

                        // Preview at 10x, centred on CHAR_CREATION_CENTER: a 5x7 letter is 50x70
                        // px, with its corner 25 px left of and 35 px above the centre.
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - currentCharacterTexture.width * 10 / 2, CHAR_CREATION_CENTER_Y - currentCharacterTexture.height * 10 / 2, currentCharacterTexture.width * 10, currentCharacterTexture.height * 10), currentCharacterTexture);

                        // The arrow pairs sit just outside the preview on each side, 15 px long
                        // and 17 px apart, so they move outward as the letter grows.
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - currentCharacterTexture.width * 10 / 2 - 15, CHAR_CREATION_CENTER_Y - 15, 15, 30), charButtonLR);
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - currentCharacterTexture.width * 10 / 2 - 32, CHAR_CREATION_CENTER_Y - 15, 15, 30), charButtonLL);
                        
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X + currentCharacterTexture.width * 10 / 2, CHAR_CREATION_CENTER_Y - 15, 15, 30), charButtonRL);
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X + currentCharacterTexture.width * 10 / 2 + 17, CHAR_CREATION_CENTER_Y - 15, 15, 30), charButtonRR);
                        
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - 15, CHAR_CREATION_CENTER_Y - currentCharacterTexture.height * 10 / 2 - 15, 30, 15), charButtonUD);
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - 15, CHAR_CREATION_CENTER_Y - currentCharacterTexture.height * 10 / 2 - 32, 30, 15), charButtonUU);
                        
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - 15, CHAR_CREATION_CENTER_Y + currentCharacterTexture.height * 10 / 2, 30, 15), charButtonDU);
                        GUI.DrawTexture (new Rect (CHAR_CREATION_CENTER_X - 15, CHAR_CREATION_CENTER_Y + currentCharacterTexture.height * 10 / 2 + 17, 30, 15), charButtonDD);
                    } else if (Game.gameState == Game.State.naming) {
                        GUI.DrawTexture (new Rect (namingObjectX, namingObjectY, 514, 280), textures [UI.Sprite.naming_object_background]);
                        GUI.DrawTexture (new Rect (namingObjectX + 30, namingObjectY + 30 + 105, 455, 115), textures [UI.Sprite.name_background]);
                        GUI.DrawTexture (new Rect (namingObjectX + 207, namingObjectY + 25, 100, 100), textures [UI.Sprite.single_grid]);

                        // Preview for the thing being named: an item's own texture, or a fixed
                        // frame from the creature's sprite pack, the left-facing frame for the
                        // animals and the down-facing frame for Neanderthal and Flores.
                        Texture2D toRenameTexture = null;
                        if (renamingObject is Item) {
                            toRenameTexture = Item.textures [((Item)renamingObject).ItemType];
                        } else if (renamingObject is Deer) {
                            toRenameTexture = Deer.spritePack [1] [Mob.Frame.left_0];
                        } else if (renamingObject is Wolf) {
                            toRenameTexture = Wolf.spritePack [Mob.Frame.left_0];
                        } else if (renamingObject is Sheep) {
                            toRenameTexture = Sheep.spritePack [Mob.Frame.left_0];
                        } else if (renamingObject is Rabbit) {
                            toRenameTexture = Rabbit.spritePack [Mob.Frame.left_0];
                        } else if (renamingObject is Bear) {
                            toRenameTexture = Bear.spritePack [Mob.Frame.left_0];
                        } else if (renamingObject is Neanderthal) {
                            toRenameTexture = Neanderthal.spritePack [Mob.Frame.down_0];
                        } else if (renamingObject is Flores) {
                            toRenameTexture = Flores.spritePack [Mob.Frame.down_0];
                        }

                        GUI.DrawTexture (new Rect (namingObjectX + 217, namingObjectY + 25 + 10, 80, 80), toRenameTexture);

                        // Name text and cursor are drawn as on the first-name screen, and both
                        // textures are freed afterwards.
                        Texture2D drawThis = Language.renderText (currentName, Color.black);
                        if (drawThis != null) {
                            GUI.DrawTexture (new Rect (namingObjectX + 35 + 5, namingObjectY + 30 + 105 + 14 - 5 + (Language.CHARACTER_MAX_DIMENSION - drawThis.height) * 6, drawThis.width * 6, drawThis.height * 6), drawThis);
                        }

                        List<Character> cursorStringList = new List<Character> ();
                        cursorStringList.Add (Language.cursor);
                        Texture2D cursorTexture = Language.renderText (cursorStringList, Color.black);
                        if (drawThis != null) {
                            GUI.DrawTexture (new Rect (namingObjectX + 35 + 5 + drawThis.width * 6, namingObjectY + 30 + 105 + 14 + (Language.CHARACTER_MAX_DIMENSION - cursorTexture.height) * 6, cursorTexture.width * 6, cursorTexture.height * 6), cursorTexture);
                        } else {
                            GUI.DrawTexture (new Rect (namingObjectX + 35 + 5, namingObjectY + 30 + 105 + 14 + (Language.CHARACTER_MAX_DIMENSION - cursorTexture.height) * 6, cursorTexture.width * 6, cursorTexture.height * 6), cursorTexture);
                        }

                        Destroy (drawThis);
                        Destroy (cursorTexture);
                    } else if (Game.gameState == Game.State.writing) {
                        GUI.DrawTexture (new Rect (namingObjectX, namingObjectY, 514, 280), textures [UI.Sprite.naming_object_background]);
                        GUI.DrawTexture (new Rect (namingObjectX + 30, namingObjectY + 30 + 0, 455, 220), textures [UI.Sprite.written_background]);

                        // Writing draws the text with its cursor; the reading state draws the same
                        // text without it.
                        drawWriting (namingObjectX + 30 + 5 + 5, namingObjectY + 30 + 5 + 5, 455, 200, true);
                    }
                }

                // Cooking selection
                if (Game.gameState == Game.State.cooking) {
                    // The cooking panel shows the block enlarged, a single target slot above, and
                    // the provider row below.
                    GUI.skin = craftingSkin;

                    GUI.Box (new Rect (craftingX, craftingY, CRAFTING_WIDTH, CRAFTING_HEIGHT), "");

                    // The interacting block's material texture, read from its Renderer on each
                    // call, fills a 160 px square.
                    GUI.DrawTexture (new Rect (craftingX + 162 - 50 - 30, craftingY + 30, 160, 160), Game.interactingBlock.gameObject.GetComponent<Renderer> ().material.mainTexture);

                    // Frame
                    GUI.DrawTexture (fireplaceFrameRect, textures [UI.Sprite.fireplace_frame]);

                    // Target
                    GUI.DrawTexture (new Rect (craftingX + 162 - 25, craftingY + 30, 50, 50), textures [UI.Sprite.single_grid]);

                    // Cursor on the target slot, or on a provider cell for other negative columns.
                    if (inventoryPosition.equals (FIREPLACE_TARGET)) {
                        GUI.DrawTexture (new Rect (craftingX + 162 - 25, craftingY + 30, 50, 50), textures [UI.Sprite.inv_current]);
                    } else if (inventoryPosition.x < 0) {
                        // Example: x = -11 gives the row's right edge + (-11+10-1)*45 - 5, which
                        // is the right edge - 95, the frame around container[1].
                        GUI.DrawTexture (new Rect (fireplaceFrameRect.x + fireplaceFrameRect.width + (inventoryPosition.x - FIREPLACE_GRID_LAST.x - 1) * (45) - 5, fireplaceFrameRect.y, 50, 50), textures [UI.Sprite.inv_current]);
                    }
                    // Provider
                    for (int i = 0; i < Block.CONTAINER_WIDTH; i++) {
                        // The provider slots are drawn from the right end leftwards, 45 px apart:
                        // slot i's square starts i*45 + 45 px left of the row's right edge.
                        Item cookingProvider = Game.interactingBlock.container [i];
                        if (cookingProvider != null) {
                            GUI.DrawTexture (new Rect (fireplaceFrameRect.x + fireplaceFrameRect.width - (i * 45) - 40 - 5, fireplaceFrameRect.y + 5, 40, 40), Item.textures [cookingProvider.ItemType]);
                            drawDurability (fireplaceFrameRect.x + fireplaceFrameRect.width - (i * 45) - 40 - 5, fireplaceFrameRect.y + 5, cookingProvider);
                            drawStack (fireplaceFrameRect.x + fireplaceFrameRect.width - (i * 45) - 40 - 5, fireplaceFrameRect.y + 5, cookingProvider.Stack);
                        }
                    }

                    // Target selected
                    if (inventoryPositionSelected != null && inventoryPositionSelected.equals (FIREPLACE_TARGET)) {
                        GUI.DrawTexture (new Rect (craftingX + 162 - 25, craftingY + 30, 50, 50), textures [UI.Sprite.inv_selected]);
                    }

                    // Target object
                    if (Game.interactingBlock.container [Block.COOKING_TARGET] != null) {
                        GUI.DrawTexture (new Rect (craftingX + 162 - 25 + 5, craftingY + 30 + 5, 40, 40), Item.textures [Game.interactingBlock.container [Block.COOKING_TARGET].ItemType]);
                        drawStack (craftingX + 162 - 25 + 5, craftingY + 30 + 5, Game.interactingBlock.container [Block.COOKING_TARGET].Stack);
                    }
                }

                // Open a locked book
                if (Game.gameState == Game.State.reading) {
                    // Reading uses the writing panel's backgrounds but passes false, so no text
                    // cursor is drawn.
                    GUI.DrawTexture (new Rect (namingObjectX, namingObjectY, 514, 280), textures [UI.Sprite.naming_object_background]);
                    GUI.DrawTexture (new Rect (namingObjectX + 30, namingObjectY + 30 + 0, 455, 220), textures [UI.Sprite.written_background]);

                    drawWriting (namingObjectX + 30 + 5 + 5, namingObjectY + 30 + 5 + 5, 455, 200, false);
                }
            }
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Once the main menu is reached, the splash texture is destroyed; clearing the field makes
    /// this run only once.
    /// </summary>
    void FixedUpdate()
    {
        // Get rid of intro splash on first update after intro
        if (Game.gameState == Game.State.main_menu && splash_logo != null) {
            Destroy (splash_logo);
            splash_logo = null;
        }
    }

    // Render the preview of the character with names
    public static void renderCurrentCharacter()
    {
        // Frees the previous preview before building a new one; on the first call the field is
        // still null.
        Destroy (currentCharacterTexture);

        // A copy of guiBaseTexture is resized to the letter's size in ARGB32, so that each pixel
        // can be set.
        currentCharacterTexture = Instantiate (guiBaseTexture) as Texture2D;
        currentCharacterTexture.Resize (currentCharacter.w, currentCharacter.h, TextureFormat.ARGB32, false);

        // Texture rows count from the bottom while characterPosition.y counts from the top, so row
        // i matches cursor row height-1-i: for a 5-tall letter, cursor row 0 is texture row 4.
        // Button sentinels match no pixel, so no cursor pixel is drawn while they are active.
        for (int i = 0; i < currentCharacterTexture.height; i++) {
            for (int j = 0; j < currentCharacterTexture.width; j++) {
                if (characterPosition.x == j && characterPosition.y == currentCharacterTexture.height - 1 - i) {
                    // A value of 1 is ink, drawn black, and anything else is white; under the
                    // cursor, ink becomes dark yellow and blank becomes bright yellow.
                    if (currentCharacter.pixels [j, i] == 1) {
                        currentCharacterTexture.SetPixel (j, i, CURSOR_DARK_COLOR);
                    } else {
                        currentCharacterTexture.SetPixel (j, i, CURSOR_COLOR);
                    }
                } else {
                    if (currentCharacter.pixels [j, i] == 1) {
                        currentCharacterTexture.SetPixel (j, i, Color.black);
                    } else {
                        currentCharacterTexture.SetPixel (j, i, Color.white);
                    }
                }
            }
        }

        // Apply uploads the pixels; OnGUI only draws this cached texture, so this must rerun after
        // each change to the letter or the cursor.
        currentCharacterTexture.Apply ();
    }

    // Updates the textures being used to show active buttons
    public static void updateLanguageButtons()
    {
        charButtonLR = textures [UI.Sprite.right_arrow_up];
        charButtonLL = textures [UI.Sprite.left_arrow_up];
        charButtonRL = textures [UI.Sprite.left_arrow_up];
        charButtonRR = textures [UI.Sprite.right_arrow_up];
        charButtonUU = textures [UI.Sprite.up_arrow_up];
        charButtonUD = textures [UI.Sprite.down_arrow_up];
        charButtonDU = textures [UI.Sprite.up_arrow_up];
        charButtonDD = textures [UI.Sprite.down_arrow_up];

        if (currentCharacter.w == Language.CHARACTER_MAX_DIMENSION) {
            charButtonLL = textures [UI.Sprite.left_arrow_grey];
            charButtonRR = textures [UI.Sprite.right_arrow_grey];
        }
        if (currentCharacter.w == Language.CHARACTER_MIN_DIMENSION || originalCharacter != null) {
            charButtonRL = textures [UI.Sprite.left_arrow_grey];
            charButtonLR = textures [UI.Sprite.right_arrow_grey];
        }

        if (currentCharacter.h == Language.CHARACTER_MAX_DIMENSION) {
            charButtonUU = textures [UI.Sprite.up_arrow_grey];
            charButtonDD = textures [UI.Sprite.down_arrow_grey];
        }
        if (currentCharacter.h == Language.CHARACTER_MIN_DIMENSION || originalCharacter != null) {
            charButtonDU = textures [UI.Sprite.up_arrow_grey];
            charButtonUD = textures [UI.Sprite.down_arrow_grey];
        }

        // The highlight is applied last, so the arrow under the cursor shows as active even where
        // the size limits greyed it.
        if (characterPosition.equals (CHAR_BUTTON_LR)) {
            charButtonLR = textures [UI.Sprite.right_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_LL)) {
            charButtonLL = textures [UI.Sprite.left_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_RL)) {
            charButtonRL = textures [UI.Sprite.left_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_RR)) {
            charButtonRR = textures [UI.Sprite.right_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_UU)) {
            charButtonUU = textures [UI.Sprite.up_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_UD)) {
            charButtonUD = textures [UI.Sprite.down_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_DU)) {
            charButtonDU = textures [UI.Sprite.up_arrow_on];
        } else if (characterPosition.equals (CHAR_BUTTON_DD)) {
            charButtonDD = textures [UI.Sprite.down_arrow_on];
        }
    }

    // True if the player can afford to create the current character she is working on
    public static bool canAffordCharacter()
    {
        if (originalCharacter == null && Language.getDimensionCost (currentCharacter.w, currentCharacter.h) > Player.knowledge) {
            return false;
        }

        if (originalCharacter != null && calculateEditingCost () > Player.knowledge) {
            return false;
        }

        return true;
    }

    // Gets the character under the cursor
    public static Character getOnCharacter()
    {
        // Maps the on-screen cursor to a character index with the same scroll offset used for
        // drawing; an empty cell, or a cursor on no letter (the new-letter button), gives null.
        int cursorNumber = (namingPosition.y + languageScrollY) * namingGridX + namingPosition.x;
        // Negative indexes, and indexes at or past the letter count, give null; with namingGridX
        // 7, scroll 1 and cursor (2,0), the index is 9.
        if (cursorNumber < 0 || cursorNumber + 1 > Language.characters.Count) {
            return null;
        }
        return Language.characters [cursorNumber];
    }

    // Calculate the amount it is going to cost to modify a name given the amount of new characters needed to be created
    public static void calculateNamingDimensions()
    {
        int maxW = Language.CHARACTER_MIN_DIMENSION;
        int maxH = Language.CHARACTER_MIN_DIMENSION;
        foreach (Character character in Language.characters) {
            maxW = character.w <= maxW ? maxW : character.w;
            maxH = character.h <= maxH ? maxH : character.h;
        }

        // Example: a largest letter 6 wide and 8 tall gives 30x40 px cells, (370-5)/35 = 10
        // columns and (205-5)/45 = 4 rows.
        namingGridW = maxW * 5;
        namingGridH = maxH * 5;
        namingGridX = (NAMING_MAX_WIDTH - 5) / (namingGridW + 5);
        namingGridY = (NAMING_MAX_HEIGHT - 5) / (namingGridH + 5);

        // The old grid is freed before its replacement is built.
        Destroy (languageGrid);

        languageGrid = Instantiate (guiBaseTexture) as Texture2D;

        // Since cell plus gap is a multiple of 5, each column needs (cell+5)/5 texels, plus one
        // texel for the closing line: 10 columns of 35 px give 71 texels, drawn at 5x as 355 px.
        languageGridW = (namingGridW + 5) * namingGridX / 5 + 1;
        languageGridH = (namingGridH + 5) * namingGridY / 5 + 1;
        languageGrid.Resize (languageGridW, languageGridH, TextureFormat.ARGB32, false);
        for (int i = 0; i < languageGrid.height; i++) {
            for (int j = 0; j < languageGrid.width; j++) {
                if (j == 0 || i == 0 || i == languageGrid.height - 1 || j == languageGrid.width - 1) {
                    languageGrid.SetPixel (j, i, Color.white);
                    continue;
                }
                // A texel is a gridline when its screen offset j*5 is a multiple of the cell
                // pitch: with a 35 px pitch, every seventh texel from the edge.
                if (j * 5 % (namingGridW + 5) == 0 || i * 5 % (namingGridH + 5) == 0) {
                    languageGrid.SetPixel (j, i, Color.white);
                    continue;
                }
                languageGrid.SetPixel (j, i, GRID_BACKGROUND_COLOR);
            }
        }
        languageGrid.Apply ();

        Destroy (languageCursor);

        languageCursor = Instantiate (guiBaseTexture) as Texture2D;
        // The cursor is a cell plus one texel on each side: 30x40 cells give an 8x10 texture,
        // 40x50 px on screen, with a one-texel yellow border and a transparent inside.
        languageCursor.Resize (namingGridW / 5 + 2, namingGridH / 5 + 2, TextureFormat.ARGB32, false);

        for (int i = 0; i < languageCursor.height; i++) {
            for (int j = 0; j < languageCursor.width; j++) {
                if (j == 0 || i == 0 || i == languageCursor.height - 1 || j == languageCursor.width - 1) {
                    languageCursor.SetPixel (j, i, CURSOR_COLOR);
                } else {
                    languageCursor.SetPixel (j, i, new Color (0, 0, 0, 0));
                }
            }
        }
        languageCursor.Apply ();

        // Rows beyond the visible ones: 25 letters in 10 columns with 4 rows visible give 2+1-4 =
        // -1, which is negative when everything fits.
        languageMaxScrollY = Language.characters.Count / namingGridX + 1 - namingGridY;
    }

    // Calculate how much the character being drawn will cost given how much it is different from the original
    public static int calculateEditingCost()
    {
        int ret = Language.getDimensionCost (currentCharacter.w, currentCharacter.h) - Language.getDimensionCost (originalCharacter.w, originalCharacter.h);

        for (int i = 0; i < originalCharacter.h; i++) {
            for (int j = 0; j < originalCharacter.w; j++) {
                if (originalCharacter.pixels [j, i] != currentCharacter.pixels [j + charEditL, i + charEditU]) {
                    ret += 1;
                }
            }
        }

        return ret;
    }

    // Draws the WrittenItem
    public static void drawWriting(int x, int y, int w, int h, bool drawCursor)
    {
        // Draws each non-empty line at 5x, one line every vSpacing + 5 px from y, leaving empty
        // lines blank. With drawCursor, the cursor follows the last line while one more
        // minimum-width letter fits within WRITING_MAX_WIDTH; otherwise it drops to the start of
        // line currentLineNumber + 1.
        for (int i = 0; i < currentWrittenItem.text.Count; i++) {
            if (currentWrittenItem.text [i].Count > 0) {
                Texture2D lineTexture = Language.renderText (currentWrittenItem.text [i], Color.black);
                GUI.DrawTexture (new Rect (x, y + i * (currentWrittenItem.vSpacing + 5), lineTexture.width * 5, lineTexture.height * 5), lineTexture);

                if (drawCursor && i == currentWrittenItem.text.Count - 1) {
                    if (lineTexture.width * 5 + Language.CHARACTER_MIN_DIMENSION * 5 <= WRITING_MAX_WIDTH) {
                        // The vertical offset (vSpacing/5 - cursor.h)*5 bottom-aligns the cursor
                        // in its line: vSpacing 35 and a 4-tall cursor give (7-4)*5 = 15 px.
                        GUI.DrawTexture (new Rect (x + lineTexture.width * 5, y + i * (currentWrittenItem.vSpacing + 5) + (currentWrittenItem.vSpacing / 5 - Language.cursor.h) * 5, Language.cursor.w * 5, Language.cursor.h * 5), Language.cursorTexture);
                    } else {
                        GUI.DrawTexture (new Rect (x, y + (currentLineNumber + 1) * (currentWrittenItem.vSpacing + 5) + (currentWrittenItem.vSpacing / 5 - Language.cursor.h) * 5, Language.cursor.w * 5, Language.cursor.h * 5), Language.cursorTexture);
                    }
                }
                Destroy (lineTexture);
            }
        }
        // An empty cursor line gets the cursor at its start; currentLineNumber must index text, or
        // the lookup throws.
        if (drawCursor && currentWrittenItem.text[currentLineNumber].Count == 0) {
            GUI.DrawTexture (new Rect (x, y + currentLineNumber * (currentWrittenItem.vSpacing + 5) + (currentWrittenItem.vSpacing / 5 - Language.cursor.h) * 5, Language.cursor.w * 5, Language.cursor.h * 5), Language.cursorTexture);
        }
    }

    public static void drawName(float x, float y, Texture2D itemName)
    {
        // Centres the name on x + 23 and places it 45 px below y, just under the 40 px item
        // square: a 20-texel name is 40 px wide from x+3, and its background is 2 px larger on
        // each side.
        GUI.DrawTexture (new Rect (x + 23f - 1 * ITEM_NAME_SCALE - itemName.width * ITEM_NAME_SCALE / 2, y - 1 * ITEM_NAME_SCALE + 20f + 20 + 5, itemName.width * ITEM_NAME_SCALE + 2 * ITEM_NAME_SCALE, itemName.height * ITEM_NAME_SCALE + 2 * ITEM_NAME_SCALE), itemNameBackground);
        GUI.DrawTexture (new Rect (x + 23f - itemName.width * ITEM_NAME_SCALE / 2, y + 20 + 20 + 5f, itemName.width * ITEM_NAME_SCALE, itemName.height * ITEM_NAME_SCALE), itemName);
    }

    public static void drawStack(float x, float y, int stack)
    {
        // Counts of 0 or 1 draw nothing; two or more digits start 5 px further left so the number
        // stays in the cell corner, so 5 draws at x+20 and 12 at x+15.
        if (stack > 9) {
            GUI.TextField (new Rect (x + 15, y + 20, 40, 40), "" + stack);
        } else if (stack > 1) {
            GUI.TextField (new Rect (x + 20, y + 20, 40, 40), "" + stack);
        }
    }

    // Draws the durability bar of the item on the 40x40 grid piece
    public static void drawDurability(float x, float y, Item item)
    {
        // Armour is checked before tool; infinite or full durability draws no bar, and neither
        // does an item with neither part.
        float durabilityRatio;
        if (item.armour != null) {
            if (item.armour.maxDurability == Item.Tool.DUR_INFINITE) {
                return;
            }
            if (item.armour.durability == item.armour.maxDurability) {
                return;
            }
            durabilityRatio = (float)item.armour.durability / item.armour.maxDurability;
        } else if (item.tool != null) {
            if (item.tool.maxDurability == Item.Tool.DUR_INFINITE) {
                return;
            }
            if (item.tool.durability == item.tool.maxDurability) {
                return;
            }
            durabilityRatio = (float)item.tool.durability / item.tool.maxDurability;
        } else {
            return;
        }

        // The bar runs along the bottom 5 px of the cell, ceil(ratio*40) px long, and is coloured
        // high above 0.6, medium above 0.2 and low otherwise: durability 3 of 10 gives a 12 px
        // medium bar.
        int pixelsHigh = (int)System.Math.Ceiling (durabilityRatio * 40);

        if (durabilityRatio > 0.6) {
            GUI.DrawTexture (new Rect (x, y + 40 - 5, pixelsHigh, 5), textures [UI.Sprite.durability_high]);
        } else if (durabilityRatio > 0.2) {
            GUI.DrawTexture (new Rect (x, y + 40 - 5, pixelsHigh, 5), textures [UI.Sprite.durability_med]);
        } else {
            GUI.DrawTexture (new Rect (x, y + 40 - 5, pixelsHigh, 5), textures [UI.Sprite.durability_low]);
        }
    }

    public static void loadResources()
    {
        // Fills the texture table from Resources, with one Add per Sprite member, plus the base
        // texture for the textures built in code. Resources.Load returns null for a missing name,
        // so such an entry would hold null rather than fail here.
        guiBaseTexture = (Texture2D)Resources.Load ("gui_base");

        textures.Add (Sprite.ok_up, (Texture2D)Resources.Load ("ok_up"));
        textures.Add (Sprite.ok_on, (Texture2D)Resources.Load ("ok_on"));
        textures.Add (Sprite.ok_grey, (Texture2D)Resources.Load ("ok_grey"));
        textures.Add (Sprite.ok_grey_on, (Texture2D)Resources.Load ("ok_grey_on"));
        textures.Add (Sprite.cancel_up, (Texture2D)Resources.Load ("cancel_up"));
        textures.Add (Sprite.cancel_on, (Texture2D)Resources.Load ("cancel_on"));
        textures.Add (Sprite.single_grid, (Texture2D)Resources.Load ("single_grid"));

        textures.Add (Sprite.durability_high, (Texture2D)Resources.Load ("durability_high"));
        textures.Add (Sprite.durability_med, (Texture2D)Resources.Load ("durability_med"));
        textures.Add (Sprite.durability_low, (Texture2D)Resources.Load ("durability_low"));

        textures.Add (Sprite.black, (Texture2D)Resources.Load ("fog_2"));

        textures.Add (Sprite.game_logo, (Texture2D)Resources.Load ("game_logo"));

        textures.Add (Sprite.heart, (Texture2D)Resources.Load ("heart"));
        textures.Add (Sprite.heart_half, (Texture2D)Resources.Load ("heart_half"));
        textures.Add (Sprite.hunger, (Texture2D)Resources.Load ("hunger"));
        textures.Add (Sprite.hunger_half, (Texture2D)Resources.Load ("hunger_half"));

        textures.Add (Sprite.inv_grid, (Texture2D)Resources.Load ("item_frame"));
        textures.Add (Sprite.inv_current, (Texture2D)Resources.Load ("item_frame_current"));
        textures.Add (Sprite.inv_selected, (Texture2D)Resources.Load ("item_frame_selected"));
        textures.Add (Sprite.eq_grid, (Texture2D)Resources.Load ("equipment_frame"));

        textures.Add (Sprite.knowledge, (Texture2D)Resources.Load ("knowledge"));

        textures.Add (Sprite.naming_up, (Texture2D)Resources.Load ("naming_up"));
        textures.Add (Sprite.naming_grey, (Texture2D)Resources.Load ("naming_grey"));

        textures.Add (Sprite.weight_meter, (Texture2D)Resources.Load ("weight_meter"));
        textures.Add (Sprite.weight_meter_mask, (Texture2D)Resources.Load ("weight_meter_mask"));

        textures.Add (Sprite.craft_grid, (Texture2D)Resources.Load ("crafting_frame"));
        textures.Add (Sprite.item_pickup, (Texture2D)Resources.Load ("item_pickup"));

        textures.Add (Sprite.new_letter_up, (Texture2D)Resources.Load ("new_letter_up"));
        textures.Add (Sprite.new_letter_on, (Texture2D)Resources.Load ("new_letter_on"));
        textures.Add (Sprite.new_letter_grey, (Texture2D)Resources.Load ("new_letter_grey"));
        textures.Add (Sprite.naming_object_background, (Texture2D)Resources.Load ("naming_object_background"));
        textures.Add (Sprite.name_background, (Texture2D)Resources.Load ("name_background"));
        textures.Add (Sprite.written_background, (Texture2D)Resources.Load ("written_background"));
        textures.Add (Sprite.language_creation_background, (Texture2D)Resources.Load ("language_creation_background"));
        textures.Add (Sprite.up_arrow_up, (Texture2D)Resources.Load ("arrow_up_up"));
        textures.Add (Sprite.up_arrow_on, (Texture2D)Resources.Load ("arrow_up_on"));
        textures.Add (Sprite.up_arrow_grey, (Texture2D)Resources.Load ("arrow_up_grey"));
        textures.Add (Sprite.down_arrow_up, (Texture2D)Resources.Load ("arrow_down_up"));
        textures.Add (Sprite.down_arrow_on, (Texture2D)Resources.Load ("arrow_down_on"));
        textures.Add (Sprite.down_arrow_grey, (Texture2D)Resources.Load ("arrow_down_grey"));
        textures.Add (Sprite.left_arrow_up, (Texture2D)Resources.Load ("arrow_left_up"));
        textures.Add (Sprite.left_arrow_on, (Texture2D)Resources.Load ("arrow_left_on"));
        textures.Add (Sprite.left_arrow_grey, (Texture2D)Resources.Load ("arrow_left_grey"));
        textures.Add (Sprite.right_arrow_up, (Texture2D)Resources.Load ("arrow_right_up"));
        textures.Add (Sprite.right_arrow_on, (Texture2D)Resources.Load ("arrow_right_on"));
        textures.Add (Sprite.right_arrow_grey, (Texture2D)Resources.Load ("arrow_right_grey"));

        textures.Add (Sprite.fireplace_frame, (Texture2D)Resources.Load ("fireplace_frame"));

        textures.Add (Sprite.hint_button_1, (Texture2D)Resources.Load ("hint_button_1"));
        textures.Add (Sprite.hint_button_2, (Texture2D)Resources.Load ("hint_button_2"));
        textures.Add (Sprite.hint_button_3, (Texture2D)Resources.Load ("hint_button_3"));
        textures.Add (Sprite.hint_button_4, (Texture2D)Resources.Load ("hint_button_4"));
        textures.Add (Sprite.hint_progress, (Texture2D)Resources.Load ("hint_progress"));
        textures.Add (Sprite.hint_exclamation, (Texture2D)Resources.Load ("hint_exclamation"));
        textures.Add (Sprite.hint_failure, (Texture2D)Resources.Load ("hint_failure"));
        textures.Add (Sprite.hint_knowledge, (Texture2D)Resources.Load ("hint_knowledge"));
        textures.Add (Sprite.hint_hunger, (Texture2D)Resources.Load ("hint_hunger"));
        textures.Add (Sprite.hint_weight, (Texture2D)Resources.Load ("hint_weight"));
    }

    /// <summary>
    /// Faded in and out by OnGUI during the splash state, then destroyed and cleared by FixedUpdate
    /// once the main menu is reached.
    /// </summary>
    public GUITexture splash_logo;
}
