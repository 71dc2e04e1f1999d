// Stand-in for the Unity engine: MonoBehaviour (Invoke by method name, coroutines; messages are sent by Engine).
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		/// <summary>Calls the named method (private too) after time seconds of scaled time, even if disabled or inactive.</summary>
		public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(e => ReferenceEquals(e.target, this)); }

		/// <summary>Runs to the first yield now; stops when the object is deactivated or destroyed.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.Advance();
			return co;
		}
	}
}
