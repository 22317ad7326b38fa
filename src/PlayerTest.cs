/*
 * Calls Player.Start once, when Unity first starts this component.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class PlayerTest : MonoBehaviour
{
	void Start ()
	{
		Player.Start();
	}
}
