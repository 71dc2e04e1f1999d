// Stand-in for the Unity engine: Animator, with clips given by the scene (AddClip) instead of a controller asset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object {
		public float length;
		internal AnimationEvent[] events = new AnimationEvent[0];
	}

	public struct AnimatorStateInfo {
		public float normalizedTime { get; internal set; }
	}

	public struct AnimatorClipInfo {
		public AnimationClip clip { get; internal set; }
	}

	/// <summary>
	/// Play and SetTrigger enter the named state at once. A state with a clip of its name runs it: its events
	/// call the named method on every MonoBehaviour of the object when due (scaled time, while active).
	/// </summary>
	public class Animator : Behaviour {
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> hiding = new List<string>();
		[NonSerialized] string state = "";
		[NonSerialized] AnimationClip clip;
		[NonSerialized] float elapsed;
		[NonSerialized] List<AnimationEvent> pending = new List<AnimationEvent>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] bool initialized;

		/// <summary>Player side: the scene's controller gives the state this clip.</summary>
		public void AddClip(string name, float length, params AnimationEvent[] events) {
			clips.RemoveAll(c => c.name == name);
			clips.Add(new AnimationClip { name = name, length = length, events = events });
		}

		/// <summary>Player side: the scene's controller gives these states clips that scale the object to nothing.</summary>
		public Animator Hides(params string[] states) {
			hiding.AddRange(states);
			return this;
		}

		/// <summary>Player side, for the `screen` command.</summary>
		public string CurrentState => state;

		/// <summary>The current state keeps the object scaled to nothing, so the pointer passes it by.</summary>
		internal bool Hidden => hiding.Contains(state);

		/// <summary>True once the object has been active for a frame.</summary>
		public bool isInitialized => initialized;

		public void Play(string stateName, int layer = -1, float normalizedTime = 0) {
			state = stateName;
			clip = clips.Find(c => c.name == stateName);
			elapsed = clip == null ? 0 : normalizedTime * clip.length;
			pending = clip == null ? new List<AnimationEvent>() : clip.events.Where(e => e.time >= elapsed).OrderBy(e => e.time).ToList();
		}

		/// <summary>As if every trigger had a transition from any state to the state of its name.</summary>
		public void SetTrigger(string name) { Play(name); }
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { bools[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
			=> new AnimatorStateInfo { normalizedTime = clip == null || clip.length <= 0 ? 1 : Math.Min(1, elapsed / clip.length) };

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
			=> new[] { new AnimatorClipInfo { clip = clip ?? new AnimationClip { name = state } } };

		/// <summary>One frame, run by Engine while the animator is active and enabled.</summary>
		internal void Tick() {
			initialized = true;
			elapsed += Time.deltaTime;
			List<AnimationEvent> events = pending;
			while (pending == events && events.Count > 0 && events[0].time <= elapsed + 1e-5f) {
				string method = events[0].functionName;
				events.RemoveAt(0);
				foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
					Engine.Send(b, method);
			}
		}
	}
}
