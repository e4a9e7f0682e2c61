// Stand-in for the Unity engine: ParticleSystem. No particles; it keeps its time, which runs once it plays.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool playing;

		public float time { get; set; }

		public void Play() { playing = true; }
		public void Clear() { time = 0f; }

		internal override void EngineTick()
		{
			if (playing) time += Time.deltaTime;
		}
	}
}
