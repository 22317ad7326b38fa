/*
 * Defeat state: places the character at the battle-zone centre, counts a loss, plays one of three
 * defeat poses, disables navigation and reports a Defeat analytics event.
 */
using UnityEngine;
using System.Collections;

public class Defeat : INVState
{


	#region Start State
	
	IEnumerator Start_EnterState()
	{
        Debug.Log("Defeat enter state");
		Character.transform.position = Character.BattleZoneCenter();
		RecordsManager.Losses++;
		// Integer Range excludes 4, so anim is 1, 2 or 3, selecting Defeat1 to Defeat3; the same
		// number is stored for the panels.
		int anim = Random.Range(1,4);
		Character.AnimatorManager.Play("Defeat" + anim);
		GameManager.s_current.m_panelsManager.m_PoseNumber = anim;
		((NavMeshAgent)Character.Agent).enabled =false;

		LorlabexPlugins.GetInstance().FlurryTrackEvent("Defeat");
		yield break;
	}
	
	#endregion
	
}
