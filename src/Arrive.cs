using UnityEngine;

/// <summary>
/// Example behaviour that logs every frame.
/// </summary>
public class Arrive : StateMachineBehaviourEx {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log ("Im arrive");
	}
}
