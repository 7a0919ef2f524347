// Stand-in for the Unity engine: the player loop that the Unity player runs. It is not part of
// Unity's API; the host program drives it frame by frame and builds each scene that is loaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int building;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> doomed = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static GameObject pressed;
		static bool wasDown;

		// Builds the objects of a scene by name; Application.LoadLevel calls it.
		public static Action<string> sceneBuilder = name => { };
		public static List<string> levels = new List<string>();
		internal static string pendingLevel;
		public static bool quit;

		public static void Reset()
		{
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			doomed = new List<Object>();
			building = 0;
			pressed = null;
			wasDown = false;
			pendingLevel = null;
			quit = false;
			Time.time = 0;
			Time.frameCount = 0;
			Input.Clear();
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(go => !go.destroyed).ToList(); }

		// Objects made inside build get their Awake once all of them and their fields are set, as a
		// scene's objects do when it loads.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			foreach (GameObject go in Live()) if (go.transform.parent == null) Activate(go, false);
		}

		// A prefab: a tree that lives outside the scene, to be copied by Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
			return go;
		}

		public static void Frame()
		{
			WWW.Settle();
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Mouse();
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.awoken && !b.started))
			{
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Call(mb, "Update");
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.wait()) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			EndFrame();
			Input.held = new HashSet<KeyCode>(Input.keys);
			Input.keys.Clear();
			Input.scroll = 0;
		}

		// The host's touch: the engine sends OnMouseDown, OnMouseDrag and OnMouseUp to the object
		// under the pointer.
		static void Mouse()
		{
			if (Input.mouseDown && !wasDown)
			{
				pressed = Input.target;
				if (pressed) Send(pressed, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
			}
			else if (Input.mouseDown && pressed) Send(pressed, "OnMouseDrag", null, false, SendMessageOptions.DontRequireReceiver);
			else if (!Input.mouseDown && wasDown && pressed) Send(pressed, "OnMouseUp", null, false, SendMessageOptions.DontRequireReceiver);
			wasDown = Input.mouseDown;
		}

		static void EndFrame()
		{
			foreach (Object o in doomed.ToList()) DestroyNow(o);
			doomed.Clear();
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Live().Where(go => go.transform.parent == null && !go.persistent)) DestroyNow(go);
			Application.loadedLevelName = level;
			int index = levels.IndexOf(level);
			Build(() => sceneBuilder(level));
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnLevelWasLoaded", index, true);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Live().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			Call(mb, "OnEnable");
		}

		// Awake for what has not woken yet; OnEnable again for the rest when it is reactivated.
		internal static void Activate(GameObject go, bool reenable = true)
		{
			if (building > 0 || !go.activeInHierarchy || !objects.Contains(go)) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!mb.awoken) Awake(mb);
				else if (reenable) Call(mb, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject, reenable);
		}

		internal static void Deactivate(GameObject go)
		{
			// Every woken behaviour in the tree gets OnDisable, including those under children
			// that were already inactive. Unity calls it only on behaviours that were active and
			// enabled.
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.awoken)) Call(mb, "OnDisable");
		}

		internal static void Destroy(Object o)
		{
			if (o) doomed.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && c.gameObject.activeInHierarchy) Call((MonoBehaviour)c, "OnDisable");
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy) Deactivate(go);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Call(mb, "OnDestroy");
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			co.Step();
			return co;
		}

		// A method of the script's own classes, public or not, with at most one parameter.
		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		static bool Call(MonoBehaviour mb, string name, object value = null, bool hasValue = false)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			Invoke(mb, m, value, hasValue);
			return true;
		}

		// The value goes to a method that takes one, converted as Unity does for numbers; a method
		// that returns IEnumerator is started as a coroutine.
		static void Invoke(Component c, MethodInfo m, object value, bool hasValue)
		{
			ParameterInfo[] p = m.GetParameters();
			object[] args = null;
			if (p.Length == 1)
			{
				Type type = p[0].ParameterType;
				if (!hasValue || value == null) value = type.IsValueType ? Activator.CreateInstance(type) : null;
				else if (!type.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, type);
				args = new[] { value };
			}
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Method(mb.GetType(), method);
				if (m == null) continue;
				received = true;
				Invoke(mb, m, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Serialized fields: public, not [NonSerialized]; references into the copied tree are remapped.
		internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v = f.GetValue(from);
					var array = v as Object[];
					if (array != null)
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++) copy[i] = Remap(copy[i], map);
						v = copy;
					}
					else if (v is Object) v = Remap((Object)v, map);
					f.SetValue(to, v);
				}
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object copy;
			return !ReferenceEquals(o, null) && map.TryGetValue(o, out copy) ? copy : o;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal Func<bool> wait = () => true;

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
				done = true;
				return;
			}
			object y = routine.Current;
			if (y is WaitForSeconds)
			{
				float until = Time.time + ((WaitForSeconds)y).seconds;
				wait = () => Time.time >= until;
			}
			else if (y is Coroutine) wait = () => ((Coroutine)y).done;
			else if (y is WWW) wait = () => ((WWW)y).isDone;
			else
			{
				int frame = Time.frameCount;
				wait = () => Time.frameCount > frame;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
