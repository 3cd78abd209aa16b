// Stand-in for the Unity engine's coroutine types (not the engine's code): YieldInstruction,
// WaitForSeconds, Coroutine (a running routine with its nested enumerators) and AsyncOperation
// (a scene load that ends at the end of the frame).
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

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		internal bool Alive => !done && !(owner.destroyed || (owner.gameObject != null && owner.gameObject.destroyed));

		// What it waits for is over: a frame has passed (null and anything else), the seconds have
		// passed, the operation or download or other coroutine is done.
		internal bool Ready => wait switch
		{
			WaitForSeconds _ => Time.time >= until,
			AsyncOperation op => op.isDone,
			Coroutine co => co.done,
			_ => Time.frameCount > frame,
		};

		// Runs until the next yield (entering nested enumerators) or the end.
		internal void Advance()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogException(e); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
				wait = top.Current;
				frame = Time.frameCount;
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}
}
