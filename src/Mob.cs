/*
 * Base for every creature: it holds health, armour, damage, speed, facing and the hurt and attack
 * timers, and moves the game object while undoing any step that collides. Each update either calls
 * die once health reaches zero or advances the walk timer. damageMob applies a hurt cooldown,
 * armour and knockback. Subclasses override Direction to pick a sprite from these timers, which is
 * why setters reassign Direction to redraw. prepareUnload saves the x/z position and unload then
 * stops update and fixedUpdate.
 */
using UnityEngine;

public abstract class Mob : Entity 
{
	public enum Frame 
	{
		up_0, up_1, up_2, up_hurt, 
			  down_0, down_1, down_2, down_hurt, 
			  left_0, left_1, left_2, left_hurt, 
			  right_0, right_1, right_2, right_hurt, 
		up_att_0, up_att_1, down_att_0, down_att_1, left_att_0, left_att_1, right_att_0, right_att_1, dead, 
		up_launcher, down_launcher, left_launcher, right_launcher
	};

    public enum Type
    {
        no_type, human, deer_adult, deer_baby, wolf, bear, rabbit, sheep, neanderthal, flores
    };

    public static readonly float HURT_LENGTH = 0.25F;
	public static readonly float ATTACK_LENGTH = 0.4F;
	public int Speed { get; set; }
	public virtual int Armour { get; set; }
	protected bool isDead;
	protected int maxHealth;		
	public Chunk chunk;
    public int damage;
    public int attackRange;
	public bool unloaded;
	protected byte direction;
    public bool moving;
	protected float moveTime;
    public int health;
    /// <summary>
    /// Both timers start one length in the past, so a new mob is neither drawn hurt nor blocked by
    /// an attack cooldown.
    /// </summary>
    public float hurtTime = -HURT_LENGTH;
    public float attackTime = -ATTACK_LENGTH;
	public float X = float.NaN, Y = float.NaN;

	public Mob(float X, float Y) : base(X, Y) 
	{
		this.Speed = 1;
		this.health = 1;
		this.damage = 0;
		this.Armour = 0;
		this.attackRange = 8;
	}
	
	public virtual byte Direction 
	{
		get { return direction; }
        set { direction = value; }
	}
	
	/// <summary>
	/// Assigning Direction to itself makes an overriding setter redraw for the new moving state;
	/// stopping also resets moveTime, so walking restarts from its first frame.
	/// </summary>
	public virtual bool Moving { set { moving = value; if(!moving) moveTime = 0; Direction = Direction; } }

    public int MaxHealth
    {
        get { return maxHealth; }
        set { if (value > 0) maxHealth = value; }
    }
	
	public virtual int Health 
	{
		get { return health; }
		
		set 
		{
			// Any decrease starts the hurt window. The value is then clamped to 0..maxHealth: with
			// maxHealth 15, setting 20 stores 15 and setting -3 stores 0.
			if(value < health)
				hurtTime = Time.time;
			
			if(value > maxHealth)
				health = maxHealth;
			else if(value < 0)
				health = 0;
			else
				health = value;
		}
	}

	public virtual void die() 
	{
		if(isDead) // Prevents the sound from being spammed
			return;
		
		if(this is Bear)
			gameObject.audio.clip = SoundUtility.death_low;
		else if(this is Deer && ((Deer)this).type == Deer.Type.adult || this is Rabbit || this is Flores)
            gameObject.audio.clip = SoundUtility.death_high;
		else
			gameObject.audio.clip = SoundUtility.death_med;
		gameObject.audio.PlayOneShot(gameObject.audio.clip);
		isDead = true;
	}

	public virtual bool dead() 
	{
		return isDead;
	}
	
	public override void destroy() 
	{
		base.destroy();
	}
	
	public static void loadResources() 
	{
		NPC.loadResources();
		Player.loadResources();
	}
	/// <summary>
	/// Runs only while alive and loaded. Health at or below zero triggers die; otherwise, while
	/// moving, moveTime grows by the frame time and feeds the walk animation.
	/// </summary>
	public virtual void update() 
	{
        if (!dead() && !unloaded) 
		{
			if(health <= 0)
				die();
            else if (moving)
                moveTime += Time.deltaTime;
		}
	}
    public override void fixedUpdate()
    {
		if (!unloaded) 
			base.fixedUpdate();
    }

	public virtual bool damageMob(Mob m, int damage)
	{
		if(dead())
			return false;
			
		// A mob hit within HURT_LENGTH (0.25 s) of its last hurt ignores the hit and returns
		// false.
		if(hurtTime + HURT_LENGTH > Time.time)
			return false;

		this.gameObject.audio.clip = SoundUtility.hit_mob;
		this.gameObject.audio.PlayOneShot(this.gameObject.audio.clip);
		// Damage 4 against Armour 2 removes 2 health; against Armour 6 it is raised to 1.
		damage -= Armour;
		if(damage <= 0)
			damage = 1; // Armor cannot make hits impossible

        Health = Health - damage;
        hurtTime = Time.time;

		// The mob is pushed away from the attacker by KNOCK_BACK_DISTANCE. Because this goes
		// through the Position setter, the push is reverted if it collides.
		Position = Position + Vector3.Normalize(Position - m.gameObject.transform.position) * Utility.KNOCK_BACK_DISTANCE;

        return true;
	}
	
	public override Vector3 Position 
	{
		get { return gameObject.transform.position; }
		set 
		{
            Vector3 lastPosition = new Vector3(Position.x, Position.y, Position.z);
            gameObject.transform.position = value;
			if(Game.checkCollision(this))
                gameObject.transform.position = lastPosition;
		}
	}
	
	public virtual void move(Vector3 p) 
	{
		if(!moving)
			moveTime = 0f;
		moving = true;
        Vector3 lastPosition = new Vector3(Position.x, Position.y, Position.z);
		// Facing changes only for exact matches with the four unit vectors; any other vector moves
		// the mob but keeps its facing.
		if(p == Utility.VECT_UP)
			Direction = Utility.UP;
		else if(p == Utility.VECT_DOWN)
			Direction = Utility.DOWN;
		else if(p == Utility.VECT_LEFT)
			Direction = Utility.LEFT;
		else if(p == Utility.VECT_RIGHT)
			Direction = Utility.RIGHT;
			
		gameObject.transform.Translate(p * Speed * Time.deltaTime);
        if (Game.checkCollision(this))
            gameObject.transform.position = lastPosition;
	}
	
	public void prepareUnload() 
	{
        if(gameObject == null)
        {
            Debug.Log(getMobType(this));
            return;
        }
		// The ground plane is x/z, so z is stored in Y.
		X = gameObject.transform.position.x;
		Y = gameObject.transform.position.z;
	}
	
	public static Type getMobType(Mob m) 
	{
		if(m is Player)
			return Type.human;
		if(m is Deer)
		{
			Deer deer = (Deer)m;
			if(deer.type == Deer.Type.adult)
				return Type.deer_adult;
			return Type.deer_baby;
		}
		if(m is Wolf)
			return Type.wolf;
        if (m is Sheep)
            return Type.sheep;
        if (m is Neanderthal)
            return Type.neanderthal;
        if (m is Flores)
            return Type.flores;
		if(m is Rabbit)
			return Type.rabbit;
		if(m is Bear)
			return Type.bear;
		return Type.no_type;
	}
	
	public override void unload() 
	{
		base.unload();
		unloaded = true;
	}
}
