using UnityEngine;

/// <summary>
/// Direction is read once on enable. Disabling restores the original parent and local position, so
/// the bullet can be re-enabled and fired again.
/// </summary>
public class Bala_MoveForward : MonoBehaviour {
	
	/// <summary>
	/// World speed is Speed*10 units per second, 50 by default.
	/// </summary>
	public float Speed = 5f;
	
	private Vector3 direction;
	
	private Transform m_trsParent;	// Transform used to save the original parent transform
	private Vector3 m_trsOriginalPos;	// Vector3 used to save the original local position
	private Transform m_trsTransform;
	
	// Initializes the transform, parent transform and saves the original position
	private void Awake()
	{
		// Caches the transform
		m_trsTransform = transform;
		
		// Caches the parent transform
		m_trsParent = transform.parent;
		
		// Caches the original local position
		m_trsOriginalPos = transform.localPosition;
	}
	
	// Updates direction
	private void OnEnable()
	{
		// Gets the forward direction
		direction = m_trsTransform.right;
		// The flattened vector is not renormalized, so a tilted bullet travels slower than
		// Speed*10.
		direction.y = 0;
	}
	
	// Resets position
	private void OnDisable()
	{
		// Sets the parent transform back
		m_trsTransform.parent = m_trsParent;
		// Restore original local position
		m_trsTransform.localPosition = m_trsOriginalPos;
	}
	
	// Updates Bullet's position
	private void Update()
	{
		// Updates position
		m_trsTransform.position += direction * Time.deltaTime * Speed*10;
	}
}
