/*
 * Cough state for a character. On entry it starts a coughing sound and animation. Each update then
 * advances a timer until it reaches the character's coughTimer. At that point it sends CoughEnded,
 * or TakeCover for a leading character whose enemy is hidden. The timer holds still while the game
 * is in the Action_Stealth_Attack state. Disabling the component stops the sound, restores the
 * weapon's animator state machine and resets both timers and the panel stealth timer.
 */
using UnityEngine;
using System.Collections;

public class Cough : INVState
{
	#region Enumerations

	public enum InternalStates
	{
		Start,
	}
	#endregion Enumerations

	public GameObject AudioSrcEffect;
	public float ElapsedCoughTimer;

	#region Start state

	IEnumerator Start_EnterState()
	{
		Debug.Log(" Char  Enter Cough");
		// Keeps the returned object so OnDisable can stop its audio.
		AudioSrcEffect = AudioManager.GetInstance().PlayAudioFX("enemy_coughing");
		Character.AnimatorManager.Play(EventNames.COUGH);
		yield return null;
	}

	void Start_Update()
	{
		Debug.Log(" Char Cough Update");
		if (!GameManager.s_current.GetCurrentState.Equals("Action_Stealth_Attack"))
			ElapsedCoughTimer += Time.deltaTime;

		if (ElapsedCoughTimer >= Character.coughTimer)
		{
			if (Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Hidden || Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Hidden)
			{
				Character.ProcessState(Character.Leading ? "TakeCover" : "CoughEnded");
			}
			else
			{
				Character.ProcessState("CoughEnded");
			}
		}
	}
	#endregion

	void OnDisable()
	{
		if (AudioSrcEffect != null)
			AudioSrcEffect.audio.Stop();

		Character.AnimatorManager.SwitchToStateMachine(Character.CurrentWeapon.AnimationType.ToString());
		ElapsedCoughTimer = 0f;
		Character.coughTimer = 0f;
		// Resets the panels manager's stealth timer to -1 when the cough state is disabled.
		GameManager.s_current.m_panelsManager.m_stealthTimer = -1f;
	}
}
