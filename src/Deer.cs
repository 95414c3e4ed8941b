/// <summary>
/// Defines a deer mob in two variants, baby and adult, that differ in health, speed, damage, attack
/// range, loot, collider, scale and sprites. loadResources must fill the per-variant sprite
/// dictionaries before any deer is built, since spawning ends by setting Direction, which reads
/// them. construct records the variant, sets stats, spawns the box object, then attaches loot and
/// resizes the collider. Each update either shows the hurt frame or re-runs the Direction setter to
/// advance the walk and attack animation. die swaps in the dead frame, and a dead deer with no loot
/// drops left is destroyed.
/// </summary>
public class Deer : NPC {
	/// <summary>
	/// Null until loadResources runs, so every texture lookup in this class depends on that call.
	/// </summary>
	public static System.Collections.Generic.Dictionary<Mob.Frame, UnityEngine.Texture2D>[] spritePack;
	public Type type;// 0 = baby, 1 = adult;
	
	public Deer(float X, float Y, Type type) : base(X, Y) {
		construct(X, Y, type);
	}
	public override byte Direction {
		get { return direction; }
		set { 
			// A dead deer keeps its dead texture and its last direction, because the setter leaves
			// before choosing a frame or storing value.
			if(dead()) { return; }
			// Frames 1 and 3 share the _0 pose, frame 2 uses _1 and any other value uses _2, while
			// a standing deer always shows _0.
			int frame = Utility.animate(moveTime, 60, 4); //anim cycle is animFrameLength * 4;
			if(value == Utility.UP) {
				// Checks run in priority order: the hurt frame within HURT_LENGTH of hurtTime,
				// then att_0 for the first half of ATTACK_LENGTH after attackTime and att_1 for
				// the second half, then the walk poses. The attack frames need damage above zero,
				// so a baby, whose damage is 0, never shows them.
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_hurt]; }
				else if(damage > 0 && (attackTime + (Mob.ATTACK_LENGTH/2f)) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_att_0]; }
				else if(damage > 0 && (attackTime + Mob.ATTACK_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_att_1]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_2]; }
            }
			else if(value == Utility.DOWN) {
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_hurt]; }
				else if(damage > 0 && (attackTime + (Mob.ATTACK_LENGTH/2f)) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_att_0]; }
				else if(damage > 0 && (attackTime + Mob.ATTACK_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_att_1]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_2]; }
            }
			else if(value == Utility.LEFT) {
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_hurt]; }
				else if(damage > 0 && (attackTime + (Mob.ATTACK_LENGTH/2f)) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_att_0]; }
				else if(damage > 0 && (attackTime + Mob.ATTACK_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_att_1]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_2]; }
            }
			else if(value == Utility.RIGHT) {
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_hurt]; }
				else if(damage > 0 && (attackTime + (Mob.ATTACK_LENGTH/2f)) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_att_0]; }
				else if(damage > 0 && (attackTime + Mob.ATTACK_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_att_1]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_2]; }
            }
			// This runs even when value matches none of the four directions, in which case the
			// texture stays as it was.
			direction = value;
		}
    }
	public void construct(float X, float Y, Type type) {
		// Type is set first because spawnGameObject picks name and scale from it, and the
		// Direction setter it calls indexes spritePack by it.
		this.type = type;
		if(type == Type.baby) { 
			maxHealth = 15;
			Health = 15;
			// The int overload of Random.Range excludes its upper bound, so a baby's speed is 30
			// to 33.
			Speed = (32) + UnityEngine.Random.Range(-2, 2);
			damage = 0; attackRange = 8;
		}
		else if(type == Type.adult) { 
			maxHealth = 30;
			Health = 30;
			// Range(-3, 3) yields -3 to 2, so an adult's speed is 32 to 37.
			Speed = (35) + UnityEngine.Random.Range(-3, 3); // random to make it seem more natural
			damage = 5; attackRange = 13;
		}
		// This must come before the loot and collider steps, which need the gameObject it creates.
		// The collider is then cast to BoxCollider, so the object from createBox must carry one or
		// the cast throws.
		spawnGameObject(X, Y);
		if(type == Type.baby)
		{
			loot = new Loot(new Loot.Single[] {
											  new Loot.Single(new Item(Item.Type.meat_raw),	Item.Tool.Ability.Type.animal_cut, 10), 
											  new Loot.Single(new Item(Item.Type.bone), Item.Tool.Ability.Type.animal_cut, 7),
			}, 3, 4);
			((UnityEngine.BoxCollider)gameObject.collider).size = new UnityEngine.Vector3(.7f, 1, .7f);
		}
		else if(type == Type.adult)
		{
			loot = new Loot(new Loot.Single[] {
											  new Loot.Single(new Item(Item.Type.fur),		Item.Tool.Ability.Type.animal_cut,  6),
											  new Loot.Single(new Item(Item.Type.meat_raw),	Item.Tool.Ability.Type.animal_cut, 10), 
											  new Loot.Single(new Item(Item.Type.bone), Item.Tool.Ability.Type.animal_cut, 7),
											  new Loot.Single(new Item(Item.Type.antler), Item.Tool.Ability.Type.animal_cut, 6)
			}, 5, 7);
			((UnityEngine.BoxCollider)gameObject.collider).size = new UnityEngine.Vector3(.49f, 1, .49f);
		}
    }
	public override void die() {
		// The guard keeps base.die and the texture swap from running a second time.
		if(isDead) { return; }
		base.die();
		// Set after base.die; because the Direction setter returns early for dead mobs, later
		// updates do not overwrite this frame.
		gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.dead];
	}
	public override void spawnGameObject (float X, float Y)
	{
		base.spawnGameObject(X, Y);
		// Only an adult gets the large scale. Any other type is built as a baby at medium scale,
		// replacing whatever gameObject the base call left.
		if(type == Type.adult) { gameObject = Utility.createBox("deer_adult", Player.material, new UnityEngine.Vector3(X, 0, Y), Utility.VECT_MOB_LAYER, Utility.MOB_LARGE_SCALE_V3); }
		else { gameObject = Utility.createBox("deer_baby", Player.material, new UnityEngine.Vector3(X, 0, Y), Utility.VECT_MOB_LAYER, Utility.MOB_MEDIUM_SCALE_V3); }
		Utility.addAudioSource(gameObject);
		// Sets the first texture, facing down, which needs spritePack loaded and the new
		// gameObject in place.
		Direction = Utility.DOWN;
	}
	public override void update ()
	{
		base.update ();
		// A live deer has its texture refreshed on every update. A dead one waits until
		// loot.dropsLeft is zero or below, then is destroyed.
		if(!dead()) {
			// While hurt, the frame comes straight from direction. Otherwise, re-assigning the
			// same direction re-runs the setter so the walk and attack frames advance with time.
			if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { 
				if(direction == Utility.UP) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.up_hurt]; }
				else if(direction == Utility.DOWN) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.down_hurt]; }
				else if(direction == Utility.LEFT) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.left_hurt]; }
				else if(direction == Utility.RIGHT) { gameObject.renderer.material.mainTexture = spritePack[(int)type][Mob.Frame.right_hurt]; }
            }
			else { Direction = direction; } 
        }
		else if(loot.dropsLeft <= 0) { destroy(); }
    }
	public override void destroy ()
	{
		base.destroy ();
	}
	public override void fixedUpdate ()
	{
		base.fixedUpdate();
	}
	public static void loadResources() {
		spritePack = new System.Collections.Generic.Dictionary<Mob.Frame, UnityEngine.Texture2D>[2];
		spritePack[0] = new System.Collections.Generic.Dictionary<Mob.Frame, UnityEngine.Texture2D>();
		SpritePack.loadSingleType(spritePack[0], SpritePack.Type.body_empty, "deer_baby_");
		spritePack[1] = new System.Collections.Generic.Dictionary<Mob.Frame, UnityEngine.Texture2D>();
		SpritePack.loadSingleType(spritePack[1], SpritePack.Type.body_empty, "deer_adult_");
	}
	/// <summary>
	/// Member order fixes the spritePack slots, with baby at 0 and adult at 1.
	/// </summary>
	public enum Type { baby, adult }
}
