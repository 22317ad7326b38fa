/*
 * Turns this object about its local Y axis while exactly one finger drags over charCollider, found
 * by casting a ray from charCamera through the touch point.
 */
using UnityEngine;

public class TouchGestures : MonoBehaviour {	

	public Collider charCollider;
	public Camera charCamera;
	public float rotationRate = 2f;
	public float scaleRate = 2f;
	public float traslationRate = 2f;
	public bool canMove = true;

	Vector3 lastMousePosition;
	Vector3 mouseDeltaPosition;
	bool bMoving = false;
	
	// Update is called once per frame
	void Update () {
		if(canMove)
		{
			// Only a single touch counts; two or more fingers leave the object still.
			int n = Input.touches.Length;
			if (n == 1) 
			{
				Touch t = Input.GetTouch(0);
				Ray ray = charCamera.ScreenPointToRay(new Vector3(t.position.x,t.position.y,0f));
				RaycastHit hit;
				if(Physics.Raycast (ray, out hit)) {
					if(hit.collider == charCollider)
					{
						if ((t.phase == TouchPhase.Began) ||
						    (t.phase == TouchPhase.Moved) ||
						    (t.phase == TouchPhase.Stationary))
						{
							// A drag of d pixels to the right turns the object by -rotationRate·d
							// degrees; with rotationRate 2, a 10-pixel drag gives -20 degrees.
							transform.Rotate (new Vector3(0f,1f,0f),rotationRate * -t.deltaPosition.x);		
						}
					}
				}
			}
		}	 
	}//update
}
