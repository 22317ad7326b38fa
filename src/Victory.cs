/*
 * Battle-won state: counts the victory, moves the character to the battle zone centre and plays
 * one of four poses chosen from the mood that SetStateTextType stored. It also saves the pose
 * number, disables the navigation agent and logs an analytics event.
 */
using System.Collections;
using UnityEngine;

public class Victory : INVState {
	IEnumerator Start_EnterState() {
		RecordsManager.Victory++;
		Character.transform.position = Character.BattleZoneCenter();

		int anim = 1;
		StateTextType playerMood = GameManager.s_current.m_panelsManager.m_stateTextType;
		// Any mood not listed keeps pose 1.
		switch (playerMood) {
			case StateTextType.Scared:
			case StateTextType.Aggressive:
				anim = 1;
				break;
			case StateTextType.Motivated:
			case StateTextType.Funny:
				anim = 2;
				break;
			case StateTextType.Positive:
				anim = 3;
				break;
			case StateTextType.Negative:
				anim = 4;
				break;
		}

		GameManager.s_current.m_panelsManager.m_PoseNumber = anim;

		Character.AnimatorManager.Play("Victory" + anim);
		Character.Agent.enabled = false;
		LorlabexPlugins.GetInstance().FlurryTrackEvent("Victory");

		yield return null;
	}
}
