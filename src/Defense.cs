/*
 * Defense state with a small internal machine. On entry, a character still in an idle animation
 * becomes Surprised, while any other goes straight to Defending. In Surprised, an enemy crossfades
 * into its weapon's animation and turns toward its opponent. It moves on to Defending once the
 * turn animation is nearly done. While Defending it keeps facing the target, moving only when
 * running.
 */
using UnityEngine;
using System.Collections;

public class Defense :INVState 
{
	private enum InternalEvents
	{
		Surprised,
		Defend,
	}
	private enum InternalStates
	{
		Start,
		Surprised,
		Defending
	}

	bool turned = false;

	#region Internal_machine_states
	/// <summary>
	/// Rows are InternalStates and columns InternalEvents, indexed by declaration order: Start is
	/// row 0 and Surprised row 1; Surprised is column 0 and Defend column 1. Unset cells stay null,
	/// so the Defending row has no entries.
	/// </summary>
	public override void ConfigureInternalTransitions ()
	{
		int states = System.Enum.GetNames(typeof(InternalStates)).Length;
		int events = System.Enum.GetNames(typeof(InternalEvents)).Length;
		StateTransitions = new object[states, events];
		StateTransitions[0, 0] = InternalStates.Surprised;
		StateTransitions[0, 1] = InternalStates.Defending;
		StateTransitions[1, 1] = InternalStates.Defending;
	}

	#endregion
	#region Start state

	IEnumerator Start_EnterState()
	{
		if (Character.AnimatorManager.isPlaying(EventNames.ENEMY_IDLE) || Character.AnimatorManager.isPlaying(EventNames.ENEMY_IDLE2))
			ProcessInternalState(InternalEvents.Surprised);
		else
		{
			ProcessInternalState(InternalEvents.Defend);
		}
		yield return null;
	}
	#endregion

	#region Defending
	IEnumerator Defending_EnterState()
	{
			yield return null;		
	}

	void Defending_Update()
	{
		if (Character.Running)
		{
			Character.Move();
			Character.LookAtRotating();
		}
		else
		{
			Character.Stop();
			Character.LookAtRotating();
		}
	}
	#endregion

	#region Surprised

	IEnumerator Surprised_EnterState()
	{
		// Players skip the surprise reaction entirely.
		if (Character.IsPlayer)
			yield break;
		
		// Within 25 degrees the character already counts as facing its enemy and won't start a
		// turn.
		if (Character.AngleFromEnemy() < 25.0f)
				turned = true;

		int stateName = Animator.StringToHash(Character.CurrentWeapon.AnimationType.ToString());
		Character.Animator.CrossFade(stateName,0.02f);

		// Waits 0.1 s after the 0.02 crossfade before starting the turn.
		yield return new WaitForSeconds(0.1f);
		if(!turned)
			Character.TurnTowardsEnemy();
	}
	
	void Surprised_Update()
	{
		if (turned && !Character.Turning())
		{
			Character.LookAtRotating();
		}
		
		Character.Stop();
	}
	
	void Surprised_FixedUpdate()
	{
		if (Character.Turning())
		{
			// The turn counts as finished once layer 0's animation passes 95% of its normalized
			// time.
			if (Character.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
			{
				turned = true;
				ProcessInternalState(InternalEvents.Defend);
			}
		}
	}
	#endregion
}
