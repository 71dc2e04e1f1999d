// Stand-in for the Unity player (not a Unity API): scenes built in code, frames, input and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public static class Player {
		static GameObject pressed, over; // what took the pointer down; what the pointer is over
		static readonly HashSet<GameObject> backdrops = new HashSet<GameObject>();

		public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }

		/// <summary>Now: the scene's objects are destroyed, the registered builder runs, then Awake and OnEnable.</summary>
		public static void LoadScene(int index) { Engine.Load(index); }

		/// <summary>Forgets everything: objects, scenes, time, input, PlayerPrefs cache, queued actions.</summary>
		public static void Reset() {
			Engine.Reset();
			pressed = over = null;
			backdrops.Clear();
		}

		/// <summary>The scene's side: the object's graphic covers the screen, as a popup's backdrop does.</summary>
		public static void Backdrop(GameObject go) { backdrops.Add(go); }

		/// <summary>
		/// What Unity's raycast can reach: an active object of the scene that no animator on it or above it keeps
		/// scaled to nothing, with no active backdrop drawn after it (depth first, in creation order).
		/// </summary>
		public static bool CanHit(GameObject go) {
			if (go == null || !go.activeInHierarchy || go.IsTemplate) return false;
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<Animator>()?.Hidden == true) return false;
			List<GameObject> drawn = Roots.SelectMany(r => Engine.Tree(r)).Where(g => g.activeInHierarchy).ToList();
			return !drawn.Skip(drawn.IndexOf(go) + 1).Any(backdrops.Contains);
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
			GameObject down = Handler<IPointerDownHandler>(over);
			pressed = down ?? Handler<IPointerClickHandler>(over);
			Deliver<IPointerDownHandler>(down, (h, data) => h.OnPointerDown(data));
		}

		public static void PointerEnter(GameObject target) {
			MoveTo(target);
			Deliver<IPointerEnterHandler>(Handler<IPointerEnterHandler>(over), (h, data) => h.OnPointerEnter(data));
		}

		/// <summary>Up to what took the down; click only if the click handler under the pointer is that same object.</summary>
		public static void PointerUp() {
			Input.held = false;
			Input.pendingUp = true;
			GameObject target = pressed;
			pressed = null;
			if (target == null) return;
			Deliver<IPointerUpHandler>(target, (h, data) => h.OnPointerUp(data));
			if (CanHit(over) && Handler<IPointerClickHandler>(over) == target)
				Deliver<IPointerClickHandler>(target, (h, data) => h.OnPointerClick(data));
		}

		/// <summary>The mouse goes to the target; what a backdrop covers or an animator hides is not under the pointer.</summary>
		static void MoveTo(GameObject target) {
			over = CanHit(target) ? target : null;
			Input.mousePosition = ScreenPoint(target);
		}

		/// <summary>The object itself or its nearest ancestor with an active and enabled T.</summary>
		static GameObject Handler<T>(GameObject go) {
			if (go == null) return null;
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
