/*
 * Counter-attack state. Entering it queues exactly one attack with the current weapon, picks a
 * random defense for the enemy and starts the internal attack sequence with Go. On reaching the
 * enemy, the enemy switches to Defend; the hit then clears the shared goingToCounter flag and
 * applies counter damage. When no actions remain, the character walks back if a callback exists
 * and reports WalkedBack. It then raises Defend or an end-of-round event based on the enemy hit
 * counter.
 */
using UnityEngine;
using System.Collections;
public class Counter : IAttack
{

	#region Start State
	public IEnumerator Start_EnterState()
	{
		    // Clears the inherited close-to-enemy flag and the action queue, so this counter
		    // starts from a single queued attack.
		    alreadyCloseToEnemy = false;
            Character.m_attackActions.Clear();
            Character.m_attackActions.Add(Character.CurrentWeapon.Name);
            GameManager.s_current.m_BattleActions.m_enemiesManager.SelectEnemyRandomDefense(Character.EnemyBehaviour);
            Debug.Log(name + "Counter enter state");
            this.ProcessInternalState(IAttack.InternalEvents.Go);
        

		// The animator patch is applied only when an enemy is set.
		if (Character.EnemyBehaviour != null) {
            Character.EnemyBehaviour.AnimatorManager.UseAnimatorPatch();
        }

		yield return null;
	}

	
	public override void CloseToEnemyEvents()
	{
        Character.EnemyBehaviour.ProcessState("Defend");// PLAY DEFEND
	}
	
	public override void CombatResolutionsEvents()
	{

        // Clears the flag set by Attack.PlayerGoingToCounter, so the next end-of-attack evaluation
        // won't choose CounterAttack again.
        GameManager.s_current.m_BattleActions.goingToCounter = false;
        defense = CombatResolutions.AttackSuccess(Character, Character.EnemyBehaviour, ref defense);
        Character.DamageToApply = CombatResolutions.CounterDamage(Character, Character.EnemyBehaviour, defense);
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
			// 2.0 when the enemy is dead, 1.5 otherwise.
			float distance = (Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Dead ) ?  2.0f : 1.5f ;
			
			GameManager.s_current.m_panelsManager.m_cameraController.UseActiveCamera("OTS",PanelCameraFrame.FrameType.Render_Player,false);
			
			System.Func<float, IEnumerator> callback = Character.WalkBackCallback();
			// Unlike Attack, the walk back runs whether or not the enemy died.
			if (callback != null)
				yield return StartCoroutine(callback(distance));

            Character.ProcessState("WalkedBack");

            // A dead enemy only resets the hit counter; no game event is raised here.
            if (Character.EnemyBehaviour.CurrentState == NVAgentBehaviour.AgentState.Dead) 
            {
                GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber = 0;
            }
            else if (GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber < GameManager.s_current.m_BattleActions.m_enemiesManager.EnemyAttackHitNumber)
            {
                // With a limit of 2, counts 0 and 1 give another Defend round and count 2 ends the
                // exchange.
                GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber++;
                GameManager.s_current.ProcessEvent("Defend");
            }
            else
            {
                GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber = 0;
                if (GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies.Count > 1)
                    GameManager.s_current.ProcessEvent("EnemiesAreDead_No");
                else
                    GameManager.s_current.ProcessEvent("EnemyisDead_NO");
            }
        }
    }
	#endregion
}
