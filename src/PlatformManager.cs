/*
 * Holds a platform setting on an object kept alive across scene loads.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {

	public Platforms platform;

	void Awake ()
	{
		DontDestroyOnLoad (this);
	}
}
