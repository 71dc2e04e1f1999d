using UnityEngine;

/// <summary>
/// Music plays on the first AudioSource of this object, sound effects on the second. A muted
/// channel plays nothing.
/// </summary>
public class AudioManager : ELSingleton<AudioManager> {
	public bool sfxMute;

	private bool _musicMute;
	private AudioSource music;
	private AudioSource sfx;

	/// <summary>
	/// Muting stops the track that plays; unmuting starts nothing, the caller plays a track again.
	/// </summary>
	public bool musicMute {
		get { return _musicMute; }
		set {
			_musicMute = value;
			if(_musicMute)
				music.Stop();
		}
	}

	void Awake() {
		AudioSource[] sources = GetComponents<AudioSource>();
		music = sources[0];
		sfx = sources[1];
	}

	/// <summary>
	/// The same clip already playing goes on without a restart.
	/// </summary>
	public void PlayMusic(AudioClip clip, bool loop) {
		if(musicMute || (music.clip == clip && music.isPlaying))
			return;
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}

	public void PlaySfx(AudioClip clip) {
		if(!sfxMute)
			sfx.PlayOneShot(clip);
	}

	public void PauseMusic() {
		music.Pause();
	}

	public void ResumeMusic() {
		// A track stopped by muting stays silent.
		if(!musicMute)
			music.UnPause();
	}
}
