// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// Their lifecycle (Awake, Start, Update, coroutines, scene loads) is run by Engine, the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's null: a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			// Any object marks its whole root tree persistent here, while Unity applies
			// DontDestroyOnLoad only to root objects (or components on them) and only warns for
			// others.
			go.transform.root.gameObject.persistent = true;
		}

		// Active objects whose component is of that type, in an array of that element type.
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.Live().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c)).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}

		// Copies the whole tree with its components and their serialized fields; references that
		// point inside the tree are pointed at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			Engine.building++;
			// Only a GameObject is accepted here: a component passed as the original fails this
			// cast, while Unity clones that component's game object and returns the copied
			// component.
			GameObject copy = Clone((GameObject)original, null, map);
			Engine.building--;
			foreach (var pair in map)
				if (pair.Key is Component) Engine.CopyFields(pair.Key, pair.Value, map);
			copy.name = original.name + "(Clone)";
			// The rotation argument is ignored in this stub, while Unity gives the copy that
			// rotation.
			copy.transform.position = position;
			Engine.Activate(copy);
			return copy;
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.parent = parent;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
				map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool persistent;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			else if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour && Engine.building == 0 && activeInHierarchy) Engine.Awake((MonoBehaviour)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children
				.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}

		public void SendMessage(string method) { Engine.Send(this, method, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { Engine.Send(this, method, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { Engine.Send(this, method, null, false, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { Engine.Send(this, method, value, true, options); }

		// A name finds an active object of that name; a path "A/B" starts at a root object.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.Live())
			{
				if (go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null)) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Live().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	// Positions add up along the parents; rotation and scale stay local.
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 position
		{
			// World position here is the plain sum of local positions, so parent rotation and
			// scale have no effect, unlike Unity, which rotates and scales a child's offset by its
			// parents.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Each part of the path names a child, active or not.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			localEulerAngles = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg,
				Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}
}
