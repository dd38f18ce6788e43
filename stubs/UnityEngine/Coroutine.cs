// Stand-in for the Unity engine: coroutines and what they may wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitUntil : YieldInstruction
	{
		internal readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _waitOn;
		private float _resumeAt;
		internal bool done;
		internal string methodName;

		internal Coroutine(IEnumerator routine) { _stack.Push(routine); }

		internal bool Runs(IEnumerator routine) { return _stack.Contains(routine); }

		private bool Waiting()
		{
			switch (_waitOn)
			{
				case WaitForSeconds _: return Time.time < _resumeAt;
				case WaitUntil w: return !w.predicate();
				case WWW www: return !www.isDone;
				case Coroutine co: return !co.done;
				// WaitForEndOfFrame, null and any other value wait only for the next frame's pass,
				// so, unlike in Unity, WaitForEndOfFrame does not resume within the same frame.
				default: return false;
			}
		}

		// Runs the routine on to its next wait; called when it starts and once a frame after.
		internal void Step()
		{
			if (done || Waiting()) return;
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				if (!top.MoveNext()) { _stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { _stack.Push(nested); continue; }
				_waitOn = current;
				if (current is WaitForSeconds wait) _resumeAt = Time.time + wait.seconds;
				return;
			}
			done = true;
		}
	}
}
