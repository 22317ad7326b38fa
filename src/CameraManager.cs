/*
 * Keeps the most recently awakened instance in the static current field and starts it in the Start
 * state. It subscribes its own handler to the state-change event, and that handler takes no action
 * for any state.
 */
using UnityEngine;


public class CameraManager : MonoBehaviour {

		public delegate void CameraStateDelegate(CameraState state);
		public event CameraStateDelegate OnCameraStateChange;
		
		public static CameraManager current;
		public CameraState state;
	
		void Awake () {
				current = this;
				state = CameraState.Start;
				OnCameraStateChange+= ChangeCameraState;
		}

		
		public void ChangeCameraState (CameraState lastState) {
				switch(lastState) {
						case CameraState.Start :
								break;
						case CameraState.Idlee :
								break;
						case CameraState.Attack :
								break;               
						default :
								break;
				}
		}
}
