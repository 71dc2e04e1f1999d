using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers that build scene objects in code, as the scene file would hold them.
/// </summary>
public static class Kit
{
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	static readonly Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	/// <summary>An active GameObject with a RectTransform and the given components, under parent (null: scene root).</summary>
	public static GameObject Node(Transform parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null)
			go.transform.SetParent(parent, false);
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Node(parent, name, typeof(T)).GetComponent<T>();
	}

	public static Text Label(Transform parent, string name, string text = "")
	{
		Text label = Add<Text>(parent, name);
		label.text = text;
		return label;
	}

	public static Image Picture(Transform parent, string name, string sprite = null)
	{
		Image image = Add<Image>(parent, name);
		if (sprite != null)
			image.sprite = Sprite(sprite);
		return image;
	}

	/// <summary>A button with its Animator (starting Showed), a "Text" child when label is given, and OnClick bound.</summary>
	public static T Button<T>(Transform parent, string name, UnityAction onClick, string label = null) where T : CommonButton
	{
		T button = Add<T>(parent, name);
		ButtonAnim(button.gameObject).Play("Showed");
		if (label != null)
		{
			Text text = Label(button.transform, "Text", label);
			CommonButtonText withText = button as CommonButtonText;
			if (withText != null)
				withText.text = text.gameObject;
		}
		if (onClick != null)
			button.OnClick.AddListener(onClick);
		return button;
	}

	public static CommonButton Button(Transform parent, string name, UnityAction onClick, string label = null)
	{
		return Button<CommonButton>(parent, name, onClick, label);
	}

	public static Animator Anim(GameObject go)
	{
		Animator animator = go.GetComponent<Animator>();
		return animator != null ? animator : go.AddComponent<Animator>();
	}

	/// <summary>A CommonButton's Animator: its Hided state scales the button to nothing.</summary>
	public static Animator ButtonAnim(GameObject go)
	{
		return Anim(go).Hides("Hided");
	}

	/// <summary>A clip whose events call the given methods when it ends.</summary>
	public static Animator Clip(this Animator a, string state, float length, params string[] methodsAtEnd)
	{
		return a.Clip(state, length, methodsAtEnd.Select(m => At(length, m)).ToArray());
	}

	public static Animator Clip(this Animator a, string state, float length, params AnimationEvent[] events)
	{
		a.AddClip(state, length, events);
		return a;
	}

	public static AnimationEvent At(float time, string method)
	{
		return new AnimationEvent { time = time, functionName = method };
	}

	public static Sprite Sprite(string name)
	{
		if (!sprites.ContainsKey(name))
			sprites[name] = new Sprite(name);
		return sprites[name];
	}

	public static AudioClip Sound(string name)
	{
		if (!sounds.ContainsKey(name))
			sounds[name] = new AudioClip(name);
		return sounds[name];
	}

	/// <summary>A template kept out of the scene, with a RectTransform and T.</summary>
	public static T Prefab<T>(string name) where T : Component
	{
		GameObject go = Player.Prefab(name);
		go.AddComponent<RectTransform>();
		return go.AddComponent<T>();
	}
}
