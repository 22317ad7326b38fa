/*
 * Applies grenade damage once the evade-fail animation reaches half weight. If the character
 * survives, it walks back 1.5 units and then fires "WalkedBack" when leading or "Return"
 * otherwise.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ExplosionDamage : INVState
{
	
	IEnumerator Start_EnterState()
	{
		yield return Character.AnimatorManager.WaitForAnimationWeigth (Character.CurrentWeapon.AnimationType + "." + EventNames.EVADE_FAIL, 0.5f);
		Character.Health -= CombatResolutions.GrenadeDamage();
		Character.ApplyTotalDamage();
		// Damage has already been applied by this point, so a lethal hit skips the walk-back.
		if (Character.CurrentState != NVAgentBehaviour.AgentState.Dead)
		{
			yield return StartCoroutine(Character.WalkBack(1.5f));
			Character.ProcessState(Character.Leading ? "WalkedBack" : "Return");
		}
	}

	void Start_Update()
	{
		if(Character.Running) Character.Move();
		else Character.Stop();
		Character.LookAtRotating();
	}
}
