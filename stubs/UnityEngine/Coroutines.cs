// Stand-in for the Unity engine: Coroutine and the yield instructions the scripts use.
using System;
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitUntil : YieldInstruction {
		internal readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object wait;
		int frame;     // the frame of the last yield
		double until;  // WaitForSeconds: scaled time to resume at

		/// <summary>endOfFrame: the check made after LateUpdate, for WaitForEndOfFrame only.</summary>
		internal bool Ready(bool endOfFrame) {
			if (done) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame >= Engine.frame) return false;
			if (wait is WaitForSeconds) return Time.now >= until - 1e-6;
			if (wait is WaitUntil u) return u.predicate();
			if (wait is WWW w) return w.isDone;
			return true;
		}

		internal void Advance() {
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e); more = false; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			frame = Engine.frame;
			if (wait is WaitForSeconds s) until = Time.now + s.seconds;
		}
	}
}
