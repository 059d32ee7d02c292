/*
 * Keeps this object across scene loads and starts the Soomla store with TableSoccerAssets.
 */
using UnityEngine;
using Soomla.Store;

public class IAPController : MonoBehaviour {
	void Awake(){
        DontDestroyOnLoad(this);
	}
	// Use this for initialization
	void Start () {
        SoomlaStore.Initialize(new TableSoccerAssets());
	 
	}		
}
