// Stand-in for the Unity engine: Mathf, Random, Rect, Color, AnimationCurve and Keyframe.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Min(params float[] values) { float m = values.Length > 0 ? values[0] : 0; foreach (float v in values) m = Min(m, v); return m; }
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
		public static float Ceil(float v) => (float)Math.Ceiling(v);
		public static int CeilToInt(float v) => (int)Math.Ceiling(v);
	}

	/// <summary>One shared generator; InitState reseeds it.</summary>
	public static class Random {
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>max excluded; returns min when max is not above it.</summary>
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * (rng.Next(0, 16777217) / 16777216f);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
		public Vector2 position => new Vector2(x, y);
		public Vector2 size => new Vector2(width, height);
		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys, clamped to the first and last key outside them; 0 with no keys.</summary>
	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve() { keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Unity blends between keys using each key's tangents, while this stub draws straight
		/// lines. For keys (0,0) and (1,1) with flat tangents, Unity eases in and out, but here
		/// Evaluate gives t itself; for example, 0.25 gives 0.25.
		/// </summary>
		public float Evaluate(float t) {
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t < keys[i].time) {
					Keyframe k0 = keys[i - 1], k1 = keys[i];
					return k0.value + (k1.value - k0.value) * (t - k0.time) / (k1.time - k0.time);
				}
			return keys[keys.Length - 1].value;
		}
	}
}
