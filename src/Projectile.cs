/*
 * Builds and runs thrown or fired projectiles. spawnProjectile takes a mob, an optional launcher
 * item and an ammo item, and from them sets damage, speed and a random sideways spread. It returns
 * null for any pairing it doesn't recognise. The constructor spawns a textured box from the static
 * textures table right away, so loadResources must fill that table before the first projectile is
 * made. The other static helpers answer item questions: how likely a projectile is to break on a
 * hit, which ammo a launcher takes, and what a loaded launcher turns into once fired.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile : Entity
{
    /// <summary>
    /// This is the reference weight for the speed formula: ammo whose SingleWeight equals it gets
    /// PROJECTILE_BASE_SPEED before clamping.
    /// </summary>
    public readonly static float PROJECTILE_BASE_WEIGHT = 10f;
    public readonly static float PROJECTILE_BASE_SPEED = 55f;

    /// <summary>
    /// These bounds clamp only the weight-derived speed and set the scale of the accuracy formula.
    /// The launcher multipliers applied later (×2 atlatl, ×1.75 sling, ×4 gun, bow efficiency) can
    /// push the final speed above PROJECTILE_MAX_SPEED.
    /// </summary>
    public readonly static float PROJECTILE_MAX_SPEED = 120f;
    public readonly static float PROJECTILE_MIN_SPEED = 30f;
    /// <summary>
    /// This is the starting value of life, and fixedUpdate lowers life by one per call. It is 1.5
    /// times Game.FIXED_UPDATED_INTERVAL, truncated to an int.
    /// </summary>
    public readonly static int MAX_LIFE = (int)(1.5 * Game.FIXED_UPDATED_INTERVAL);

    //  ITEM TYPE
    public Item.Type type;

    //  ITEM THAT ORIGINATED PROJECTILE
    public Item.Type launcher;

    //  VEC3 DIRECTION OF PROJECTILE
    public Vector3 directionVec;

    //  BYTE DIRECTION OF PROJECTILE
    public byte direction;

    //  DAMAGE OF THE PROJECTILE
    public int damage;

    //  TIME IN FRAMES FOR A PROJCETILE TO BE ALIVE
    public int life;

    //  THE PARENT MANY BE THE PLAYER
    public Mob parent;

    //  SPRITE ASSOCIATED
    /* different types get different array of texture */
    public static Dictionary<Item.Type, Texture2D[]> textures; //  index 0 = down .. 1 = right .. 2 = up .. 3 = left




    //  PRIVATE CONSTRUCTOR
    private Projectile(Mob parent, Item.Type type, float X, float Y, byte direction) : base(X, Y)
    {
        // Only spawnProjectile reaches this private constructor, and it assigns launcher and
        // directionVec right after construction.
        this.parent = parent;
        this.type = type;
        this.direction = direction;
        // This default of 1 survives only when a bow fires an ammo type that isn't an arrow. Every
        // other accepted branch overwrites it.
        damage = 1;

        life = MAX_LIFE;

        // This must come after type and direction are set, because spawnGameObject reads both to
        // pick the texture.
        spawnGameObject(X, Y);

    }

    /** SPAWN A GAMEOBJECT **/
    public override void spawnGameObject(float X, float Y)
    {
        // After the base call, gameObject is assigned the box built below, with X and Y placed at
        // world x and z and height 0.
        base.spawnGameObject(X, Y);

        /* spawn it BUT CHANGE LAYER TO MOBS */
        gameObject = Utility.createBox("type", Player.material, new Vector3(X, 0, Y), Utility.VECT_MOB_LAYER, Utility.PROJECTILE_SCALE_V3);

        // This throws if loadResources hasn't run, if type has no entry, or if direction is above
        // 3. The collider cast below needs the box's collider to be a BoxCollider.
        gameObject.renderer.material.mainTexture = textures[type][direction];

        ((BoxCollider)gameObject.collider).size = new Vector3(0.3f, 0.3f, 0.3f);


    }

    /** Update **/
    public void update()
    {
        /* increment position */

        gameObject.transform.position += directionVec * Time.deltaTime;
    }

    /** FIXED UPDATE **/
    public override void fixedUpdate()
    {

        //  DECREMENT LIFE
        life--;

    }


    //  STATIC METHODS

    //  Spawns a projectiles 
    public static Projectile spawnProjectile(Mob parent, Item launcher, Item ammo, float x, float y, byte direction)
    {
        // The projectile and its game object are created before the ammo and launcher checks, so a
        // rejected combination destroys it before the null return.
        Projectile projectile = new Projectile(parent, ammo.ItemType, x, y, direction);

        Item.Type ammoType = ammo.ItemType;

        // no_item stands for a throw with no launcher. Only the ammo-type branches below can
        // accept it, because the bow and gun branches test the launcher.
        Item.Type launcherType = Item.Type.no_item;

        if (launcher != null)
        {
            launcherType = launcher.ItemType;
        }

        projectile.launcher = launcherType;

        //  Calculate speed
        double speed = PROJECTILE_BASE_SPEED * System.Math.Pow(PROJECTILE_BASE_WEIGHT / ammo.SingleWeight, 1f / 3f);

        // Speed is 55 × (10 / weight)^(1/3). Weight 10 gives 55. Weight 1.25 gives 110. Weight 80
        // gives 27.5, which is raised to 30. Weight 0.625 gives about 138.6, which is cut to 120.
        // A weight of 0 gives infinity, which also clamps to 120.
        if (speed > PROJECTILE_MAX_SPEED)
        {
            speed = PROJECTILE_MAX_SPEED;
        }
        else if (speed < PROJECTILE_MIN_SPEED)
        {
            speed = PROJECTILE_MIN_SPEED;
        }

        //  Accuracy multiplier
        double acc_multiplier = System.Math.Log10(speed / PROJECTILE_MAX_SPEED)/2;

        
        // acc_multiplier is log10(speed / 120) / 2, taken on the clamped speed. That puts it
        // between about -0.30 (at speed 30) and 0 (at speed 120), and about -0.169 at speed 55.
        // Its sign doesn't matter, because the random offset is symmetric. Ammo is tested first,
        // so spears and pebbles take their own branch whatever the launcher is.
        if(ammoType == Item.Type.stone_spear_light || ammoType == Item.Type.antler_light_spear || ammoType == Item.Type.bone_light_spear || ammoType == Item.Type.copper_spear_light || ammoType == Item.Type.iron_spear_light)
        {
            // With any of the five loaded atlatls, damage rises by a truncated quarter (6 becomes
            // 7, while 3 stays 3) and speed doubles. The spread is left unchanged.
            projectile.damage = ammo.tool.damage;

            //  Adds damage if used with an atlatl
            if(launcherType == Item.Type.wooden_atlatl_antler_light_spear || launcherType == Item.Type.wooden_atlatl_stone_light_spear ||
                launcherType == Item.Type.wooden_atlatl_bone_light_spear || launcherType == Item.Type.wooden_atlatl_copper_light_spear ||
                launcherType == Item.Type.wooden_atlatl_iron_light_spear)
            {
                //  Adds +25% damage
                projectile.damage += (int)(projectile.damage * 0.25f);

                //  +100 % Speed
                speed *= 2;
            }
        }else if(ammoType == Item.Type.stone_spear_heavy || ammoType == Item.Type.copper_spear_heavy || ammoType == Item.Type.bronze_spear_heavy
            || ammoType == Item.Type.iron_spear_heavy || ammoType == Item.Type.steel_spear_heavy)
        {
            projectile.damage = ammo.tool.damage;
        }else if(ammoType == Item.Type.stone_pebbles)
        {
            projectile.damage = ammo.tool.damage;

            // A sling adds a flat 3 damage and multiplies speed by 1.75.
            if(launcherType == Item.Type.sling)
            {
                projectile.damage += 3;

                speed *= 1.75;
            }

        }else if(launcherType == Item.Type.wooden_bow_crude || launcherType == Item.Type.wooden_bow)
        {
            //  Calculate damage
            if (ammoType == Item.Type.stone_arrow)
            {
                // These are the base damages per arrow; the bow's own tool damage is added after
                // the efficiency step.
                projectile.damage = 5;
            }else if(ammoType == Item.Type.antler_arrow)
            {
                projectile.damage = 6;
            }else if(ammoType == Item.Type.bone_arrow)
            {
                projectile.damage = 5;
            }else if(ammoType == Item.Type.copper_arrow)
            {
                projectile.damage = 6;
            }else if(ammoType == Item.Type.iron_arrow)
            {
                projectile.damage = 8;
            }

            // Efficiency scales speed up and spread down together. An efficiency of 2 doubles
            // speed and halves the sideways spread.
            float bowEfficiency = launcher.tool.getEfficiency(Item.Tool.Ability.Type.launcher);

            speed *= bowEfficiency;
            acc_multiplier /= bowEfficiency;

            projectile.damage += launcher.tool.damage;
        }else if(launcherType == Item.Type.iron_hand_gun_loaded)
        {
            // The gun ignores the ammo type. It also replaces the speed-derived spread with 0.75,
            // which is wider than any clamped-speed value.
            projectile.damage = 20;
            acc_multiplier = 0.75f;
            speed *= 4;
        }
        else{
            // Any other pairing is rejected, so callers must handle a null result.
            Debug.Log("ERROR PROJECTILE NULL");
            projectile.destroy();
            return null;
        }
       
        // (Random.value - 0.5) × 2 lies in [-1, 1], so each shot drifts by up to ±|acc_multiplier|
        // on the axis perpendicular to its direction. UP and DOWN shift x, and LEFT and RIGHT
        // shift z. Any byte matching none of UP, DOWN or LEFT takes the RIGHT branch.
        Vector3 directionVect;

        if(direction == Utility.UP)
        {
            directionVect = Utility.VECT_UP;
            directionVect.x += (float)((Random.value - 0.5d) * acc_multiplier * 2d);
        }
        else if(direction == Utility.DOWN)
        {
            directionVect = Utility.VECT_DOWN;
            directionVect.x += (float)((Random.value - 0.5) * acc_multiplier *2d );
        }
        else if(direction == Utility.LEFT)
        {
            directionVect = Utility.VECT_LEFT;
            directionVect.z += (float)((Random.value - 0.5d) * acc_multiplier * 2d);
        }
        else
        {
            directionVect = Utility.VECT_RIGHT;
            directionVect.z += (float)((Random.value - 0.5d) * acc_multiplier * 2d);
        }

        // Scaling after the offset makes the drift grow with speed. At speed 55 and acc -0.169,
        // the sideways part reaches about ±9.3 units per second.
        directionVect *= (float)speed;

        // update adds directionVec × Time.deltaTime each frame, so this value is a velocity in
        // world units per second.
        projectile.directionVec = directionVect;


        return projectile;
    }

    //  Loads projectile textures
    public static void loadResources()
    {
        // A new dictionary is created on each call, so calling this again replaces the table
        // instead of failing on duplicate keys.
        textures = new Dictionary<Item.Type, Texture2D[]>();


        // loadSingleProjectile ignores its type argument, so only the name string decides which
        // files load. The stone_spear_light type passed for the antler, bone and arrow entries
        // therefore has no effect, and bullets reuse the pebble files.
        textures.Add(Item.Type.stone_spear_heavy, loadSingleProjectile(Item.Type.stone_spear_heavy,"stone_spear_heavy"));

        textures.Add(Item.Type.copper_spear_heavy, loadSingleProjectile(Item.Type.copper_spear_heavy, "copper_spear_heavy"));

        textures.Add(Item.Type.bronze_spear_heavy, loadSingleProjectile(Item.Type.bronze_spear_heavy, "bronze_spear_heavy"));

        textures.Add(Item.Type.iron_spear_heavy, loadSingleProjectile(Item.Type.iron_spear_heavy, "iron_spear_heavy"));

        textures.Add(Item.Type.steel_spear_heavy, loadSingleProjectile(Item.Type.steel_spear_heavy, "steel_spear_heavy"));

        textures.Add(Item.Type.stone_spear_light, loadSingleProjectile(Item.Type.stone_spear_light, "stone_spear_light"));

        textures.Add(Item.Type.antler_light_spear, loadSingleProjectile(Item.Type.stone_spear_light, "antler_spear_light"));

        textures.Add(Item.Type.bone_light_spear, loadSingleProjectile(Item.Type.stone_spear_light, "bone_spear_light"));

        textures.Add(Item.Type.copper_spear_light, loadSingleProjectile(Item.Type.copper_spear_light, "copper_spear_light"));

        textures.Add(Item.Type.iron_spear_light, loadSingleProjectile(Item.Type.iron_spear_light, "iron_spear_light"));

        textures.Add(Item.Type.stone_arrow, loadSingleProjectile(Item.Type.stone_arrow, "stone_arrow"));

        textures.Add(Item.Type.bone_arrow, loadSingleProjectile(Item.Type.stone_spear_light, "bone_arrow"));

        textures.Add(Item.Type.antler_arrow, loadSingleProjectile(Item.Type.stone_spear_light,"antler_arrow"));

        textures.Add(Item.Type.copper_arrow, loadSingleProjectile(Item.Type.copper_arrow, "copper_arrow"));

        textures.Add(Item.Type.iron_arrow, loadSingleProjectile(Item.Type.iron_arrow, "iron_arrow"));

        textures.Add(Item.Type.stone_pebbles, loadSingleProjectile(Item.Type.stone_pebbles, "stone_pebbles"));
        
        textures.Add(Item.Type.iron_bullet, loadSingleProjectile(Item.Type.iron_bullet, "stone_pebbles"));

    }

    //  Returns the chance of breaking (odds) of the projectile upon hitting an entity
    public static float getBreakChance(Item.Type projectile)
    {
        // The returned odds lie between 0 and 1. Bullets always break, and any type not listed
        // gets 0.5.
        if(projectile == Item.Type.stone_arrow)
        {
            return 0.4f;
        }else if(projectile == Item.Type.antler_arrow)
        {
            return 0.2f;
        }else if(projectile == Item.Type.bone_arrow)
        {
            return 0.25f;
        }else if(projectile == Item.Type.copper_arrow)
        {
            return 0.01f;
        }else if(projectile == Item.Type.iron_arrow)
        {
            return 0.05f;
        }else if(projectile == Item.Type.antler_light_spear)
        {
            return 0.1f;
        }else if(projectile == Item.Type.bone_light_spear)
        {
            return 0.15f;
        }else if(projectile == Item.Type.stone_spear_light)
        {
            return 0.4f;
        }else if(projectile == Item.Type.stone_spear_heavy)
        {
            return 0.35f;
        }else if(projectile == Item.Type.copper_spear_light)
        {
            return 0.1f;
        }else if(projectile == Item.Type.copper_spear_heavy)
        {
            return 0.1f;
        }else if(projectile == Item.Type.bronze_spear_heavy)
        {
            return 0.05f;
        }else if(projectile == Item.Type.iron_spear_light)
        {
            return 0.05f;
        }else if(projectile == Item.Type.iron_spear_heavy)
        {
            return 0.05f;
        }else if(projectile == Item.Type.steel_spear_heavy)
        {
            return 0.025f;
        }else if(projectile == Item.Type.iron_bullet)
        {
            return 1f;
        }else if(projectile == Item.Type.stone_pebbles)
        {
            return 0.05f;
        }

        return 0.5f;
        
    }

    //  Returns a list of acceptable ammo types for a specified launcher type
    public static List<Item.Type> getLauncherAmmo(Item.Type launcher)
    {
        // A new list is made on each call. Non-launchers get an empty list.
        List<Item.Type> ammo = new List<Item.Type>();

        // Each loaded atlatl accepts exactly the one light spear it is named after.
        if(launcher == Item.Type.wooden_bow || launcher == Item.Type.wooden_bow_crude)
        {
            ammo.Add(Item.Type.antler_arrow);
            ammo.Add(Item.Type.bone_arrow);
            ammo.Add(Item.Type.stone_arrow);
            ammo.Add(Item.Type.copper_arrow);
            ammo.Add(Item.Type.iron_arrow);

        }else if(launcher == Item.Type.sling)
        {
            ammo.Add(Item.Type.stone_pebbles);
        }else if(launcher == Item.Type.wooden_atlatl_antler_light_spear)
        {
            ammo.Add(Item.Type.antler_light_spear);
        }else if(launcher == Item.Type.wooden_atlatl_stone_light_spear)
        {
            ammo.Add(Item.Type.stone_spear_light);
        }else if(launcher == Item.Type.wooden_atlatl_bone_light_spear)
        {
            ammo.Add(Item.Type.bone_light_spear);
        }else if(launcher == Item.Type.wooden_atlatl_copper_light_spear)
        {
            ammo.Add(Item.Type.copper_spear_light);
        }else if(launcher == Item.Type.wooden_atlatl_iron_light_spear)
        {
            ammo.Add(Item.Type.iron_spear_light);
        }else if(launcher == Item.Type.iron_hand_gun_loaded)
        {
            ammo.Add(Item.Type.iron_bullet);
        }
        
        return ammo;
    }

    //  Returns the unloaded by fired version of a launcher
    public static Item.Type getLauncherSingleUnloaded(Item.Type launcher)
    {
        // Bows, slings and every type not listed here return no_item.
        if(launcher == Item.Type.wooden_atlatl_antler_light_spear || launcher == Item.Type.wooden_atlatl_stone_light_spear
            || launcher == Item.Type.wooden_atlatl_bone_light_spear || launcher == Item.Type.wooden_atlatl_copper_light_spear
            || launcher == Item.Type.wooden_atlatl_iron_light_spear)
        {
            return Item.Type.wooden_atlatl;
        }else if(launcher == Item.Type.iron_hand_gun_loaded)
        {
            return Item.Type.iron_hand_gun;
        }

        return Item.Type.no_item;
    }
    /* helper method to CLEAN up! ha ha */
    private static Texture2D[] loadSingleProjectile(Item.Type type, string name)
    {

        // A missing asset makes Resources.Load return null, and the cast keeps that null in the
        // slot instead of failing here.
        Texture2D[] projectileTextures = new Texture2D[4];

        projectileTextures[0] = (Texture2D)Resources.Load(name + "_0");
        projectileTextures[1] = (Texture2D)Resources.Load(name + "_1");
        projectileTextures[2] = (Texture2D)Resources.Load(name + "_2");
        projectileTextures[3] = (Texture2D)Resources.Load(name + "_3");


        return projectileTextures;
    }
}
