using UnityEngine;

/// <summary>
/// MonoBehaviour singleton kept across scene loads: found in the scene, or made on its own object.
/// </summary>
public class Immortal<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;
	public static T instance
	{
		get
		{
			if( _instance == null ){
				_instance = FindObjectOfType( typeof(T) ) as T;
				if( _instance == null ){
					GameObject obj = new GameObject( typeof(T).Name );
					DontDestroyOnLoad( obj );
					_instance = obj.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
