/*
 * Each Start_Update stops the character and turns it with LookAtRotating; entering the state needs
 * no setup.
 */
using UnityEngine;
using System.Collections;

public class Watch : INVState
{
		IEnumerator Start_EnterState(){
				yield return null;
		}

		private void Start_Update()
		{
				Character.Stop();
				Character.LookAtRotating();
		}
}
