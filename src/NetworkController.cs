/*
 * Declares NetworkController, a plain class with no fields or methods.
 */
using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

public class NetworkController 
{	
}
