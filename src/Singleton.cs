using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	// The live one, or a new persistent object carrying the component.
	public static T Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<T>();
			if (instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
