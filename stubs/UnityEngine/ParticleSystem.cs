// Stand-in for the Unity engine: ParticleSystem. No particles; it keeps whether it plays and its time.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool playing;

		public float time { get; set; }
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { time = 0f; }

		internal override void EngineTick()
		{
			if (playing) time += Time.deltaTime;
		}
	}
}
