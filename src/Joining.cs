/*
 * Brings a character into the fight after a one-second delay. If the enemy is hidden or throwing a
 * grenade, it runs to the battle-zone centre and fires "JoinedPlayerIsHidden" on arrival.
 * Otherwise it heads for the midpoint of the first two active enemies, or its pursuit point when
 * there are fewer, and fires "Joined" once close or stopped. Both arrival paths call
 * DestroyDeadEnemies and set _alreadyJoined, which OnDisable uses to tell a completed join from
 * one cut short.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Joining : INVState {

	private bool _started;
	private bool _alreadyJoined;

	IEnumerator Start_EnterState()
	{
		Character.AnimatorManager.SwitchToStateMachine (Character.CurrentWeapon.AnimationType.ToString ());
		yield return new WaitForSeconds(1.0f);
		yield return new WaitForEndOfFrame();
		_started = true;
		yield return new WaitForEndOfFrame();
		yield return null;
	}
	
	/// <summary>
	/// _started holds the logic back until Start_EnterState's delay has passed; OnDisable clears it
	/// for the next entry.
	/// </summary>
	void Start_FixedUpdate(){
		if (!_started) return;

		if(Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Hidden || Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.ThrowingGrenade)
			{
				Character.Running = true;

				Character.SeekBZCenter();

				if(Character.Running) Character.Move();

				// The battle-zone centre is checked with the plain distance against minEnemyDist.
				if(Character.DistanceFormBZCenter() <= Character.minEnemyDist)
				{
					_alreadyJoined = true;
	                        	GameManager.s_current.m_BattleActions.m_enemiesManager.DestroyDeadEnemies (Character);
					Character.ProcessState("JoinedPlayerIsHidden");
				}
			}
			else
			{
				Character.Running = true;
				var destination = new Vector3();

				if(GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies.Count > 1){
					
					var activeEnemies = GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies;
					
					// Midpoint on the ground plane with y set to 0: enemies at (2,0,4) and (6,0,8)
					// give (4,0,6).
					var posA = activeEnemies[0].transform.position;
					var posB = activeEnemies[1].transform.position;
					
					var newX = (posA.x + posB.x)/2;
					var newZ = (posA.z + posB.z)/2;
					
					destination = new Vector3(newX, 0, newZ);
					
					
				}else
				destination = Vector3.Lerp(Character.transform.position,
					Character.steering.OffsetPursuitPlayer(Character.EnemyBehaviour.Agent, Character.OffsetMin,
						Character.DistMin, Character.BattleZoneCenter()), Character.SqrDistanceFormEnemy());
				
				// The point is blended again by the squared enemy distance, clamped to 0..1, so
				// within one unit of the enemy the destination stays at the current position.
				destination = Vector3.Lerp(Character.transform.position, destination, Character.SqrDistanceFormEnemy());

				Character.Agent.destination = destination;
				Character.Agent.stoppingDistance = 0.9f;

				Character.Move();
				
				// Coming to a stop also counts as joined, even far from the enemy.
				if (Character.SqrDistanceFormEnemy() <= Character.minEnemyDist || (!Character.InMotion() && _started))
				{
					_alreadyJoined = true;
					Character.ProcessState("Joined");
					GameManager.s_current.m_BattleActions.m_enemiesManager.DestroyDeadEnemies(Character);
				}
			}
	}

	/// <summary>
	/// If the character leaves while still in Joining without having joined, DestroyDeadEnemies
	/// runs here (both branches make the same call). A completed join only clears the flag, since
	/// its cleanup already ran.
	/// </summary>
	void OnDisable(){
		_started = false;
		if (Character.CurrentState != NVAgentBehaviour.AgentState.Joining)
		    return;

		if (_alreadyJoined) {

			_alreadyJoined = false;

                        return;
		}

		if(Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Hidden || Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.ThrowingGrenade)
                        GameManager.s_current.m_BattleActions.m_enemiesManager.DestroyDeadEnemies (Character);
		else
                        GameManager.s_current.m_BattleActions.m_enemiesManager.DestroyDeadEnemies (Character);

	}
}
