// Stand-in for the Unity engine: the inside of the player loop (scene objects, messages, frames, Invoke, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	internal sealed class InvokeEntry {
		internal MonoBehaviour target;
		internal string method;
		internal double due;
		internal float repeat;
		internal long order;
	}

	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();     // creation order
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static List<Action> nextFrame = new List<Action>();
		internal static int frame, sceneToLoad = -1;
		internal static bool loading; // a scene is being built: messages held
		static long invokeOrder;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// ---- messages

		/// <summary>The method with no parameters on the most derived type, private included, searched up to MonoBehaviour.</summary>
		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Sends a message to a MonoBehaviour if it has that method; an exception is logged, as Unity does.</summary>
		internal static bool Send(Behaviour b, string name) {
			if (!(b is MonoBehaviour)) return false;
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			// A message method that returns IEnumerator is called here, but its iterator is
			// dropped, so an IEnumerator Start runs none of its body; Unity instead starts such a
			// Start as a coroutine.
			Safe(() => m.Invoke(b, null));
			return true;
		}

		internal static void Safe(Action action) {
			try { action(); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
			catch (Exception e) { Debug.Log(e); }
		}

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state.</summary>
		internal static void Sync(Behaviour b) {
			GameObject go = b.gameObject;
			if (loading || b.destroyed || go.IsTemplate) return;
			if (go.activeInHierarchy && !b.awake) {
				b.awake = true;
				Send(b, "Awake");
			}
			bool on = b.enabled && go.activeInHierarchy && !b.destroyed;
			if (on && !b.live) {
				b.live = true;
				Send(b, "OnEnable");
			} else if (!on && b.live) {
				b.live = false;
				Send(b, "OnDisable");
			}
			if (!go.activeInHierarchy)
				foreach (Coroutine co in coroutines)
					if (co.owner == b) co.done = true;
		}

		internal static void Sync(GameObject go) {
			foreach (GameObject g in Tree(go))
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b) Sync(b);
		}

		/// <summary>The object and everything under it, depth first.</summary>
		internal static List<GameObject> Tree(GameObject go, List<GameObject> list = null) {
			list = list ?? new List<GameObject>();
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Tree(child.gameObject, list);
			return list;
		}

		// ---- frames

		internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat) {
			invokes.Add(new InvokeEntry { target = target, method = method, due = Time.now + delay, repeat = repeat, order = invokeOrder++ });
		}

		/// <summary>Start, Update, due Invokes and coroutines, animators, LateUpdate, end of frame.</summary>
		internal static void Step() {
			frame++;
			Time.deltaTime = (float)Time.Frame * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.unscaled += Time.Frame;
			Input.NextFrame();

			foreach (Behaviour b in behaviours.ToArray())
				if (b.live && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			List<Action> actions = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action action in actions) Safe(action);
			Each("Update");

			foreach (InvokeEntry e in invokes.Where(e => e.due <= Time.now + 1e-6).OrderBy(e => e.due).ThenBy(e => e.order).ToList()) {
				if (!invokes.Contains(e)) continue;
				if (e.repeat > 0) e.due += e.repeat;
				else invokes.Remove(e);
				if (!Send(e.target, e.method))
					Debug.LogWarning("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready(false)) co.Advance();
			foreach (Behaviour b in behaviours.ToArray())
				if (b is Animator a && a.live) a.Tick();
			Each("LateUpdate");

			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready(true)) co.Advance();
			coroutines.RemoveAll(co => co.done);
			foreach (Object o in toDestroy.ToArray()) Kill(o);
			toDestroy.Clear();
			if (sceneToLoad >= 0) {
				int index = sceneToLoad;
				sceneToLoad = -1;
				Load(index);
			}
		}

		static void Each(string message) {
			foreach (Behaviour b in behaviours.ToArray())
				if (b.live && b.started) Send(b, message);
		}

		// ---- destroy and scenes

		/// <summary>Destroys now: OnDisable to what was enabled, then gone with its children, invokes and coroutines.</summary>
		internal static void Kill(Object o) {
			if (o.destroyed) return;
			List<Component> parts = new List<Component>();
			if (o is GameObject go) {
				List<GameObject> tree = Tree(go);
				go.transform.Attach(null);
				foreach (GameObject g in tree) {
					parts.AddRange(g.components);
					g.destroyed = true;
				}
			} else {
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				parts.Add(c);
			}
			// Only OnDisable is sent, and only to behaviours that were live; unlike Unity, this
			// stub sends no OnDestroy message to destroyed behaviours.
			foreach (Component c in parts) {
				if (c is Behaviour b && b.live) {
					b.live = false;
					Send(b, "OnDisable");
				}
				c.destroyed = true;
			}
			invokes.RemoveAll(e => e.target.destroyed);
			foreach (Coroutine co in coroutines)
				if (co.owner.destroyed) co.done = true;
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void Unload() {
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) Kill(g);
			invokes.Clear();
			coroutines.Clear();
			toDestroy.Clear();
		}

		/// <summary>Destroys the scene, builds the next with messages held, then Awake/OnEnable in creation order.</summary>
		internal static void Load(int index) {
			Unload();
			Time.levelLoad = Time.now;
			loading = true;
			try { scenes[index](); }
			finally { loading = false; }
			foreach (Behaviour b in behaviours.ToArray()) Sync(b);
		}

		internal static void Reset() {
			Unload();
			scenes.Clear();
			nextFrame.Clear();
			frame = 0;
			sceneToLoad = -1;
			Time.now = Time.unscaled = Time.levelLoad = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Reset();
			PlayerPrefs.Reset();
		}

		// ---- serialized fields: AddComponent defaults and Instantiate copies

		static IEnumerable<FieldInfo> Fields(Type type, BindingFlags visibility) {
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.DeclaredOnly | visibility))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		/// <summary>Non-Object classes that Unity's serializer keeps: UnityEvent, AnimationCurve, [Serializable] classes of the game.</summary>
		static bool Serializable(Type t) =>
			t == typeof(UnityEvent) || t == typeof(AnimationCurve) ||
			t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System.") && t.GetConstructor(Type.EmptyTypes) != null;

		/// <summary>Null public fields of serializable types get empty values ("" , empty arrays and lists, new instances).</summary>
		internal static void Fill(object o, int depth) {
			foreach (FieldInfo f in Fields(o.GetType(), BindingFlags.Public)) {
				Type t = f.FieldType;
				if (f.IsInitOnly || f.GetValue(o) != null) continue;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
					: IsList(t) || Serializable(t) ? Activator.CreateInstance(t) : null;
				if (v == null) continue;
				f.SetValue(o, v);
				if (Serializable(t) && depth < 7) Fill(v, depth + 1);
			}
		}

		static readonly object Keep = new object();

		/// <summary>
		/// A field value for the clone: Objects of the cloned hierarchy map to their clones, delegates on them are
		/// rebound, arrays, lists and serializable classes are copied; other classes are not copied (Keep).
		/// </summary>
		static object Copy(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object clone) ? clone : o;
			if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
			Type t = v.GetType();
			if (v is Array a) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Element(a.GetValue(i), map), i);
				return n;
			}
			if (IsList(t)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Element(e, map));
				return n;
			}
			if (!Serializable(t)) return Keep;
			object copy = Activator.CreateInstance(t);
			CopyFields(v, copy, map);
			return copy;
		}

		static object Element(object e, Dictionary<object, object> map) {
			object c = Copy(e, map);
			return c == Keep ? e : c;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(from.GetType(), BindingFlags.Public | BindingFlags.NonPublic)) {
				object v = Copy(f.GetValue(from), map);
				if (v != Keep) f.SetValue(to, v);
			}
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map) {
			GameObject g = GameObject.Bare(source.name, source.activeSelf);
			map[source] = g;
			foreach (Component c in source.components) {
				Component k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
				if (k is Transform t) g.transform = t;
				if (k is Behaviour b) {
					b.on = ((Behaviour)c).on;
					behaviours.Add(b);
				}
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.Attach(g.transform);
			return g;
		}

		/// <summary>Instantiate: the whole hierarchy, fields copied; Awake/OnEnable before it returns.</summary>
		internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component c) CopyFields(c, pair.Value, map);
			root.transform.Attach(parent);
			if (place) {
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			Sync(root);
			return (T)map[original];
		}
	}
}
