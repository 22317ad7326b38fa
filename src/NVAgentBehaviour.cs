using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the battle characters: finds its own NavMeshAgent, Animator, AnimatorManager and
/// Steering, knows its enemy and its place in a formation, and moves and turns for the INVState
/// components that run on it.
/// </summary>
public class NVAgentBehaviour : StateMachineBehaviourEx
{
	/// <summary>
	/// The character states; each name is also the class name of its INVState component.
	/// </summary>
	public enum AgentState
	{
		Attention,
		Arriving,
		AttackResponse,
		Attack,
		Cough,
		Counter,
		Dead,
		Defeat,
		Distraction,
		Defense,
		Formation,
		Hidden,
		Joining,
		Pose,
		Run,
		Revealing,
		Stealth,
		ThrowingGrenade,
		Victory,
		Watch,
		ExplosionDamage,
		ExplosionToxic
	}

	private const float RunSpeed = 3.5f;
	private const float WalkBackSpeed = 1.5f;
	private const float TurnRate = 8f;
	// How close, on the ground plane, counts as having reached a position.
	private const float ArriveTolerance = 0.05f;

	public AgentState CurrentState { get; set; }
	public int NumberOfHits { get; set; }
	public Weapon CurrentWeapon { get; set; }
	public Weapon LastWeapon { get; set; }

