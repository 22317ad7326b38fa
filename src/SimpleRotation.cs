/*
 * Spins the object about its local Y axis at 20 degrees per second.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {
	
	void Update()
	{
		transform.Rotate(new Vector3(0,1,0),Time.deltaTime * 20);
	}
	
}
