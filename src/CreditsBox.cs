/*
 * Scrolls the object named Labels upward at MoveSpeed per real second and wraps it to BottomPos
 * once it passes TopPos. Pressing pauses the scroll, and dragging moves it by hand.
 */
using UnityEngine;

public class CreditsBox : MonoBehaviour 
{
	public float MoveSpeed;
	public float BottomPos;
	public float TopPos;
	
	private float PrevTime;
	private float DeltaTime;
	
	private GameObject CreditsText;
	private bool IsPlaying = true;

	private void OnPress(bool isPressed)
	{
		IsPlaying = !isPressed;
	}

	private void OnDrag(Vector2 delta)
	{
		Vector3 newPos = CreditsText.transform.localPosition;
		newPos.y+=delta.y;
		CreditsText.transform.localPosition = newPos;
	}
		
	public void Start()
	{
		PrevTime = Time.realtimeSinceStartup;
		
		CreditsText = GameObject.Find("Labels");

		IsPlaying = true;
	}
	
	public void Update()
	{
		// realtimeSinceStartup keeps the scroll moving even when timeScale is zero.
		DeltaTime = Time.realtimeSinceStartup - PrevTime;
		
		if(IsPlaying)
		{
			// Moves in world space, while the wrap test below uses local position.
			Vector3 newPos = CreditsText.transform.position;
			newPos.y += MoveSpeed * DeltaTime;
			CreditsText.transform.position = newPos;
		
			if(CreditsText.transform.localPosition.y > TopPos)
			{
				newPos = CreditsText.transform.localPosition;
				newPos.y = BottomPos;
				CreditsText.transform.localPosition = newPos;
			}
		}
		
		// Updated every frame, even while paused, so resuming does not jump by the paused time.
		PrevTime = Time.realtimeSinceStartup;
	}
}
