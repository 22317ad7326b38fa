/*
 * Moves a trail object to follow the mouse in the editor, or the first touch on a device. Its
 * TrailRenderer shows only while the state node manager reports one of the two defend animation
 * states.
 */
using UnityEngine;

public class SwipeTrail : MonoBehaviour
{	
	/// <summary>
	/// Determines whether enable the trail for the weapon.
	/// </summary>
	public static bool ShowTrail = true;
	
	/// <summary>
	/// Finger ID for this trail.
	/// </summary>
	public int fingerId = -1;
	
	void Start()
	{
		GameManager.s_current.m_stateNodeManager.AddListener(gameObject);
		
		this.trailRenderers = gameObject.GetComponent<TrailRenderer>();
	}
	
	void OnEnterState(string stateName)
	{
		// Any other state name, the attack states included, turns the trail off.
		if (stateName.Equals("Anim_Defend") || stateName.Equals("Anim_Second_Defend"))
		{
			this.trailRenderers.enabled = true;
		}
		else
		{
			this.trailRenderers.enabled = false;
		}
	}
	
    void Update()
	{
		// Static switch shared by every trail.
		if (!ShowTrail) return;
		
        if (Application.isEditor)
        {
            // Mouse event takes place here
            if (Input.GetButton("Fire1"))
            {
                //If one finger or LMB
                OnInputDragThis(Input.mousePosition);
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch is followed; on Ended or Canceled the object stays where it
                // was.
                this.touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        OnInputDragThis(this.touch.position);
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        break;
                }
            }
        }
	}
	
	private TrailRenderer trailRenderers;
	private Touch touch;
	
	private void OnInputDragThis(Vector3 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay (new Vector3(pos.x, pos.y, 0));
		// Places the object 10 world units from the camera along the ray through the screen point.
		transform.position = ray.GetPoint (10);
	}
	
	private void OnInputUpThis ()
	{
	}
}
