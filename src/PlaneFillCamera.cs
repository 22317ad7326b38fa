using UnityEngine;

/// <summary>
/// An utility to generate a plane that occupies the whole camera view 
/// </summary>
public class PlaneFillCamera : MonoBehaviour 
{
	public Camera cam;
	void Start () 
	{
		// Unity's plane is 10 units wide, so orthographic size 5 gives scale 1: ten units, the
		// full view height.
		var scaleNormalizer = cam.orthographicSize / 5f; // Normalize plane scale to camera size
		transform.localScale = new Vector3(scaleNormalizer * cam.aspect, 0.1f, scaleNormalizer);
	}
}
