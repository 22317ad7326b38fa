/*
 * Logs, once at startup, the cached time until one animation event for a single test clip.
 */
using UnityEngine;

public class AnimationInfoTest : MonoBehaviour {

	
	void Start () {

		Debug.Log (AnimationsData.Instance.GetAnimationTimeUntilEvent ("nW_Attack_Punch_C", "OnWeaponCollision"));
	}
	

	void Update () {
	
	}
}
