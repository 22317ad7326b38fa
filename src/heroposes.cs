/*
 * Start stores this object's AnimatorManager in a static field, so the static Pose can then switch
 * it to the state machine "Base." plus the given name.
 */
using UnityEngine;

public class HeroPoses : MonoBehaviour {

	private static AnimatorManager _animatorManager;
	private static Animator _animator;

	// Use this for initialization
	void Start () {

		_animatorManager = GetComponent<AnimatorManager> ();
		_animator = GetComponent<Animator> ();
	}
	
	public static void Pose (string posename) {

		_animatorManager.SwitchToStateMachine ("Base." + posename);
	}
}
