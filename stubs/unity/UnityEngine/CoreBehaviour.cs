// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions (plain, in-process): only what src/ and the stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		internal void Sync()
		{
			bool act = !destroyed && !dying && go != null && go.activeInHierarchy;
			if (act && !awoken)
			{
				if (Engine.building > 0) return;
				awoken = true;
				Engine.Message(this, "Awake");
				act = !destroyed && !dying && go.activeInHierarchy;
			}
			bool en = act && awoken && enabledV;
			if (en && !live) { live = true; Engine.Message(this, "OnEnable"); }
			else if (!en && live) { live = false; Engine.Message(this, "OnDisable"); }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || dying || go == null || !go.activeInHierarchy)
			{
				Engine.Add("Error: Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, root = routine };
			c.stack.Push(routine);
			Engine.routines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.routines) if (c.owner == (object)this && c.root == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == (object)this) routine.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.routines) if (c.owner == (object)this) c.done = true; }

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { mb = this, method = methodName, at = Engine.now + time });

	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int frame, mode;
		internal double wakeAt;

		internal bool Ready()
		{
			if (done) return false;
			switch (mode)
			{
				case 0: return frame < Engine.frame;
				case 1: return frame < Engine.frame && Engine.now + 1e-6 >= wakeAt;
				default: return false;
			}
		}

		internal void Advance()
		{
			while (!done)
			{
				IEnumerator e = stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { done = true; Engine.Exception(ex); return; }
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				object y = e.Current;
				frame = Engine.frame;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				// Any other yielded value, a yielded Coroutine included, resumes this routine on
				// the next frame in this stub. Unity instead holds the routine until that yielded
				// coroutine finishes.
				if (y is WaitForSeconds w) { mode = 1; wakeAt = Engine.now + w.seconds; }
				else mode = 0;
				return;
			}
		}
	}
}
