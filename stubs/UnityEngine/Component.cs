// Stand-in for the Unity engine: Component and Behaviour.
using System;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		internal bool on = true;
		// awake: Awake sent; live: OnEnable sent and no OnDisable since; started: Start sent
		[NonSerialized] internal bool awake, live, started;

		/// <summary>A change while the object is active sends OnEnable or OnDisable.</summary>
		public bool enabled {
			get => on;
			set { if (on == value) return; on = value; Engine.Sync(this); }
		}
		public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
	}
}
