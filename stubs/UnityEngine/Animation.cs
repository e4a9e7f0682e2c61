// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, AnimationEvent and QueueMode. Every clip exists
// and is blank (1 s at 30 frames a second, or as long as the curves set on it); the playing clip counts as playing until
// its length over its speed has passed, and its events are sent to the object (SendMessage) as its time passes theirs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueueMode
	{
		PlayNow,
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		float curvesLength;

		// As long as its longest curve (1 s while it has none).
		public float length { get { return curvesLength > 0f ? curvesLength : 1f; } }
		public float frameRate { get { return 30f; } }

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curvesLength = Mathf.Max(curvesLength, curve.duration);
		}
	}

	// Serializable so that a clone of an Animation keeps its own copy of each state (and the clips they share).
	[Serializable]
	public sealed class AnimationState
	{
		internal AnimationClip clip_;
		internal string name;
		internal float time;
		public float speed = 1f;
	}

	public sealed class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(a => a.name == name);
				if (s == null) AddClip(new AnimationClip { name = name }, name);
				return s ?? states[states.Count - 1];
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(a => a.name == newName);
			states.Add(new AnimationState { name = newName, clip_ = clip });
		}

		public AnimationClip GetClip(string name) { return this[name].clip_; }

		public bool isPlaying { get { return playing != null; } }

		public bool Play(string animation)
		{
			playing = this[animation];
			playing.time = 0f;
			return true;
		}

		internal override void EngineTick()
		{
			AnimationState s = playing;
			if (s == null || !enabled) return;
			float from = s.time;
			s.time += Time.deltaTime * s.speed;
			if (s.speed > 0f && s.time >= s.clip_.length) playing = null;
			foreach (AnimationEvent e in s.clip_.events.ToArray())
				if (e.time >= from && e.time < s.time && !destroyed) gameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
		}
	}
}
