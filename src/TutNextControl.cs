/*
 * Forwards a click on its object to the tutorial's DemoController, advancing the demo one step.
 */
using UnityEngine;

using Facebook.MiniJSON;


public class TutNextControl : MonoBehaviour {
	DemoController demoController;
	
	void Awake() {
		demoController = GameObject.FindGameObjectWithTag("DemoController").GetComponent<DemoController>();
	}

	void OnClick () {
		demoController.Next();
	}
	

}
