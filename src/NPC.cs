/*
 * Adds AI movement, regeneration, pack membership and loot to Mob. While aiMoving is set, each
 * update steps toward aiDirection. attack checks range, damage and cooldown, then hits the target
 * and turns to face it. Hits taken are reported to the pack, and on death the NPC is listed in the
 * deadMobs of the chunk it lies in.
 */
using UnityEngine;

public class NPC : Mob 
{
    public bool aiMoving;
    public byte aiDirection;
    public Vector3 aiLastPos;
    public float lastRegen;
    public static readonly int REGEN_DELAY = 30;
	public Pack pack;
    public Loot loot;

	public NPC(float X, float Y) : base(X, Y) 
	{
		this.aiLastPos = new Vector3(X, 0F, Y);
	}

    public override int Health
    {
        get { return health; }

        set
        {
            if (value < health)
                hurtTime = Time.time;

            if (value > maxHealth)
                health = maxHealth;
            else if (value < 0)
                health = 0;
            else
                health = value;
        }
    }
	
	public override void update() 
	{
        base.update();
		if(!dead() && aiMoving) 
		{
			if(aiDirection == Utility.UP)
				this.move(Utility.VECT_UP);
			else if(aiDirection == Utility.RIGHT)
				this.move(Utility.VECT_RIGHT);
			else if(aiDirection == Utility.DOWN)
				this.move(Utility.VECT_DOWN);
			else if(aiDirection == Utility.LEFT)
				this.move(Utility.VECT_LEFT);
		}
	}

    public override void fixedUpdate()
    {
        // Every REGEN_DELAY (30) seconds one health is restored; the Health setter caps it at
        // maxHealth.
        if (Time.time > lastRegen + REGEN_DELAY)
        {
            Health = Health + 1;
            lastRegen = Time.time;
        }
    }

    public override void die()
    {
        if (isDead) // Prevents the sound from being spammed
            return;
        base.die();
        if (pack != null)
        {
            // The tile under the body gives the chunk; when there is no tile, the pack's chunk is
            // used instead.
            Tile t = pack.chunk.world.getTileAt(gameObject.transform.position);
            if (t == null)
                chunk = pack.chunk;
            else
                chunk = t.chunk;
            chunk.deadMobs.Add(this);
        }
    }

    public bool attack(Mob m) 
    {
        // The attack fails if the target is beyond attackRange, if this NPC deals no damage, or if
        // under 0.4 s has passed since its last attack.
        if (Utility.distance(this, m) > attackRange)
            return false;

        if (damage == 0) // No attack if damage = 0
            return false;
            
        if(attackTime + ATTACK_LENGTH > Time.time)
            return false;
		
        // The result is not checked, so a target still in its hurt window takes nothing, yet the
        // cooldown starts and true is returned.
        m.damageMob(this, damage);
        aiDirection = getTargetDirection(this, m.Position);
        this.Direction = aiDirection;
        attackTime = Time.time;
        return true;
    }

    public override bool damageMob(Mob m, int damage) 
	{	
        // The pack learns of the attacker even when the base call then rejects the hit.
        if (pack != null)
            pack.mobHurt(m);
        return base.damageMob(m, damage);
    }

	/// <summary>
	/// The axis with the larger gap decides, and ties go to z. An NPC at (0,0,0) with a target at
	/// (5,0,1) gives diff (-5,0,-1); x dominates and is negative, so the result is LEFT.
	/// </summary>
	public static byte getTargetDirection(NPC npc, Vector3 target) 
	{
		Vector3 diff = npc.Position - target;
		if(System.Math.Abs(diff.x) > System.Math.Abs(diff.z)) 
		{
			if(diff.x < 0)
                return Utility.LEFT;
			else
                return Utility.RIGHT;
		}
		else 
		{
			if(diff.z < 0)
                return Utility.DOWN;
			else
                return Utility.UP;
		}
	}
    /// <summary>
    /// The difference is reversed, so the example above gives RIGHT.
    /// </summary>
    public static byte getOppositeTargetDirection(NPC npc, Vector3 target)
    {
        Vector3 diff = target - npc.Position;
        if (System.Math.Abs(diff.x) > System.Math.Abs(diff.z))
        {
            if (diff.x < 0)
                return Utility.LEFT;
            else
                return Utility.RIGHT;
        }
        else
        {
            if (diff.z < 0)
                return Utility.DOWN;
            else
                return Utility.UP;
        }
    }

    /// <summary>
    /// The smaller gap decides instead. For diff (-5,0,-1), z is chosen and is negative, so the
    /// result is DOWN.
    /// </summary>
    public static byte getAltTargetDirection(NPC npc, Vector3 target)
    {
        Vector3 diff = npc.Position - target;
        if (System.Math.Abs(diff.x) < System.Math.Abs(diff.z))
        {
            if (diff.x < 0)
                return Utility.LEFT;
            else
                return Utility.RIGHT;
        }
        else
        {
            if (diff.z < 0)
                return Utility.DOWN;
            else
                return Utility.UP;
        }
    }
	
	public static void loadResources() 
	{
		Deer.loadResources();
		Sheep.loadResources();
		Rabbit.loadResources();
		Wolf.loadResources();
        Neanderthal.loadResources();
        Flores.loadResources();
		Bear.loadResources();
	}
}
