/*
 * Shared game constants and small helpers: direction vectors and byte codes, object scales,
 * vertical layer offsets, and the inventory and knock-back limits. The helpers build textured
 * cubes, attach audio sources, pick animation frames, roll random directions and measure distance
 * between entities.
 */
using UnityEngine;

public static class Utility {
	
	/// <summary>
	/// Up maps to negative z and left to positive x, so the world is viewed from above with y as
	/// height.
	/// </summary>
	public static readonly Vector3 VECT_UP = new Vector3(0, 0, -1);
	public static readonly Vector3 VECT_DOWN = new Vector3(0, 0, 1);
	public static readonly Vector3 VECT_LEFT = new Vector3(1,0,0);
	public static readonly Vector3 VECT_RIGHT = new Vector3(-1,0,0);
	
	public static readonly int CHUNK_LOAD_RANGE = 3;
	
	public static readonly int BLOCK_SCALE = 16;
	public static readonly int ITEM_SCALE = 8;
	public static readonly Vector3 ITEM_SCALE_V3 = new Vector3(ITEM_SCALE, ITEM_SCALE, ITEM_SCALE);
	public static readonly Vector3 ITEM_TARGET_SCALE_V3 = new Vector3(10, 10, 10);
	public static readonly Vector3 BLOCK_SCALE_V3 =  new Vector3(BLOCK_SCALE, BLOCK_SCALE, BLOCK_SCALE) ;
	
	public static readonly int MOB_SMALL_SCALE = 8;
	public static readonly Vector3 MOB_SMALL_SCALE_V3 = new Vector3(MOB_SMALL_SCALE, MOB_SMALL_SCALE, MOB_SMALL_SCALE);
	public static readonly int MOB_MEDIUM_SCALE = 16;
	public static readonly Vector3 MOB_MEDIUM_SCALE_V3 = new Vector3(MOB_MEDIUM_SCALE, MOB_MEDIUM_SCALE, MOB_MEDIUM_SCALE);
	public static readonly int MOB_LARGE_SCALE = 24;
	public static readonly Vector3 MOB_LARGE_SCALE_V3 = new Vector3(MOB_LARGE_SCALE, MOB_LARGE_SCALE, MOB_LARGE_SCALE);
	
	public static readonly int PROJECTILE_SCALE = 8;
	public static readonly Vector3 PROJECTILE_SCALE_V3 = new Vector3(PROJECTILE_SCALE,PROJECTILE_SCALE,PROJECTILE_SCALE);
	
	/// <summary>
	/// A chunk's world size is Chunk.DIMENSION blocks of 16 units each.
	/// </summary>
	public static readonly int CHUNK_SCALE = Chunk.DIMENSION * BLOCK_SCALE;
	public static readonly Vector3 CHUNK_SCALE_V3 = new Vector3(CHUNK_SCALE, CHUNK_SCALE, CHUNK_SCALE);
	
	/// <summary>
	/// Visuals are stacked by height: blocks at 4, items at 5 with their UI at 5.5, mobs at 6, and
	/// the player's head and tool just above at 6.1 and 6.2.
	/// </summary>
	public static readonly Vector3 VECT_TILE_LAYER = new Vector3(0, 0, 0);
	public static readonly Vector3 VECT_MOB_LAYER = new Vector3(0,6,0);
	public static readonly Vector3 VECT_PLAYER_HEAD_LAYER = new Vector3(0,6.1f,0);
	public static readonly Vector3 VECT_PLAYER_TOOL_LAYER = new Vector3(0,6.2f, 0);
	public static readonly Vector3 VECT_BLOCK_LAYER = new Vector3(0, 4, 0);
	public static readonly Vector3 VECT_CAMERA_LAYER = new Vector3(0, 100, 0);
	public static readonly Vector3 VECT_ITEM_LAYER = new Vector3(0,5,0);
	public static readonly Vector3 VECT_ITEM_UI_LAYER = new Vector3(0,5.5f,0);
	public static readonly Vector3 VECT_FOG_LAYER = new Vector3(0,20,0);
	
	/// <summary>
	/// Directions are numbered DOWN 0, RIGHT 1, UP 2, LEFT 3, the same 0 to 3 range that
	/// getRandomDirection draws from.
	/// </summary>
	public static readonly byte UP = 2;
	public static readonly byte DOWN = 0;
	public static readonly byte LEFT = 3;
	public static readonly byte RIGHT = 1;
	
	public static readonly int PLAYER_MAX_INVENTORY = 8;
	
	public static readonly int KNOCK_BACK_DISTANCE = 4;
	
	public static GameObject createBox (string name, Material material, Vector3 position, Vector3 layer, Vector3 size) {
			GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		
		cube.name = name;
		
		cube.transform.localScale = size;
		
		// A fresh primitive has no rotation, so the two local translations simply add, and the
		// cube ends at layer plus position.
		cube.transform.Translate(layer);
		cube.transform.Translate(position);
		
		cube.renderer.material = material;
		
		return cube;
	}
	
	public static void addAudioSource(GameObject o) {
		o.AddComponent<AudioSource>();
		
		// The audio fades linearly to silence at 256 units.
		o.audio.maxDistance = 256;
		o.audio.rolloffMode = AudioRolloffMode.Linear;
	}
	
	/// <summary>
	/// Picks a frame from 0 to frames-1. Time is scaled to hundredths, wrapped into a cycle of
	/// cycle steps, and each frame covers cycle/frames steps. For example, time 1.23, cycle 50,
	/// frames 5: 123 % 50 is 23, divided by 10 gives frame 2. cycle must be positive.
	/// </summary>
	public static int animate (float time, int cycle, int frames) {
		int local_time = (int)(time * 100);
		
		return (int) ((local_time % cycle) / ((float) cycle / frames));
	}
	
	/// <summary>
	/// Gives a per-step chance p with (1 - p) to the power time equal to one half. For example,
	/// time 1 gives 0.5 and time 2 gives about 0.293. A time of 0 gives 1.
	/// </summary>
	public static double MTTH(float time) {
		return 1 - Mathf.Pow(2, -1 / time);
	}
	
	/// <summary>
	/// Picks a direction at right angles to d, either way with equal odds.
	/// </summary>
	public static byte getRandomAdjDirection(byte d) {
		if (d == UP || d == DOWN) {
			return (Random.value > 0.5) ? LEFT : RIGHT;
		}
		
		return (Random.value > 0.5) ? UP : DOWN;
	}
	
	/// <summary>
	/// One of the four directions other than d: the loop re-rolls while the roll equals d.
	/// </summary>
	public static byte getRandomDirection(byte d) {
		// The integer Random.Range excludes its upper bound, so rolls fall in 0 to 3.
		byte rand = (byte)Random.Range(0, 4);
		
		while (rand == d) {
			rand = (byte)Random.Range(0, 4);
		}
		
		return rand;
	}
	
	public static float distance(Entity e1, Entity e2) {
		// The result is the straight-line distance between the two entities' world positions.
		return System.Math.Abs((e1.gameObject.transform.position - e2.gameObject.transform.position).magnitude);
	}
}
