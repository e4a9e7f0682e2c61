// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and QueueMode. Every clip exists and is
// blank (1 s at 30 frames a second); the playing clip counts as playing until its length over its speed has passed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2,
	}

	public sealed class AnimationClip : Object
	{
		public float length { get { return 1f; } }
		public float frameRate { get { return 30f; } }
	}

	public sealed class AnimationState
	{
		internal AnimationClip clip_;
		internal string name;
		internal float time;
		public float speed = 1f;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState { name = name, clip_ = new AnimationClip { name = name } };
					states[name] = s;
				}
				return s;
			}
		}

		public AnimationClip GetClip(string name) { return this[name].clip_; }

		public bool isPlaying { get { return playing != null; } }

		public bool Play(string animation)
		{
			playing = this[animation];
			playing.time = 0f;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { playing = null; }

		internal override void EngineTick()
		{
			if (playing == null || !enabled) return;
			playing.time += Time.deltaTime * playing.speed;
			if (playing.speed > 0f && playing.time >= playing.clip_.length) playing = null;
		}
	}
}
