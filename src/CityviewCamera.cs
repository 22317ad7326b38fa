/*
 * Rotates the city camera by touch drag on Android and iPhone and by mouse drag elsewhere, with
 * inertia that decays after release. It can also tween the camera toward the nearest confrontation
 * icon. Input counts only while m_bActive. SetActive(true) restores it through WakeUp after 0.2 s,
 * and m_bJustChanged then makes the first active frame drop inertia and skip input. After each
 * rotation the pitch is forced out of a forbidden band and roll is zeroed. A finished tween, or a
 * search that finds no icon, ends in NextStateRotate, which raises EVENT_TouchCity only in the
 * Action_RotateCity state.
 */
using UnityEngine;
using Holoville.HOTween;

public class CityviewCamera : MonoBehaviour
{
	private Vector2 m_initialPosition;
	private bool m_bRotating;
	private bool m_bHasInertia;
	private float m_InertiaSpeed;
	private Vector2 m_InertiaDir = new Vector2 (0f, 0f);
	private bool m_bJustChanged;
	private Rect m_validPosNorm;
	private bool m_isActiveTouch;

	/// <summary>
	/// Degrees of rotation per pixel of drag.
	/// </summary>
	public float m_control = 0.1f;

	private bool m_bActive = true;

	/// <summary>
	/// Inertia starts at this speed per pixel of release direction and loses m_InertiaSlowDown *
	/// fixedDeltaTime each frame; with fixedDeltaTime 0.02 that is 0.0001 a frame, so it stops
	/// after about 100 frames.
	/// </summary>
	float m_InertiaSpeedModifier = 0.01f;
	float m_InertiaSlowDown = 0.005f;

	/// <summary>
	/// Decides which edge an out-of-range pitch snaps to: within this many degrees above the lower
	/// limit it goes to the limit, otherwise to m_MaxRotation.
	/// </summary>
	float m_EulerEpsilon = 10f;

	/// <summary>
	/// Pitch strictly between the lower limit and m_MaxRotation is not allowed; on desktop, 15
	/// snaps to 11.28771 and 200 snaps to 320.
	/// </summary>
	public float m_MinRotation = 11.28771f;

	public float m_MaxRotation = 320f;

	/// <summary>
	/// Lower pitch limit for touch input; for example, 25 snaps to 20 and 100 snaps to 320.
	/// </summary>
	public float m_limitEulerAngleX = 20f;

	//Camera Start
	void Start ()
	{

		m_validPosNorm = Camera.main.pixelRect;

		// The camera starts inactive and takes input only after SetActive(true) and the WakeUp
		// delay.
		m_bActive=false;
		m_bJustChanged = false;
	}

	/// <summary>
	/// Keeps the point whose direction from the camera makes the smallest angle with its forward
	/// axis seen so far.
	/// </summary>
	void FoundAngle (Transform point, ref float minAngle, ref Vector3 nearest)
	{
		Vector3 normDirFromCam = point.position;
		normDirFromCam = normDirFromCam - transform.position;
		Vector3 camDir = transform.forward;
		float dist = Vector3.Angle (normDirFromCam, camDir);

		if (dist < minAngle) {
			nearest = point.position;
			minAngle = dist;
		}
	}

	public void LookAtNearestConfrontation ()
	{
		m_bActive = false;
		m_bJustChanged = false;

		ConfroIcons myObj = FindObjectOfType<ConfroIcons> ();

		Vector3 nearest = Vector3.zero;
		// Vector3.Angle never exceeds 180, so any icon lowers this; if it stays 360, no icon was
		// checked.
		float minAngle = 360f;
		float verySmallAngle = 360f;

		//First of all, will check if there's a selected confro to be shown. If there isn't one, will continue checking the nearest Confro
		if (myObj.m_FirstUnlckedConfro != null) {
			FoundAngle (myObj.m_FirstUnlckedConfro, ref minAngle, ref nearest);	
		} else {
		
			foreach (ConfroIcons.ConfrotationIcon confro in myObj.m_CurrentConfrontations) {
				FoundAngle (confro.m_iconObj.transform, ref minAngle, ref nearest);

			}
		}
		if (minAngle == verySmallAngle) {

			NextStateRotate ();
			return;
		} else {
			Vector3 dirImpact = nearest - transform.position;	
			// Rotation that would turn the forward axis onto the target, applied on top of the
			// current rotation.
			Vector3 rot = (Quaternion.FromToRotation (transform.forward, dirImpact) * transform.rotation).eulerAngles;
			// Only the yaw turns toward the target; the current pitch is kept, so the camera does not tilt.
			rot = new Vector3 (transform.eulerAngles.x, rot.y, 0);
			TweenParms parms = new TweenParms ();
			parms.Prop ("rotation", rot);
		
			parms.Ease (Holoville.HOTween.EaseType.EaseOutExpo);

			parms.Loops (1);
			parms.OnComplete (NextStateRotate);
			// One-second tween; NextStateRotate runs when it finishes.
			HOTween.To (transform, 1f, parms);
		}
	}

