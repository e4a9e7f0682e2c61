// Stand-in for the Unity engine: AudioSource. Nothing is heard; a played clip counts as playing for its length.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			time = 0f;
			playing = clip != null;
		}

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }

		public void PlayOneShot(AudioClip clip) { }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void EngineTick()
		{
			if (!playing || !enabled) return;
			time += Time.unscaledDeltaTime * pitch;
			if (time < clip.length) return;
			if (loop) time = 0f;
			else playing = false;
		}
	}
}
