/*
 * A wolf NPC. construct sets its stats, loot and collider and spawns its box object. The Direction
 * setter then picks a texture from the shared spritePack in priority order: hurt, the first and
 * second half of an attack, and finally standing or walking frames. update redraws every frame,
 * and once the wolf is dead and its loot is used up, it is destroyed. loadResources must fill
 * spritePack before any wolf is drawn.
 */
using System.Collections.Generic;

using UnityEngine;

public class Wolf : NPC 
{
	public static Dictionary<Mob.Frame, Texture2D> spritePack;

	public Wolf(float X, float Y) : base(X, Y) 
	{
		construct(X, Y);
	}

	public override byte Direction 
	{ 
		get { return direction; } 
		set 
		{
			// A corpse keeps its dead texture and its last facing.
			if(dead())
				return;
					
			// The result picks the walking frame below: 1 or 3 show frame 0, 2 shows frame 1, and
			// anything else shows frame 2. A wolf standing still always shows frame 0.
			int anim = Utility.animate(moveTime, 60, 4);
			if(value == Utility.UP) 
			{ 
                // Within 0.25 s of a hurt, the hurt frame wins. Otherwise, for a wolf that deals
                // damage, att_0 shows for the first 0.2 s after an attack and att_1 for the next
                // 0.2 s.
                if(hurtTime + HURT_LENGTH > Time.time)
                    gameObject.renderer.material.mainTexture = spritePack[Frame.up_hurt];
				else if(damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.up_att_0];
				else if(damage > 0 && attackTime + ATTACK_LENGTH > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.up_att_1];
				else if(!moving || anim == 1 || anim == 3)
					gameObject.renderer.material.mainTexture = spritePack[Frame.up_0];
				else if(anim == 2) 
					gameObject.renderer.material.mainTexture = spritePack[Frame.up_1];
				else 
					gameObject.renderer.material.mainTexture = spritePack[Frame.up_2];
			}
			else if(value == Utility.DOWN) 
			{ 
                if(hurtTime + HURT_LENGTH > Time.time)
                    gameObject.renderer.material.mainTexture = spritePack[Frame.down_hurt];
				else if(damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.down_att_0];
				else if(damage > 0 && attackTime + ATTACK_LENGTH > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.down_att_1];
				else if(!moving || anim == 1 || anim == 3)
					gameObject.renderer.material.mainTexture = spritePack[Frame.down_0];
				else if(anim == 2) 
					gameObject.renderer.material.mainTexture = spritePack[Frame.down_1];
				else 
					gameObject.renderer.material.mainTexture = spritePack[Frame.down_2];
			}
			else if(value == Utility.LEFT) 
			{
                if(hurtTime + HURT_LENGTH > Time.time)
                    gameObject.renderer.material.mainTexture = spritePack[Frame.left_hurt];
				else if(damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.left_att_0];
				else if(damage > 0 && attackTime + ATTACK_LENGTH > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.left_att_1];
				else if(!moving || anim == 1 || anim == 3)
					gameObject.renderer.material.mainTexture = spritePack[Frame.left_0];
				else if(anim == 2) 
					gameObject.renderer.material.mainTexture = spritePack[Frame.left_1];
				else 
					gameObject.renderer.material.mainTexture = spritePack[Frame.left_2];
			}
			else if(value == Utility.RIGHT) 
			{ 
                if(hurtTime + HURT_LENGTH > Time.time)
                    gameObject.renderer.material.mainTexture = spritePack[Frame.right_hurt];
				else if(damage > 0 && attackTime + ATTACK_LENGTH / 2f > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.right_att_0];
				else if(damage > 0 && attackTime + ATTACK_LENGTH > Time.time)
					gameObject.renderer.material.mainTexture = spritePack[Frame.right_att_1];
				else if(!moving || anim == 1 || anim == 3)
					gameObject.renderer.material.mainTexture = spritePack[Frame.right_0];
				else if(anim == 2) 
					gameObject.renderer.material.mainTexture = spritePack[Frame.right_1];
				else 
					gameObject.renderer.material.mainTexture = spritePack[Frame.right_2];
			}
			// Stored even for a value that matched none of the four facings and changed no
			// texture.
			direction = value;
		}
	}

	public void construct(float X, float Y) 
	{
		// maxHealth is set first so that the setter does not clamp the starting 15. Rising from
		// the base value of 1 is an increase, so no hurt window starts.
		maxHealth = 15;
		Health = 15;
		// Unity's integer Random.Range excludes its upper bound, so the speed lands between 28 and
		// 33.
		Speed = 31 + Random.Range(-3, 3);
		damage = 4;
		attackRange = 13;

		spawnGameObject(X, Y);
        loot = new Loot(new Loot.Single[] { new Loot.Single(new Item(Item.Type.fur), Item.Tool.Ability.Type.animal_cut, 7),
            new Loot.Single(new Item(Item.Type.meat_raw), Item.Tool.Ability.Type.animal_cut, 7), 
            new Loot.Single(new Item(Item.Type.bone), Item.Tool.Ability.Type.animal_cut, 10) }, 2, 3);
		
		((BoxCollider) gameObject.collider).size = new Vector3(0.7f, 1f, 0.7f);
	}

	public override void die() 
	{
		if(isDead) // Prevents the sound from being spammed
			return;
        base.die();
		// Set after base.die has marked the wolf dead, so later Direction sets leave this texture
		// in place.
		gameObject.renderer.material.mainTexture = spritePack[Frame.dead];
	}

	public override void spawnGameObject(float X, float Y) 
	{
		base.spawnGameObject(X, Y);
		// Replaces the object with a wolf box on the mob layer. The audio source is needed because
		// die and damageMob play sounds through it.
		this.gameObject = Utility.createBox("wolf", Player.material, new Vector3(X, 0F, Y), Utility.VECT_MOB_LAYER, Utility.MOB_MEDIUM_SCALE_V3);
		Utility.addAudioSource(gameObject);
		// Draws the first texture, facing down.
		Direction = Utility.DOWN;
	}

	public override void update() 
	{
        base.update();
		if(!dead())
		{
			// While hurt, the hurt frame for the stored facing is forced. Otherwise, reassigning
			// Direction redraws the frame for the current timers.
			if(hurtTime + HURT_LENGTH > Time.time)
			{
				if(direction == Utility.UP)
					gameObject.renderer.material.mainTexture = spritePack[Frame.up_hurt];
				else if(direction == Utility.DOWN)
					gameObject.renderer.material.mainTexture = spritePack[Frame.down_hurt];
				else if(direction == Utility.LEFT)
					gameObject.renderer.material.mainTexture = spritePack[Frame.left_hurt];
				else if(direction == Utility.RIGHT)
					gameObject.renderer.material.mainTexture = spritePack[Frame.right_hurt];
			}
			else
				Direction = direction;
		}
        else if (loot.dropsLeft <= 0)
            destroy();
	}
	
	public override void destroy() 
	{
		base.destroy();
	}
	
	public override void fixedUpdate() 
	{
        base.fixedUpdate();
	}
	
	public static void loadResources() 
	{
		spritePack = new Dictionary<Frame, Texture2D>();
		// SpritePack fills the dictionary using the wolf_ prefix.
		SpritePack.loadSingleType(spritePack, SpritePack.Type.body_empty, "wolf_");
	}
}
