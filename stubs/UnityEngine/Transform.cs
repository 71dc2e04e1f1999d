// Stand-in for the Unity engine: Transform and RectTransform (positions and scales only, no rotation maths).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;
		Vector3 angles; // what Rotate turned; nothing reads it back

		public Transform parent => parentTransform;
		/// <summary>
		/// World rotation here is just localRotation, with no parent rotation combined into it,
		/// unlike Unity.
		/// </summary>
		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		/// <summary>World = parent position + parent lossy scale × localPosition.</summary>
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + Mul(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Div(value - parent.position, parent.lossyScale);
		}
		public Vector3 lossyScale => parent == null ? localScale : Mul(parent.lossyScale, localScale);

		/// <summary>
		/// In this stub Rotate leaves rotation unchanged, whereas in Unity it turns the transform.
		/// </summary>
		public void Rotate(Vector3 eulers) { angles = angles + eulers; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position, scale = lossyScale;
			Attach(p);
			if (worldPositionStays) {
				position = pos;
				localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			Engine.Sync(gameObject);
		}

		internal void Attach(Transform p) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		/// <summary>Takes the place of the Transform that AddComponent&lt;RectTransform&gt; replaces.</summary>
		internal void TakeOver(Transform old) {
			localPosition = old.localPosition;
			localScale = old.localScale;
			localRotation = old.localRotation;
			parentTransform = old.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform child in children) child.parentTransform = this;
		}

		/// <summary>Child names separated by '/'; inactive children count too.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;

		/// <summary>Centred on the pivot (0.5, 0.5), size = sizeDelta.</summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

		/// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
		public void GetWorldCorners(Vector3[] corners) {
			Vector3 p = position, s = lossyScale;
			float hx = sizeDelta.x / 2 * s.x, hy = sizeDelta.y / 2 * s.y;
			corners[0] = new Vector3(p.x - hx, p.y - hy, p.z);
			corners[1] = new Vector3(p.x - hx, p.y + hy, p.z);
			corners[2] = new Vector3(p.x + hx, p.y + hy, p.z);
			corners[3] = new Vector3(p.x + hx, p.y - hy, p.z);
		}
	}
}
