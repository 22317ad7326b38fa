/*
 * Turns off the assigned Camera2 object on each click.
 */
using UnityEngine;

public class SecondCameraDeactivate : MonoBehaviour 
{
	
	public GameObject Camera2;
	void OnClick()
	{
		Camera2.SetActive(false);
	}
}
