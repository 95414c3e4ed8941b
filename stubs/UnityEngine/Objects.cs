// Stand-in for the Unity engine: objects, game objects and their components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null)) Engine.pendingDestroys.Add(o);
		}

		public static Object Instantiate(Object original)
		{
			Texture2D t = original as Texture2D;
			if (t == null) throw new NotSupportedException("the stand-in instantiates textures only");
			Texture2D copy = new Texture2D(t.width, t.height);
			Array.Copy(t.pixels, copy.pixels, t.pixels.Length);
			copy.name = t.name + "(Clone)";
			return copy;
		}

		internal virtual void OnDestroyed() { destroyed = true; }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public enum PrimitiveType { Cube }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		// Finds the project's component type by its name.
		public Component AddComponent(string typeName)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = asm.GetType(typeName);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return Add((Component)Activator.CreateInstance(t));
			}
			throw new ArgumentException("no component type named " + typeName);
		}

		private Component Add(Component c)
		{
			c.owner = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return (T)c;
			}
			return null;
		}

		// A cube with its own material and a box collider of size 1.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject o = new GameObject(type.ToString());
			o.AddComponent<Renderer>().material = new Material();
			o.AddComponent<BoxCollider>();
			return o;
		}

		internal override void OnDestroyed()
		{
			if (destroyed) return;
			Transform t = transform;
			base.OnDestroyed();
			foreach (Component c in components) c.OnDestroyed();
			foreach (Transform child in t.children.ToArray()) child.gameObject.OnDestroyed();
			t.parent = null;
		}
	}

	// Position only: children keep their offset from the parent and so follow it.
	public class Transform : Component
	{
		private Vector3 local;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		// The world position stays when the parent changes.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public void Translate(Vector3 v) { position = position + v; }

		internal Vector3 lossyScale {
			get {
				Vector3 s = localScale;
				for (Transform p = parentTransform; p != null; p = p.parentTransform) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		private Material own;
		public bool enabled = true;

		// Each renderer holds its own copy of the material it is given.
		public Material material {
			get { return own; }
			set { own = value == null ? null : new Material(value); }
		}
	}

	public class Collider : Component
	{
		internal Vector3 colliderSize = new Vector3(1, 1, 1);

		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(colliderSize.x * Math.Abs(s.x), colliderSize.y * Math.Abs(s.y), colliderSize.z * Math.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get { return colliderSize; } set { colliderSize = value; } }
	}

	public class Camera : Behaviour
	{
		private static Camera first;

		public Camera() { if (first == null) first = this; }

		public static Camera main { get { return first; } }
	}

	public class AudioClip : Object
	{
		internal float length;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	// Plays nothing: a played clip is printed by name and counts as playing for its length in
	// game time.
	public class AudioSource : Behaviour
	{
		private float endTime = -1f;

		public AudioClip clip;
		public bool loop;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get { return loop ? endTime >= 0f : Time.time < endTime; } }

		public void PlayOneShot(AudioClip c) { Start(c); }
		public void Play() { Start(clip); }
		public void Stop() { endTime = -1f; }

		private void Start(AudioClip c)
		{
			if (c == null) return;
			Engine.Sound(c.name);
			endTime = Time.time + c.length;
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public class GUISkin : Object { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGBA32 = 4 }

	// Pixel storage, rows from the bottom; coordinates outside the texture wrap (repeat mode).
	public class Texture2D : Texture
	{
		internal Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		private int Index(int x, int y)
		{
			x %= width; if (x < 0) x += width;
			y %= height; if (y < 0) y += height;
			return y * width + x;
		}

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { pixels[Index(x, y)] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void Apply() { }

		// As in the engine, the contents are undefined afterwards: here they are cleared.
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}
	}
}
