/*
 * Names events as string constants. When one is handed to StateNodeManager.ProcessEvent, it
 * triggers a transition only if it is spelled exactly like a key under Events in the loaded tree,
 * because the lookup is a case-sensitive dictionary match.
 */
using UnityEngine;

public class StateEvent
{
    public const string COUGH_ENDED = "CoughEnded";
    public const string COUGH = "Cough";

    public const string THROWED_GRENADE = "ThrowedGrenade";
    public const string DIED = "Died";
    public const string JOINED = "Joined";
    public const string JOINED_PLAYER_IS_HIDDEN = "JoinedPlayerIsHidden";
    public const string DESTROYED_DEAD_ENEMIES = "DestroyedDeadEnemies";
    /// <summary>
    /// Comparisons see this value, which reads DestroyDeadEnemiesPlayerHidden, not the constant's
    /// name.
    /// </summary>
    public const string DESTROYED_DEAD_ENEMIES_PLAYER_HIDDEN = "DestroyDeadEnemiesPlayerHidden";
    public const string DESTROYED_DEAD_ENEMIES_AND_NOT_LEADING = "DestroydeadEnemiesNotLeading";
    public const string REPLACING_ENEMY = "ReplacingDeadEnemy";
    public const string EVENT_STEALTH_ATTACK_ENDED = "StealthEnded";
    public const string EVENT_DEFEND = "Defend";

    public const string ENEMY_WALKED_BACK = "EnemyWalkedBack";
    public const string WALKED_BACK = "WalkedBack";

    public const string EVENT_RUN = "Run";

    public const string EVENT_CANT_WALK_BACK = "CantWalkBack";

    public const string EVENT_STEALTH_ATTACK = "StealthAttack";

    public const string EVENT_STEALTH_ATTACK_DISTRACTION = "StealthAttackDistraction";

    public const string EVENT_GROUP_ATTACK = "GroupAttack";

    public const string EVENT_GET_ATENTION = "GetAttention";

    /// <summary>
    /// Pairs ending in _Y and _N carry the yes and no outcomes of the same check as two separate
    /// event names.
    /// </summary>
    public const string EVENT_ENEMY_SAW_PLAYER_Y = "EnemySawPlayer_YES";

    /// <summary>
    /// The value has a capital L in PLayer, and a case-sensitive match needs that exact spelling.
    /// </summary>
    public const string EVENT_ENEMY_SAW_PLAYER_N = "EnemySawPLayer_NO";

    public const string EVENT_EXIT = "Exit";

    public const string EVENT_GO = "Go";

    public const string EVENT_RETURN = "Return";
   
    public const string EVENT_ENEMY_IS_DEAD_Y = "EnemyisDead_YES";
    public const string EVENT_ENEMY_IS_DEAD_N = "EnemyisDead_NO";

    public const string EVENT_ENEMIES_ARE_DEAD_Y = "EnemiesAreDead_YES";
    /// <summary>
    /// The suffix here is "_No", unlike "_NO" in the other yes/no pairs, and matching is
    /// case-sensitive.
    /// </summary>
    public const string EVENT_ENEMIES_ARE_DEAD_N = "EnemiesAreDead_No";

    public const string EVENT_TAKE_COVER = "TakeCover";

    public const string EVENT_ATTACK = "Attack";

    public const string EVENT_ATTACK_ENDED = "AttackEnded";

    public const string EVENT_ENEMY_ATTACK_ENDED = "EnemyAttackEnded";

    public const string EVENT_DISTRACTION = "Distraction";

    public const string EVENT_WAIT_ANIM = "WaitAnim"; 
  
    public const string EVENT_YOU_ARE_DEAD_Y = "YouAreDead_YES";
    public const string EVENT_YOU_ARE_DEAD_N = "YouAreDead_NO";

    public const string EVENT_VICTORY_EXIT = "VictoryExit";
    public const string EVENT_DEFEAT_EXIT = "DefeatExit";

    public const string EVENT_COUNTER_ATTACK = "CounterAttack";

    public const string EVENT_SECOND_COUNTER_ATTACK = "SecondCounterAttack";

    public const string EVENT_SECOND_ATTACK = "SecondAttack";

    public const string EXPLOSIVE_GRENADE = "ExplosiveGrenade";

    public const string EXPLOSIVE_TOXIC_GRENADE = "ExplosiveToxicGrenade";


    public const string ARRIVED = "Arrived";
	/// <summary>
	/// Unlike the others this is a static field, not a const, so its value can be reassigned at run
	/// time and it cannot serve as a switch case label.
	/// </summary>
	public static string REVEALING = "Revealing";
	
	public const string REACHED_POS = "ReachedPos";

	public const string ENEMY_REACHED_POS = "EnemyReachedPos";

	public const string EVENT_MORE_ATTACKS = "MoreAttacks";
}
