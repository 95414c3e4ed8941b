/*
 * Base for game objects backed by a Unity GameObject: Position reads and writes its transform,
 * unload and destroy both destroy that object by default, and loadResources loads item, mob and
 * projectile resources.
 */
using System;
using UnityEngine;


abstract public class Entity {
	public string Name {
		get;
		set;
	}
	
	public virtual Vector3 Position {
		get {
			return gameObject.transform.position;
		}
		set {
			gameObject.transform.position = value;
		}
	}
	
	public GameObject gameObject {
		get;
		set;
	}
	
	public Entity(float X, float Y) {
		Name = string.Empty;
	}

    virtual public void fixedUpdate() {

    }

    virtual public void unload() {
		UnityEngine.Object.Destroy (gameObject);
	}
    
    virtual public void destroy() {
        unload();
	}

    virtual public void spawnGameObject(float X, float Y) {

	}
	
	public static void loadResources()
	{
		Item.loadResources();

        Mob.loadResources();
        Projectile.loadResources();
	}
}
