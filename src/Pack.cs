/*
 * Groups NPC mobs into a pack that moves, feeds, breeds, fights and flees as one unit. The mob at
 * index 0 leads and the others follow it. update removes a dead mob, prunes stale targets,
 * detaches a follower that strayed too far and moves the pack's chunk to where the leader stands.
 * fixedUpdate gathers targets by stance, runs updateLeader on the first mob and updateFollower on
 * the rest, then rolls for breeding. The shared state field drives both state machines, and
 * mobHurt and mobDie change it from outside. The static helpers build packs on spawn tiles and map
 * pack types to stance, size limits and breeding rates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pack
{

	/// <summary>
	/// Members in order. Index 0 is the leader: it alone runs updateLeader, and its position is the
	/// one used for target distances, splitting and chunk tracking.
	/// </summary>
	public List<NPC> mobs;
	public Chunk chunk;
	public World world;
	/// <summary>
	/// Shared by every member. It starts as frozen, and spawnPack sets it to idle or hunting once
	/// members are placed.
	/// </summary>
	public Pack.State state;
	public Pack.Type type;
	/// <summary>
	/// Written at the end of each fixedUpdate, after the leader has acted, so updateLeader and
	/// mobHurt read the value from the previous step. It is true when any member had damage above
	/// zero.
	/// </summary>
	public bool canFight;
	/// <summary>
	/// Corpse the pack walks to while feeding. It is cleared once its loot drops run out or its
	/// gameObject is null.
	/// </summary>
	public Mob eatingMob;
	/// <summary>
	/// Mobs this pack reacts to: prey or threats for aggressive and passive packs, and things to
	/// run from for fearful ones. fixedUpdate and mobHurt add to it without duplicates, and update
	/// prunes it.
	/// </summary>
	public List<Mob> attackTarget;
	/// <summary>
	/// Set by updateFollower and consumed by update. There is one slot, so if two followers stray
	/// in one step only the later one is kept.
	/// </summary>
	public NPC splitMob;
	public bool unloaded;

	/// <summary>
	/// Follower spacing bands, measured from the leader: stop inside MIN, drift between MIN and
	/// MAX, and walk back beyond MAX. In combat states followers regroup beyond MED.
	/// </summary>
	public static readonly int KEEP_DISTANCE_MIN = Utility.BLOCK_SCALE * 2;
	public static readonly int KEEP_DISTANCE_MED = Utility.BLOCK_SCALE * 3;
	public static readonly int KEEP_DISTANCE_MAX = Utility.BLOCK_SCALE * 4;
	/// <summary>
	/// A follower farther than this from the leader leaves the pack and becomes a lone mob.
	/// </summary>
	public static readonly int SPLIT_DISTANCE = Utility.CHUNK_SCALE * 3;
	
	/// <summary>
	/// Targets are gained within one chunk but lost only beyond 1.5 chunks. A target at the edge is
	/// therefore not added and dropped on alternate steps.
	/// </summary>
	public static readonly int AGGRESSION_LOSE_DISTANCE = (int) (Utility.CHUNK_SCALE * 1.5f);
	public static readonly int AGGRESSION_GAIN_DISTANCE = Utility.CHUNK_SCALE;
	/// <summary>
	/// The leader engages targets closer than this; followers use the wider DEFENCE_DISTANCE.
	/// </summary>
	public static readonly int IMMED_ATTACK_DISTANCE = Utility.BLOCK_SCALE * 2;
	public static readonly int DEFENCE_DISTANCE = Utility.BLOCK_SCALE * 4;

	/// <summary>
	/// Needs a non-null chunk, because chunk.world is read here. The pack starts frozen and empty;
	/// spawnPack or add fills it.
	/// </summary>
	public Pack (Pack.Type type, Chunk chunk)
	{
		this.type = type;
		this.mobs = new List<NPC>();
		this.chunk = chunk;
		this.world = chunk.world;
		this.state = Pack.State.frozen;
		this.attackTarget = new List<Mob>();
	}
	
	/// <summary>
	/// After this, update and fixedUpdate return at once. Members are unloaded but stay in the
	/// list.
	/// </summary>
	public void unload () {
	
		unloaded = true;

		foreach (Mob m in mobs) {
			m.unload();
		}
	
	}
	
	public void update () {
		
		if (unloaded) {
			Debug.Log("pack already unloaded!");
			return;
		}
		
		// Dead members are skipped for update. Only the last dead one found is removed per call,
		// so any others are removed on later calls.
		NPC deadMob = null;
		
		for (int i = 0; i < mobs.Count; i++) {
		
			NPC m = mobs[i];
			
			if (m.dead()) {
				deadMob = m;
			} else {
				m.update();
			}
		}
		
		// The removal happens after the loop because mobDie shrinks mobs, which would shift the
		// indices the loop is walking.
		if (deadMob != null) {
			mobDie(deadMob);
		}
		
		// Everything below reads mobs[0], so an emptied pack stops here.
		if (mobs.Count == 0) {
			return;
		}
		
		// Targets are collected first and removed afterwards, because removing inside the index
		// loop would skip the entry after each removed one.
		List<Mob> removeTargets = new List<Mob>();
		
		for (int i = 0; i < attackTarget.Count; i++) {
			// Distance is measured from the leader only, so a target stays listed while the leader
			// is within 1.5 chunks of it.
			if (attackTarget[i].unloaded || attackTarget[i].dead() || Utility.distance(mobs[0], attackTarget[i]) > AGGRESSION_LOSE_DISTANCE) {
				removeTargets.Add(attackTarget[i]);
			}
		}

		if (removeTargets.Count > 0) {
			foreach (Mob m in removeTargets) {
				attackTarget.Remove(m);
			}
		}
		
		if (splitMob != null) {
			// The split waits until the stray mob's position maps to a tile. Until then splitMob
			// stays set and the check repeats on the next update.
			Tile t = world.getTileAt(splitMob.Position);
			
			if (t != null) {
				world.loneMobs.Add(splitMob);
				mobs.Remove(splitMob);
				splitMob.pack = null;
				splitMob = null;
				
				Debug.Log("mob split!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			}
		}
		
		// The pack follows its leader into a new chunk, but not into one that is unloading.
		Tile tile = chunk.world.getTileAt(mobs[0].Position);
		
		if (tile != null && tile.chunk != chunk && !tile.chunk.unloading) {
			chunk = tile.chunk;
		}
		
		if (eatingMob != null && eatingMob.gameObject == null) {
			eatingMob = null;
		}
	
	}

	/// <summary>
	/// Runs targeting, per-member AI and breeding. The member AI writes aiDirection and aiMoving
	/// before each mob's own fixedUpdate reads them.
	/// </summary>
	public void fixedUpdate () {
	
		if (unloaded) {
			return;
		}
	
		if (mobs.Count == 0) {
			return;
		}
	
		// Aggressive packs target every member of any nearby non-aggressive pack. Each pack's
		// first member stands for the whole pack, both in the already-targeted test and in the
		// distance to this leader.
		if (getStance(type) == Pack.Stance.aggressive) {
			foreach (Pack p in world.packs) {
				if (getStance(p.type) == Pack.Stance.aggressive || p.mobs.Count == 0) {
					continue;
				}
				
				if (attackTarget.Contains((Mob)p.mobs[0])) {
					continue;
				}
				
				if (Utility.distance(mobs[0], p.mobs[0]) < AGGRESSION_GAIN_DISTANCE) {
					foreach (NPC k in p.mobs) {
						if (!attackTarget.Contains(k)) {
							attackTarget.Add(k);
						}
					}
				}
			}
			
			// The living player becomes a target once it is within one chunk of the leader.
			if (!chunk.world.player.dead() && !attackTarget.Contains(chunk.world.player) && Utility.distance(mobs[0], chunk.world.player) < AGGRESSION_GAIN_DISTANCE) {
				attackTarget.Add(chunk.world.player);
			}
			
			if (!chunk.world.player.dead() && !attackTarget.Contains(chunk.world.player) && Utility.distance(mobs[0], chunk.world.player) < AGGRESSION_GAIN_DISTANCE) {
				attackTarget.Add(chunk.world.player);
			}
		} else if (getStance(type) == Pack.Stance.fearful) {
			// Fearful packs treat every other pack as a threat, whatever its stance.
			foreach (Pack p in world.packs) {
				if (p == this || p.mobs.Count == 0) {
					continue;
				}
				
				if (attackTarget.Contains((Mob)p.mobs[0])) {
					continue;
				}
				
				if (Utility.distance(mobs[0], p.mobs[0]) < AGGRESSION_GAIN_DISTANCE) {
					foreach (NPC k in p.mobs) {
						if (!attackTarget.Contains(k)) {
							attackTarget.Add(k);
						}
					}
				}
			}
			
			if (!chunk.world.player.dead() && !attackTarget.Contains(chunk.world.player) && Utility.distance(mobs[0], chunk.world.player) < AGGRESSION_GAIN_DISTANCE) {
				attackTarget.Add(chunk.world.player);
			}
		}
		
		bool anyCanDamage = false;
		
		for (int i = 0; i < mobs.Count; i++) {
			NPC m = mobs[i];
			
			// Index 0 gets the leader logic; every later index follows it.
			if (i == 0) {
				updateLeader(m);
			} else {
				updateFollower(m);
			}
			
			m.fixedUpdate();
			
			if (!anyCanDamage && m.damage > 0) {
				anyCanDamage = true;
			}
		}
		
		// Breeding is rolled only while idle or feeding. Random.value is compared against the
		// per-step chance that Utility.MTTH derives from the type's breeding number, so a larger
		// number means rarer births.
		if ((state == Pack.State.idle || state == Pack.State.feeding) && Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * getBreedingMTTH(type))) {
			Tile t = chunk.world.findNearestSpawn(chunk, 2);
			
			// Returning here leaves canFight at its value from the previous step.
			if (t == null || t.gameObject == null) {
				return;
			}
			
			// Random.value * 6 truncates to 0 to 5. Unless the resulting direction is 5, the birth
			// tile is shifted to the adjacent tile at that index.
			byte dir = Utility.getRandomDirection((byte)(Random.value * 6));
			
			if (dir != 5) {
				t = chunk.world.getTileAdjacents(t)[dir];
			}
			
			if (type == Pack.Type.deer_pack) {
				// Pack types stop breeding at getPackSizeMax. Bear and rabbit births below are not
				// capped and go to world.loneMobs, not into this pack.
				if (mobs.Count < getPackSizeMax(type)) {
					// Newborn deer start as babies; the idle branches of updateLeader and
					// updateFollower later grow them into adults.
					Deer m = new Deer(t.gameObject.transform.position.x, t.gameObject.transform.position.z, Deer.Type.baby);
					
					m.pack = this;
					mobs.Add(m);
					
					Debug.Log("Deer breeded");
				}
			} else if (type == Pack.Type.wolf_pack) {
				if (mobs.Count < getPackSizeMax(type)) {
					Wolf m = new Wolf(t.gameObject.transform.position.x, t.gameObject.transform.position.z);
					
					m.pack = this;
					mobs.Add(m);
					
					Debug.Log("Wolf breeded");
				}
			} else if (type == Pack.Type.sheep_pack) {
				if (mobs.Count < getPackSizeMax(type)) {
					Sheep m = new Sheep(t.gameObject.transform.position.x, t.gameObject.transform.position.z);
					
					m.pack = this;
					mobs.Add(m);
					
					Debug.Log("Sheep breeded");
				}
			} else if (type == Pack.Type.neanderthal_pack) {
				if (mobs.Count < getPackSizeMax(type)) {
					Neanderthal m = new Neanderthal(t.gameObject.transform.position.x, t.gameObject.transform.position.z);
					
					m.pack = this;
					mobs.Add(m);
					
					Debug.Log("Neanderthal breeded");
				}
			} else if (type == Pack.Type.flores_pack) {
				if (mobs.Count < getPackSizeMax(type)) {
					Flores m = new Flores(t.gameObject.transform.position.x, t.gameObject.transform.position.z);
					
					m.pack = this;
					mobs.Add(m);
					
					Debug.Log("Flores breeded");
				}
			} else if (type == Pack.Type.bear) {
				Bear m = new Bear(t.gameObject.transform.position.x, t.gameObject.transform.position.z);
				
				chunk.world.loneMobs.Add(m);
				
				Debug.Log("Bear breeded");
			} else if (type == Pack.Type.rabbit) {
				Rabbit m = new Rabbit(t.gameObject.transform.position.x, t.gameObject.transform.position.z);
				
				chunk.world.loneMobs.Add(m);
				
				Debug.Log("Rabbit breeded");
			}
		}
		
		// Becomes true when any member processed this step has positive damage.
		canFight = anyCanDamage;
	
	}

	/// <summary>
	/// Leader state machine. The state blocks run in sequence, so a change made in one block can
	/// take effect in a later block during the same call; for example, idle can switch to hunting
	/// and the hunting block then runs at once. Every path that reaches endUpdate stores aiLastPos,
	/// and the "moved less than 1 unit" stuck checks compare against it on the next step.
	/// </summary>
	public void updateLeader (NPC m) {
	
		// A fearful leader with targets runs away from the nearest one and skips the state blocks.
		// Without targets it stops and falls through to them.
		if (getStance(type) == Pack.Stance.fearful) {
			if (attackTarget.Count > 0) {
				if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1) {
				
					m.aiDirection = Utility.getRandomDirection(m.aiDirection);
				}
				
				faceOppositeClosestTarget(m, attackTarget);
				m.aiMoving = true;
				
				goto endUpdate;
			} else {
				m.aiMoving = false;
			}
		}
		
		// While feeding, any target within attack range is struck before eating continues.
		if (state == Pack.State.feeding) {
			foreach (Mob n in attackTarget) {
				if (Utility.distance(m, n) <= m.attackRange) {
					m.aiMoving = false;
					m.moving = false;
					m.attack(n);
					
					goto endUpdate;
				}
			}
			
			if (eatingMob != null && eatingMob.gameObject != null) {
				if (Utility.distance(m, eatingMob) > KEEP_DISTANCE_MIN) {
					moveTowards(m, eatingMob.Position);
				} else {
					m.aiMoving = false;
					m.Moving = false;
				}
				
				// The leader eats at a slower per-step chance (40) than a follower (20). Each bite
				// lowers the corpse's loot.dropsLeft, and at zero the corpse is abandoned.
				if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 40) && eatingMob is NPC) {
					NPC n = (NPC)eatingMob;
					
					n.loot.dropsLeft--;
					
					if (n.loot.dropsLeft <= 0) {
						eatingMob = null;
					}
				}
			}
			
			// Feeding ends when there is no corpse, or at random.
			if (eatingMob == null || Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 60)) {
				state = Pack.State.idle;
			}
		}
		
		// A stopped leader starts walking now and then. A moving one stops at a much higher
		// chance, since its MTTH number is 2 against 20, and turns whenever it is stuck.
		if (state == Pack.State.idle) {
			if (!m.aiMoving) {
				double prob = Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 20);
				
				if (Random.value < prob) {
					// Random.Range(0, 4) picks one of the four basic directions.
					m.aiDirection = (byte)Random.Range(0, 4);
					
					m.aiMoving = true;
				}
			} else {
				double prob = Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 2);
				
				if (Random.value < prob) {
					m.aiMoving = false;
					m.Moving = false;
				}
				
				if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1) {
					m.aiDirection = Utility.getRandomDirection(m.aiDirection);
				}
			}
			
			// A baby deer grows up by having its GameObject destroyed and construct run again as
			// an adult at the same x and z. The same object stays in mobs, so it keeps its pack
			// place.
			if (m is Deer) {
				Deer d = (Deer)m;
				
				if (d.type == Deer.Type.baby) {
					double prob = Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * getBreedingMTTH(type) / 2);

					if (Random.value < prob) {
						Vector3 pos = d.Position;
						
						GameObject.Destroy(d.gameObject);
					
						d.construct(pos.x, pos.z, Deer.Type.adult);
					}
				}
			}
            
            // Something is going to die!!!
            
			if (getStance(type) == Pack.Stance.aggressive) {
				// Targets are taken in list order, not by nearness. The first one within
				// IMMED_ATTACK_DISTANCE is approached, or attacked once inside attackRange.
				foreach (Mob n in attackTarget) {
					 float dist = Utility.distance(m, n);
				    
				    if (dist < IMMED_ATTACK_DISTANCE) {
				        if (dist > m.attackRange) {
				            moveTowards(m, n.gameObject.transform.position);
				        } else {
				            m.aiMoving = false;
				            m.moving = false;
				        
				            m.attack(n);
				        }
				        
				        goto endUpdate;
				    }
				}
				
				// An aggressive idle pack eventually starts hunting even with no targets.
				if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 120)) {
					state = Pack.State.hunting;
				}
			}
		}
	
		// Fleeing keeps the leader moving. A pack that can fight still strikes any target already
		// within reach.
		if (state == Pack.State.fleeing) {
			m.aiMoving = true;
			
			if (canFight) {
				foreach (Mob n in attackTarget) {
					if (Utility.distance(m, n) <= m.attackRange) {
						m.aiMoving = false;
						m.moving = false;
						m.attack(n);
						
						goto endUpdate;
					}
				}
			}
				
			// Passive packs such as deer may turn from fleeing to defence; the defence block can
			// turn them back, so they alternate between the two.
			if (getStance(type) == Pack.Stance.passive && Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 8)) {
				state = Pack.State.defence;
				
				goto endUpdate;
			}
			
			if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1) {
				m.aiDirection = Utility.getRandomDirection(m.aiDirection);
			}
			
			// Fleeing eventually stops on its own and the pack returns to idle.
			if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 30)) {
				m.aiMoving = false;
				m.moving = false;
				
				state = Pack.State.idle;
				
				goto endUpdate;
			}
			
			if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 10)) {
				m.aiDirection = Utility.getRandomAdjDirection(m.Direction);
			}
		}
		
		// Defence ends as soon as no targets remain. Otherwise the leader faces the nearest
		// target, engages any within IMMED_ATTACK_DISTANCE, and else holds still.
		if (state == Pack.State.defence) {
			if (attackTarget.Count == 0) {
				state = Pack.State.idle;
				
				goto endUpdate;
			}
			
			if (getStance(type) == Pack.Stance.passive && Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 4)) {
				state = Pack.State.fleeing;
				
				goto endUpdate;
			}
			
			faceClosestTarget(m, attackTarget);
			
			foreach (Mob n in attackTarget) {
				float dist = Utility.distance(m, n);
				
				if (dist < IMMED_ATTACK_DISTANCE) {
					if (dist > m.attackRange) {
						moveTowards(m, n.gameObject.transform.position);
					} else {
						m.aiMoving = false;
						m.moving = false;
					
						m.attack(n);
					}
					
					goto endUpdate;
				}
			}
			
			m.aiMoving = false;
			m.moving = false;
		}
		
		// With no targets the leader roams, turning and stopping at random. With targets it chases
		// the nearest one and attacks when closer than attackRange; this test is strict, while the
		// other states use <=.
		if (state == Pack.State.hunting) {
			if (attackTarget.Count == 0) {
				if (!m.aiMoving) {
					if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 4)) {
						m.aiDirection = (byte)Random.Range(0, 4);
						
						m.aiMoving = true;
					}
				} else {
					if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1) {
						m.aiDirection = Utility.getRandomDirection(m.aiDirection);
					}
					
					if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 6)) {
						m.aiDirection = Utility.getRandomAdjDirection(m.aiDirection);
					}
					
					if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 30)) {
						m.aiMoving = false;
						m.moving = false;
					}
				}
			} else {
				Mob t = faceClosestTarget(m, attackTarget);
				
				if (t == null) {
					goto endUpdate;
				}
				
				moveTowards(m, t.Position);
				
				float dist = Utility.distance(m, t);
				
				if (dist < m.attackRange) {
					m.aiMoving = false;
					m.moving = false;
					
					m.attack(t);
				}
			}
			
			// Hunting either ends at random or looks for a corpse in the current chunk: the
			// player, or any NPC whose pack type differs from this one. Corpses of the pack's own
			// kind are never eaten.
			if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 120)) {
				state = Pack.State.idle;
			} else if (chunk.deadMobs.Count > 0) {
				foreach (Mob n in chunk.deadMobs) {
					if (n is Player) {
						eatingMob = chunk.world.player;
						state = Pack.State.feeding;
						
						goto endUpdate;
					}
					
					// Assumes every non-Player entry in deadMobs is an NPC; any other Mob kind
					// would throw InvalidCastException here.
					NPC k = (NPC)n;
					
					if (getPackType(k) != type) {
						eatingMob = k;
						state = Pack.State.feeding;
						
						goto endUpdate;
					}
				}
			}
		}
		
		endUpdate:
		
		m.aiLastPos = m.Position;
	
	}
	
	/// <summary>
	/// Follower state machine. leaderDist is the distance to the leader at the start of the step
	/// and is reused at the end. The split path returns without refreshing aiLastPos.
	/// </summary>
	public void updateFollower (NPC m) {
		
		// Example: with BLOCK_SCALE 1, a follower 3 units away stays in the MIN to MAX band and
		// only stops at random, while one 5 units away walks back towards the leader.
		float leaderDist = Mathf.Abs((m.Position - mobs[0].Position).magnitude);
		
		// The stray follower is only flagged here; update detaches it after this pass.
		if (leaderDist > SPLIT_DISTANCE) {
			splitMob = m;
			
			return;
		}
		
		// Followers walk back to the leader when too far, and always while fleeing. In a fleeing
		// passive pack, a follower that has damage first strikes any target within reach.
		if (leaderDist > KEEP_DISTANCE_MAX || state == Pack.State.fleeing) {
			if (state == Pack.State.fleeing && getStance(type) == Pack.Stance.passive && m.damage > 0) {
				foreach (Mob n in attackTarget) {
					if (Utility.distance(m, n) <= m.attackRange) {
						m.aiMoving = false;
						m.moving = false;
						m.attack(n);
						
						goto endUpdate;
					}
				}
			}
			
			moveTowards(m, mobs[0].gameObject.transform.position);
		} else if (leaderDist < KEEP_DISTANCE_MIN) {
			m.aiMoving = false;
			m.Moving = false;
		} else {
			if (Random.value < Utility.MTTH (Game.FIXED_UPDATED_INTERVAL * 2)) {
				m.aiMoving = false;
				m.Moving = false;
			}
		}
		
		// Feeding mirrors the leader, including the attack-first check, but eats at twice the
		// per-step chance.
		if (state == Pack.State.feeding) {
			foreach (Mob n in attackTarget) {
				if (Utility.distance(m, n) <= m.attackRange) {
					m.aiMoving = false;
					m.moving = false;
					m.attack(n);
					
					goto endUpdate;
				}
			}
			
			if (eatingMob != null && eatingMob.gameObject != null) {
				if (Utility.distance(m, eatingMob) > KEEP_DISTANCE_MIN) {
					moveTowards(m, eatingMob.Position);
				} else {
					m.aiMoving = false;
					m.Moving = false;
				}
				
				if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 20) && eatingMob is NPC) {
					NPC n = (NPC)eatingMob;
					
					n.loot.dropsLeft--;
					
					if (n.loot.dropsLeft <= 0) {
						eatingMob = null;
					}
				}
			}
		}
		
		// Idle followers start wandering at random and turn when stuck. Their stopping comes from
		// the distance bands above.
		if (state == Pack.State.idle) {
			if (!m.aiMoving) {
				double k = Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 12);
				
				if (Random.value < k) {
					m.aiDirection = (byte)Random.Range(0, 4);
					
					m.aiMoving = true;
				}
			} else {
				if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1) {
					m.aiDirection = Utility.getRandomDirection(m.aiDirection);
				}
			}
			
			if (m is Deer) {
				Deer d = (Deer)m;
				
				if (d.type == Deer.Type.baby) {
					double n = Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * getBreedingMTTH(type) / 2);

					if (Random.value < n) {
						Vector3 pos = d.Position;
						
						GameObject.Destroy(d.gameObject);
					
						d.construct(pos.x, pos.z, Deer.Type.adult);
					}
				}
			}
		}
		
		// Combat applies in defence, in hunting, and in idle for aggressive packs. A follower
		// engages only if it has damage and is within KEEP_DISTANCE_MAX of the leader. It then
		// closes on targets inside DEFENCE_DISTANCE by chance each step, or attacks once in range.
		if (state == Pack.State.defence || (state == Pack.State.idle && getStance(type) == Pack.Stance.aggressive) || state == Pack.State.hunting) {
			faceClosestTarget(m, attackTarget);
			
			if (m.damage > 0 && Utility.distance(m, mobs [0]) < KEEP_DISTANCE_MAX) {
				foreach (Mob n in attackTarget) {
					float dist = Utility.distance(m, n);
					
					if (dist < DEFENCE_DISTANCE) {
						if (dist > m.attackRange) {
							if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 1)) {
								moveTowards(m, n.gameObject.transform.position);
							}
						} else {
							m.aiMoving = false;
							m.moving = false;
							
							m.attack(n);
						}
						
						goto endUpdate;
					}
				}
			}
			
			// When not engaging, the follower regroups to within KEEP_DISTANCE_MED of the leader.
			if (leaderDist > KEEP_DISTANCE_MED) {
				moveTowards(m, mobs [0].gameObject.transform.position);
			} else {
				m.aiMoving = false;
				m.moving = false;
			}
		}

		endUpdate:
		
		m.aiLastPos = m.Position;
	
	}
	
	/// <summary>
	/// Sets the back-reference and appends. It does not check for duplicates or remove the mob from
	/// another pack.
	/// </summary>
	public void add (NPC m) {
	
		m.pack = this;
		mobs.Add(m);
	
	}
	
	/// <summary>
	/// Clears splitMob so that update does not move a dead mob to loneMobs. A pack that was hunting
	/// or defending switches to fleeing, and when more than one member remains, the new leader at
	/// index 0 turns in a random direction.
	/// </summary>
	public void mobDie (NPC m) {
		
		mobs.Remove(m);
		if (splitMob == m)
			splitMob = null;
	
		if (state == Pack.State.hunting || state == Pack.State.defence) {
			if (mobs.Count > 1) {
				mobs[0].aiDirection = Utility.getRandomDirection(mobs[0].aiDirection);
			}
		
			state = Pack.State.fleeing;
		}
	
	}
	
	/// <summary>
	/// Fearful and passive packs flee, and a passive pack that can fight also targets the
	/// aggressor. Aggressive packs hunt unless already fleeing. An NPC aggressor brings its whole
	/// pack into attackTarget, so it must belong to a pack.
	/// </summary>
	public void mobHurt (Mob aggressor) {
		
		if (getStance(type) == Pack.Stance.fearful || getStance(type) == Pack.Stance.passive) {
			state = Pack.State.fleeing;
				
			// A corpse keeps its pack after leaving it, so the pack may be empty.
			if (mobs.Count > 0) {
				mobs[0].aiDirection = (byte)Random.Range(0, 4);
				mobs[0].aiMoving = true;
			}

			if (getStance(type) == Pack.Stance.passive && canFight) {
				if (aggressor is NPC) {
					NPC m = (NPC)aggressor;
					
					foreach (NPC n in m.pack.mobs) {
						if (!attackTarget.Contains(n)) {
							attackTarget.Add(n);
						}
					}
				} else {
					if (!attackTarget.Contains(aggressor)) {
						attackTarget.Add(aggressor); 
					}
				}
			}
		} else if (getStance(type) == Pack.Stance.aggressive) {
			if (state != Pack.State.fleeing) {
				state = Pack.State.hunting;
			}
			
			if (aggressor is NPC) {
				NPC m = (NPC)aggressor;
				
				foreach (NPC n in m.pack.mobs) {
					if (!attackTarget.Contains(n)) {
						attackTarget.Add(n);
					}
				}
			} else {
				if (!attackTarget.Contains(aggressor)) {
					attackTarget.Add(aggressor); 
				}
			}
		}
	}
	
	/// <summary>
	/// Lays spawn slots out around t: index 0 is t, and index i uses k = i - 1, heading north,
	/// east, south or west by k % 4 and walking k / 4 + 1 tiles. Example: i = 1 gives one tile
	/// north, i = 5 gives two north and i = 6 gives two east. The result is null if the tile holds
	/// a colliding block or its bounds touch any pack member or the player.
	/// </summary>
	public static Tile getSpawnTile (Tile t, int i) {

		if (i == 0) {
			return t;
		}

		i--;
		
		Tile tt = t;
		
		for (int j = 0; j <= i / 4; j++) {
			if (i % 4 == 0) {
				tt = tt.chunk.world.getTileNorth(tt);
			} else if (i % 4 == 1) {
				tt = tt.chunk.world.getTileEast(tt);
			} else if (i % 4 == 2) {
				tt = tt.chunk.world.getTileSouth(tt);
			} else if (i % 4 == 3) {
				tt = tt.chunk.world.getTileWest(tt);
			}
		}

		if (tt.Block != null && tt.Block.Collides) {
			return null;
		}

		Bounds b = tt.gameObject.collider.bounds;

		foreach (Pack k in tt.chunk.world.packs) {
			foreach (Mob l in k.mobs) {
				if (b.Intersects(l.gameObject.collider.bounds)) {
					return null;
				}
			}
		}
		
		if (t.chunk.world.player != null && b.Intersects(t.chunk.world.player.gameObject.collider.bounds)) {
			return null;
		}

		return tt;
	
	}
	
	/// <summary>
	/// Points the mob at p. If the mob is stuck and not inside its attack time, it sidesteps,
	/// usually by getAltTargetDirection and now and then to a random adjacent direction. Direction
	/// is set right away as well as aiDirection.
	/// </summary>
	public static void moveTowards (NPC m, Vector3 p) {
		
		m.aiDirection = NPC.getTargetDirection(m, p);
		
		if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1 && m.attackTime + Mob.ATTACK_LENGTH < Time.time) {
			if (Random.value < Utility.MTTH (Game.FIXED_UPDATED_INTERVAL * 1)) {
				m.aiDirection = Utility.getRandomAdjDirection(m.aiDirection);
			} else {
				m.aiDirection = NPC.getAltTargetDirection(m, p);
			}
		}
		
		m.Direction = m.aiDirection;
		
		m.aiMoving = true;
	
	}
	
	/// <summary>
	/// Same as moveTowards but heading away from p, and the stuck check here ignores attack timing.
	/// </summary>
	public static void moveAwayFrom (NPC m, Vector3 p) {
	
		m.aiDirection = NPC.getOppositeTargetDirection(m, p);
		
		if (Mathf.Abs((m.Position - m.aiLastPos).magnitude) < 1) {
			if (Random.value < Utility.MTTH (Game.FIXED_UPDATED_INTERVAL * 1)) {
				m.aiDirection = Utility.getRandomAdjDirection(m.aiDirection);
			} else {
				m.aiDirection = NPC.getAltTargetDirection(m, p);
			}
		}
		
		m.Direction = m.aiDirection;
		
		m.aiMoving = true;
		
	}
	
	/// <summary>
	/// Linear scan for the nearest target, where ties keep the earlier entry. Only Direction is
	/// changed, not aiDirection. Returns null when the list is empty.
	/// </summary>
	public static Mob faceClosestTarget (NPC m, List<Mob> attackTarget) {
		if (attackTarget.Count == 0) {
			return null;
		}
		
		Mob t = attackTarget[0];
		float closestDist = Utility.distance(m, t);
		
		for (int i = 1; i < attackTarget.Count; i++) {
			Mob n = attackTarget[i];
			
			float d = Utility.distance(m, n);
			
			if (d < closestDist) {
				closestDist = d;
				t = n;
			}
		}
		
		m.Direction = NPC.getTargetDirection(m, t.Position);
		
		return t;
	}
	
	/// <summary>
	/// Same nearest-target scan, but the mob is turned to face away from that target.
	/// </summary>
	public static Mob faceOppositeClosestTarget (NPC m, List<Mob> attackTarget) {
		if (attackTarget.Count == 0) {
			return null;
		}
		
		Mob t = attackTarget[0];
		float closestDist = Utility.distance(m, t);
		
		for (int i = 1; i < attackTarget.Count; i++) {
			Mob n = attackTarget[i];
			
			float d = Utility.distance(m, n);
			
			if (d < closestDist) {
				closestDist = d;
				t = n;
			}
		}
		
		m.Direction = NPC.getOppositeTargetDirection(m, t.Position);
		
		return t;
	}
	
	/// <summary>
	/// Builds a pack of the given type around a spawn tile found by findNearestSpawn. Members are
	/// placed on getSpawnTile slots, and blocked slots are skipped rather than retried, so a pack
	/// can come out smaller than rolled. Returns null for an unknown type, when there is no spawn
	/// tile, or when no member could be placed.
	/// </summary>
	public static Pack spawnPack(Pack.Type type, Chunk chunk) {

		Pack p = null;
		
		if (type == Pack.Type.deer_pack) {
			p = new Pack(Pack.Type.deer_pack, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 3);
			
			if (t == null) {
				return null;
			}
			
			// Deer roll n = 2 to 4 adults and m = 0 to 2 babies. Slots below n get adults.
			// Example: m = 1 and n = 3 give adults at slots 0 to 2 and a baby at slot 3.
			int m = (int)(Random.value * 3);
			int n = (int)(Random.value * 3) + 2;
			
			for (int i = 0; i < m + n; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Deer member;
				
				if (i < n) {
					member = new Deer(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z, Deer.Type.adult);
				} else {
					member = new Deer(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z, Deer.Type.baby);
				}
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			p.state = Pack.State.idle;
		} else if (type == Pack.Type.sheep_pack) {
			p = new Pack(Pack.Type.sheep_pack, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 3);
			
			if (t == null) {
				return null;
			}
			
			// Sheep and flores packs roll 2 to 4 members, wolves and neanderthals 2 to 3, and
			// bears and rabbits exactly 1.
			int m = (int)(Random.value * 3) + 2;
			
			for (int i = 0; i < m; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Sheep member = new Sheep(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z);
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			p.state = Pack.State.idle;
		} else if (type == Pack.Type.wolf_pack) {
			p = new Pack(Pack.Type.wolf_pack, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 2);
			
			if (t == null) {
				return null;
			}
			
			int m = (int)(Random.value * 2) + 2;
			
			for (int i = 0; i < m; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Wolf member = new Wolf(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z);
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			// Predator packs start out hunting rather than idle.
			p.state = Pack.State.hunting;
		} else if (type == Pack.Type.neanderthal_pack) {
			p = new Pack(Pack.Type.neanderthal_pack, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 2);
			
			if (t == null) {
				return null;
			}
			
			int m = (int)(Random.value * 2) + 2;
			
			for (int i = 0; i < m; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Neanderthal member = new Neanderthal(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z);
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			p.state = Pack.State.hunting;
		} else if (type == Pack.Type.flores_pack) {
			p = new Pack(Pack.Type.flores_pack, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 1);
			
			if (t == null) {
				return null;
			}
			
			int m = (int)(Random.value * 3) + 2;
			
			for (int i = 0; i < m; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Flores member = new Flores(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z);
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			p.state = Pack.State.hunting;
		} else if (type == Pack.Type.bear) {
			p = new Pack(Pack.Type.bear, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 2);
			
			if (t == null) {
				return null;
			}
			
			int m = 1;
			
			for (int i = 0; i < m; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Bear member = new Bear(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z);
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			p.state = Pack.State.hunting;
		} else if (type == Pack.Type.rabbit) {
			p = new Pack(Pack.Type.rabbit, chunk);
			
			Tile t = chunk.world.findNearestSpawn(chunk, 1);
			
			if (t == null) {
				return null;
			}
			
			int m = 1;
			
			for (int i = 0; i < m; i++) {
				Tile spawnTile = getSpawnTile(t, i);
				
				if (spawnTile == null) {
					continue;
				}
				
				Rabbit member = new Rabbit(spawnTile.gameObject.transform.position.x, spawnTile.gameObject.transform.position.z);
				
				member.pack = p;
				member.Direction = (byte)Random.Range(0, 4);
				
				p.add(member);
			}
			
			p.state = Pack.State.idle;
		} else {
			Debug.Log("NO PACK");
			
			return null;
		}
		
		// A pack with no placed members is not registered.
		if (p.mobs.Count == 0) {
			return null;
		}

		// The add to world.packs is made under that list's lock.
		lock(chunk.world.packs) chunk.world.packs.Add(p);
			
		return p;
	
	}
	
	/// <summary>
	/// Wolves, neanderthals, flores and bears are aggressive, and rabbits are fearful. Deer, sheep
	/// and any other type fall back to passive.
	/// </summary>
	public static Pack.Stance getStance (Pack.Type type) {
		if (type == Type.deer_pack) {
			return Pack.Stance.passive;
		}
		
		if (type == Type.wolf_pack) {
			return Pack.Stance.aggressive;
		}
		
		if (type == Type.neanderthal_pack) {
			return Pack.Stance.aggressive;
		}
		
		if (type == Type.flores_pack) {
			return Pack.Stance.aggressive;
		}
		
		if (type == Type.bear) {
			return Pack.Stance.aggressive;
		}
		
		if (type == Type.rabbit) {
			return Pack.Stance.fearful;
		}
		
		return Pack.Stance.passive;
	}
	
	/// <summary>
	/// Caps breeding in fixedUpdate only; spawnPack does not read it, so a fresh deer pack of up to
	/// 6 can exceed the cap of 5. Unlisted types get 3.
	/// </summary>
	public static int getPackSizeMax (Type t) {
		if (t == Pack.Type.deer_pack) {
			return 5;
		}
	
		if (t == Pack.Type.wolf_pack) {
			return 4;
		}
		
		if (t == Pack.Type.sheep_pack) {
			return 4;
		}
		
		if (t == Pack.Type.neanderthal_pack) {
			return 3;
		}
		
		if (t == Pack.Type.flores_pack) {
			return 4;
		}
		
		if (t == Pack.Type.bear) {
			return 1;
		}
		
		if (t == Pack.Type.rabbit) {
			return 1;
		}

		return 3;
	}
	
	/// <summary>
	/// The MTTH number used for breeding chance; it is also halved for the baby deer growth chance.
	/// A higher value means rarer events.
	/// </summary>
	public static int getBreedingMTTH (Type t) {
		if (t == Pack.Type.deer_pack) {
			return 360;
		}
	
		if (t == Pack.Type.wolf_pack) {
			return 180;
		}
		
		if (t == Pack.Type.sheep_pack) {
			return 240;
		}
		
		if (t == Pack.Type.neanderthal_pack) {
			return 560;
		}
		
		if (t == Pack.Type.flores_pack) {
			return 360;
		}
		
		if (t == Pack.Type.bear) {
			return 560;
		}
		
		if (t == Pack.Type.rabbit) {
			return 360;
		}
		
		return 360;
	}
	
	
	/// <summary>
	/// Returns 0 only for deer packs and -1 for every other type.
	/// </summary>
	public static int getPackBaby (Pack.Type t) {
		if (t == Pack.Type.deer_pack) {
			return 0;
		}

		return -1;
	}
	
	/// <summary>
	/// Maps an NPC's runtime class to its pack type, and returns no_type for any other class.
	/// updateLeader uses it to skip corpses of the pack's own kind.
	/// </summary>
	public static Pack.Type getPackType (NPC npc) {
		if (npc is Deer) {
			return Pack.Type.deer_pack;
		} else if (npc is Wolf) {
			return Pack.Type.wolf_pack;
		}
		
		if (npc is Sheep) {
			return Pack.Type.sheep_pack;
		}
		
		if (npc is Neanderthal) {
			return Pack.Type.neanderthal_pack;
		}
		
		if (npc is Flores) {
			return Pack.Type.flores_pack;
		}
		
		if (npc is Bear) {
			return Pack.Type.bear;
		}
		
		if (npc is Rabbit) {
			return Pack.Type.rabbit;
		}
			
		return Pack.Type.no_type;
	}
	
	/// <summary>
	/// no_type is the default value, and it is what getPackType returns for an NPC class with no
	/// mapping.
	/// </summary>
	public enum Type {
		no_type,
		deer_pack,
		wolf_pack,
		sheep_pack,
		neanderthal_pack,
		flores_pack,
		bear,
		rabbit
	}
	
	/// <summary>
	/// Packs start frozen. The AI blocks handle idle, fleeing, defence, hunting and feeding; a pack
	/// in any other state runs only the fearful and follower-spacing logic.
	/// </summary>
	public enum State {
		frozen,
		idle,
		fleeing,
		migration,
		defence,
		chasing,
		hunting,
		feeding
	}
	
	/// <summary>
	/// getStance only ever returns fearful, passive or aggressive.
	/// </summary>
	public enum Stance {
		fearful,
		passive,
		aggressive,
		defensive,
		provok
	}
	
}
