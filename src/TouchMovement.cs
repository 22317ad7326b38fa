/*
 * Drags this object over the XZ plane: by touch on Android and iPhone, and by holding Fire1
 * elsewhere. Each frame it moves by the pointer's screen movement since the last frame, reversed
 * and scaled, with screen Y driving world Z.
 */
using UnityEngine;

public class TouchMovement : MonoBehaviour {
	public GameObject[] dummys;
	
	private Vector2 lastTouchPosition = Vector2.zero;
	private Vector2 diffPosition = Vector2.zero;
	
	private bool bMoving = false;
	private Material[] mats;
	
	float angle = 0;
	
	// Use this for initialization
	void Start () {
		mats = new Material[dummys.Length];
		
		for(int i=0; i<dummys.Length; i++)
		{
			mats[i] = dummys[i].renderer.sharedMaterial;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
			
				// A Began frame only records the start point, so there is no jump. Example: a
				// 50-pixel swipe right gives -50 and moves x by -1.
				if (touch.phase == TouchPhase.Moved)
				{
					diffPosition = (lastTouchPosition - touch.position);
			    	this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + diffPosition.x * 0.02f, this.gameObject.transform.position.y, this.gameObject.transform.position.z + diffPosition.y * 0.02f);
				}
			    	
				lastTouchPosition = touch.position;
			}
		}
		else
		{
			if(Input.GetButtonDown("Fire1"))
			{
				bMoving = true;
			}
			else if(Input.GetButtonUp("Fire1"))
			{
				bMoving = false;
			}
			
			if(bMoving)
			{
				diffPosition = lastTouchPosition - new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			    this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + diffPosition.x * 0.01f, this.gameObject.transform.position.y, this.gameObject.transform.position.z + diffPosition.y * 0.01f);
			}
			
			// Recorded every frame, pressed or not, so the first held frame only uses last frame's
			// movement.
			lastTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
}
