// Stand-in for the Unity engine: Object (null once destroyed, Destroy, Instantiate, FindObjectOfType).
using System;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj != null) Engine.toDestroy.Add(obj);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
			=> Engine.Clone(original, parent, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> Engine.Clone(original, parent, true, position, rotation);

		/// <summary>Only objects of the loaded scene that are active in the hierarchy (no templates).</summary>
		public static Object FindObjectOfType(Type type) {
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.activeInHierarchy && !g.IsTemplate)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}
}
