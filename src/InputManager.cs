using UnityEngine;

public class InputManager : MonoBehaviour {
	public Ray ray;
	public RaycastHit hit; 
	private GameObject ObjectTouched=null;
	
	/// <summary>
	/// Stationary touches, and touches hitting nothing within 3000 units, send no message.
	/// </summary>
	void Update() {
		if(Input.touches.Length>0){
			foreach(Touch touch in Input.touches){
				// Returning leaves Update, so a missing camera skips every remaining touch this
				// frame.
				if(camera==null) return;
				//Make a ray starting from touch position.
				ray = camera.ScreenPointToRay(touch.position);
				//Check if the ray hit something.
				if (Physics.Raycast(ray, out hit, 3000f)) {
					//Will do something if first touch something.
					if(touch.phase == TouchPhase.Began){
						hit.transform.gameObject.SendMessage("OnInputEnter",touch.fingerId, SendMessageOptions.DontRequireReceiver);
					//Will execute a function if touching.
					}else if(touch.phase == TouchPhase.Moved){
						hit.transform.gameObject.SendMessage("OnInputDrag",touch.fingerId,SendMessageOptions.DontRequireReceiver);
					//Execute a function if finger get off screen or touch canceled.
					}else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
						// Exit goes to whatever is under the finger when it lifts, which may
						// differ from the object that got Enter.
						hit.transform.gameObject.SendMessage("OnInputExit",touch.fingerId,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
