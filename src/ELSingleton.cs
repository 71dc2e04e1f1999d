/*
 * Gives a static Instance of T, found in the scene on first use and then cached, with a warning
 * logged when none exists.
 */
using UnityEngine;

public class ELSingleton<T> : MonoBehaviour where T : MonoBehaviour
{	
	private static T instance;
	
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
					Debug.LogWarning("ELSingleton: an instance of " + typeof(T) + " is needed in the scene, but there is none.");
			}
			
			return instance;
		}
	}
}
