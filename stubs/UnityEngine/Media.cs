// Stand-in for the Unity engine: Sprite, AudioClip, AudioSource and ParticleSystem (nothing is drawn or heard).
namespace UnityEngine {
	/// <summary>A named blank placeholder.</summary>
	public class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>A named blank placeholder.</summary>
	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool paused;
		/// <summary>False while paused; UnPause resumes only a paused clip.</summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class ParticleSystem : Component {
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
		public void Emit(int count) { }
	}
}
