/*
 * Runs one attack as a nested state machine. Start leads to RunToAttackPosition, which on arrival
 * leads to AttackHit, then DoAttack, then EvaluateAttack, and MoreAttacks loops back to a new run.
 * Start copies the player's queued actions, or for an enemy attacker sets the target's defence.
 * AttackHit draws the defence, hit type and camera; DoAttack plays the attack and detects its end;
 * the collision callback named by collisionType applies the damage. Subclasses adjust each step
 * through the virtual hooks, and AttackEndEvaluation decides what follows each hit.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class IAttack : INVState
{
	public string defendActionResult;
	public string attackType;
	public int idAttack;
	public bool appliedDamage;
	/// <summary>
	/// The defence drawn for this hit, which CombatResolutionsEvents overrides may replace;
	/// selectedDefense keeps the value as drawn.
	/// </summary>
	public ChooseDefencePanel.DefenceType defense;
	public ChooseDefencePanel.DefenceType selectedDefense;
	private Camera currentCamera;
	private CameraShake _shakeScript;
	private string collisionType;
	protected bool alreadyCloseToEnemy;
	private bool _attackEnded = false;
	/// <summary>
	/// The animator state hash seen on the previous DoAttack_Update frame. It is set to -2 on each
	/// hit, so the first frame cannot look like a frame leaving the attack state.
	/// </summary>
	private int _lastAnimation;

	/// <summary>
	/// These values index the rows of StateTransitions directly, so they must stay 0-based and
	/// contiguous; the same holds for InternalEvents columns.
	/// </summary>
	public enum InternalStates
	{
		Start = 0,
		RunToAttackPosition = 1,
		DoAttack = 2,
		AttackHit = 3,
		EvaluateAttack = 4,
	}

	public enum InternalEvents
	{
		Go = 0,
		ReachedPos = 1,
		DoAttack = 2,
		MoreAttacks = 3,
		EvaluateAttack = 4,
	}

	/// <summary>
	/// Builds a states × events table in which unset cells stay null, and ProcessInternalState
	/// ignores those events. For example, ReachedPos sent in Start changes nothing. EvaluateAttack
	/// leaves only on MoreAttacks, so ending the attack is up to AttackEndEvaluation.
	/// </summary>
	public override void ConfigureInternalTransitions()
	{
		var numStates = System.Enum.GetNames(typeof(InternalStates)).Length;
		var numEvents = System.Enum.GetNames(typeof(InternalEvents)).Length;
		StateTransitions = new object[numStates, numEvents];

		StateTransitions[(int) InternalStates.Start, (int) InternalEvents.Go] =
			InternalStates.RunToAttackPosition;
		StateTransitions[(int) InternalStates.RunToAttackPosition, (int) InternalEvents.ReachedPos] =
			InternalStates.AttackHit;
		StateTransitions[(int) InternalStates.AttackHit, (int) InternalEvents.MoreAttacks] =
			InternalStates.RunToAttackPosition;
		StateTransitions[(int) InternalStates.AttackHit, (int) InternalEvents.DoAttack] =
			InternalStates.DoAttack;

		StateTransitions[(int) InternalStates.DoAttack, (int) InternalEvents.EvaluateAttack] =
			InternalStates.EvaluateAttack;
		StateTransitions[(int) InternalStates.EvaluateAttack, (int) InternalEvents.MoreAttacks] =
			InternalStates.RunToAttackPosition;

	}

	/// <summary>
	/// For the player, the turn count goes up and the actions queued on the panel move into
	/// m_attackActions. The shared list is then cleared so they are not used twice, and a random
	/// defence is picked for the target. For an enemy attacker, the panel's defence becomes the
	/// target's only defence, with None replaced by Evade. A random attack is then chosen and the
	/// enemy health box shown.
	/// </summary>
	public IEnumerator Start_EnterState()
	{
		if (Character.IsPlayer)
		{
			FightManager.Instance.AttackTurns++;
			Character.m_attackActions.Clear();

			for (var i = 0; i < PanelsManager.s_actionsList.Count; i++)
			{
				Character.m_attackActions.Add(PanelsManager.s_actionsList[i]);
			}
			PanelsManager.s_actionsList.Clear();
			GameManager.s_current.m_BattleActions.m_enemiesManager.SelectEnemyRandomDefense(Character.EnemyBehaviour);
		}
		else
		{
			Character.EnemyBehaviour.m_defenseActions.Clear();
			Character.EnemyBehaviour.m_defenseActions.Add(PanelsManager.s_defenceType);
			if (Character.EnemyBehaviour.m_defenseActions[0].Equals(ChooseDefencePanel.DefenceType.None))
				Character.EnemyBehaviour.m_defenseActions[0] = ChooseDefencePanel.DefenceType.Evade;

			GameManager.s_current.m_BattleActions.m_enemiesManager.SelectEnemyRandomAttack(Character);

			GameManager.s_current.m_panelsManager.m_healthEnemy.GetComponent<HealthEnemyBox>().ActiveHealthEnemy();
		}

		// Moves the internal state to RunToAttackPosition.
		ProcessInternalState(InternalEvents.Go);

		yield return null;
	}

	/// <summary>
	/// Resets the per-run flags and waits for SetNextAttack. It then aims, lets the subclass set
	/// the destination and waits until the agent is within m_stopDistance of it, and finally runs
	/// the arrival hook and sends ReachedPos.
	/// </summary>
	public IEnumerator RunToAttackPosition_EnterState()
	{
		alreadyCloseToEnemy = false;
		_attackEnded = false;

		yield return Character.SetNextAttack();

		// Weapons of type HG send ReachedPos straight away, switching to AttackHit without waiting
		// to arrive.
		if (Character.CurrentWeapon.Type == CustomItem.WeaponType.HG)
		{
			ProcessInternalState (InternalEvents.ReachedPos);
		} 
	
		Character.SetLookTarget();
		Character.LookRotation = Quaternion.LookRotation(Character.LookDirection);

		SetAttackPosition();

		yield return StartCoroutine(Character.WaitForPosition(Character.Agent.destination, Character.m_stopDistance));

		ReachedRunPositionExtra();

		ProcessInternalState(InternalEvents.ReachedPos);
	}

	public void RunToAttackPosition_Update()
	{
		// Turns toward LookRotation, covering a fraction of 8 × deltaTime of the remaining angle
		// each frame.
		Character.transform.rotation = Quaternion.Slerp(Character.transform.rotation, Character.LookRotation, Time.deltaTime * 8f);

		// minEnemyDist is compared with the squared distance here. alreadyCloseToEnemy latches, so
		// the hook runs once per run and is re-armed on each RunToAttackPosition entry.
		if (Character.SqrDistanceFormEnemy() < Character.minEnemyDist && !alreadyCloseToEnemy)
		{
			alreadyCloseToEnemy = true;
			CloseToEnemyEvents();
		}
		Character.Move();
	}

	/// <summary>
	/// Prepares one hit. The hit type is hashed so DoAttack_Update can compare it with animator
	/// state hashes. The Action1 camera is activated and its shake component cached for the
	/// collision callbacks. Then the target's next defence is drawn and the subclass may adjust it
	/// and set the damage before DoAttack starts.
	/// </summary>
	public IEnumerator AttackHit_EnterState()
	{
		idAttack = -1;
		_lastAnimation = -2;


		attackType = Character.GetHitType();
		idAttack = Animator.StringToHash(attackType);

		currentCamera = GameManager.s_current.m_panelsManager.m_cameraController.UseActiveCamera("Action1", PanelCameraFrame.FrameType.Render_Player, false);
		_shakeScript = currentCamera.GetComponent<CameraShake>();

		GameManager.s_current.m_BattleActions.goingToCounter = false;

		defense = Character.EnemyBehaviour.GetNextDefense();
		selectedDefense = defense;
		CombatResolutionsEvents();

		if (Character.IsPlayer)
		{
			// The target's absorb animation is taken from the drawn defence only when the player
			// attacks.
			Character.EnemyBehaviour.HitAbsorbAnimation = defense;
		}

		// Names the animation event whose timing DoAttack_EnterState looks up, picked by weapon
		// type.
		collisionType = Character.CurrentWeapon.Type == CustomItem.WeaponType.HG ? "OnHGCollision" : "OnWeaponCollision";
		Character.m_animationEffects.StartEffects(defense);

		ProcessInternalState(InternalEvents.DoAttack);

		yield return null;
	}

	/// <summary>
	/// Waits for the attack animation to reach 0.1 weight. For an enemy attack, it opens the swipe
	/// defence panel and slows both animators so that the collision event lands at the end of the
	/// defence window.
	/// </summary>
	public IEnumerator DoAttack_EnterState()
	{
		yield return StartCoroutine(Character.AnimatorManager.WaitForAnimationWeigth(attackType, 0.1f));

		if (!Character.IsPlayer)
		{
			GameManager.s_current.m_panelsManager.m_swipeDefensePanel.Active();

			// Seconds from the clip start to the collision event, minus the seconds already
			// played, which are normalizedTime × clip length: 0.25 of a 2 s clip is 0.5 s.
			float duration = AnimationsData.Instance.GetAnimationTimeUntilEvent(Character.Animator.GetCurrentAnimationClipState(0)[0].clip.name, collisionType);
			float elapsedTime = Character.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime * Character.Animator.GetCurrentAnimationClipState(0)[0].clip.length;

			duration -= elapsedTime;

			float desiredLength = AttackAndDefense.m_AttackDefense.m_Defense.m_TotalExpand;

			// This equals duration / desiredLength. With 0.6 s left and a 1.2 s window the speed
			// is 0.5, stretching the remaining 0.6 s to 1.2 s.
			var speed = 1 / (desiredLength / duration);

			Character.Animator.speed = speed;
			Character.EnemyBehaviour.Animator.speed = Character.Animator.speed;

		}
		else
		{
			AudioManager.GetInstance().PlayAudioFX("nolan_fist");
		}

		yield return null;
	}

	/// <summary>
	/// Detects the end of the attack. When the previous frame was in the attack state (hash
	/// idAttack) and this frame is not, OnAttackAnimationEnd starts. That coroutine sets idAttack
	/// to -1 before its first yield, so it starts once per hit.
	/// </summary>
	public void DoAttack_Update()
	{
		if (Character.Running) Character.Move();
		else Character.Stop();
		Character.LookAtRotating();

		AnimatorStateInfo animatorInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);

		if (animatorInfo.nameHash != _lastAnimation && _lastAnimation == idAttack)
		{
			StartCoroutine(OnAttackAnimationEnd());
		}

		_lastAnimation = animatorInfo.nameHash;
	}

	/// <summary>
	/// Runs the subclass's AttackEndEvaluation; the base version does nothing, which leaves the
	/// machine in EvaluateAttack.
	/// </summary>
	public IEnumerator EvaluateAttack_EnterState()
	{
		yield return StartCoroutine(AttackEndEvaluation());
	}

	public void EvaluateAttack_Update()
	{
		if (Character.Running) Character.Move();
		else Character.Stop();
		Character.LookAtRotating();
	}

	public IEnumerator EvaluateAttack_ExitState()
	{
		// An enemy that carries a weapon gets its initial weapon and that weapon's animator state
		// machine back.
		if (!Character.IsPlayer && Character.GameEnemy.HasWeapon)
		{
			Character.AnimatorManager.SwitchToStateMachine(Character.GameEnemy.InitialWeapon.AnimationType.ToString());
			Character.CurrentWeapon = Character.GameEnemy.InitialWeapon;
			Character.CurrentWeapon.Activate();
		}
		yield return null;
	}

	public virtual IEnumerator AttackEndEvaluation()
	{
		yield return null;
	}

	/// <summary>
	/// Collision callback for weapon attacks; it does nothing while this component is disabled. It
	/// applies the damage and shakes the camera unless the target evaded successfully.
	/// </summary>
	public void OnWeaponCollision()
	{
		if (this.enabled == false)
		{
			return;
		}
		
		Character.m_animationEffects.m_enemyDefenseType = Character.EnemyBehaviour.HitAbsorbAnimation;

		if (!Character.IsPlayer)
		{
			// The enemy's hit closes the player's swipe-defence window.
			GameManager.s_current.m_panelsManager.m_swipeDefensePanel.DefenseTimeup();
		}

		DoDamage();

		if (!Character.EnemyBehaviour.HitAbsorbAnimation.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs))
			_shakeScript.Shake();
	}

	/// <summary>
	/// Collision callback for HG weapons, with the same damage and shake steps.
	/// </summary>
	public void OnHGCollision()
	{
		Character.m_animationEffects.m_enemyDefenseType = Character.EnemyBehaviour.HitAbsorbAnimation;
		if (!Character.IsPlayer)
		{
			GameManager.s_current.m_panelsManager.m_swipeDefensePanel.DefenseTimeup();
		}
		DoDamage();
		if (!Character.EnemyBehaviour.HitAbsorbAnimation.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs))
			_shakeScript.Shake();
	}

	/// <summary>
	/// Applies the hit to the target and updates its health. It then picks the attacker's next hit
	/// type, plays the target's absorb animation if the target is still alive, shows a hit message
	/// and restores any animator speeds lowered in DoAttack_EnterState.
	/// </summary>
	private void DoDamage()
	{
		if (!Character.IsPlayer)
		{
			Character.m_animationEffects.m_enemyDefenseType = Character.EnemyBehaviour.HitAbsorbAnimation;
		}

		// A single-hit attack deals full damage, a multi-hit one half per hit: DamageToApply 30
		// with NumberOfHits 2 gives 15.
		Character.EnemyBehaviour.m_DamageToTake = Character.NumberOfHits == 1 ? Character.DamageToApply : (Character.DamageToApply / 2);

		Character.EnemyBehaviour.UpdateHealth();

		// True when the damage is above 60% of the target's starting health, e.g. above 60 against
		// 100.
		bool restart = Character.DamageToApply > 0.6f * Character.EnemyBehaviour.InitialHealth;

		Character.SetHitType(Character.EnemyBehaviour.HitAbsorbAnimation, restart, Character.DamageToApply, GameManager.s_current.m_BattleActions.goingToCounter);
		if (Character.EnemyBehaviour.CurrentState != NVAgentBehaviour.AgentState.Dead)
			Character.EnemyBehaviour.AnimatorManager.Play(Character.EnemyBehaviour.CurrentWeapon.AnimationType + "." + Character.EnemyBehaviour.HitAbsorbAnimation);
        InstantiateHitMessage();

        // Counts the hits that do positive damage when the player is the attacker.
        if (Character.IsPlayer && Character.DamageToApply > 0)
			FightManager.Instance.HitsReceived++;
		// A speed below 1 means DoAttack_EnterState slowed both animators for the defence window.
		if (Character.Animator.speed < 1)
		{
			Character.RestoreSpeed();
			Character.EnemyBehaviour.RestoreSpeed();
		}
	}

	private void InstantiateHitMessage()
	{
		if (Character.EnemyBehaviour.IsPlayer)
		{
			InstantiatePlayerWasImpactedHitMessage();
		}
		else
		{
			InstantiateEnemyWasImpactedHitMessage();
		}



	}

	/// <summary>
	/// When the player is hit, a failed defence shows the damage as hit type 1 above 60% of
	/// starting health or 3 otherwise. A counter shows the Counter message, and any other defence
	/// shows its own message.
	/// </summary>
	private void InstantiatePlayerWasImpactedHitMessage()
	{
		if (Character.EnemyBehaviour.HitAbsorbAnimation == ChooseDefencePanel.DefenceType.Defense_Fail)
		{
			HitMessages.HitType hitType = (HitMessages.HitType)(Character.DamageToApply > 0.6f * Character.EnemyBehaviour.InitialHealth ? 1 : 3);
			GameManager.s_current.m_HitMessagesManager.InstanciateMessages(Character.IsPlayer, hitType, (int)Character.DamageToApply);
		}
		else if (GameManager.s_current.m_BattleActions.goingToCounter)
		{
			GameManager.s_current.m_HitMessagesManager.InstanciateMessages(ChooseDefencePanel.DefenceType.Counter);
		}
		else
		{
			GameManager.s_current.m_HitMessagesManager.InstanciateMessages(Character.EnemyBehaviour.HitAbsorbAnimation);
		}

	}

	/// <summary>
	/// When the enemy is hit, a failed defence shows the damage, a successful evade or defence
	/// shows Miss, and other defence types show nothing.
	/// </summary>
	private void InstantiateEnemyWasImpactedHitMessage()
	{
		if (Character.EnemyBehaviour.HitAbsorbAnimation == ChooseDefencePanel.DefenceType.Defense_Fail)
		{
			HitMessages.HitType hitType = (HitMessages.HitType)(Character.DamageToApply > 0.6f * Character.EnemyBehaviour.InitialHealth ? 1 : 3);
			GameManager.s_current.m_HitMessagesManager.InstanciateMessages(Character.IsPlayer, hitType, (int)Character.DamageToApply);
		}
		else if (Character.EnemyBehaviour.HitAbsorbAnimation == ChooseDefencePanel.DefenceType.Evade_Sccs || Character.EnemyBehaviour.HitAbsorbAnimation == ChooseDefencePanel.DefenceType.Defense_Sccs)
		{
			GameManager.s_current.m_HitMessagesManager.InstanciateMessages(Character.IsPlayer, HitMessages.HitType.Miss);
		}
	}

	private void OnAttackEnd()
	{
	}

	/// <summary>
	/// Closes the hit. It marks the attack ended, applies the target's total damage, stops the
	/// effects and closes the swipe panel for enemy attacks. It then waits four physics steps and
	/// three frame ends before sending EvaluateAttack.
	/// </summary>
	private IEnumerator OnAttackAnimationEnd()
	{
		_attackEnded = true;
		appliedDamage = false;

		// When ApplyTotalDamage returns true, the remaining queued actions are dropped, so
		// evaluation finds none left.
		if (Character.EnemyBehaviour.ApplyTotalDamage())
			Character.m_attackActions.Clear();

		// Clearing idAttack stops DoAttack_Update from matching the old attack hash again.
		idAttack = -1;

		Character.m_animationEffects.StopEffects();
		if (!Character.IsPlayer)
		{
			GameManager.s_current.m_panelsManager.m_swipeDefensePanel.Deactive();
		}
		
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		ProcessInternalState(InternalEvents.EvaluateAttack);
	}

	/// <summary>
	/// Called after the run position is reached, just before ReachedPos is sent.
	/// </summary>
	public virtual void ReachedRunPositionExtra()
	{
	}

	/// <summary>
	/// Called the first time the squared enemy distance drops below minEnemyDist during a run.
	/// </summary>
	public virtual void CloseToEnemyEvents()
	{
	}

	/// <summary>
	/// Called in AttackHit after the defence is drawn; overrides may replace defense and set the
	/// damage.
	/// </summary>
	public virtual void CombatResolutionsEvents()
	{
	}

	/// <summary>
	/// Called before the wait on Agent.destination, so overrides are where that destination gets
	/// set.
	/// </summary>
	public virtual void SetAttackPosition()
	{
	}

}
