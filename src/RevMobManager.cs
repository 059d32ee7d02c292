/*
 * An empty MonoBehaviour that imports RevMobAds but declares no members.
 */
using UnityEngine;
using RevMobAds;

public class RevMobManager : MonoBehaviour {
}
