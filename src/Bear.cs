/*
 * A bear NPC whose stats, loot and collider are set in construct, and whose sprite is chosen each
 * frame from a texture dictionary that all bears share. Construction runs the base setup, then
 * construct, which spawns a box GameObject and sets the down-facing texture through the Direction
 * setter. That lookup reads spritePack, so loadResources must run before any Bear is created;
 * otherwise the dictionary is still null and the lookup throws. While the bear is alive, update
 * re-runs the setter to advance its frames. Once it is dead, the body stays until its loot runs
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bear : NPC {
    /// <summary>
    /// Shared by every Bear and null until loadResources assigns it; looking up a Frame that is not
    /// in the dictionary throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<Frame, Texture2D> spritePack;

    public Bear (float X, float Y) : base(X,Y) {
	construct(X,Y);
    }

    /// <summary>
    /// The setter picks the texture first and stores the value last, so assigning the current
    /// direction again works as a per-frame sprite refresh.
    /// </summary>
    public override byte Direction {
	get { return direction; }
	// When dead, neither the texture nor the stored direction changes, so the dead texture set by
	// die stays in place.
	set { if (dead()) { return; }
	    int moveFrame = Utility.animate(moveTime, 60, 4);
	    if (value == Utility.UP) {
		// Checks run in priority order: the hurt window, then attack frames (only while damage is
		// above zero), then walking. A bear hit in mid-attack shows the hurt frame until hurtTime
		// + HURT_LENGTH passes.
		if (hurtTime + HURT_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_hurt];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH/2 > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_att_0];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_att_1];
		} else if (!moving || moveFrame==1 || moveFrame==3) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_0];
		} else if (moveFrame==2) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_1];
		} else {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_2];
		}
	    } else if (value == Utility.DOWN) {
		if (hurtTime + HURT_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_hurt];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH/2 > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_att_0];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_att_1];
		} else if (!moving || moveFrame==1 || moveFrame==3) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_0];
		} else if (moveFrame==2) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_1];
		} else {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_2];
		}
	    } else if (value == Utility.LEFT) {
		if (hurtTime + HURT_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_hurt];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH/2 > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_att_0];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_att_1];
		} else if (!moving || moveFrame==1 || moveFrame==3) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_0];
		} else if (moveFrame==2) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_1];
		} else {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_2];
		}
	    } else if (value == Utility.RIGHT) {
		if (hurtTime + HURT_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_hurt];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH/2 > Time.time ) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_att_0];
		} else if (damage > 0 && attackTime + ATTACK_LENGTH > Time.time) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_att_1];
		} else if (!moving || moveFrame==1 || moveFrame==3) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_0];
		} else if (moveFrame==2) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_1];
		} else {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_2];
		}
	    }

	    direction = value;
	}
    }

    public void construct(float X, float Y) {
	maxHealth = 30;
	Health = 30;
	// UnityEngine's integer Random.Range leaves out its upper bound, so the offset is -3 to 2 and
	// Speed falls between 22 and 27.
	Speed = 25+Random.Range(-3,3);
	damage = 8;
	attackRange = 16;
	// This runs after damage is set, because the setter call inside it reads damage. It also runs
	// before the collider resize, which needs gameObject to exist.
	spawnGameObject(X, Y);
	loot = new Loot(new Loot.Single[]{new Loot.Single(new Item(Item.Type.fur), Item.Tool.Ability.Type.animal_cut, 10),
	    new Loot.Single(new Item(Item.Type.meat_raw), Item.Tool.Ability.Type.animal_cut, 7),
	    new Loot.Single(new Item(Item.Type.bone), Item.Tool.Ability.Type.animal_cut, 10)}, 3, 4);

	((BoxCollider)gameObject.collider).size = new Vector3(0.65f,1f,0.65f);
    }

    public override void die() {//NEED override of Mob.die() to avoid recursion error
	// Repeat calls return here, so base.die() and the dead texture are applied only once.
	if (isDead) {
	    return;
	}
	base.die();

	gameObject.renderer.material.mainTexture = spritePack[Frame.dead];
    }

    public override void spawnGameObject(float X, float Y) {
	base.spawnGameObject(X, Y);
	
	gameObject = Utility.createBox("bear", Player.material, new Vector3(X,0,Y), Utility.VECT_MOB_LAYER, Utility.MOB_LARGE_SCALE_V3);
	Utility.addAudioSource(gameObject);

	Direction = Utility.DOWN;
    }

    public override void update() {
	base.update();
	if (!dead()) {
	    if (hurtTime + HURT_LENGTH > Time.time) {
		if (direction == Utility.UP) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.up_hurt];
		}
		else if (direction == Utility.DOWN) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.down_hurt];
		} else if (direction == Utility.LEFT) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.left_hurt];
		} else if (direction == Utility.RIGHT) {
		    gameObject.renderer.material.mainTexture = spritePack[Frame.right_hurt];
		}
	    } else {
		Direction = direction;
	    }
	} else if (loot.dropsLeft <= 0){
	    destroy();
	}
    }

    public override void destroy() {
	base.destroy();
    }

    public override void fixedUpdate() {
	base.fixedUpdate();
    }

    public static void loadResources() {
	spritePack = new Dictionary<Frame, Texture2D>();
	SpritePack.loadSingleType(spritePack, SpritePack.Type.body_empty, "bear_adult_");
    }
}
