/*
 * A neanderthal NPC: the sturdiest of these mobs, with one point of armour and the largest loot
 * table. Its setup and frame logic follow the same path as the other mobs. construct sets stats
 * and spawns the box, the Direction setter picks hurt, attack or walk textures from the shared
 * spritePack, and update refreshes that choice every frame. After death, the body waits for its
 * loot to run out and then destroys itself. loadResources must fill spritePack before the first
 * instance is constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Neanderthal : NPC {
    /// <summary>
    /// One dictionary is shared by all neanderthals. It is null until loadResources runs, and any
    /// Frame key missing from it throws when looked up.
    /// </summary>
    public static Dictionary<Frame, Texture2D> spritePack;

    public Neanderthal (float X, float Y) : base(X,Y) {
	construct(X,Y);
    }

    public override byte Direction {
	get { return direction; }
	// A dead mob returns here, so the stored direction freezes at the moment of death.
	set { if (dead()) { return; }
	    int moveFrame = Utility.animate(moveTime, 60, 4);
	    if (value == Utility.UP) {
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

	    // Stored after the texture choice. Because of this, the update call that assigns the
	    // current direction only refreshes the sprite.
	    direction = value;
	}
    }

    public void construct(float X, float Y) {
	maxHealth = 25;
	Health = 25;
	// The speed offset comes from Random.Range(-3, 3), whose integer form leaves out 3. This gives
	// a Speed between 24 and 29.
	Speed = 27+Random.Range(-3,3);
	damage = 7;
	// Only this mob sets Armour; the other mobs leave it at its inherited value.
	Armour = 1;
	attackRange = 15;
	// This runs after damage is set, because the Direction assignment inside reads damage. It also
	// runs before the collider resize that needs gameObject.
	spawnGameObject(X, Y);
	// Twelve entries, all tagged with the animal_cut ability. update removes the body once
	// loot.dropsLeft is zero or less.
	loot = new Loot(new Loot.Single[]{new Loot.Single(new Item(Item.Type.bone), Item.Tool.Ability.Type.animal_cut, 10),
	    new Loot.Single(new Item(Item.Type.stone_spear_heavy), Item.Tool.Ability.Type.animal_cut, 5),
	    new Loot.Single(new Item(Item.Type.stone_handaxe), Item.Tool.Ability.Type.animal_cut, 3),
	    new Loot.Single(new Item(Item.Type.stone_chopper), Item.Tool.Ability.Type.animal_cut, 4),
	    new Loot.Single(new Item(Item.Type.antler_half), Item.Tool.Ability.Type.animal_cut, 2),
	    new Loot.Single(new Item(Item.Type.fur_armour), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.stone_knife), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.fungi_1), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.fungi_2), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.stone_scrapper), Item.Tool.Ability.Type.animal_cut, 2),
	    new Loot.Single(new Item(Item.Type.meat_cooked), Item.Tool.Ability.Type.animal_cut, 3),
	    new Loot.Single(new Item(Item.Type.berry), Item.Tool.Ability.Type.animal_cut, 2)}, 4, 6);

	((BoxCollider)gameObject.collider).size = new Vector3(0.7f,1f,0.7f);
    }

    public override void die() {//NEED override of Mob.die() to avoid recursion error
	// Makes repeat calls do nothing, so the base death logic and the dead texture happen once.
	if (isDead) {
	    return;
	}
	base.die();

	// This texture lasts until destroy, since neither the setter nor update changes the texture
	// while dead.
	gameObject.renderer.material.mainTexture = spritePack[Frame.dead];
    }

    public override void spawnGameObject(float X, float Y) {
	// The base spawn runs first. Then gameObject is assigned the new medium-scale box, which the
	// rest of this class uses.
	base.spawnGameObject(X, Y);
	
	// The position (X, 0, Y) maps the Y argument onto world z, and every mob is put on the mob
	// layer vector.
	gameObject = Utility.createBox("neanderthal", Player.material, new Vector3(X,0,Y), Utility.VECT_MOB_LAYER, Utility.MOB_MEDIUM_SCALE_V3);
	Utility.addAudioSource(gameObject);

	// Starts facing down with its idle texture. Because this reads spritePack, construction
	// depends on loadResources having run.
	Direction = Utility.DOWN;
    }

    public override void update() {
	base.update();
	if (!dead()) {
	    // While the hurt window is open, the hurt frame for the stored direction is set here
	    // directly.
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
		// Re-assigning the current direction runs the setter, which advances the walk frames and
		// ends the attack frames when their time is up.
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
	// A new dictionary replaces the old one. Since the field is static, a reload changes the
	// sprites of every live neanderthal.
	spritePack = new Dictionary<Frame, Texture2D>();
	SpritePack.loadSingleType(spritePack, SpritePack.Type.body_empty, "neanderthal_");
    }
}
