/*
 * Finds the SFSConnector on the object tagged SceneController at Start. On click, it compares that
 * connector's status with LoggedIn.
 */
using UnityEngine;


using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

public class StartMultiplayerGameControl : MonoBehaviour {
	
	SFSConnector connector;
	
	// Use this for initialization
	void Start ()
	{
		connector = GameObject.FindGameObjectWithTag("SceneController").GetComponent<SFSConnector>();
	}
	
	void OnClick ()
	{
		if(connector.connStatus == ConnectionStatus.LoggedIn)
		{
			
		}
	}
}
