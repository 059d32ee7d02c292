/*
 * Unity component holding a connection status, which StartMultiplayerGameControl compares with
 * LoggedIn.
 */
using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Entities.Data;


public class SFSConnector : MonoBehaviour
{
	public ConnectionStatus connStatus;
	  
}
