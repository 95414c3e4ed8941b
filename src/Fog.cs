/*
 * Wraps the object drawn over one tile. Its Level 0 hides the object, while 1 and 2 show fog
 * textures at index 0 and 1.
 */
using UnityEngine;

public class Fog {
	public GameObject gameObject;
	
	private int level = 2;
	public int Level {
		get {
			return level;
		}
		// Setting Level before the object exists only stores the value. spawnGameObject then
		// applies the stored level, 2 by default.
		set {
			this.level = value;
			if (gameObject != null) {
				if (level == 0) {
					gameObject.renderer.enabled = false;
				} else {
					gameObject.renderer.material.mainTexture = Tile.textures[Tile.Type.fog][level - 1];
					gameObject.renderer.enabled = true;
				}
			}
		}
	}
	public void spawnGameObject(float X, float Y) {
		gameObject = Utility.createBox("fog", Tile.material, new Vector3(X, 0, Y), Utility.VECT_FOG_LAYER, Utility.BLOCK_SCALE_V3);
		gameObject.renderer.material.mainTexture = Tile.textures[Tile.Type.fog][level - 1];
	}
	
	public void destroy() {
		UnityEngine.Object.Destroy(gameObject);
	}
}
