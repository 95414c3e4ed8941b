/*
 * A flores NPC, driven like the other mobs. construct sets low health and damage and a long mixed
 * loot table, then spawns a medium-scale box. The Direction setter maps hurt, attack and walk
 * timing to a texture from the static spritePack. update calls that setter every frame while the
 * mob is alive, and destroys the body once no loot drops remain. spritePack has to be filled by
 * loadResources before any instance is created, because spawning already sets a texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flores : NPC {
    /// <summary>
    /// Static, so every Flores reads the same textures. A lookup before loadResources throws on the
    /// null field.
    /// </summary>
    public static Dictionary<Frame, Texture2D> spritePack;

    public Flores (float X, float Y) : base(X,Y) {
	construct(X,Y);
    }

    public override byte Direction {
	get { return direction; }
	set { if (dead()) { return; }
	    // The walk phase comes from moveTime. It only matters when no hurt or attack window is
	    // open and the mob is moving.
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

	    // A value that matches none of the four directions is still stored, but the texture is
	    // left as it was.
	    direction = value;
	}
    }

    public void construct(float X, float Y) {
	maxHealth = 15;
	Health = 15;
	// The integer Random.Range gives -3 to 2, so Speed is between 24 and 29.
	Speed = 27+Random.Range(-3,3);
	damage = 4;
	attackRange = 12;
	// spawnGameObject must come before the loot and the collider cast, since the cast reads
	// gameObject.collider; the cast needs that collider to be a BoxCollider.
	spawnGameObject(X, Y);
	// Every entry uses the animal_cut ability type. The body is removed by update only after
	// loot.dropsLeft is zero or less.
	loot = new Loot(new Loot.Single[]{new Loot.Single(new Item(Item.Type.bone), Item.Tool.Ability.Type.animal_cut, 10),
	    new Loot.Single(new Item(Item.Type.stone_pickaxe), Item.Tool.Ability.Type.animal_cut, 2),
	    new Loot.Single(new Item(Item.Type.stone_handaxe), Item.Tool.Ability.Type.animal_cut, 2),
	    new Loot.Single(new Item(Item.Type.stone_chopper), Item.Tool.Ability.Type.animal_cut, 6),
	    new Loot.Single(new Item(Item.Type.coal), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.fungi_1), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.fungi_2), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.fungi_3), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.fungi_4), Item.Tool.Ability.Type.animal_cut, 1),
	    new Loot.Single(new Item(Item.Type.meat_raw), Item.Tool.Ability.Type.animal_cut, 1)}, 3, 4);

	((BoxCollider)gameObject.collider).size = new Vector3(0.5f,1f,0.5f);
    }

    public override void die() {//NEED override of Mob.die() to avoid recursion error
	// This guard keeps a second call from running base.die() again or resetting the texture.
	if (isDead) {
	    return;
	}
	base.die();

	// The dead texture stays, because the setter returns early while dead and update does not
	// touch the texture in its dead branch.
	gameObject.renderer.material.mainTexture = spritePack[Frame.dead];
    }

    public override void spawnGameObject(float X, float Y) {
	base.spawnGameObject(X, Y);
	
	// The box is placed at (X, 0, Y), so the Y argument becomes world z.
	gameObject = Utility.createBox("flores", Player.material, new Vector3(X,0,Y), Utility.VECT_MOB_LAYER, Utility.MOB_MEDIUM_SCALE_V3);
	Utility.addAudioSource(gameObject);

	// Sets the first facing and texture. This call is why spritePack must already be loaded.
	Direction = Utility.DOWN;
    }

    public override void update() {
	base.update();
	if (!dead()) {
	    // During the hurt window the hurt frame is set straight from the stored direction, without
	    // going through the setter.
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
		// Assigning the same direction re-runs the setter, which moves the walk cycle on and drops
		// the attack frames once their time has passed.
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
	// A fresh dictionary replaces the old one, and every Flores sees the change through the static
	// field.
	spritePack = new Dictionary<Frame, Texture2D>();
	SpritePack.loadSingleType(spritePack, SpritePack.Type.body_empty, "flores_");
    }
}
