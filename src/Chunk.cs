/*
 * Holds one 8 by 8 square of a world's tiles and blocks, plus optional fog, the loose items and
 * the dead mobs lying in it, and converts between chunk and region coordinates. update and
 * fixedUpdate do nothing once unloaded is set, and fixedUpdate expects every tile slot to be
 * filled. Unloading takes two calls: prepareUnload flags the chunk and lets its mobs prepare, then
 * unload tears down items, tiles, packs, dead mobs and fog objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chunk {
	public long X { get; set; }
	public long Y { get; set; }
	
	public static readonly int DIMENSION = 8;
	public static readonly int REGION_DIMENSION = 4;
	private Tile[,] tiles;
	private Block[,] blocks;
	public Fog[,] fogs;
	
	public List<Item> Items { get; set; }
	public List<Mob> deadMobs;
	
	public World world;
	public bool unloading = false;
	public bool unloaded = false;
	public bool saved = false;
	public bool needToGenerateMobs = false;
	public bool built = false;
	
	public int playerTime = 0;
	
	public Chunk(World world, long x, long y) {
		this.world = world;
		X = x;
		Y = y;
		
		tiles = new Tile[DIMENSION, DIMENSION];
		blocks = new Block[DIMENSION, DIMENSION];
		Items = new List<Item>();
		deadMobs = new List<Mob>();
	}
	
	/// <summary>
	/// Creates one fog cell per tile and places its object at that tile's world position. Until
	/// this runs, fogs stays null and both fog updating and fog teardown are skipped.
	/// </summary>
	public void addFog() {
		fogs = new Fog[DIMENSION, DIMENSION];
		for (byte i = 0; i < DIMENSION; i++) {
			for (byte j = 0; j < DIMENSION; j++) {
				fogs[i, j] = new Fog();
				Vector3 v = Tile.getWorldPosition(this, i, j);
				fogs[i, j].spawnGameObject(v.x, v.z);
			}
		}
	}
	
	/// <summary>
	/// Removes at most one dead NPC per call, namely the last one found with no drops left, so
	/// several emptied NPCs leave over successive calls.
	/// </summary>
	public void update() {
		if (unloaded) {
			return;
		}
		
		Mob cleanup = null;
		foreach (Entity entity in deadMobs) {
			if (entity is NPC) {
				NPC npc = (NPC)entity;
				if (npc.loot.dropsLeft == 0) {
					cleanup = npc;
				}
			}
		}
		if (cleanup != null) {
			deadMobs.Remove(cleanup);
		}
		
		foreach (Item item in Items) {
			item.update();
		}
	}
	
	public void fixedUpdate() {
		if (unloaded) {
			return;
		}
		
		if (needToGenerateMobs) {
			WorldGenerator.spawnMob(world, this);
		}
		
		byte x, y;
		Tile t;
		for (x = 0; x < DIMENSION; x++) {
			for (y = 0; y < DIMENSION; y++) {
				// Every slot must hold a tile, because an empty one throws here.
				t = tiles[x, y];
				t.fixedUpdate();
				if (world.needToAutoTile) {
					if (t.autoTiles) {
						t.autoTile();
					}
					if (t.Block != null && t.Block.autoTiles) {
						t.Block.autoTile();
					}
				}
			}
		}
		
		if (fogs != null) {
			//Update the fog
			Fog fog;
			Fog[,] fs = fogs;
			int i;
			int j;
			int size0 = fs.GetLength(0);
			int size1 = fs.GetLength(1);
			float dist;
			
			for (i = 0; i < size0; i++) {
				for (j = 0; j < size1; j++) {
					fog = fs[i, j];
					// Distance from the player to the fog cell, with the fog layer offset taken
					// off the cell's position first.
					dist = (world.player.Position - (fog.gameObject.transform.position - Utility.VECT_FOG_LAYER)).magnitude;
					
					// Thresholds scale with the player's light level. At LightLevel 1, a cell 10
					// units away gets level 0. At 18 units it is under 20 but not under 16, so it
					// gets level 1. At 25 units it gets level 2.
					if (dist < 16 * world.player.LightLevel) {
						fog.Level = 0;
					} else if (dist < 20 * world.player.LightLevel) {
						fog.Level = 1;
					} else {
						fog.Level = 2;
					}
				}
			}
		}
		
		foreach (Entity entity in deadMobs) {
			entity.fixedUpdate();
			// On each fixed step, an NPC corpse may lose one drop at random. When it reaches zero
			// its object is destroyed, and update later removes it from deadMobs.
			if (Random.value < Utility.MTTH(Game.FIXED_UPDATED_INTERVAL * 45) && entity is NPC) {
				NPC npc = (NPC)entity;
				npc.loot.dropsLeft--;
				
				if (npc.loot.dropsLeft == 0) {
					npc.destroy();
				}
			}
		}
		
		// Iterates over a copy because items are removed from Items inside the loop.
		foreach (Item item in new List<Item>(Items)) {
			item.fixedUpdate();
			
			// A spent item decays into another type, which is then set up again and given its
			// matching texture.
			if (item.life == 0) {
				item.ItemType = Item.getDecayedItem(item.ItemType);
				// Nothing is left of it: the item leaves the chunk and is destroyed.
				if (item.ItemType == Item.Type.no_item) {
					Items.Remove(item);
					item.destroy();
					continue;
				}
				Item.setupItem(item);
				item.gameObject.renderer.material.mainTexture = Item.textures[item.ItemType];
			}
			
			// Garbage items are removed and destroyed at random, with a small chance on each fixed
			// step.
			if (Item.isGarbage(item.ItemType)) {
				if (Random.value < Utility.MTTH(600 * Game.FIXED_UPDATED_INTERVAL)) {
					Items.Remove(item);
					item.destroy();
				}
			}
		}
	}
	
	public void prepareUnload() {
		unloading = true;
		
		foreach (Pack pack in world.packs) {
			if (pack.chunk.equals(this)) {
				foreach (Mob mob in pack.mobs) {
					mob.prepareUnload();
				}
			}
		}
		
		foreach (Mob mob in deadMobs) {
			mob.prepareUnload();
		}
	}
	
	public void unload() {
		foreach (Item item in Items) {
			item.unload();
		}
		
		byte x, y;
		for (x = 0; x < DIMENSION; x++) {
			for (y = 0; y < DIMENSION; y++) {
				tiles[x, y].unload();
			}
		}
		
		// Packs are matched by coordinates alone here, while prepareUnload matches them through
		// equals, which also compares world type.
		foreach (Pack pack in world.packs) {
			if (pack.chunk.X == this.X && pack.chunk.Y == this.Y) {
				pack.unload();
			}
		}
		
		foreach (Mob mob in deadMobs) {
			mob.unload();
		}
		
		if (fogs != null) {
			Fog fog;
			Fog[,] fs = fogs;
			int i;
			int size0 = fs.GetLength(0);
			int j;
			int size1 = fs.GetLength(1);
			for (i = 0; i < size0; i++) {
				for (j = 0; j < size1; j++) {
					fog = fs[i, j];
					fog.destroy();
				}
			}
		}
	}
	
	public Tile getTile(int x, int y) {
		if (x < 0 || x >= DIMENSION || y < 0 || y >= DIMENSION) {
			return null;
		}
		return tiles[x, y];
	}
	
	public void setTile(Tile t, int x, int y) {
		if (x < 0 || x >= DIMENSION || y < 0 || y >= DIMENSION) {
			return;
		}
		tiles[x, y] = t;
	}
	
	public Block getBlock(int x, int y) {
		if (x < 0 || x >= DIMENSION || y < 0 || y >= DIMENSION) {
			return null;
		}
		return blocks[x, y];
	}
	public void setBlock(Block b, int x, int y) {
		if (x < 0 || x >= DIMENSION || y < 0 || y >= DIMENSION) {
			return;
		}
		blocks[x, y] = b;
	}
	/// <summary>
	/// Clears the first slot holding this block, along with that tile's Block reference, so the
	/// tile at that slot must exist. If the block is not found, nothing changes.
	/// </summary>
	public void removeBlock(Block block) {
		byte i, j;
		for (i = 0; i < DIMENSION; i++) {
			for (j = 0; j < DIMENSION; j++) {
				if (blocks[i, j] == block) {
					blocks[i, j] = null;
					tiles[i, j].Block = null;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Regions are 4 chunks wide, and C# division truncates toward zero. So X 1 to 4 map to region
	/// 0 and 5 to 8 map to region 1. On the other side, X 0 to -3 map to region -1 and -4 to -7 map
	/// to region -2.
	/// </summary>
	public long getRegionX() {
		if (X > 0) {
			return (X - 1) / REGION_DIMENSION;
		} else {
			return X / REGION_DIMENSION - 1;
		}
	}
	public static long getRegionX(long X) {
		if (X > 0) {
			return (X - 1) / REGION_DIMENSION;
		} else {
			return X / REGION_DIMENSION - 1;
		}
	}
	public long getRegionY() {
		if (Y > 0) {
			return (Y - 1) / REGION_DIMENSION;
		} else {
			return Y / REGION_DIMENSION - 1;
		}
	}
	public static long getRegionY(long Y) {
		if (Y > 0) {
			return (Y - 1) / REGION_DIMENSION;
		} else {
			return Y / REGION_DIMENSION - 1;
		}
	}
	/// <summary>
	/// Inverse of getRegionX combined with getRegionW. Region 0 with W 0 gives chunk 1. Region -1
	/// with W 0 gives chunk 0, and with W 3 gives chunk -3.
	/// </summary>
	public static long regionXWToChunkX(long regionX, int regionW) {
		if (regionX >= 0) {
			return regionX * REGION_DIMENSION + regionW + 1;
		} else {
			return (regionX + 1) * REGION_DIMENSION - regionW;
		}
	}
	public static long regionYHToChunkY(long regionY, int regionH) {
		if (regionY >= 0) {
			return regionY * REGION_DIMENSION + regionH + 1;
		} else {
			return (regionY + 1) * REGION_DIMENSION - regionH;
		}
	}
	/// <summary>
	/// Position of the chunk inside its region, from 0 to 3. On the positive side it counts upward
	/// from X 1, on the other side downward from X 0. For example, X 4 gives 3 and X -3 gives 3.
	/// </summary>
	public long getRegionW() {
		if (X <= 0) {
			return (X * -1) % REGION_DIMENSION;
		} else {
			return (X - 1) % REGION_DIMENSION;
		}
	}
	public long getRegionH() {
		if (Y <= 0) {
			return (Y * -1) % REGION_DIMENSION;
		} else {
			return (Y - 1) % REGION_DIMENSION;
		}
	}
	
	/// <summary>
	/// Chunks are equal when both coordinates and the world type match. c must not be null.
	/// </summary>
	public bool equals(Chunk c) {
		if (c.X == this.X && c.Y == this.Y && c.world.type == this.world.type) {
			return true;
		}
		return false;
	}
}
