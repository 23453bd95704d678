/*
 * Two generic lazy singleton bases. On the first Instance access, each finds an existing T in the
 * scene or, if there is none, creates a GameObject named after T with T attached, then caches it.
 */
using UnityEngine;

public abstract class EventSingleton<T> : GameEventHandler
	where T : EventSingleton<T>
{

	private static volatile T _instance = null;

	public static T Instance 
	{
		get 
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType (typeof(T)) as T;
				if (_instance == null) 
				{
					GameObject instance = new GameObject (typeof(T).Name, typeof(T));
					_instance= instance.GetComponent<T> ();
				}
			}
			return _instance;
		}
	}
}

public abstract class MonoSingleton<T> : MonoBehaviour
	where T : MonoSingleton<T>
{
	#region singleton

	/// <summary>
	/// Static fields in a generic class are separate for each T, so every singleton type keeps its
	/// own instance.
	/// </summary>
	private static volatile T _instance = null;

	public static T Instance 
	{
		get 
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType (typeof(T)) as T;
				if (_instance == null) 
				{
					GameObject instance = new GameObject (typeof(T).Name, typeof(T));
					_instance= instance.GetComponent<T> ();
				}    
			}     
			return _instance;
		}
	}
	#endregion
}
