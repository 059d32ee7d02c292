/*
 * Fires the nextAction trigger on this object's Animator when asked.
 */
using UnityEngine;

public class FingerController : MonoBehaviour
{
	private Animator anim;
	void Start () {
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Needs Start to have run first, or anim is still null.
	/// </summary>
	public void TriggerNextAction()
	{
		anim.SetTrigger( "nextAction" );
	}
}
