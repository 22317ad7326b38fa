/*
 * A component whose Awake is empty, so it has no runtime effect.
 */
using UnityEngine;

public class GamePagePosition : MonoBehaviour {
	void Awake()
	{
		
	}
}
