/*
 * Holds the character in place each frame while it turns to look toward its target, passing 25 to
 * the turn update.
 */
using UnityEngine;
using System.Collections;

public class Attention : INVState
{
	#region Start state

	IEnumerator Start_EnterState()
	{
		yield return null;
	}

	void Start_Update()
	{
		Character.Stop();
		Character.LookAtTurnUpdate(25f);
	}

	IEnumerator Start_ExitState()
	{
		yield return null;	
	}
	
	#endregion
}
