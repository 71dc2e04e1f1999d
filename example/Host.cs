/*
 * Runs the game's scenes from code and turns text commands into pointer and key input. The
 * constructor resets the player, restores every mutable static field of the game assembly to the
 * values captured when Host was first used, points persistent data at the given directory,
 * registers the scenes and loads scene 0. Screen walks the active object tree, lists each window's
 * texts and numbers its hittable pointer elements in the elements list. Tap and Drag then turn a
 * name, or one of those numbers, back into an object. Every input is followed by a Player.Step
 * call. The numbers refer only to the last Screen listing, so Screen should be called again after
 * the UI changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: loads the scenes, steps frames and turns commands into input.
/// </summary>
public class Host
{
	/// <summary>
	/// Filled only by Screen, in listing order: number n of the last listing is elements[n - 1].
	/// Objects stay here until the next Screen call, even if they have since been hidden.
	/// </summary>
	List<GameObject> elements = new List<GameObject>();

	// A new run is a new process: the game's static fields go back to their first values (IapManager's store).
	static readonly List<(FieldInfo, object)> statics = typeof(ApplicationController).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, f.GetValue(null))).ToList();

	/// <summary>
	/// The order matters. Statics are restored before any scene code runs, so a second Host in the
	/// same process starts from the same values as the first. The directory exists before
	/// persistentDataPath points at it, and the scenes are registered before scene 0 is loaded.
	/// </summary>
	public Host(string dataDir)
	{
		Player.Reset();
		foreach ((FieldInfo field, object value) in statics)
			field.SetValue(null, value);
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Application.version = "1.0.4";
		Scenes.Register();
		Player.LoadScene(0);
	}

	public void Wait(float seconds)
	{
		Player.Wait(seconds);
	}

	/// <summary>The active windows and popups, their texts and their numbered pointer elements that the pointer can reach.</summary>
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		elements.Clear();
		// OrderBy puts false before true, so ordinary windows are listed first and popups last.
		// OrderBy is stable, so windows of one kind keep their depth-first order. A window nested
		// in another gets its own entry, because Own stops at nested windows.
		foreach (GameObject window in All().Where(g => Window(g) != null).OrderBy(g => Derives(Window(g).GetType(), "CommonPopUp`1")))
		{
			sb.AppendLine("[" + window.name + "]");
			// Keeps only enabled Text components with non-empty text from the window's own
			// objects. Newlines become spaces so that each window's texts stay on one line.
			string[] texts = Own(window).SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled && t.text != "").Select(t => t.text.Replace("\n", " ")).ToArray();
			if (texts.Length > 0)
				sb.AppendLine("  texts: " + string.Join(" | ", texts));
			// An object gets a number only if it has a pointer handler and Player.CanHit accepts
			// it. The numbering runs on across all windows (1, 2, 3…) and does not restart for
			// each window.
			foreach (GameObject go in Own(window).Where(g => Handler(g) != null && Player.CanHit(g)))
			{
				elements.Add(go);
				sb.AppendLine("  " + elements.Count + ". " + Label(go));
			}
		}
		return sb.ToString();
	}

	public void Tap(string nameOrNumber)
	{
		// Element is resolved before any input is sent, so an unknown name or a stale number
		// throws without pressing anything.
		Player.PointerDown(Element(nameOrNumber));
		Player.Step();
		Player.PointerUp();
		Player.Step();
	}

	/// <summary>
	/// names[0] is pressed, each later name gets a pointer enter in order, and then the pointer is
	/// released. With one name this is a press and release, like Tap. If a later name fails to
	/// resolve, the exception is thrown after the press has already been sent.
	/// </summary>
	public void Drag(params string[] names)
	{
		Player.PointerDown(Element(names[0]));
		Player.Step();
		foreach (string name in names.Skip(1))
		{
			Player.PointerEnter(Element(name));
			Player.Step();
		}
		Player.PointerUp();
		Player.Step();
	}

	public void Key(string key)
	{
		// Only "escape" is accepted; any other string throws before any input is sent.
		if (key != "escape")
			throw new ArgumentException("unknown key: " + key);
		Player.PressKey(KeyCode.Escape);
		Player.Step();
	}

	public void Quit()
	{
		Player.Quit();
	}

	public GameObject Find(string name)
	{
		// Matches any active object by exact name, whether or not it can be hit, and returns the
		// first one in depth-first order, or null.
		return All().FirstOrDefault(g => g.name == name);
	}

	// active objects of the scene, depth first
	static IEnumerable<GameObject> All()
	{
		// Inactive roots are skipped, and Under skips inactive children. An object is therefore
		// returned only if every object in its parent chain is active.
		return Player.Roots.Where(r => r.activeInHierarchy).SelectMany(Under);
	}

	/// <summary>
	/// Pre-order walk: a parent comes before its children, and children come in transform order. go
	/// itself is yielded without an activity check, because callers pass only active objects.
	/// </summary>
	static IEnumerable<GameObject> Under(GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform)
			if (child.gameObject.activeInHierarchy)
				foreach (GameObject g in Under(child.gameObject))
					yield return g;
	}

	// a window's objects, without the windows nested in it
	static IEnumerable<GameObject> Own(GameObject window)
	{
		// The recursion enters only active children that are not windows themselves. A nested
		// window and everything under it are left to that window's own Own call.
		return new[] { window }.Concat(window.transform.Cast<Transform>().Select(t => t.gameObject)
			.Where(g => g.activeInHierarchy && Window(g) == null).SelectMany(Own));
	}

	// the window or popup behaviour of an object (the loading screen counts as a window)
	static MonoBehaviour Window(GameObject go)
	{
		// The first matching component wins, in component order.
		return go.GetComponents<MonoBehaviour>().FirstOrDefault(b => Derives(b.GetType(), "ELWindow`1") || Derives(b.GetType(), "CommonPopUp`1") || b is LoadingController);
	}

	/// <summary>
	/// Walks up the base-type chain and compares generic definition names. Any class that derives
	/// from ELWindow&lt;X&gt; at any depth matches "ELWindow`1". Non-generic types on the way up
	/// are passed over.
	/// </summary>
	static bool Derives(Type type, string generic)
	{
		for (; type != null; type = type.BaseType)
			if (type.IsGenericType && type.GetGenericTypeDefinition().Name == generic)
				return true;
		return false;
	}

	static MonoBehaviour Handler(GameObject go)
	{
		// A behaviour counts as a handler when any interface it implements has a name starting
		// with IPointer. The first such component on the object is used.
		return go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetInterfaces().Any(i => i.Name.StartsWith("IPointer")));
	}

	/// <summary>
	/// The label is built as the name, then the first child text in quotes, then the animator state
	/// in parentheses, then [disabled]. For example, an object PlayButton whose child text is Play
	/// reads PlayButton "Play".
	/// </summary>
	static string Label(GameObject go)
	{
		MonoBehaviour handler = Handler(go);
		string label = go.name;
		Text text = go.GetComponentInChildren<Text>();
		if (text != null && text.text != "")
			label += " \"" + text.text.Replace("\n", " ") + "\"";
		Animator animator = go.GetComponent<Animator>();
		if (animator != null && animator.CurrentState != "")
			label += " (" + animator.CurrentState + ")";
		CommonButton button = handler as CommonButton;
		CommonClick click = handler as CommonClick;
		// handler is never null here, because Label is called only for objects that Screen found
		// with a handler. An element is marked disabled when its behaviour is switched off, or
		// when it is a CommonButton or CommonClick whose isClickable is false.
		if (!handler.enabled || (button != null && !button.isClickable) || (click != null && !click.isClickable))
			label += " [disabled]";
		return label;
	}

	GameObject Element(string nameOrNumber)
	{
		int number;
		// A number counts only if it lies in 1..elements.Count. Anything else is treated as a
		// name, and the first hittable object with that name is used. So "3" with only two listed
		// elements is looked up as a name. The CanHit check below also rejects a listed element
		// that can no longer be hit.
		GameObject go = int.TryParse(nameOrNumber, out number) && number >= 1 && number <= elements.Count ? elements[number - 1] : All().FirstOrDefault(g => g.name == nameOrNumber && Player.CanHit(g));
		if (!Player.CanHit(go))
			throw new ArgumentException("no element " + nameOrNumber);
		return go;
	}
}
