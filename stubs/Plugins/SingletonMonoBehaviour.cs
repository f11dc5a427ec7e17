// Stand-in for the SingletonMonoBehaviour base: Instance is the live T, or a new object holding one.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) instance = Engine.FindLiveComponent<T>();
			if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}
