/*
 * Puts the character into hiding. It passes 0.5 to the background volume and keeps the returned
 * level in GameManager, where Revealing later restores it. It then snaps the character to the hide
 * spot, deactivates a non-physical weapon and waits for the left or right hide animation. Leaving
 * the state marks the character as WasHidden.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Hidden : INVState {

	
	IEnumerator Start_EnterState()
	{
		GameManager.s_current.lastVolume =  AudioManager.GetInstance().ModifyBackgroundVolume(0.5f);

		Character.transform.position = Character.hidePlace.position;
		Character.transform.rotation = Character.hidePlace.rotation;
		if (!Character.CurrentWeapon.IsPhysicalWeapon())
		{
			Character.CurrentWeapon.Deactivate();
		}
		if (Character.hideSide == 1)
		{
			yield return StartCoroutine(Character.AnimatorManager.WaitForAnimationWeigth(EventNames.HIDE_LEFT, 1f));
		}	
		else
		{
			yield return StartCoroutine(Character.AnimatorManager.WaitForAnimationWeigth(EventNames.HIDE_RIGHT, 1f));
		}
	}

	void OnDisable()
	{
		// Stealth.SetAttackPosition reads this flag to use the normal attack position once after
		// hiding.
		Character.WasHidden = true;
	}
}
