/*
 * Unity component with a click handler whose body is empty.
 */
using UnityEngine;

public class TestNextPeer : MonoBehaviour {

	void OnClick()
	{
	}
}
