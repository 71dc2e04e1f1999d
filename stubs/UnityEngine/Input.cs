// Stand-in for the Unity engine: Input (fed by Player; no touches on this platform), KeyCode, Touch, TouchPhase.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { Escape = 27, A = 97, B = 98 }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input {
		// what Player set since the last frame, and what this frame sees
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static bool held, pendingDown, pendingUp;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool down, up;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Unlike Unity, where GetKey stays true for as long as the key is held, this stub makes it
		/// true only in the frame a press arrives, the same as GetKeyDown.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static Touch GetTouch(int index) => touches[index];

		internal static void NextFrame() {
			keys = new HashSet<KeyCode>(pressed);
			pressed.Clear();
			down = pendingDown;
			up = pendingUp;
			pendingDown = pendingUp = false;
		}

		internal static void Reset() {
			pressed.Clear();
			keys.Clear();
			held = pendingDown = pendingUp = down = up = false;
			mousePosition = default;
		}
	}
}
