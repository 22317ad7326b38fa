/*
 * Dead state: after two frame ends it tags the object Dead and passes current health to the
 * animator's Health parameter.
 */
using UnityEngine;
using System.Collections;

public class Dead : INVState
{

	#region Start_state

	IEnumerator Start_EnterState()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame()	;
		Character.gameObject.tag ="Dead";
		Character.Animator.SetFloat("Health", Character.m_health);

		yield return null;
	}

	IEnumerator Start_ExitState()
	{

		yield return null;
	}
	#endregion
}
