/*
 * While leading, the character steers toward the battle-zone centre and moves; it rotates to look
 * on every update.
 */
using UnityEngine;
using System.Collections;

public class Distraction : INVState
{

	#region Start state

	IEnumerator Start_EnterState()
	{
		yield return null;
	}

	void Start_Update()
	{
		if (Character.Leading)
		{
			Character.SeekBZCenter();
			Character.Move();
		}

		Character.LookAtRotating();
	}
	#endregion
}
