using UnityEngine;

// -----------------------------------------------------------------
//   Generic Scroll Panel which can contain a number of different
//   objects due to the fact that it uses a resource to instantiate objects
// -----------------------------------------------------------------

public class StoreVerticalScrollPanel : MonoBehaviour
{
	protected GameObject Parent;

	private float MinY = 22.0f;
	private float MaxY = 747.0f;

	/// <summary>
	/// Moves the parent, not this object, clamping its local y to 22..747 so the list cannot be
	/// dragged past either end.
	/// </summary>
	private void OnDrag( Vector2 delta )
	{
		Vector3 _pos = Parent.transform.localPosition;
		_pos.y = _pos.y + delta.y;

		if (_pos.y < MinY) {
			_pos.y = MinY;
		} 
		else if (_pos.y > MaxY) {
			_pos.y = MaxY;
		}

		Parent.transform.localPosition = _pos;
		
	}
	
	public virtual void Start()
	{
		// Parent is only set here, so dragging or adding before Start runs has no parent to use.
		Parent = gameObject.transform.parent.gameObject;
	}
	
	public void AddObjectFromPrefab( string _prefab_name )
	{
		GameObject _new_submeter = (GameObject)Instantiate( Resources.Load( _prefab_name ), Parent.transform.position, Parent.transform.rotation );
		_new_submeter.transform.parent = Parent.transform;
		// Reset after parenting so the new item is not left at a scale other than one.
		_new_submeter.transform.localScale = new Vector3(1f,1f,1f);
	}
	
	public void Update(){
	}
}
