// Stand-in for the Unity engine: the inspector attributes the scripts carry.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
