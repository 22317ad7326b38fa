/*
 * Escape: places the character at its run position, plays "Escape2", disables its navigation agent
 * and removes all enemies through the enemies manager.
 */
using System.Collections;
using UnityEngine;

public class Run : INVState {

	IEnumerator Start_EnterState()
	{
		Character.transform.position = Character.m_runPosition.position;
		Character.transform.rotation = Character.m_runPosition.rotation;
		Character.AnimatorManager.Play("Escape2");

		Character.Agent.enabled = false;

		GameManager.s_current.m_BattleActions.m_enemiesManager.DestroyAll();

		yield break;
	}
}
