using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the character stopped every frame; on disable, switches the animator back to the current
/// weapon's state machine.
/// </summary>
public class Pose : INVState
{
	
	IEnumerator Start_EnterState()
	{
		yield return null;
	}

	void Start_Update()
	{
		Character.Stop();
	}

	void OnDisable()
	{
		Character.AnimatorManager.SwitchToStateMachine(Character.CurrentWeapon.AnimationType.ToString());
	}
}
