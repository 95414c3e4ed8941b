/// <summary>
/// Defines a rabbit mob with one sprite set, 6 health, a fixed speed of 35 and raw meat as its only
/// loot. loadResources must fill the sprite dictionary before any rabbit is built, since spawning
/// ends by setting Direction, which reads it. construct sets stats, spawns the small box object,
/// then attaches loot and resizes the collider. Each update shows the hurt frame or re-runs the
/// Direction setter to advance the walk animation. die swaps in the dead frame, and a dead rabbit
/// with no loot drops left is destroyed.
/// </summary>
public class Rabbit : NPC {
	/// <summary>
	/// Null until loadResources runs, so every texture lookup here depends on it.
	/// </summary>
	public static System.Collections.Generic.Dictionary<Mob.Frame, UnityEngine.Texture2D> spritePack;

	public Rabbit(float X, float Y) : base(X, Y) {
		construct(X,Y);
	}
	public override byte Direction {
		get { return direction; }
		set { 
			// A dead rabbit keeps its dead texture and last direction.
			if(dead()) { return; }
			int frame = Utility.animate(moveTime, 60, 4); //anim cycle is animFrameLength * 4;
			if(value == Utility.UP) {
				// There are no attack frames here. The hurt frame wins first; then standing or
				// frames 1 and 3 show _0, frame 2 shows _1 and any other value shows _2.
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.up_hurt]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.up_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.up_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.up_2]; }
            }
			else if(value == Utility.DOWN) {
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.down_hurt]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.down_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.down_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.down_2]; }
            }
			else if(value == Utility.LEFT) {
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.left_hurt]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.left_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.left_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.left_2]; }
            }
			else if(value == Utility.RIGHT) {
				if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.right_hurt]; }
				else if(!moving || frame == 1 || frame == 3) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.right_0]; }
				else if(frame == 2) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.right_1];  }
				else { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.right_2]; }
            }
			direction = value;
		}
    }
	public void construct(float X, float Y) {
		maxHealth = 6;
		Health = 6;
		Speed = (35);
		// Called before the collider is sized, because it creates gameObject and sets the first
		// texture.
		spawnGameObject(X, Y);
		loot = new Loot(new Loot.Single[] {
							 new Loot.Single(new Item(Item.Type.meat_raw),	Item.Tool.Ability.Type.animal_cut, 10)}, 1);
		((UnityEngine.BoxCollider)gameObject.collider).size = new UnityEngine.Vector3(.8f, 2, .8f);
    }
	public override void die() {
		// The guard keeps the death steps from running twice.
		if(isDead) { return; }
		base.die();
		gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.dead];
	}
	
	public override void spawnGameObject (float X, float Y)
	{
		base.spawnGameObject(X, Y);
		// Uses the small scale, where sheep and baby deer use medium.
		gameObject = Utility.createBox("rabbit", Player.material, new UnityEngine.Vector3(X, 0, Y), Utility.VECT_MOB_LAYER, Utility.MOB_SMALL_SCALE_V3);
		Utility.addAudioSource(gameObject);
		Direction = Utility.DOWN;
	}
	public override void update ()
	{
		base.update ();
		if(!dead()) {
			// While hurt, the frame comes straight from direction. Otherwise, re-assigning
			// direction runs the setter so the walk cycle advances.
			if((hurtTime + Mob.HURT_LENGTH) > UnityEngine.Time.time) { 
				if(direction == Utility.UP) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.up_hurt]; }
				else if(direction == Utility.DOWN) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.down_hurt]; }
				else if(direction == Utility.LEFT) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.left_hurt]; }
				else if(direction == Utility.RIGHT) { gameObject.renderer.material.mainTexture = spritePack[Mob.Frame.right_hurt]; }
            }
			else { Direction = direction; } 
        }
		else if(loot.dropsLeft <= 0) { destroy(); }
    }
	public bool attack(Mob m) {
		// Reports false for every m.
		return false;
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
		// Only the rabbit_adult_ sprite set is loaded.
		spritePack = new System.Collections.Generic.Dictionary<Mob.Frame, UnityEngine.Texture2D>();
		SpritePack.loadSingleType(spritePack, SpritePack.Type.body_empty, "rabbit_adult_");
	}
}
