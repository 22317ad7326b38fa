/// <summary>
/// Holds one state index and name plus one event index and name, and shares two static name tables:
/// 26 state names in AllStates and 13 event names in AllEvents. The state names include the ones
/// SwipeTrail compares, such as "Anim_Defend".
/// </summary>
public class OutDataStates{

	public int stateIndex ;
	public int eventIndex ;
	public string stateName;
	public string eventName;

	
	public static string [] AllStates = new string[] { "Action_Arrive", "Anim_Run", "Action_Stealth_Attack", 
	"Anim_Stealth_Attack", 
	
	"Anim_Group_Attack",
	"Action_Atention", 
	"Action_Take_Cover", 
	
	"Action_Attack", 
	"Action_Counter_Attack", 
	
	"Action_Second_Counter_Attack", 
	"Anim_Distraction", 
	"Action_Distraction",
	
	"Anim_Normal_Attack", 
	"Action_Defend", 
	"Action_Second_Defend",
	
	"Anim_Defend", 
	"Anim_Second_Defend", 
	"Action_Distraction_Attack",
	
	"Anim_Distraction_Group_Attack", 
	"Anim_Distraction_Attack", 
	"Anim_Victory",
	
	"Anim_Defeat", 
	"Exit", 
	"Anim_Firts_Counter_Attack",
	
	"Anim_Second_Counter_Attack", 
	"Action_Take_Cover_Distraction" };
	
	public static string [] AllEvents = new string[] { "Run", "StealthAttack", "GroupAttack","GetAttention", "Exit", 
	"Go", "Return", "TakeCover", "Attack", "Distraction", "VictoryExit", "DefeatExit","CounterAttack" };
}
