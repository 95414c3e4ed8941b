/*
 * Models the player character: survival stats, equipment, an inventory grid and a three-part
 * sprite (body, head, tool) built from Unity boxes. loadResources must run before the constructor,
 * because the constructor reads the static selection texture and the sprite packs. Each frame,
 * update picks body, head and tool textures from the packs chosen by updateEquipmentSprite, using
 * the facing, the hurt timer and the attack timer. Each fixed tick, fixedUpdate drains saturation
 * and hunger, ages the player, decays carried items and counts down the crafting timers. addItem,
 * setInventoryItem and consume change what is carried and, on most paths, recompute the light
 * level and sprite packs so they match it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : Mob {

    public static readonly Material material = (Material)Resources.Load("mat_m_player");
    
    public static readonly int MAX_HUNGER = 20;
    public static readonly int MIN_SATURATION = 10;
    /// <summary>
    /// The Saturation setter keeps saturation between MIN_SATURATION and MAX_SATURATION. In
    /// fixedUpdate the same value also sets how many FIXED_UPDATED_INTERVAL units pass between
    /// hunger drops.
    /// </summary>
    public static readonly int MAX_SATURATION = 60;
    /// <summary>
    /// Each fixed tick spent moving takes this amount divided by FIXED_UPDATED_INTERVAL, so every
    /// FIXED_UPDATED_INTERVAL ticks of movement cost 0.15 saturation in total.
    /// </summary>
    public static readonly float MOVEMENT_SATURATION_COST = 0.15f;
    public static readonly float ATTACK_SATURATION_COST = 0.2f;
    public static readonly float SATURATION_LOSS = 0.2f;
    public static readonly int MAX_WEIGHT = 300;
    /// <summary>
    /// calculateLightLevel falls back to this floor and raises the level to 3 when a light-giving
    /// tool is carried.
    /// </summary>
    public static readonly int MIN_LIGHT_LEVEL = 1;
    public static int currentID = 0;
    /// <summary>
    /// Sentinel for the two timers. fixedUpdate only decrements positive values, so a timer set to
    /// -1 stays at -1 until it is set again.
    /// </summary>
    public static readonly int NOT_CRAFTING = -1;

    public int id;
    /// <summary>
    /// Indexed [x, y] with UI grid sizes; a null slot is empty. Tool, head and body are held in
    /// their own fields, not in this grid.
    /// </summary>
    public Item[,] inventory;
    /// <summary>
    /// While this is non-null, update shows targetItemObject on top of the item's game object.
    /// </summary>
    public Item targetItem;
    public GameObject targetItemObject;
    public GameObject headObject;
    public GameObject toolObject;
    public static int knowledge;
    public static Texture2D itemSelect;
    public Dictionary<Frame, Texture2D> bodySpritePack;
    /// <summary>
    /// One pack per age stage, indexed by ageInterval (0, 1 or 2). updateEquipmentSprite fills all
    /// three from the equipped head item.
    /// </summary>
    public Dictionary<Frame, Texture2D>[] headSpritePack = new Dictionary<Frame, Texture2D>[3];
    public Dictionary<Frame, Texture2D> toolSpritePack;
    public int age;
    /// <summary>
    /// Age stage derived from age in fixedUpdate: 0 before half of Game.PLAYER_MAX_AGE, 1 before
    /// 70%, 2 after that.
    /// </summary>
    public int ageInterval;
    /// <summary>
    /// Both timers count down by one per fixed tick while positive.
    /// </summary>
    public int craftingTimer = NOT_CRAFTING;
    public int firemakingTimer = NOT_CRAFTING;
    /// <summary>
    /// Fixed ticks since the last hunger drop. fixedUpdate resets it to zero each time hunger
    /// falls.
    /// </summary>
    private int hungerCounter;

    /// <summary>
    /// Set by playerAttack to 0 for a normal swing or 1 for a launcher target. setBodyAttackSprite
    /// reads it.
    /// </summary>
    public int attackAnimationType;
    public List<Character> name;
    private int hunger;
    private float saturation;
    private Item tool;
    private Item head;
    private Item body;
    private int lightLevel = MIN_LIGHT_LEVEL;

    public Player (float X, float Y) : base (X, Y) {
        // Flyby mode gives a practically unkillable, fast player; normal play starts with 20
        // health and speed 30.
        if (Game.FLYBY_MODE) {
            maxHealth = 99999;
            health = 99999;
            Speed = 120;
        }
        else {
            maxHealth = 20;
            health = 20;
            Speed = 30;
        }
        hunger = MAX_HUNGER;
        // Starts at 30, inside the 10 to 60 range the Saturation setter enforces.
        saturation = MIN_SATURATION * 3f;
        gameObject = Utility.createBox("player_body", material, new Vector3(X, 0, Y), Utility.VECT_MOB_LAYER, Utility.MOB_MEDIUM_SCALE_V3);
        headObject = Utility.createBox("player_head", material, new Vector3(X, 0, Y), Utility.VECT_PLAYER_HEAD_LAYER, Utility.MOB_MEDIUM_SCALE_V3);
        toolObject = Utility.createBox("player_tool", material, new Vector3(X, 0, Y), Utility.VECT_PLAYER_TOOL_LAYER, Utility.MOB_MEDIUM_SCALE_V3);
        Utility.addAudioSource(gameObject);

        // Parenting the head and tool boxes to the body box makes them follow every body move
        // without separate position updates.
        headObject.transform.parent = gameObject.transform;
        toolObject.transform.parent = gameObject.transform;
        targetItemObject = Utility.createBox("targetItem", Item.material, new Vector3(0,0,0), Utility.VECT_ITEM_UI_LAYER, Utility.ITEM_TARGET_SCALE_V3);
        // itemSelect is static and only assigned in loadResources, so that call must come first.
        targetItemObject.renderer.material.mainTexture = itemSelect;
        // The marker stays hidden until update finds a targetItem.
        targetItemObject.renderer.enabled = false;

        BoxCollider collider = ((BoxCollider)gameObject.collider);
        collider.size = new Vector3(.7f, .7f, .7f);

        inventory = new Item[UI.INVENTORY_GRID_X, UI.INVENTORY_GRID_Y];
        damage = 1;
        // The order matters: updateEquipmentSprite must fill the sprite packs before the Direction
        // setter indexes them on the next line.
        calculateLightLevel();
        updateEquipmentSprite();
        Direction = Utility.DOWN;
    }

    public int CarryableWeight {
        get { return MAX_WEIGHT; }
    }
    /// <summary>
    /// Sums the Weight of the held tool, head and body pieces and every occupied inventory slot;
    /// empty slots add nothing.
    /// </summary>
    public int CarryingWeight {
        get {
            int weight = 0;
            if (Tool != null) {
                weight += Tool.Weight;
            }
            if (head != null) {
                weight += head.Weight;
            }
            if (body != null) {
                weight += body.Weight;
            }
            foreach (Item i in inventory) {
                if (i != null) {
                    weight += i.Weight;
                }
            }
            return weight;
        }
    }
    /// <summary>
    /// Clamps to the range 0 to MAX_HUNGER. For example, setting 25 stores 20 and setting -2 stores
    /// 0.
    /// </summary>
    public int Hunger {
        get {
            return hunger;
        }
        set {
            if (value < 0) {
                this.hunger = 0;
            }
            else if (value <= MAX_HUNGER) {
                this.hunger = value;
            }
            else {
                this.hunger = MAX_HUNGER;
            }
        }
    }
    /// <summary>
    /// Clamps to the range MIN_SATURATION to MAX_SATURATION. For example, -3 and 0 both become 10,
    /// 75 becomes 60 and 25.5 is kept.
    /// </summary>
    public float Saturation {
        get {
            return saturation;
        }
        set {
            // This first assignment is overwritten by the clamps below whenever the value is out
            // of range.
            if (value > 0) {
                this.saturation = value;
            }
            if (value < MIN_SATURATION) {
                this.saturation = MIN_SATURATION;
            }
            else if (value > MAX_SATURATION) {
                this.saturation = MAX_SATURATION;
            }
        }
    }
    public Item Tool {
        get {
            return tool;
        }
        set {
            // Accepts only null or an item with tool data; any other item is ignored and the
            // current tool stays. An accepted stack is cut to one unit.
            if (value == null || value.tool != null) {
                this.tool = value;
                if (tool != null && tool.Stack > 1) {
                    tool.Stack = 1;
                }
                updateEquipmentSprite();
            }
        }
    }
    public Item Head {
        get {
            return head;
        }
        set {
            // Accepts only null or armour of head type, cuts a stack to one unit and refreshes the
            // sprite packs.
            if (value == null || (value.armour != null && value.armour.type == Item.Armour.Type.head)) {
                this.head = value;
                if (head != null && head.Stack > 1) {
                    head.Stack = 1;
                }
                updateEquipmentSprite();
            }
        }
    }
    public Item Body {
        get {
            return body;
        }
        set {
            // Same rule as Head, but for body armour.
            if (value == null || (value.armour != null && value.armour.type == Item.Armour.Type.body)) {
                this.body = value;
                if (body != null && body.Stack > 1) {
                    body.Stack = 1;
                }
                updateEquipmentSprite();
            }
        }
    }

    /// <summary>
    /// Total protection is the sum of the head and body pieces; the Head and Body setters only
    /// accept items that carry armour data.
    /// </summary>
    public override int Armour {
        get {
            int protection = 0;
            if (head != null) {
                protection +=  Head.armour.protection;
            }
            if (body != null) {
                protection +=  Body.armour.protection;
            }
            return protection;
        }
    }

    public int LightLevel {
        get { return lightLevel; }
    }
    /// <summary>
    /// A held tool's damage replaces the base damage of 1; the two are not added.
    /// </summary>
    public int Damage {
        get {
            if (tool == null) {
                return damage;
            }
            else {
                return tool.tool.damage;
            }
        }
    }
    public override byte Direction {
        get {
            return direction;
        }
        // Retextures all three boxes for the new facing, checking in priority order: the hurt
        // frame, then attack frame 0 for the first half of ATTACK_LENGTH and frame 1 for the
        // second half, then the standing or walking frames. update calls this every frame so the
        // walk cycle keeps advancing.
        set {
            // moveFrame cycles through walk frames. Values 1 and 3 share the standing frame, 2 uses
            // frame 1, and any other value uses frame 2.
            int moveFrame = Utility.animate(moveTime, 60, 4);
            if (value == Utility.UP) {
                if (hurtTime + Player.HURT_LENGTH > Time.time) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_hurt];
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.up_hurt];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_hurt];
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time) {
                    setBodyAttackSprite(value, 0);
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
                    setBodyAttackSprite(value, 1);
                }
                else if (moving == false || moveFrame == 1 || moveFrame == 3) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_0];
                }
                else if (moveFrame == 2) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_1];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_2];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_2];
                }
                // The head box gets the standing frame for this facing once the body and tool
                // frames are chosen.
                headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.up_0];
            }
            else if (value == Utility.DOWN) {
                if (hurtTime + Player.HURT_LENGTH > Time.time) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_hurt];
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.down_hurt];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_hurt];
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time) {
                    setBodyAttackSprite(value, 0);
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
                    setBodyAttackSprite(value, 1);
                }
                else if (moving == false || moveFrame == 1 || moveFrame == 3) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_0];
                }
                else if (moveFrame == 2) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_1];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_2];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_2];
                }
                headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.down_0];
            }
            else if (value == Utility.LEFT) {
                if (hurtTime + Player.HURT_LENGTH > Time.time) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_hurt];
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.left_hurt];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_hurt];
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time) {
                    setBodyAttackSprite(value, 0);
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
                    setBodyAttackSprite(value, 1);
                }
                else if (moving == false || moveFrame == 1 || moveFrame == 3) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_0];
                }
                else if (moveFrame == 2) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_1];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_2];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_2];
                }
                headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.left_0];
            }
            else if (value == Utility.RIGHT) {
                if (hurtTime + Player.HURT_LENGTH > Time.time) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_hurt];
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.right_hurt];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_hurt];
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time) {
                    setBodyAttackSprite(value, 0);
                }
                else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
                    setBodyAttackSprite(value, 1);
                }
                else if (moving == false || moveFrame == 1 || moveFrame == 3) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_0];
                }
                else if (moveFrame == 2) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_1];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_2];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_2];
                }
                headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.right_0];
            }

            // Stored last, so the texture choice above only depends on the incoming value.
            direction = value;
        }
    }
    public override void move(Vector3 p) {
        base.move(p);
    }

    public override Vector3 Position {
        get {
            return base.Position;
        }
        set {
            // Copies the current position so the move can be undone.
            Vector3 original = new Vector3(Position.x, Position.y, Position.z);
            gameObject.transform.position = value;
            //Checking next Move position collisions.
            if (Game.checkCollision(this)) {
                // The whole step is rejected rather than adjusted, so the player stays where it
                // was before the move.
                gameObject.transform.position = original;
            }
        }
    }
    public override void update () {
        if (!dead()) {
            // While hurt, update writes the hurt frames for the head and body directly and leaves
            // the tool texture as it was. Otherwise it reapplies Direction to advance the
            // animation.
            if (hurtTime + HURT_LENGTH > Time.time) {
                if (direction == Utility.UP) {
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.up_hurt];
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_hurt];
                }
                else if (direction == Utility.DOWN) {
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.down_hurt];
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_hurt];
                }
                else if (direction == Utility.LEFT) {
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.left_hurt];
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_hurt];
                }
                else if (direction == Utility.RIGHT) {
                    headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.right_hurt];
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_hurt];
                }
            }
            else {
                Direction = direction;
            }

            // The pickup marker tracks the target item's world position each frame and hides once
            // there is no target.
            if (targetItem != null) {
                targetItemObject.renderer.enabled = true;
                targetItemObject.transform.position = targetItem.gameObject.transform.position;
            }
            else {
                targetItemObject.renderer.enabled = false;
            }
        }
        // The base update runs even when the player is dead; only the sprite and marker work above
        // is skipped.
        base.update();
    }
    public override void fixedUpdate() {
        // A dead player stops all survival ticking, ageing, item decay and timer countdowns.
        if (isDead) {
            return;
        }
        hungerCounter++;
        // hungerCounter is reset at each hunger drop, so this fires at each multiple of
        // 10*FIXED_UPDATED_INTERVAL within the current hunger cycle.
        if (hungerCounter % (10 * Game.FIXED_UPDATED_INTERVAL) == 0) {
            Saturation -= SATURATION_LOSS;
        }

        if (moving) {
            Saturation -= MOVEMENT_SATURATION_COST / Game.FIXED_UPDATED_INTERVAL;
        }
        // Saturation works as the gap between hunger drops, measured in FIXED_UPDATED_INTERVAL
        // units. At saturation 30, hunger falls by one every 30*FIXED_UPDATED_INTERVAL ticks; at
        // the floor of 10, three times as often.
        if (hungerCounter >= saturation * Game.FIXED_UPDATED_INTERVAL) {
            // Starving only costs health once hunger is already 0; the decrement below then stays
            // clamped at 0.
            if (hunger == 0) {
                Health -= 1;
                gameObject.audio.clip = SoundUtility.hit_mob;
                gameObject.audio.PlayOneShot(gameObject.audio.clip);
            }
            Hunger -= 1;
            hungerCounter = 0;
        }
        age += 1;
        // For example, with a PLAYER_MAX_AGE of 1000, stage 0 lasts while age is below 500, stage
        // 1 while it is below 700, stage 2 after that, and death comes at 1000.
        if (age < (Game.PLAYER_MAX_AGE * 0.5f)) {
            ageInterval = 0;
        }
        else if (age < (Game.PLAYER_MAX_AGE * 0.7f)) {
            // The sprite packs are only refreshed when the stage changes, not on every tick.
            if (ageInterval != 1) {
                ageInterval = 1;
                updateEquipmentSprite();
            }
            else {
                ageInterval = 1;
            }
        }
        else {
            if (ageInterval != 2) {
                ageInterval = 2;
                updateEquipmentSprite();
            }
            else {
                ageInterval = 2;
            }
        }
        if (age >= Game.PLAYER_MAX_AGE) {
            // Old age kills by driving health to zero.
            Health = 0;
        }
        // Each occupied slot ticks its own decay. An item whose life reaches 0 becomes its decayed
        // type in place.
        for (int j = 0; j < UI.INVENTORY_GRID_X; j++) {
            for (int k = 0; k < UI.INVENTORY_GRID_Y; k++) {
                if (inventory[j,k] != null) {
                    inventory[j,k].fixedUpdate();
                    if (inventory[j,k].life == 0) {
                        inventory[j,k].ItemType = Item.getDecayedItem(inventory[j,k].ItemType);
                        // A decay during crafting moves the game state back to the inventory
                        // screen.
                        if (Game.gameState == Game.State.crafting) {
                            Game.gameState = Game.State.inventory;
                        }
                        // An item that decays into no_item empties its slot. The light level is
                        // recomputed because the lost item may have been a light source.
                        if (inventory[j,k].ItemType != Item.Type.no_item) {
                            Item.setupItem(inventory[j,k]);
                        }
                        else {
                            inventory[j,k] = null;
                            calculateLightLevel();
                        }
                    }
                }
            }
        }
        // The held tool decays by the same rule. The sprite packs are refreshed whether the tool
        // changed type or vanished.
        if (tool != null) {
            tool.fixedUpdate();
            if (tool.life == 0) {
                tool.ItemType = Item.getDecayedItem(tool.ItemType);
                if (tool.ItemType != Item.Type.no_item) {
                    Item.setupItem(tool);
                }
                else {
                    tool = null;
                    calculateLightLevel();
                }
                updateEquipmentSprite();
            }
        }

        if (craftingTimer > 0) {
            craftingTimer--;
        }
        if (firemakingTimer > 0) {
            firemakingTimer--;
        }
    }

    /// <summary>
    /// update does no sprite work once the player is dead, so these dead frames and the hidden tool
    /// stay in place.
    /// </summary>
    public override void die() {
        base.die();
        headObject.renderer.material.mainTexture = headSpritePack[ageInterval][Frame.dead];
        gameObject.renderer.material.mainTexture = bodySpritePack[Frame.dead];
        toolObject.renderer.enabled = false;
    }
    /// <summary>
    /// Chooses sprite packs from the equipped items. A body or head item whose type is not listed
    /// here leaves the previous pack in place.
    /// </summary>
    public void updateEquipmentSprite() {
        //body
        if (body == null) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_empty];
        }
        else if (body.ItemType == Item.Type.fur_armour) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_fur];
        }
        else if (body.ItemType == Item.Type.cloth_body) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_cloth];
        }
        else if (body.ItemType == Item.Type.copper_body) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_copper];
        }
        else if (body.ItemType == Item.Type.bronze_body) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_bronze];
        }
        else if (body.ItemType == Item.Type.iron_body) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_iron];
        }
        else if (body.ItemType == Item.Type.steel_body) {
            bodySpritePack = SpritePack.textures[SpritePack.Type.body_steel];
        }

        //head
        if (head == null) {
            headSpritePack[0] = SpritePack.textures[SpritePack.Type.head_empty];
            headSpritePack[1] = SpritePack.textures[SpritePack.Type.head_empty_1];
            headSpritePack[2] = SpritePack.textures[SpritePack.Type.head_empty_2];
        }
        else if (head.ItemType == Item.Type.fur_helm) {
            headSpritePack[0] = SpritePack.textures[SpritePack.Type.head_fur];
            headSpritePack[1] = SpritePack.textures[SpritePack.Type.head_fur_1];
            headSpritePack[2] = SpritePack.textures[SpritePack.Type.head_fur_2];
        }
        else if (head.ItemType == Item.Type.copper_helm) {
            headSpritePack[0] = SpritePack.textures[SpritePack.Type.head_copper];
            headSpritePack[1] = SpritePack.textures[SpritePack.Type.head_copper_1];
            headSpritePack[2] = SpritePack.textures[SpritePack.Type.head_copper_2];
        }
        else if (head.ItemType == Item.Type.iron_helm) {
            headSpritePack[0] = SpritePack.textures[SpritePack.Type.head_iron];
            headSpritePack[1] = SpritePack.textures[SpritePack.Type.head_iron_1];
            headSpritePack[2] = SpritePack.textures[SpritePack.Type.head_iron_2];
        }
        else if (head.ItemType == Item.Type.bronze_helm) {
            headSpritePack[0] = SpritePack.textures[SpritePack.Type.head_bronze];
            headSpritePack[1] = SpritePack.textures[SpritePack.Type.head_bronze_1];
            headSpritePack[2] = SpritePack.textures[SpritePack.Type.head_bronze_2];
        }
        else if (head.ItemType == Item.Type.steel_helm) {
            headSpritePack[0] = SpritePack.textures[SpritePack.Type.head_steel];
            headSpritePack[1] = SpritePack.textures[SpritePack.Type.head_steel_1];
            headSpritePack[2] = SpritePack.textures[SpritePack.Type.head_steel_2];
        }
        
        // A tool whose sprite is generic_tool is hidden. The generic pack is still assigned so
        // that lookups in the Direction setter and setBodyAttackSprite always have a pack.
        if (tool != null && tool.tool.sprite != SpritePack.Type.generic_tool) {//tool
            toolSpritePack = SpritePack.textures[tool.tool.sprite];
            toolObject.renderer.enabled = true;
        }
        else {
            toolObject.renderer.enabled = false;
            toolSpritePack = SpritePack.textures[SpritePack.Type.generic_tool];
        }
    }
    /// <summary>
    /// Returns null when the whole item was taken. Otherwise it returns the item with its remaining
    /// Stack, which the caller keeps.
    /// </summary>
    public Item addItem(Item i) {
        // Checks one unit's SingleWeight against MAX_WEIGHT. On failure it shows the weight hint,
        // plays the error sound and returns i unchanged.
        if (CarryingWeight + i.SingleWeight > CarryableWeight) {
            UI.ActiveHint = UI.Sprite.hint_weight;
            gameObject.audio.clip = SoundUtility.menu_error;
            gameObject.audio.PlayOneShot(gameObject.audio.clip);
            return i;
        }
        // With a wooden atlatl in hand, an incoming light spear is merged into a loaded atlatl
        // item, and the incoming item is treated as fully taken.
        if (Tool != null && Tool.ItemType == Item.Type.wooden_atlatl) {
            if (i.ItemType == Item.Type.antler_light_spear) {
                Tool = new Item(Item.Type.wooden_atlatl_antler_light_spear);
                updateEquipmentSprite();
                return null;
            }
            else if (i.ItemType == Item.Type.stone_spear_light) {
                Tool = new Item(Item.Type.wooden_atlatl_stone_light_spear);
                updateEquipmentSprite();
                return null;
            }
            else if (i.ItemType == Item.Type.bone_light_spear) {
                Tool = new Item(Item.Type.wooden_atlatl_bone_light_spear);
                updateEquipmentSprite();
                return null;
            }
            else if (i.ItemType == Item.Type.copper_spear_light) {
                Tool = new Item(Item.Type.wooden_atlatl_copper_light_spear);
                updateEquipmentSprite();
                return null;
            }
            else if (i.ItemType == Item.Type.iron_spear_light) {
                Tool = new Item(Item.Type.wooden_atlatl_iron_light_spear);
                updateEquipmentSprite();
                return null;
            }
        }
        // With an empty hand, a weapon whose damage is above 1 is equipped. The Tool setter trims
        // it to one unit, and any remaining units go on to the inventory passes below.
        if (Tool == null && i.tool != null && i.tool.damage > 1) {
            Tool = new Item(i);
            if (i.Stack > 1) {
                i.Stack -= 1;
                updateEquipmentSprite();
            }
            else {
                calculateLightLevel();
                updateEquipmentSprite();
                return null;
            }
        }
        // First pass: fill matching stacks in row order (y outer, x inner) and carry the leftover
        // on.
        for (int y = 0; y < UI.INVENTORY_GRID_Y; y++) {
            for (int x = 0; x < UI.INVENTORY_GRID_X; x++) {
                Item slotItem = inventory[x,y];
                if (slotItem != null && slotItem.ItemType == i.ItemType && slotItem.Stack < slotItem.maxStack) {
                    int space = slotItem.maxStack - slotItem.Stack;
                    // extra is what is left over after filling this stack. For example, with
                    // maxStack 10, a stack of 7 and an incoming stack of 5: space is 3, extra is 2,
                    // the slot becomes 10 and i is left with 2.
                    int extra = i.Stack - space;
                    if (extra > 0) {
                        slotItem.Stack += space;
                        i.Stack = extra;
                    }
                    else {
                        slotItem.Stack += i.Stack;
                        calculateLightLevel();
                        return null;
                    }
                }
            }
        }
        // Second pass: the first empty slot, in the same row order, takes the whole remainder.
        for (int y = 0; y < UI.INVENTORY_GRID_Y; y++) {
            for (int x = 0; x < UI.INVENTORY_GRID_X; x++) {
                if (inventory[x,y] == null) {
                    inventory[x,y] = i;
                    calculateLightLevel();
                    return null;
                }
            }
        }
        // Grid full: the unplaced remainder goes back to the caller.
        return i;
    }

    /// <summary>
    /// Must run before any Player is constructed, because the constructor uses itemSelect and the
    /// SpritePack textures.
    /// </summary>
    public static void loadResources() {
        itemSelect = (Texture2D)Resources.Load("item_pickup");

        SpritePack.loadResources();
    }

    /// <summary>
    /// Coordinates inside the grid map to slots. Otherwise the point is matched against
    /// UI.EQUIP_TOOL, UI.EQUIP_HEAD and UI.EQUIP_BODY to select equipment. A null point or any
    /// other point returns null.
    /// </summary>
    public Item getInventoryItem(Point p) {
        if (p == null) {
            return null;
        }
        if (p.x >= 0 && p.x < UI.INVENTORY_GRID_X && p.y >= 0 && p.y < UI.INVENTORY_GRID_Y) {
            return inventory[p.x, p.y];
        }
        else if (p.equals(UI.EQUIP_TOOL)) {
            return Tool;
        }
        else if (p.equals(UI.EQUIP_HEAD)) {
            return head;
        }
        else if (p.equals(UI.EQUIP_BODY)) {
            return body;
        }
        return null;
    }

    /// <summary>
    /// Returns the first grid slot, in row order, whose type is in the list, or null if none
    /// matches. Equipped items are not searched.
    /// </summary>
    public Point getInventoryItem(List<Item.Type> items) {
        for (int y = 0; y < UI.INVENTORY_GRID_Y; y++) {
            for (int x = 0; x < UI.INVENTORY_GRID_X; x++) {
                Item slotItem = inventory[x,y];
                if (slotItem != null && items.Contains(slotItem.ItemType)) {
                    return new Point(x,y);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false and changes nothing for a point that is neither a grid slot nor an equipment
    /// point. On success, the light level and sprite packs are refreshed.
    /// </summary>
    public bool setInventoryItem(Item i, Point p) {
        if (p.x >= 0 && p.x < UI.INVENTORY_GRID_X && p.y >= 0 && p.y < UI.INVENTORY_GRID_Y) {
            inventory[p.x, p.y] = i;
        }
        else if (p.equals(UI.EQUIP_TOOL)) {
            // The Tool setter's acceptance rule and stack trim apply here.
            Tool = i;
        }
        else if (p.equals(UI.EQUIP_HEAD)) {
            head = i;
        }
        else if (p.equals(UI.EQUIP_BODY)) {
            body = i;
        }
        else {
            return false;
        }
        // Recomputed after every accepted write, because the item placed or removed may give light
        // or change the sprites.
        calculateLightLevel();
        updateEquipmentSprite();
        return true;
    }
    public bool playerAttack(object target) {
        // Returns false during the attack cooldown, without touching the timer, the tool or
        // saturation.
        if (playerCanAttack() == false) {
            return false;
        }
        attackAnimationType = 0;
        if (target != null) {
            // The target may be one of these marker strings instead of a game object; they select
            // the launcher animation.
            if (target.Equals("launcher_special") || target.Equals("launcher_single_special")) {
                attackAnimationType = 1;
            }
        }
        // The cooldown starts for any target, including null and targets that end in a false
        // return.
        this.attackTime = Time.time;
        if (target != null) {
            if (Tool != null) {
                // Each attack made with a lit torch or branch has a 7% chance of losing it.
                if (tool.ItemType == Item.Type.wooden_torch_lit || tool.ItemType == Item.Type.wooden_branch_lit) {
                    if (Random.value < .07f) {
                        Tool = null;
                    }
                }
            }
            if (Tool != null) {
                // Each attack costs one durability point. At zero, a stack loses one unit; a
                // single tool is removed.
                Tool.tool.durability -= 1;
                if (Tool.tool.durability == 0) {
                    if (Tool.Stack > 1) {
                        Tool.Stack -= 1;
                    }
                    else {
                        Tool = null;
                    }
                }
            }
        }
        else {
            Debug.Log("null");
        }
        // Only a Mob takes damage. A Tile or Block target just costs saturation, and any other
        // target returns false.
        if (target is Mob) {
            Mob m = (Mob)target;
            m.damageMob(this, Damage);
            this.Saturation -= ATTACK_SATURATION_COST;
            return true;
        }
        else if (target is Tile) {
            this.Saturation -= ATTACK_SATURATION_COST;
            return true;
        }
        else if (target is Block) {
            this.Saturation -= ATTACK_SATURATION_COST;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Any light-giving tool, in the grid or in hand, sets the level to 3. Several light tools do
    /// not add up.
    /// </summary>
    public void calculateLightLevel() {
        lightLevel = MIN_LIGHT_LEVEL;
        foreach (Item i in inventory) {
            if (i != null && i.tool != null && i.tool.hasAbility(Item.Tool.Ability.Type.light)) {
                lightLevel = 3;
            }
        }
        if (tool != null && tool.tool.hasAbility(Item.Tool.Ability.Type.light)) {
            lightLevel = 3;
        }
    }
    public bool playerCanAttack () {
        if (attackTime + ATTACK_LENGTH > Time.time) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// p must resolve to an item, because i is dereferenced without a null check. The stat changes
    /// go through the clamping setters; for example, hunger 18 plus 5 becomes 20.
    /// </summary>
    public void consume(Point p) {
        Item i = getInventoryItem(p);
        if (i.consumable != null) {
            Health += i.consumable.health;
            Hunger += i.consumable.hunger;
            Saturation += i.consumable.saturation;
            if (i.Stack > 1) {
                i.Stack -= 1;
            }
            else {
                // Removing the last unit through setInventoryItem also refreshes the light level
                // and sprite packs.
                setInventoryItem(null, p);
            }
        }
    }

    /// <summary>
    /// Every hit that the base class reports as landed wears the head and body pieces by one point.
    /// A piece at zero durability is removed and the sprite packs are refreshed.
    /// </summary>
    public override bool damageMob(Mob m, int damage) {
        bool damageDone = base.damageMob(m, damage);
        if (damageDone) {
            if (Head != null) {
                head.armour.durability--;
                if (head.armour.durability == 0) {
                    head = null;
                    updateEquipmentSprite();
                }
            }
            if (Body != null) {
                body.armour.durability--;
                if (body.armour.durability == 0) {
                    body = null;
                    updateEquipmentSprite();
                }
            }
        }
        return damageDone;
    }

    /// <summary>
    /// The head, tool and target marker boxes are removed along with the base object.
    /// </summary>
    public override void destroy () {
        base.destroy();
        UnityEngine.Object.Destroy(toolObject);
        UnityEngine.Object.Destroy(headObject);
        UnityEngine.Object.Destroy(targetItemObject);
    }

    /// <summary>
    /// frame 0 or 1 picks the two swing halves. When attackAnimationType is 1 and a bow or loaded
    /// hand gun is held, the single launcher frame is used instead, whatever frame is.
    /// </summary>
    public void setBodyAttackSprite(byte dir, int frame) {
        int attackAnimation = 0;
        if (Tool != null && attackAnimationType == 1) {
            if (Tool.ItemType == Item.Type.wooden_bow || Tool.ItemType == Item.Type.wooden_bow_crude || Tool.ItemType == Item.Type.iron_hand_gun_loaded) {
                attackAnimation = 1;
            }
        }

        if (dir == Utility.UP) {
            if (attackAnimation == 0) {
                if (frame == 0) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_att_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_att_0];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_att_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_att_1];
                }        
            }
            else {
                gameObject.renderer.material.mainTexture = bodySpritePack[Frame.up_launcher];
                toolObject.renderer.material.mainTexture = toolSpritePack[Frame.up_launcher];
            }     
        }
        else if (dir == Utility.DOWN) {
            if (attackAnimation == 0) {
                if (frame == 0) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_att_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_att_0];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_att_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_att_1];
                }        
            }
            else {
                gameObject.renderer.material.mainTexture = bodySpritePack[Frame.down_launcher];
                toolObject.renderer.material.mainTexture = toolSpritePack[Frame.down_launcher];
            }
        }
        else if (dir == Utility.LEFT) {
            if (attackAnimation == 0) {
                if (frame == 0) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_att_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_att_0];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_att_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_att_1];
                }        
            }
            else {
                gameObject.renderer.material.mainTexture = bodySpritePack[Frame.left_launcher];
                toolObject.renderer.material.mainTexture = toolSpritePack[Frame.left_launcher];
            }
        }
        else if (dir == Utility.RIGHT) {
            if (attackAnimation == 0) {
                if (frame == 0) {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_att_0];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_att_0];
                }
                else {
                    gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_att_1];
                    toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_att_1];
                }        
            }
            else {
                gameObject.renderer.material.mainTexture = bodySpritePack[Frame.right_launcher];
                toolObject.renderer.material.mainTexture = toolSpritePack[Frame.right_launcher];
            }
        }
    }
}
