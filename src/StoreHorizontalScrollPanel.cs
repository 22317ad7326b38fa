/*
 * Provides horizontal drag scrolling. Each drag shifts the parent object by the drag's x and
 * clamps the result between MinX and MaxX. Start must run first because it caches the parent used
 * by OnDrag and AddObjectFromPrefab.
 */
using UnityEngine;

public class StoreHorizontalScrollPanel : MonoBehaviour 
{
	protected GameObject Parent;
	public float MinX = -200.0f;
	public float MaxX = -20.0f;
	
	private void OnDrag (Vector2 delta)
	{
		Vector3 position = Parent.transform.localPosition;
		position.x += delta.x ;
		
		if(position.x < MinX)
		{
			position.x = MinX;
		}
		else if(position.x > MaxX)
		{
			position.x = MaxX;
		}
		
		Parent.transform.localPosition = position;
	}

	// Use this for initialization
	public virtual void Start () 
	{
		Parent = gameObject.transform.parent.gameObject;
	}
	
	public void AddObjectFromPrefab(string _prefab_name)
	{
		// Spawns the prefab at the parent's position and rotation, parents it there, and resets
		// its local scale to 1.
		GameObject items = (GameObject)Instantiate(Resources.Load (_prefab_name), Parent.transform.position, Parent.transform.rotation);
		items.transform.parent = Parent.transform;
		items.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f );
	}
	
	
	public void Update()
	{
	
	}
	
}
