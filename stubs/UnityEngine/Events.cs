// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		internal readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		/// <summary>Calls every listener in the order they were added.</summary>
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}
}
