/*
 * Walks the character to the scene object named _ARRIVE, then reports Arrived; while the move
 * runs, each update moves the character when running and rotates it to look.
 */
using UnityEngine;
using System.Collections;

public class Arriving : INVState
{
	#region Start state

	IEnumerator Start_EnterState()
	{
		Vector3 arrivePos = GameObject.Find ("_ARRIVE").transform.position;

		// Waits for the whole move coroutine to finish before the Arrived transition fires.
		yield return StartCoroutine(Character.MoveToPos(arrivePos, 0.9f ));
		Character.ProcessState("Arrived");

	}


	void Start_Update()
	{
		if (Character.Running)
			Character.Move();
		
		Character.LookAtRotating();
		
	}
	#endregion
}
