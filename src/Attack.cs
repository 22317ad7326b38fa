/*
 * Attack state for a character striking its target. Reaching the enemy puts the enemy into Defend,
 * and the player's hit is then resolved into a defense outcome and damage. At the end of the swing
 * it updates stamina and repeats while attack actions remain queued. Otherwise it switches to the
 * over-the-shoulder camera, backs away if the enemy died and raises a game event. For the player
 * that event is EnemyisDead_NO, and only if the enemy survived. For an enemy attacker it picks a
 * counter, another defend round or the end of the exchange, using shared battle flags and a hit
 * counter.
 */
using UnityEngine;
using System.Collections;
using System;
public class Attack : IAttack
{

    public override void CloseToEnemyEvents()
    {
        Character.EnemyBehaviour.ProcessState("Defend");// PLAY DEFEND

    }


    /// <summary>
    /// Only the player's attacks are resolved here; defense is passed by reference and also
    /// overwritten with the returned value, and DamageAmount then uses that final value.
    /// </summary>
    public override void CombatResolutionsEvents()
    {
        if (Character.IsPlayer)
        {
            defense = CombatResolutions.AttackSuccess(Character, Character.EnemyBehaviour, ref defense);
            Character.DamageToApply = CombatResolutions.DamageAmount(Character, Character.EnemyBehaviour, defense);
        }
    }


    public override void SetAttackPosition()
    {
        Character.SetAttackPosition();
    }


    public override IEnumerator AttackEndEvaluation()
    {
        FightManager.Instance.SetStamina(Character, defense);

        // >1 or >0 Depending on the number of actions that still need to be executed. Voluntary tap. by now just 1
        if (Character.m_attackActions.Count > 0)
        {
            this.ProcessInternalState(IAttack.InternalEvents.MoreAttacks);
        }
        else
        {
            // Back-off distance: 2.0 when the enemy is dead, 1.5 otherwise.
            float distance = (Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Dead ) ?  2.0f : 1.5f ;

			GameManager.s_current.m_panelsManager.m_cameraController.UseActiveCamera("OTS",PanelCameraFrame.FrameType.Render_Player,false);

            Func<float, IEnumerator> callback = Character.WalkBackCallback();
            // The walk back plays only when the enemy is dead and the character supplies a
            // callback.
            if (callback != null && Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Dead)
                yield return StartCoroutine(callback(distance));

			if(Character.IsPlayer)
			{
				Character.ProcessState("WalkedBack");

				if (Character.EnemyBehaviour.CurrentState != NVAgentBehaviour.AgentState.Dead)
				{
					GameManager.s_current.ProcessEvent("EnemyisDead_NO");
				}
			}
			else
			{
				// Short pause before an enemy attacker's turn is wrapped up.
				yield return new WaitForSeconds(0.2f);

			Character.ProcessState("WalkedBack");

			if (Character.EnemyBehaviour.CurrentState != NVAgentBehaviour.AgentState.Dead)
			{
                GameManager.s_current.m_BattleActions.m_enemiesManager.m_bEnemyDied = false;
				if (GameManager.s_current.m_BattleActions.isStealth)
				{
					// A counter requested through PlayerGoingToCounter takes priority over further
					// hits.
					if (GameManager.s_current.m_BattleActions.goingToCounter)
					{
						GameManager.s_current.ProcessEvent("CounterAttack");
					}
					else if (GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber < GameManager.s_current.m_BattleActions.m_enemiesManager.EnemyAttackHitNumber)
					{
						// Hit count below the limit: count up and send play back to Defend. With a
						// limit of 2, counts 0 and 1 each give Defend and count 2 ends the round.
						GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber++;
					
						GameManager.s_current.ProcessEvent("Defend");
					}
					else
					{
						// Stealth round over: leaves stealth and resets the hit count before
						// raising StealthEnded.
						GameManager.s_current.m_BattleActions.isStealth = false;
						GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber = 0;
						GameManager.s_current.ProcessEvent("StealthEnded");
					}
				}
				else{

					if (GameManager.s_current.m_BattleActions.goingToCounter)
					{
						GameManager.s_current.ProcessEvent("CounterAttack");
					}
					else if (GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber < GameManager.s_current.m_BattleActions.m_enemiesManager.EnemyAttackHitNumber)
					{
						GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber++;
					
						GameManager.s_current.ProcessEvent("Defend");
					}
					else
					{
						// Outside stealth, the event chosen at the limit depends on whether more
						// than one enemy is still active.
						if (GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies.Count > 1)
						{
							GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber = 0;
							GameManager.s_current.ProcessEvent("YouAreDead_NO");
						}
						else
						{
							GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber = 0;
							GameManager.s_current.ProcessEvent("EnemiesAreDead_No");
						}
					}
				}
					}
			}
        }
        yield return null;

    }


    /// <summary>
    /// Sets the shared flag read in AttackEndEvaluation; Counter.CombatResolutionsEvents clears it
    /// again.
    /// </summary>
    public void PlayerGoingToCounter()
    {
        GameManager.s_current.m_BattleActions.goingToCounter = true;
    }

    /// <summary>
    /// Stores the chosen defense both for the attack's animation effects and as the enemy's
    /// hit-absorb animation.
    /// </summary>
    public void SetPlayerDefense(ChooseDefencePanel.DefenceType defenseAnimation )
    {
        Character.m_animationEffects.m_enemyDefenseType =  defenseAnimation;
		Character.EnemyBehaviour.HitAbsorbAnimation = defenseAnimation; 
    }
}