	// Formation: the leader follows the enemy, the others follow the leader at Offsets[Id - 1].
	public bool Leading;
	public NavMeshAgent Leader;
	public byte Id;
	public Vector3 Offset;
	public Vector3[] Offsets = new Vector3[]
	{
		new Vector3(0f, 0f, 0f), new Vector3(4f, 0f, 0f), new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, -3f),
		new Vector3(-4f, 0f, -3f), new Vector3(2f, 0f, -5f), new Vector3(-2f, 0f, -5f), new Vector3(0f, 0f, -6f)
	};
	public Vector3 OffsetPos;
	public float OffsetMin = 1.5f;
	public float DistMin = 1f;

	public float minStopDist = 0.5f;
	// Compared with squared distances (SqrDistanceFormEnemy), so 4 means 2 units.
	public float minEnemyDist = 4f;

	public Steering steering;
	public bool Running;
	public Vector3 LookDirection;
	public Quaternion LookRotation = Quaternion.identity;

	private NavMeshAgent _agent;
	private Animator _animator;
	private AnimatorManager _animatorManager;
	private Transform _enemyTransform;
	private INVState _activeState;
	private float _moveSpeed = RunSpeed;
	private string _turnState;

	public NavMeshAgent Agent
	{
		get
		{
			if (_agent == null)
				_agent = GetComponent<NavMeshAgent>();
			return _agent;
		}
	}

	public Animator Animator
	{
		get
		{
			if (_animator == null)
				_animator = GetComponent<Animator>();
			return _animator;
		}
	}

	public AnimatorManager AnimatorManager
	{
		get
		{
			if (_animatorManager == null)
				_animatorManager = GetComponent<AnimatorManager>();
			return _animatorManager;
		}
	}

	/// <summary>
	/// The player carries GamePlayer; every other character is an enemy.
	/// </summary>
	public bool IsPlayer
	{
		get
		{
			return GetComponent<GamePlayer>() != null;
		}
	}

	/// <summary>
	/// The player's target is chosen by the battle, and is the enemies' leader until then; an enemy's
	/// target is always the player.
	/// </summary>
	public Transform EnemyTransform
	{
		get
		{
			if (_enemyTransform == null && !IsPlayer)
			{
				GameObject player = GameObject.Find("Player");
				if (player != null)
					_enemyTransform = player.transform;
			}
			else if (_enemyTransform == null && GameManager.s_current != null && GameManager.s_current.m_BattleActions.m_enemiesManager != null)
			{
				EnemyBattleManager enemies = GameManager.s_current.m_BattleActions.m_enemiesManager;
				if (enemies.m_activeEnemies != null && enemies.m_activeEnemies.Count > 0)
					_enemyTransform = enemies.GetEnemyLeader().transform;
			}
			return _enemyTransform;
		}
		set
		{
			_enemyTransform = value;
		}
	}

	public NVCharacterBehaviour EnemyBehaviour
	{
		get
		{
			Transform enemy = EnemyTransform;
			return enemy != null ? enemy.GetComponent<NVCharacterBehaviour>() : null;
		}
	}

	/// <summary>
	/// During an attack the character's state is the internal state of the attack it runs, so a
	/// watcher sees steps such as RunToAttackPosition or DoAttack; otherwise it is the character's
	/// state itself (Attention, Defense, ...), so the watcher sees the attack end.
	/// </summary>
	public override object currentState
	{
		set
		{
			base.currentState = value;
		}
		get
		{
			if (_activeState == null)
				return base.currentState;
			return _activeState is IAttack ? _activeState.currentState : CurrentState;
		}
	}

	/// <summary>
	/// Readies the AnimatorManager and the Steering before Unity's Start runs.
	/// </summary>
	public new void Init()
	{
		base.Init();
		_activeState = null;

		AnimatorManager.Init();

		steering = GetComponent<Steering>();
		steering.Init(Agent);
	}

	/// <summary>
	/// Makes stateBehaviour the running state and puts it in its given internal state.
	/// </summary>
	public void SetState(INVState.AgentState state, INVState stateBehaviour)
	{
		_activeState = stateBehaviour;
		stateBehaviour.currentState = state;
	}

	public void OnEnterState(string stateName)
	{
	}

	public void OnExitState(string stateName)
	{
	}

	protected void OnDisable()
	{
		Running = false;
	}

	#region Movement

	/// <summary>
	/// Keeps the agent going toward its current destination.
	/// </summary>
	public void Move()
	{
		if (!Agent.enabled)
			return;

		Agent.speed = _moveSpeed;
		Agent.SetDestination(Agent.destination);
	}

	public void Stop()
	{
		if (Agent.enabled)
			Agent.Stop();
	}

	public bool InMotion()
	{
		return Agent.enabled && FlatDistance(transform.position, Agent.destination) > Agent.stoppingDistance + ArriveTolerance;
	}

	/// <summary>
	/// Walks to pos and ends there; Running stays true on the way, so the state's update keeps
	/// calling Move.
	/// </summary>
	public IEnumerator MoveToPos(Vector3 pos, float stopDistance)
	{
		Agent.stoppingDistance = stopDistance;
		Agent.SetDestination(pos);
		yield return StartCoroutine(WaitForPosition(pos, stopDistance));
		Stop();
	}

	public IEnumerator WaitForPosition(Vector3 pos, float stopDistance)
	{
		Running = true;
		while (Agent.enabled && FlatDistance(transform.position, pos) > stopDistance + ArriveTolerance)
		{
			yield return null;
		}
		Running = false;
	}

	/// <summary>
	/// Backs away from the enemy by distance, at walking speed and still facing it.
	/// </summary>
	public IEnumerator WalkBack(float distance)
	{
		Vector3 away = DirectionToEnemy();
		away = away.sqrMagnitude > 0f ? -away.normalized : -transform.forward;

		_moveSpeed = WalkBackSpeed;
		yield return StartCoroutine(MoveToPos(transform.position + away * distance, 0f));
		_moveSpeed = RunSpeed;
	}

	/// <summary>
	/// The middle of the battle zone, the scene's "_CENTER" marker.
	/// </summary>
	public Vector3 BattleZoneCenter()
	{
		return GameManager.s_current.m_BattleActions.bzCenter;
	}

	public float DistanceFormBZCenter()
	{
		return Vector3.Distance(transform.position, BattleZoneCenter());
	}

	public void SeekBZCenter()
	{
		Agent.destination = BattleZoneCenter();
	}

	public float SqrDistanceFormEnemy()
	{
		return (transform.position - EnemyTransform.position).sqrMagnitude;
	}

	/// <summary>
	/// Where a hidden character steps out: on the battle zone edge nearest to it, OffsetMin from
	/// the centre.
	/// </summary>
	public Vector3 FindRevealPosition()
	{
		Vector3 center = BattleZoneCenter();
		Vector3 fromCenter = transform.position - center;
		fromCenter.y = 0f;
		return center + fromCenter.normalized * OffsetMin;
	}

	#endregion

	#region Turning

	public void LookAtRotating()
	{
		LookAtTurnUpdate(TurnRate);
	}

	/// <summary>
	/// Turns part of the way toward the enemy each frame; a higher rate turns faster.
	/// </summary>
	public void LookAtTurnUpdate(float rate)
	{
		Vector3 direction = DirectionToEnemy();
		if (direction.sqrMagnitude > 0f)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rate);
	}

	/// <summary>
	/// Sets LookDirection toward the enemy, kept to the ground plane.
	/// </summary>
	public void SetLookTarget()
	{
		Vector3 direction = DirectionToEnemy();
		LookDirection = direction.sqrMagnitude > 0f ? direction : transform.forward;
	}

	public float AngleFromEnemy()
	{
		return Vector3.Angle(transform.forward, DirectionToEnemy());
	}

	/// <summary>
	/// Plays the weapon's turn animation and turns to face the enemy while it plays.
	/// </summary>
	public void TurnTowardsEnemy()
	{
		_turnState = CurrentWeapon.AnimationType + ".Turn";
		Animator.Play(_turnState);
		StartCoroutine(TurnWhileTurning());
	}

	public bool Turning()
	{
		return _turnState != null && Animator.GetCurrentAnimatorStateInfo(0).IsName(_turnState);
	}

	private IEnumerator TurnWhileTurning()
	{
		while (Turning() && Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
		{
			LookAtRotating();
			yield return null;
		}
	}

	#endregion

	public void SwitchToState(string animType)
	{
		AnimatorManager.SwitchToStateMachine(animType);
	}

	private Vector3 DirectionToEnemy()
	{
		if (EnemyTransform == null)
			return Vector3.zero;

		Vector3 direction = EnemyTransform.position - transform.position;
		direction.y = 0f;
		return direction;
	}

	private static float FlatDistance(Vector3 a, Vector3 b)
	{
		a.y = 0f;
		b.y = 0f;
		return Vector3.Distance(a, b);
	}
}
