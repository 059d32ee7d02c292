using UnityEngine;

/// <summary>
/// Inherit from this base class to create a singleton.
/// e.g. public class MyClassName : Singleton<MyClassName> {}
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;
	
	/// <summary>
	/// Returns the instance of this singleton.
	/// </summary>
	public static T Instance
	{
		get {
			// Looked up lazily: an existing scene instance is reused, and only if none exists is a
			// new container object created to host it.
			if (instance == null)
			{
				instance = (T) FindObjectOfType(typeof(T));
				
				if (instance == null)
				{
					instance = new GameObject() { name=typeof(T)+"Container" }.AddComponent(typeof(T)) as T;
				}
			}
			
			return instance; 
		}
	}
}
