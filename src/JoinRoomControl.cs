/*
 * Unity component whose Awake and OnClick handlers have empty bodies, so clicking it changes
 * nothing.
 */
using UnityEngine;


using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

public class JoinRoomControl : MonoBehaviour {
	
	// Use this for initialization
	void Awake ()
	{
		
	}
	
	void OnClick ()
	{
	   		
	}
}
