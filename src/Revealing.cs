/*
 * Leaves hiding. It switches to weapon animations, activates the weapon, finds a reveal position
 * while the agent is disabled and walks there. It then fires "ReachedPos", restores the background
 * volume saved by Hidden and sends "Action_Atention" to the enemies.
 */
using System.Collections;
using UnityEngine;

public class Revealing : INVState {
	
	IEnumerator Start_EnterState()
	{
		Character.AnimatorManager.SwitchToStateMachine(Character.CurrentWeapon.AnimationType.ToString());
		Character.Agent.enabled = false;

		Character.CurrentWeapon.Activate();

		var revealPosition = Character.FindRevealPosition();

		Character.Agent.enabled = true;

		yield return StartCoroutine(Character.MoveToPos(revealPosition, 0.9f));

		Character.ProcessState("ReachedPos");

		AudioManager.GetInstance().UpdateBackgroundVolume(GameManager.s_current.lastVolume);

		GameManager.s_current.m_BattleActions.m_enemiesManager.EnemiesProcessEvent("Action_Atention", null);
	}

	void Start_Update()
	{
		Character.Move();
		Character.LookAtRotating();
	}
}
