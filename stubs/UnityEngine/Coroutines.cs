// Stand-in for the Unity engine: the coroutine scheduler. Internal to the stand-in; EngineLoop runs its phases.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static bool inEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!Lifecycle.InWorld(owner.go) || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.go.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.root = routine;
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine up to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner.destroyed) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Lifecycle.Report(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				object cur = top.Current;
				int frame = Time.frameCount_;
				if (cur is IEnumerator && !c.stack.Contains((IEnumerator)cur))
				{
					c.stack.Push((IEnumerator)cur);
					continue;
				}
				if (cur is WaitForSeconds)
				{
					c.wait = Coroutine.Wait.Seconds;
					c.until = Time.scaledTime + ((WaitForSeconds)cur).seconds;
					c.readyFrame = frame + 1;
				}
				else if (cur is WaitForEndOfFrame)
				{
					c.wait = Coroutine.Wait.EndOfFrame;
					c.readyFrame = inEndOfFrame ? frame + 1 : frame;
				}
				else if (cur is WaitForFixedUpdate)
				{
					// WaitForFixedUpdate resumes here in the single fixed phase that EngineLoop
					// runs each frame, so at most once per frame, whereas Unity can run several
					// fixed steps in one frame, or none.
					c.wait = Coroutine.Wait.Fixed;
					c.readyFrame = frame + 1;
				}
				else
				{
					c.wait = Coroutine.Wait.NextFrame;
					c.readyFrame = frame + 1;
				}
				return;
			}
		}

		// The owner's coroutines that run routine, or all of them when routine is null.
		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in running)
				if (!c.done && ReferenceEquals(c.owner, owner) && (routine == null || ReferenceEquals(c.root, routine)))
					c.done = true;
		}

		internal static void RunFixed()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && c.wait == Coroutine.Wait.Fixed && c.readyFrame <= Time.frameCount_) Step(c);
		}

		// After Update: null and other values, WaitForSeconds.
		internal static void RunMain()
		{
			int frame = Time.frameCount_;
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				bool ready;
				switch (c.wait)
				{
					case Coroutine.Wait.NextFrame: ready = c.readyFrame <= frame; break;
					case Coroutine.Wait.Seconds: ready = c.readyFrame <= frame && Time.scaledTime + 1e-6 >= c.until; break;
					default: ready = false; break;
				}
				if (ready) Step(c);
			}
		}

		internal static void RunEndOfFrame()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && c.wait == Coroutine.Wait.EndOfFrame && c.readyFrame <= Time.frameCount_) Step(c);
		}

		internal static void Compact() { running.RemoveAll(c => c.done); }

		internal static void Reset() { running.Clear(); }
	}
}
