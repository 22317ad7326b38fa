/*
 * Names states as string constants, grouped by ACTION_ and ANIM_ prefixes plus EXIT. A string
 * comparison sees each value, not the constant's name, and the two can differ in wording.
 */
using UnityEngine;

[System.Serializable]
public class States
{
	[SerializeField]
	public const string ACTION_ATENTION_ENEMIES = "Action_Attention_Enemies";

	public const string ACTION_ARRIVE = "Action_Arrive";

	public const string ANIM_RUN = "Anim_Run";

    public const string ACTION_STEALTH_ATTACK = "Action_Stealth_Attack";

    public const string ANIM_STEALTH_ATTACK_DISTRACTION = "Anim_Stealth_Distraction";

    public const string ANIM_STEALTH_ATTACK = "Anim_Stealth_Attack";

    public const string ANIM_GROUP_ATTACK = "Anim_Group_Attack";

    /// <summary>
    /// ACTION_ATENTION and ACTION_ATENTION_ENEMIES hold differently spelled strings,
    /// Action_Atention and Action_Attention_Enemies.
    /// </summary>
    public const string ACTION_ATENTION = "Action_Atention";

	public const string ACTION_TAKE_COVER = "Action_Take_Cover";

	public const string ACTION_ATTACK = "Action_Attack";

    public const string ACTION_COUNTER_ATTACK = "Action_Counter_Attack";

    public const string ACTION_SECOND_COUNTER_ATTACK = "Action_Second_Counter_Attack";

	public const string ANIM_DISTRACTION = "Anim_Distraction";

	public const string ACTION_DISTRACTION = "Action_Distraction";

	public const string ANIM_NORMAL_ATTACK = "Anim_Normal_Attack";

	public const string ACTION_DEFEND = "Action_Defend";

    public const string ACTION_SECOND_DEFEND = "Action_Second_Defend";
	  
	public const string ANIM_DEFEND = "Anim_Defend";

    public const string ANIM_SECOND_DEFEND = "Anim_Second_Defend";

	public const string ACTION_DISTRACTION_ATTACK = "Action_Distraction_Attack";

	public const string ANIM_DISTRACTION_GROUP_ATTACK = "Anim_Distraction_Group_Attack";

	public const string ANIM_DISTRACTION_ATTACK = "Anim_Distraction_Attack";

    public const string ANIM_VICTORY = "Anim_Victory";

	public const string ANIM_DEFEAT = "Anim_Defeat";

	/// <summary>
	/// EXIT has the same value, Exit, as StateEvent.EVENT_EXIT, although one names a state and the
	/// other an event.
	/// </summary>
	public const string EXIT = "Exit";

	/// <summary>
	/// The value is spelled Firts, so code that matches this state by string must use that exact
	/// value.
	/// </summary>
	public const string ANIM_FIRST_COUNTER_ATTACK  = "Anim_Firts_Counter_Attack";

	public const string ANIM_SECOND_COUNTER_ATTACK  = "Anim_Second_Counter_Attack";
	
	public const string ACTION_TAKE_COVER_DISTRACTION = "Action_Take_Cover_Distraction";

	/// <summary>
	/// This value has no underscores, unlike the other ACTION_ values.
	/// </summary>
	public const string ACTION_ATTACK_ENEMIES = "ActionAttackEnemies";


}
