// Stand-in for the Unity player (not a Unity API): scenes built in code, frames, input and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public static class Player {
		static GameObject pressed, over; // what took the pointer down; what the pointer is over

		public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }

		/// <summary>Now: the scene's objects are destroyed, the registered builder runs, then Awake and OnEnable.</summary>
		public static void LoadScene(int index) { Engine.Load(index); }

		/// <summary>Forgets everything: objects, scenes, time, input, PlayerPrefs cache, queued actions.</summary>
		public static void Reset() {
			Engine.Reset();
			pressed = over = null;
		}

		/// <summary>A template kept out of the scene: no messages, not found by searches.</summary>
		public static GameObject Prefab(string name) {
			GameObject go = new GameObject(name);
			go.template = true;
			return go;
		}

		/// <summary>OnApplicationQuit to every behaviour of an active object, then PlayerPrefs are written.</summary>
		public static void Quit() {
			foreach (Behaviour b in Engine.behaviours.ToArray())
				if (b.gameObject.activeInHierarchy && !b.gameObject.IsTemplate) Engine.Send(b, "OnApplicationQuit");
			PlayerPrefs.Flush();
		}

		public static IEnumerable<GameObject> Roots => Engine.objects.Where(g => g.transform.parent == null && !g.template).ToList();

		public static void Step() { Engine.Step(); }

		/// <summary>Steps until that much unscaled time has passed, at least one frame.</summary>
		public static void Wait(float seconds) {
			double end = Time.unscaled + seconds - 1e-6;
			do Engine.Step(); while (Time.unscaled < end);
		}

		/// <summary>Runs at the Update phase of the next frame.</summary>
		public static void RunNextFrame(Action action) { Engine.nextFrame.Add(action); }

		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

		public static Vector2 ScreenPoint(GameObject target) => target.transform.position;

		/// <summary>The mouse goes to the target and button 0 goes down; OnPointerDown is delivered now.</summary>
		public static void PointerDown(GameObject target) {
			MoveTo(target);
			Input.pendingDown = Input.held = true;
			GameObject down = Handler<IPointerDownHandler>(target);
			pressed = down ?? Handler<IPointerClickHandler>(target);
			Deliver<IPointerDownHandler>(down, (h, data) => h.OnPointerDown(data));
		}

		public static void PointerEnter(GameObject target) {
			MoveTo(target);
			Deliver<IPointerEnterHandler>(Handler<IPointerEnterHandler>(target), (h, data) => h.OnPointerEnter(data));
		}

		/// <summary>Up to what took the down; click only if the click handler under the pointer is that same object.</summary>
		public static void PointerUp() {
			Input.held = false;
			Input.pendingUp = true;
			GameObject target = pressed;
			pressed = null;
			if (target == null) return;
			Deliver<IPointerUpHandler>(target, (h, data) => h.OnPointerUp(data));
			if (over != null && Handler<IPointerClickHandler>(over) == target)
				Deliver<IPointerClickHandler>(target, (h, data) => h.OnPointerClick(data));
		}

		static void MoveTo(GameObject target) {
			over = target;
			Input.mousePosition = ScreenPoint(target);
		}

		/// <summary>The object itself or its nearest ancestor with an active and enabled T.</summary>
		static GameObject Handler<T>(GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.components.Any(c => c is T && ((Behaviour)c).isActiveAndEnabled)) return t.gameObject;
			return null;
		}

		static void Deliver<T>(GameObject go, Action<T, PointerEventData> call) {
			if (go == null) return;
			PointerEventData data = new PointerEventData();
			foreach (Component c in go.components.ToArray())
				if (c is T h && ((Behaviour)c).isActiveAndEnabled) Engine.Safe(() => call(h, data));
		}
	}
}
