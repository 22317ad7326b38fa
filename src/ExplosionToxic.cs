/*
 * Poisons the character after the evade-fail animation. Health drops by 20 every 2 seconds,
 * starting at once, until a coroutine stops the ticks after 10 seconds. Damage is then applied
 * and, unless the character died, it walks back and reports "WalkedBack" or "Return".
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ExplosionToxic : INVState
{

	float TOXIC_DAMAGE_OVER_TIME = 20;
	float POISON_DURATION = 10;
	float TIME_TO_APPLY_DAMAGE = 2;

	IEnumerator Start_EnterState()
	{
		yield return Character.AnimatorManager.WaitForAnimationWeigth (Character.CurrentWeapon.AnimationType + "." + EventNames.EVADE_FAIL, 0.5f);

		// A delay of 0 runs the first tick at once, and later ticks follow every
		// TIME_TO_APPLY_DAMAGE seconds until CancelPoisonDamage stops them.
		InvokeRepeating ("ReduceDamage", 0, TIME_TO_APPLY_DAMAGE);
		StartCoroutine (CancelPoisonDamage (POISON_DURATION));
	}

	void ReduceDamage(){
		Character.Health -= TOXIC_DAMAGE_OVER_TIME;
		Character.ApplyTotalDamage ();
	}


	IEnumerator CancelPoisonDamage(float timeToWait){
		yield return new WaitForSeconds (timeToWait);
		// The method name given here must match the one passed to InvokeRepeating, or the ticks
		// never stop.
		CancelInvoke ("ReduceDamage");
		Character.ApplyTotalDamage();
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
