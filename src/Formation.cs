/*
 * Each physics step, the agent is stopped and given a new destination. A leader aims at its
 * pursuit point near the enemy, a follower at its slot offset from the leader plus a separation
 * push, and nothing moves without a leader. Both destinations are blended from the current
 * position with SqrDistanceFormEnemy as the lerp factor. Vector3.Lerp clamps that factor to 0..1,
 * so from one unit away the full target is used, and closer in the character stays near where it
 * is.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Formation : INVState {

	IEnumerator Start_EnterState()
	{

		Character.AnimatorManager.SwitchToStateMachine(Character.CurrentWeapon.AnimationType.ToString());
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return null;
	}

	void Start_Update()
	{
	}

	void Start_FixedUpdate()
	{
		// Stopping first means the early return below leaves the character standing still.
		Character.Agent.Stop();

		if (Character.Leader == null) return;

		var destination = new Vector3();
		if (Character.Leading)
		{
			destination = Vector3.Lerp(Character.transform.position,
				Character.steering.OffsetPursuitPlayer(Character.EnemyBehaviour.Agent, Character.OffsetMin,
					Character.DistMin, Character.BattleZoneCenter()), Character.SqrDistanceFormEnemy());
			Character.LookAtRotating();

		}
		else
		{
			// Offsets is read at Id - 1, so follower Ids must run from 1 to Offsets.Length.
			destination = Vector3.Lerp(Character.transform.position,
				Character.steering.OffsetPursuit(Character.Offsets[Character.Id - 1], Character.Leader, Character.DistMin),
				   Character.SqrDistanceFormEnemy());
			// The separation push is added to the pursuit point, shrunk toward zero when the enemy
			// is within one unit.
			destination += Vector3.Lerp(Vector3.zero,
			Character.steering.Separation(Character.EnemyBehaviour.Agent), Character.SqrDistanceFormEnemy());
			Character.LookAtRotating();
		}
		Character.Agent.destination = destination;
		Character.Agent.stoppingDistance = 0.9f;

		Character.Move();
		Character.LookAtRotating();


	}
}
