// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		bool active = true;

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;

		GameObject() { Engine.objects.Add(this); }

		public GameObject(string name, params Type[] components) : this() {
			this.name = name;
			transform = new Transform { gameObject = this };
			this.components.Add(transform);
			foreach (Type type in components) AddComponent(type);
		}

		/// <summary>A GameObject with no components yet, for Instantiate.</summary>
		internal static GameObject Bare(string name, bool active) => new GameObject { name = name, active = active };

		/// <summary>A template (Player.Prefab) or an object under one: no messages, no searches.</summary>
		internal bool IsTemplate {
			get {
				Transform t = transform;
				while (t.parent != null) t = t.parent;
				return t.gameObject.template;
			}
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adding a RectTransform replaces the Transform, as Unity does.</summary>
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is Transform t) {
				t.TakeOver(transform);
				components[0] = transform = t;
				return t;
			}
			Engine.Fill(c, 0);
			components.Add(c);
			if (c is Behaviour b) {
				Engine.behaviours.Add(b);
				Engine.Sync(b);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}

		/// <summary>Self first, then depth first in creation order; active objects only unless asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list) {
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components)
				if (c is T t) list.Add(t);
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, includeInactive, list);
		}
	}
}
