/*
 * Each frame, sends OnInputDragThis and OnInputUpThis with the world point under the mouse or
 * tracked finger to this object's components, and removes itself on release.
 */
using UnityEngine;

public class Drag : MonoBehaviour
{
	Touch touch;
	public int fingerId = -1;

	void Update ()
    {
		// Destroy takes effect after this frame, so the rest of Update still runs.
		if(GameManager.s_current.GetCurrentState == "Exit"){
			Drop();
		}
		
		// In the editor the mouse is used and fingerId is ignored.
		if(Application.isEditor == true)
		{
			if(Input.GetButtonUp("Fire1"))
			{
				SendMessage("OnInputUpThis", Camera.main.ScreenToWorldPoint(Input.mousePosition));
				Drop();
			}
			
			if(Input.GetButton("Fire1") == true)
				SendMessage("OnInputDragThis", Camera.main.ScreenToWorldPoint(Input.mousePosition));
			
			return;
		}

		// If several touches match fingerId, the last one wins.
		Touch? touch = null;
	 
		for(int i = 0; i < Input.touchCount; i++)
		if (Input.touches[i].fingerId == fingerId)
			touch = Input.touches[i];
		
		if (touch == null || !touch.HasValue)
		{
            // When the finger is gone, the last stored touch position is reported as the release
            // point.
            SendMessage("OnInputUpThis", Camera.main.ScreenToWorldPoint(this.touch.position));
			Drop();
			return;
		}
		else
			this.touch = touch.Value;
 
		switch(this.touch.phase)
		{
		case TouchPhase.Began:
		// Stationary, Ended and Canceled send nothing, because release is detected when the finger
		// disappears.
		case TouchPhase.Moved:
			SendMessage("OnInputDragThis", Camera.main.ScreenToWorldPoint(this.touch.position));
			break;
       
        default:
            break;
		}
	}
	
	
	void Drop()
	{
		Destroy(this);
	}
}
