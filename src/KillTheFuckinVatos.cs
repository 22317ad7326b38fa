using UnityEngine;

public class KillTheFuckinVatos : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The victory link is only added while the state is not already a victory, run, defeat or exit
	/// state.
	/// </summary>
	void OnClick(){
		if(GameManager.s_current.GetCurrentState !="Anim_Victory" && GameManager.s_current.GetCurrentState != "Anim_Run" && GameManager.s_current.GetCurrentState != "Anim_Defeat" && GameManager.s_current.GetCurrentState != "Exit")
		{
			GameManager.s_current.AddLinkAndGo("KillTheFuckingVatos", "Anim_Victory");
		}
	}
}
