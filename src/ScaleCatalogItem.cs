using UnityEngine;

/// <summary>
/// An utility class to scale catalogue items
/// </summary>
public class ScaleCatalogItem : MonoBehaviour {

	void Start ()
	{
		// Only x and y are halved, once at start, so a scale of (2,2,1) becomes (1,1,1).
		transform.localScale = Vector3.Scale(new Vector3(0.5f, 0.5f, 1f), transform.localScale); // Compress by 50 %
	}

	void Update () {

	}
}
