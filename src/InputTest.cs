using UnityEngine;

public class InputTest : MonoBehaviour
{	
	//touch = gesto pressed
	//drag = gesto mover
	//release = gesto release
	private enum InputAction
	{
		TOUCHED,
		DRAGGED,
		RELEASED,
		NONE
	}
	
	private InputAction inputAction = InputAction.NONE;//enum con la accion actual de movimiento
	static private Vector2 InputPosition=Vector2.zero;// posicion del toch
	private Vector2 initTouch; // posicion inicial del touch hasta el release
	private Vector2 releaseTouch;// posicion cuando se libera el toch
	static private float maxDistance=400f;
	
	private RaycastHit hit;
	static private Ray ray;
	float inputInitTime;
	static private float inputDeltaTime=0f;
	
	static public float InputDeltaTime {
		get { return inputDeltaTime;}
		set { inputDeltaTime = value;}
	}
	
	static public GameObject objectTouched;///game object sobre el que esta el cursor
	
	static public Vector2 touchDelta;
	
	static public Vector2 TouchDelta {
		get {
			return touchDelta;
		}
	}
	
	void Start() 
	{
		Input.multiTouchEnabled = true;
	}
	
	void Update() 
	{
		
		// State is tracked only while exactly one finger is down; multi-touch frames are ignored.
		foreach (Touch touch in Input.touches)
		{
			if (Input.touchCount == 1)
			{
				if( touch.phase ==TouchPhase.Began)	
				{
					
					Debug.Log("BEgan Touch ");
					InputPosition = touch.position;
					inputInitTime=Time.time;
					inputAction=InputAction.TOUCHED;
				}
				else if(touch.phase == TouchPhase.Moved)
				{
					Debug.Log("Moved Touch ");
					InputPosition=touch.position;
					touchDelta = touch.deltaPosition;
					inputAction=InputAction.DRAGGED;
				}
				else if(touch.phase ==TouchPhase.Ended ||touch.phase==TouchPhase.Canceled)
				{
					Debug.Log("End Touch ");
					InputPosition = touch.position;
					// Press duration is the time from Began to Ended or Canceled, in seconds.
					inputDeltaTime=Time.time -inputInitTime;
					inputAction=InputAction.RELEASED;
				}
				
			}
		}
	}
}
