/*
 * Sneak attack built on IAttack. Start queues the player's actions, switches to weapon animations
 * and enters the same run-and-hit cycle. Each hit counts as a failed evade for stealth damage, and
 * getting close alerts the target. Once no actions remain, the character walks back and the game
 * gets "EnemyisDead_NO" or "StealthEnded", depending on whether the target died.
 */
using System.Collections;
using UnityEngine;

public class Stealth : IAttack
{
	
	public IEnumerator Start_EnterState()
	{
		alreadyCloseToEnemy = false;

		FightManager.Instance.AttackTurns++;

		for (var i = 0; i < PanelsManager.s_actionsList.Count; i++)
		{
			Character.m_attackActions.Add(PanelsManager.s_actionsList[i]);
		}
		Character.SwitchToState(Character.CurrentWeapon.AnimationType.ToString());
		Character.CurrentWeapon.Activate();

		GameManager.s_current.m_BattleActions.m_enemiesManager.SelectEnemyRandomDefense(Character.EnemyBehaviour);

		ProcessInternalState(InternalEvents.Go);

		yield return null;
	}

	public override void ReachedRunPositionExtra()
	{
		GameManager.s_current.m_BattleActions.m_enemiesManager.EnemiesProcessEvent("GetAttention", Character.EnemyBehaviour);
	}

	/// <summary>
	/// A target still posing is caught by surprise: its talk audio stops, the detection sound plays
	/// and it gets "StealthAttack". In any other state it gets "Defend".
	/// </summary>
	public override void CloseToEnemyEvents()
	{
		if (Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Pose)
		{
			if (GameManager.s_current.enemiesTalkAudioSrcEffect != null)
				GameManager.s_current.enemiesTalkAudioSrcEffect.audio.Stop();
			
			AudioManager.GetInstance().PlayAudioFX("enemy_detect");

			Character.EnemyBehaviour.ProcessState("StealthAttack");
		}
		else
		{
			Character.EnemyBehaviour.ProcessState("Defend");
		}
	}

	/// <summary>
	/// After hiding, the normal attack position is used once and WasHidden is cleared, so later
	/// runs use the stealth position.
	/// </summary>
	public override void SetAttackPosition()
	{
		if (Character.WasHidden)
		{
			Character.SetAttackPosition();
			Character.WasHidden = false;
		}
		else
		{
			Character.SetStealthAttackPosition();
		}
	}

	/// <summary>
	/// Replaces the drawn defence: every stealth hit is an Evade_Fail, and the damage is computed
	/// for that.
	/// </summary>
	public override void CombatResolutionsEvents()
	{
		defense = ChooseDefencePanel.DefenceType.Evade_Fail;
		Character.DamageToApply = CombatResolutions.StealthDamage(Character, Character.EnemyBehaviour, defense);
		GameManager.s_current.m_BattleActions.goingToCounter = false;
	}

	/// <summary>
	/// Actions left over loop back through MoreAttacks. Otherwise it switches to the OTS camera and
	/// walks back 2 units if the target died or 1.5 if not, skipping the walk when no callback is
	/// returned.
	/// </summary>
	public override IEnumerator AttackEndEvaluation()
	{
		FightManager.Instance.SetStamina(Character, defense);

		if (Character.m_attackActions.Count > 0)
		{
			ProcessInternalState(InternalEvents.MoreAttacks);
		}
		else
		{
			float distance = (Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Dead) ? 2f : 1.5f;
			GameManager.s_current.m_panelsManager.m_cameraController.UseActiveCamera("OTS", PanelCameraFrame.FrameType.Render_Player, false);
			System.Func<float, IEnumerator> callback = Character.WalkBackCallback();
			if (callback != null)
			{
				yield return StartCoroutine(callback(distance));
			}
			Character.ProcessState("WalkedBack");
			if (Character.EnemyBehaviour.CurrentState != NVAgentBehaviour.AgentState.Dead)
			{
				GameManager.s_current.ProcessEvent("EnemyisDead_NO");
			}
			else
			{
				GameManager.s_current.ProcessEvent("StealthEnded");
			}
		}
	}
}
