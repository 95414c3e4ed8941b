/*
 * Keeps the loaded chunks in a ChunkHash along with the projectiles, mob packs, lone mobs and
 * player, and drives them all each frame. Chunks are generated into the hash first, and
 * buildChunks then spawns their tile and block game objects once per chunk. update resolves
 * projectile hits and expiry into dropped items, updates chunks, wraps lone mobs into one-mob
 * packs and prunes packs, while fixedUpdate only forwards to the same objects. Tile lookups map
 * world positions to chunk and cell indices on a mirrored x axis, and neighbour lookups cross
 * chunk borders. prepareUnload and then unload tear everything down.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class World
{
	public enum Type { overworld, underworld }
	/// <summary>
	/// Passed to ChunkHash, and also the range of indices every loop walks with get(i); each index
	/// yields a LinkedList of chunks, possibly empty.
	/// </summary>
	public static readonly int LOADED_CHUNKS_SIZE = 100;

	public ChunkHash loadedChunks;
	public List<Projectile> projectiles;
	public List<Pack> packs;
	public List<NPC> loneMobs;
	public Player player;
	public Type type;
	public string name;
	public bool needToAutoTile;


	public World (string name, Type type)
	{
		this.name = name;
		this.type = type;
		this.projectiles = new List<Projectile>();
		this.packs = new List<Pack>();
		this.loneMobs = new List<NPC> ();
		this.loadedChunks = new ChunkHash(LOADED_CHUNKS_SIZE);
	}
	
	
	public void initializeWorld (int x, int y)
	{                     
		// The loops run from -4 to 3, so 8 by 8 = 64 chunks are generated around (x, y), always
		// with the overworld generator whatever the type.
		int loadRadius = 4;
		for (int i = -loadRadius; i < loadRadius; i++) {
			for(int j=-loadRadius; j < loadRadius; j++) {
				this.loadedChunks.add( WorldGenerator.generateOverworldChunk(this, j+x, i+y) );
			}
		}
		
		//build chunks
		for(int i=0; i < LOADED_CHUNKS_SIZE; i++) {
			// Building comes only after every chunk is in the hash; buildChunks skips chunks whose
			// built flag is already set.
			LinkedList<Chunk> list = this.loadedChunks.get(i);
			if(list.Count > 0) {
				buildChunks( list );
			}
		}
	}
	
	public void buildLoadedChunks()
	{
		// With a radius of 0 the generation loops run zero times, so only chunks already in the
		// hash get built.
		int loadRadius = 0;
		for (int i = -loadRadius; i < loadRadius; i++) {
			for(int j=-loadRadius; j < loadRadius; j++) {
				if(this.type == Type.overworld)
					this.loadedChunks.add( WorldGenerator.generateOverworldChunk(this, j, i) );
				else
					this.loadedChunks.add( WorldGenerator.generateUnderworldChunk(this, j, i) );
			}
		}
		
		//build chunks
		for(int i=0; i < LOADED_CHUNKS_SIZE; i++) {
			LinkedList<Chunk> list = this.loadedChunks.get(i);
			if(list.Count > 0) {
				buildChunks( list );
			}
		}
	}
	
	public void update ()
	{
		// Without a player nothing in the world is updated.
		if(player == null)
			return;
		player.update();
		
		List<Projectile> toRemove = new List<Projectile>();
		// Projectiles cannot be removed from the list inside this foreach, so the ones flagged
		// here are removed after the loop.
		foreach(Projectile p in projectiles) {
			object obj;
			
			p.update();
			// A non-null hit ends the projectile: a Block drops it as an item on a non-colliding
			// tile, while a Mob takes damage and the item drops only when the random roll beats
			// the break chance.
			obj = Game.checkProjectilesCollision(p);
			if(obj != null) {
				Tile t = getTileAt(p.Position);
				if(obj is Block) {
					if(t != null && !t.Collides)
						t.chunk.Items.Add(new Item(p.type, t.chunk, -p.Position.x, p.Position.z));
				} else if(obj is Mob) {
					Mob mob = (Mob)obj;
					mob.damageMob(p.parent, p.damage);
					if(UnityEngine.Random.value > Projectile.getBreakChance(p.type)) {
						if(t != null && !t.Collides)
							t.chunk.Items.Add(new Item(p.type, t.chunk, -p.Position.x, p.Position.z));
					}
				}
				toRemove.Add(p);
				continue;
			}
			// An expired projectile drops its item and spawns an invisible box carrying a
			// SoundEffect component, but only when it sits on a loaded, non-colliding tile.
			if(p.life <= 0) {
				Tile t = getTileAt(p.Position);
				if(t != null && !t.Collides) {
					t.chunk.Items.Add(new Item(p.type, t.chunk, -p.Position.x, p.Position.z));
					
					GameObject sound = Utility.createBox("sound", Item.material, p.Position, Utility.VECT_BLOCK_LAYER, Utility.MOB_SMALL_SCALE_V3);
					sound.renderer.enabled = false;
					sound.AddComponent("SoundEffect");
				}
				toRemove.Add(p);
			}
		}
		
		foreach(Projectile p in toRemove) {
			p.destroy();
			projectiles.Remove(p);
		}
		
		// Chunks update after the projectile pass, so items dropped this frame are already in
		// their chunk's Items list.
		for(int i=0; i < LOADED_CHUNKS_SIZE; i++) {
			foreach(Chunk chunk in loadedChunks.get(i)) {
				chunk.update();
			}
		}
		
		//convert any lone mobs into packs of one
		List<NPC> removeMobs = new List<NPC>();
		if(loneMobs.Count > 0) {
			// Only converted mobs reach removeMobs; mobs skipped because they already have a pack,
			// and mobs told to die, are left in loneMobs by this pass.
			foreach(NPC mob in loneMobs) {
				//mob has joined another pack on its own, no need for a new one
				if(mob.pack != null) {
					continue;
				}
				Pack.Type packType = Pack.getPackType(mob);
				
				//check if the mob is in special packs...dont convert if it is
				if(packType == Pack.Type.no_type) {
					mob.die();
					continue;
				}
				Tile nearestTile = this.getTileAt(mob.Position);
				//if its in an unloaded chunk, kill it
				if(nearestTile == null) {
					mob.die();
					continue;
				}
				
				// The pack is tied to the chunk under the mob and starts idle, with the mob as its
				// only member.
				Pack p = new Pack(packType, nearestTile.chunk);
				p.state = Pack.State.idle;
				mob.pack = p;
				p.mobs.Add(mob);
				lock(this.packs) this.packs.Add(p);
				removeMobs.Add(mob);
				Debug.Log("loneMob created a new pack! size: " + p.mobs.Count);
			}
		}
		
		//remove all packed npcs
		if(removeMobs.Count > 0) {
			foreach(NPC m in removeMobs) {
				this.loneMobs.Remove(m);
			}
		}
		
		// Only one empty pack is removed per update, the last one found, while every unloaded pack
		// is removed; neither kind is updated.
		Pack removePack = null;
		List<Pack> removeUnloadedPacks = new List<Pack>();
		foreach(Pack p in this.packs) {
			if(p.mobs.Count == 0) {
				removePack = p;
				continue;
			}
			if(p.unloaded) {
				removeUnloadedPacks.Add(p);
				continue;
			}
				
			p.update();
		}
		
		if(removeUnloadedPacks.Count > 0) {
			foreach(Pack p in removeUnloadedPacks) {
				lock(this.packs) this.packs.Remove(p);
			}
		}
		
		if(removePack != null)
			lock(this.packs) this.packs.Remove (removePack);
			
	}
	
	public void fixedUpdate ()
	{
		// Same player guard as update.
		if(player == null)
			return;
		player.fixedUpdate();
		
		foreach(Projectile p in projectiles) {
			p.fixedUpdate();
		}
		
		for(int i=0; i < LOADED_CHUNKS_SIZE; i++) {
			foreach(Chunk chunk in loadedChunks.get(i)) {
				chunk.fixedUpdate();
			}
		}
		
		foreach(Pack p in packs) {
			p.fixedUpdate();
		}
	}
	
	/// <summary>
	/// Runs before unload: it reaches mobs inside packs and the chunks, but not projectiles or lone
	/// mobs.
	/// </summary>
	public void prepareUnload ()
	{
		foreach(Pack pack in packs) {
			foreach(Mob mob in pack.mobs) {
				mob.prepareUnload();
			}
		}
		
		for(int i=0; i < LOADED_CHUNKS_SIZE; i++) {
			foreach(Chunk chunk in loadedChunks.get(i)) {
				chunk.prepareUnload();
			}
		}
	}
	
	public void unload ()
	{
		foreach(Projectile p in projectiles) {
			p.destroy();
		}
		projectiles.Clear();
		
		// Each chunk is unloaded before the hash is cleared, since clearing drops the only
		// references walked here.
		for(int i=0; i < LOADED_CHUNKS_SIZE; i++) {
			foreach(Chunk chunk in loadedChunks.get(i)) {
				chunk.unload();
			}
		}
		loadedChunks.clear();
		
		foreach(Pack p in packs) {
			p.unload();
		}
		lock(packs) packs.Clear();
		
		foreach(NPC lm in loneMobs) {
			lm.unload();
		}
		loneMobs.Clear();
	}
	
	/// <summary>
	/// For each unbuilt chunk, spawns a game object for every one of its DIMENSION squared tiles,
	/// plus one for each cell that has a block. Names join the first texture name, chunk X and Y,
	/// and cell indices. Underworld chunks also get fog, and the built flag keeps a chunk from
	/// being spawned twice.
	/// </summary>
	public void buildChunks (LinkedList<Chunk> chunks)
	{
		foreach(Chunk chunk in chunks) {
			if(chunk.built) continue;
			for(byte i=0; i < Chunk.DIMENSION; i++) {
				for(byte j=0; j < Chunk.DIMENSION;j++) {
					Tile tile = chunk.getTile(i,j);
					string name = Tile.textures[tile.TileType][0].name + "_" + chunk.X + "_" + chunk.Y
						+ "_" + i + "_" + j + " " + tile.debug;
						
					tile.spawnGameObject(name);		
						
					Block block = chunk.getBlock(i,j);
					if(block == null) continue;
					
					string blockName = Block.textures[block.BlockType][0].name + "_" + chunk.X + "_" + chunk.Y
							+ "_" + i + "_" + j;
					block.spawnGameObject(blockName);
				}
			}
			if(this.type == Type.underworld)
				chunk.addFog();
			chunk.built = true;
		}
	}
	/// <summary>
	/// Returns null for a null tile; otherwise the order is north, east, south, west, and an entry
	/// is null when the neighbour's chunk is not loaded.
	/// </summary>
	public Tile[] getTileAdjacents(Tile t)
	{
		if(t == null)
			return null;
		return new Tile[] {getTileNorth(t), getTileEast(t), getTileSouth(t), getTileWest(t)};
	}
	
	public Tile getTileNorth(Tile t)
	{
		Chunk c = t.chunk;
		
		Tile nTile = c.getTile(t.x, t.y+1);
		// When y+1 falls outside the chunk, row 0 of the chunk at Y-1 is used, so chunk Y falls as
		// the local y rises.
		if( nTile == null ) {	//try to adjust for it being out of bounds
			Chunk nChunk = getChunk(c.X, c.Y-1);
			if(nChunk != null)
				nTile = nChunk.getTile(t.x, 0); 
		}
		return nTile;
	}
	
	public Tile getTileEast(Tile t)
	{
		Chunk c = t.chunk;
		
		Tile eTile = c.getTile(t.x+1, t.y);
		// Past the edge, column 0 of the chunk at X-1 is used, matching the negated x in
		// getChunkWorldPosition.
		if( eTile == null ) {	//try to adjust for it being out of bounds
			Chunk eChunk = getChunk(c.X-1, c.Y);
			if(eChunk != null)
				eTile = eChunk.getTile(0, t.y); 
		}
		return eTile;
	}
	
	public Tile getTileSouth(Tile t)
	{
		Chunk c = t.chunk;
		
		Tile sTile = c.getTile(t.x, t.y-1);
		// Past the edge, the last row of the chunk at Y+1 is used.
		if( sTile == null ) {	//try to adjust for it being out of bounds
			Chunk sChunk = getChunk(c.X, c.Y+1);
			if(sChunk != null)
				sTile = sChunk.getTile(t.x, Chunk.DIMENSION-1); 
		}
		return sTile;
	}
	
	public Tile getTileWest(Tile t)
	{
		Chunk c = t.chunk;
		
		Tile wTile = c.getTile(t.x-1, t.y);
		// Past the edge, the last column of the chunk at X+1 is used.
		if( wTile == null ) {	//try to adjust for it being out of bounds
			Chunk wChunk = getChunk(c.X+1, c.Y);
			if(wChunk != null)
				wTile = wChunk.getTile(Chunk.DIMENSION-1, t.y); 
		}
		return wTile;
	}
	
	//accepts world coordinates
	public Chunk getChunk (long x, long y)
	{
		return loadedChunks.get(x, y);
	}

	public bool removeChunk (Chunk c)
	{
		if(c == null)
			return false;
		c.unload();
		// The chunk is unloaded even when the hash then reports it was not found.
		return loadedChunks.remove(c);
	}

	//returns a chunk's position based on its relative grid coordinate
	public static Vector2 getChunkWorldPosition (long x, long y)
	{
		// Grid x is negated, so higher chunk X lies further toward negative world x.
		return new Vector2(){x = -x * Utility.CHUNK_SCALE, y=y * Utility.CHUNK_SCALE};
	}
	
	//returns a chunk's coordinate at a specified point in the world
	public static Point getChunkCoordinateAt (Vector3 pos)
	{
		// Shifts by half a block, divides by the chunk size, floors and adds 1. With BLOCK_SCALE 1
		// and CHUNK_SCALE 8, x = 4.5 gives floor(4 / 8) + 1 = 1, and x = 0.5 gives floor(0) + 1 =
		// 1.
		return new Point((int)Math.Floor((pos.x - Utility.BLOCK_SCALE/2)/Utility.CHUNK_SCALE)+1, (int)Math.Floor((pos.z - Utility.BLOCK_SCALE/2)/Utility.CHUNK_SCALE)+1);
	}
	
	//returns the tile at a specific position in the world
	public Tile getTileAt (Vector3 pos)
	{
		Vector3 worldPos = new Vector3(pos.x, pos.y, pos.z);
		Point chunkCoords = getChunkCoordinateAt(worldPos);
		
		// Negating the rounded coordinate matches the mirrored x axis. C# % keeps the sign of the
		// dividend, so a negative remainder is wrapped into 0..DIMENSION-1 below. With DIMENSION
		// 8, a remainder of -3 becomes 5.
		int tile_x = -(int)(Math.Round(worldPos.x / Utility.BLOCK_SCALE)) % Chunk.DIMENSION;
		int tile_z = -(int)(Math.Round(worldPos.z / Utility.BLOCK_SCALE)) % Chunk.DIMENSION;
		
		if(tile_x < 0) tile_x = Chunk.DIMENSION + tile_x;
		if(tile_z < 0) tile_z = Chunk.DIMENSION + tile_z;
		
		// Returns null for positions over unloaded chunks; callers use that to drop items or kill
		// mobs.
		Chunk c = getChunk(chunkCoords.x, chunkCoords.y);
		if(c==null)
			return null;
		return c.getTile(tile_x, tile_z);
	}
	
	/// <summary>
	/// Scans the chunk row by row and returns the first free tile, not the closest one, that
	/// doesn't overlap the player and whose four neighbours are free. For space steps, each arm
	/// must also stay free and clear of pack mobs and the player. Returns null if no tile
	/// qualifies.
	/// </summary>
	public Tile findNearestSpawn (Chunk c, int space)
	{
		for(int i=0; i < Chunk.DIMENSION; i++) {
			for(int j=0; j < Chunk.DIMENSION; j++) {
				Tile center = c.getTile(j,i);
				if(center == null || center.Collides || (center.Block != null && center.Block.Collides))
					continue;
					
				if(player != null && player.gameObject != null && center.gameObject.collider.bounds.Intersects(player.gameObject.collider.bounds))
					continue;
				
				//no point in looking if all adjacent tiles are not available either
				Tile[] adjacentTiles = getTileAdjacents(center);
				foreach(Tile t in adjacentTiles) {
					if(t == null || t.Collides || (t.Block != null && t.Block.Collides)) {
						goto _OUTER_LOOP;	//C# has no continue of outer loop
					}
				}
				Tile ntile = adjacentTiles[0];
				Tile etile = adjacentTiles[1];
				Tile stile = adjacentTiles[2];
				Tile wtile = adjacentTiles[3];
				
				// With space 0 only the immediate neighbours are checked.
				for(int k=0; k < space; k++) {
					
					// Each arm moves one tile further in its own direction; an arm that became
					// null has already jumped to the label, so none is null here.
					ntile = getTileAdjacents(ntile)[0];
					etile = getTileAdjacents(etile)[1];
					stile = getTileAdjacents(stile)[2];
					wtile = getTileAdjacents(wtile)[3];
					if(ntile == null || ntile.Collides || (ntile.Block != null && ntile.Block.Collides) ||
						etile == null || etile.Collides || (etile.Block != null && etile.Block.Collides) ||
						stile == null || stile.Collides || (stile.Block != null && stile.Block.Collides) ||
						wtile == null || wtile.Collides || (wtile.Block != null && wtile.Block.Collides))
						goto _OUTER_LOOP;
				
					foreach(Pack p in packs) {
						foreach(Mob m in p.mobs) {
							// Only mobs inside packs are tested; lone mobs are not.
							if(ntile.gameObject.collider.bounds.Intersects(m.gameObject.collider.bounds) ||
								etile.gameObject.collider.bounds.Intersects(m.gameObject.collider.bounds) ||
								stile.gameObject.collider.bounds.Intersects(m.gameObject.collider.bounds) ||
								wtile.gameObject.collider.bounds.Intersects(m.gameObject.collider.bounds))
										goto _OUTER_LOOP;
						}
					}
					
					if(player != null && player.gameObject != null && (ntile.gameObject.collider.bounds.Intersects(player.gameObject.collider.bounds) ||
								etile.gameObject.collider.bounds.Intersects(player.gameObject.collider.bounds) ||
								stile.gameObject.collider.bounds.Intersects(player.gameObject.collider.bounds) ||
								wtile.gameObject.collider.bounds.Intersects(player.gameObject.collider.bounds)))
										goto _OUTER_LOOP;
				}
				return c.getTile(j,i);
				_OUTER_LOOP:;
			}
		}
		return null;
	}
}
