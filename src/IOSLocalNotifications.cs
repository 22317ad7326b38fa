/*
 * Provides a static CleanAll method whose empty body makes calling it do nothing.
 */
using UnityEngine;

public class IOSLocalNotifications : MonoBehaviour {
	public static void CleanAll () {

	}
}