	public void SetActive (bool _flag)
	{
		if (_flag && m_bActive)
			return;

		// Dropping a pending WakeUp means a quick SetActive(false) cancels a reactivation that has
		// not happened yet.
		CancelInvoke ();

		if (_flag && !m_bActive) {
			//When resuming the activity, wait a short time to be available again
			Invoke ("WakeUp", .2f);
		} else if (!_flag & m_bActive) {
			m_bJustChanged = false;
			m_bActive = false;
		}
	}

	void WakeUp ()
	{
		m_bJustChanged = true;
		m_bActive = true;
	}

	void NextStateRotate ()
	{
		if (CityviewManager.s_current.GetCurrentState == "Action_RotateCity") {
			CityviewManager.ProcessMessageEvent ("EVENT_TouchCity");
		}
	}

	//Camera Update
	void Update ()
	{
		if (!m_bActive)
			return;

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// The first frame after WakeUp clears inertia and ignores touches.
			if (m_bJustChanged) {
				m_bJustChanged = false;
				m_bHasInertia = false;
				return;
			}
			if (Input.touchCount > 0) {
				Touch myTouch = Input.GetTouch (0);
				if (myTouch.phase == TouchPhase.Began) {

					// A touch counts only if it begins inside the camera's pixel rect; later
					// phases act only while m_isActiveTouch is set.
					if (Camera.main.pixelRect.Contains (myTouch.position)) {
						m_initialPosition = myTouch.position;
						m_bHasInertia = false;
						m_isActiveTouch = true;
					}						

				} else if (m_isActiveTouch) {
					if (myTouch.phase == TouchPhase.Moved) {
						// Vertical drag pitches and horizontal drag yaws the opposite way; 50 px
						// to the right with m_control 0.1 yaws by -5 degrees.
						gameObject.transform.Rotate (myTouch.deltaPosition.y * m_control, myTouch.deltaPosition.x * -m_control, 0);
				
						if (gameObject.transform.localEulerAngles.x < m_MaxRotation) {
							if (gameObject.transform.localEulerAngles.x > m_limitEulerAngleX) {
								if (Mathf.Abs (gameObject.transform.localEulerAngles.x - m_limitEulerAngleX) > m_EulerEpsilon) {
									gameObject.transform.localEulerAngles = new Vector3 (m_MaxRotation, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
								} else {
									gameObject.transform.localEulerAngles = new Vector3 (m_limitEulerAngleX, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
								}
							}
						}
				
						// Rotating about local axes can leave roll, so it is reset to zero after
						// each step.
						gameObject.transform.localEulerAngles = new Vector3 (gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, 0f);

					} else if (myTouch.phase == TouchPhase.Stationary) {
						// A resting finger moves the start point, so the release inertia reflects
						// only movement after the last rest.
						m_initialPosition = myTouch.position;
					} else if (myTouch.phase == TouchPhase.Ended || myTouch.phase == TouchPhase.Canceled) {
						// Start minus release, so inertia below applies the drag's signs reversed
						// to keep turning the same way.
						m_InertiaDir = m_initialPosition - myTouch.position;
						m_InertiaSpeed = m_InertiaSpeedModifier;
						m_bHasInertia = true;
						m_isActiveTouch = false;
					}
				}
			}
			if (m_bHasInertia) {
				gameObject.transform.Rotate (m_InertiaDir.y * -m_InertiaSpeed, m_InertiaDir.x * m_InertiaSpeed, 0);

				if (gameObject.transform.localEulerAngles.x < m_MaxRotation) {
					if (gameObject.transform.localEulerAngles.x > m_limitEulerAngleX) {
						if (Mathf.Abs (gameObject.transform.localEulerAngles.x - m_limitEulerAngleX) > m_EulerEpsilon) {
							gameObject.transform.localEulerAngles = new Vector3 (m_MaxRotation, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
						} else {
							gameObject.transform.localEulerAngles = new Vector3 (m_limitEulerAngleX, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
						}
					}
				}

				gameObject.transform.localEulerAngles = new Vector3 (gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, 0f);
			
				// fixedDeltaTime keeps the decay per frame the same at any frame rate.
				m_InertiaSpeed -= m_InertiaSlowDown * Time.fixedDeltaTime;
				if (m_InertiaSpeed <= 0) {
					m_InertiaSpeed = 0.0f;
					m_bHasInertia = false;
				}
			}
		} else {
			//If the state of the Camera has just changed, we can't check for inertia in the first frame box
			if (m_bJustChanged) {
				m_bJustChanged = false;
				m_bRotating = false;
				return;
			}
			// Desktop input: the left-click button starts a drag only inside the camera's pixel
			// rect.
			if (Input.GetButtonDown ("Fire1")) {
				
				//Check if Touch is done within the boundaries
				if (Camera.main.pixelRect.Contains (Input.mousePosition)) {
					m_bRotating = true;
					m_initialPosition = Input.mousePosition;
					m_bHasInertia = false;
				}
			} else if (Input.GetButtonUp ("Fire1") && m_bRotating) {
				m_bRotating = false;
				m_bHasInertia = true;
				// Because the start point is updated every dragging frame, the inertia comes from
				// the mouse movement of the last frame only.
				m_InertiaDir = m_initialPosition - (Vector2)Input.mousePosition;
				m_InertiaSpeed = m_InertiaSpeedModifier;
			}

			if (m_bRotating) {
				// Rotation follows the mouse movement since the previous frame, with the same
				// signs as touch drag.
				gameObject.transform.Rotate ((m_initialPosition.y - Input.mousePosition.y) * -m_control, (m_initialPosition.x - Input.mousePosition.x) * m_control, 0);
				if (gameObject.transform.localEulerAngles.x < m_MaxRotation) {
					if (gameObject.transform.localEulerAngles.x > m_MinRotation) {
						// Desktop uses m_MinRotation as the lower pitch limit instead of
						// m_limitEulerAngleX.
						if (Mathf.Abs (gameObject.transform.localEulerAngles.x - m_MinRotation) > m_EulerEpsilon) {
							gameObject.transform.localEulerAngles = new Vector3 (m_MaxRotation, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
						} else {
							gameObject.transform.localEulerAngles = new Vector3 (m_MinRotation, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
						}
					}
				}
				gameObject.transform.localEulerAngles = new Vector3 (gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, 0f);
				m_initialPosition = Input.mousePosition;
			} else if (m_bHasInertia) {

				gameObject.transform.Rotate (m_InertiaDir.y * -m_InertiaSpeed, m_InertiaDir.x * m_InertiaSpeed, 0);

				if (gameObject.transform.localEulerAngles.x < m_MaxRotation) {
					if (gameObject.transform.localEulerAngles.x > m_MinRotation) {
						if (Mathf.Abs (gameObject.transform.localEulerAngles.x - m_MinRotation) > m_EulerEpsilon) {
							gameObject.transform.localEulerAngles = new Vector3 (m_MaxRotation, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
						} else {
							gameObject.transform.localEulerAngles = new Vector3 (m_MinRotation, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
						}
					}
				}

				gameObject.transform.localEulerAngles = new Vector3 (gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, 0f);
				m_InertiaSpeed -= m_InertiaSlowDown * Time.fixedDeltaTime;
				if (m_InertiaSpeed <= 0) {
					m_InertiaSpeed = 0.0f;
					m_bHasInertia = false;
				}
			}
		}
	}
}
