/*
 * Holds the string names shared with the Animator: bool parameters and state paths for each
 * character line, plus result suffixes and hideout and enemy animation names.
 */
using UnityEngine;

public class EventNames : MonoBehaviour
{
    /// <summary>
    /// The "nW." prefix matches the line whose punches and kicks AnimatorManager.UseAnimatorPatch
    /// lowers by name.
    /// </summary>
    public static readonly string PUNCH = "nW.Punch";
    public static readonly string KICK = "nW.Kick";
    public static readonly string NW_IDLE = "nW";
    // Default
    public static readonly string EVADE_FAIL = "Evade_Fail";
    /// <summary>
    /// These suffixes carry no prefix; UseAnimatorPatch appends them to each of its line prefixes,
    /// e.g. "BS." + "Defense_Sccs".
    /// </summary>
    public static readonly string DFND_FAIL = "Defense_Fail";
    public static readonly string DFND_SCCS = "Defense_Sccs";
    public static readonly string NW_DEATH = "nW.Death";
    public static readonly string BS_IDLE = "BS";
    public static readonly string BS_ATTACK = "BS.Attack";

    //  ** Personaje 1 **
    public static readonly string SS_IDLE = "Base.SS";
    public static readonly string SS_ATTACK = "SS.Attack";

    // ** Personaje 2 **
    public static readonly string BL_IDLE = "Base.BL";
    public static readonly string BL_ATTACK = "BL.Attack";

    // ** Personaje 3 **
    public static readonly string SL_IDLE = "Base.SL";
    public static readonly string SL_ATTACK = "SL.Attack";

    // ** Personaje 4 **
    public static readonly string HG_ATTACK = "HG.Attack";

    // ** OTHERS **
    public static readonly string DEATH = "Death";

    // ** Hideout animations **
    public static readonly string HIDE_LEFT = "Hide_Idle_L";
    public static readonly string HIDE_RIGHT = "Hide_Idle_R";
    public static readonly string THROW_GRENADE_L = "Gnde_Hide_Throw_L";
    public static readonly string THROW_GRENADE_R = "Gnde_Hide_Throw_R";
    public static readonly string COUGH = "Cough";
    public static readonly string ENEMY_IDLE = "EnemyIdle";
    public static readonly string ENEMY_IDLE2 = "EnemyIdleTalk";
    /// <summary>
    /// The same words CheckCurrentName looks for in the last played name to start its one-second
    /// repeat guard.
    /// </summary>
    public static readonly string EVADE = "Evade";
    public static readonly string DEFEND = "Defense";
}
