/*
 * Shows a Bad, Good, Great or Excellent rating for a swipe. ActiveSwipe moves the message from its
 * parent to the grandparent, enables exactly one rating object and toggles the scale tween;
 * ReturnToParent reverses this. Start must run first, because both methods depend on SwipeParent.
 */
using UnityEngine;

public class SwipeButtonMessage : MonoBehaviour
{
	
	public TweenScale ScaleTween;

	internal Transform SwipeParent;

	public GameObject BadSwipe;
	public GameObject GoodSwipe;
	public GameObject GreatSwipe;
	public GameObject ExcellentSwipe;
	
	// Use this for initialization
	void Start () 
	{
		SwipeParent = transform.parent;
	}

	public void ActiveSwipe(SwipeMessageType typeToActive)
	{
		// Reparenting to the grandparent and resetting rotation detaches the message from the
		// parent's transform, so it displays upright.
		transform.parent = SwipeParent.parent;
		transform.rotation = Quaternion.identity;

		switch(typeToActive)
		{
			case SwipeMessageType.Bad:
				BadSwipe.SetActive(true);
				GoodSwipe.SetActive(false);
				GreatSwipe.SetActive(false);
				ExcellentSwipe.SetActive(false);
				break;
			case SwipeMessageType.Good:
				BadSwipe.SetActive(false);
				GoodSwipe.SetActive(true);
				GreatSwipe.SetActive(false);
				ExcellentSwipe.SetActive(false);
				break;
			case SwipeMessageType.Great:
				BadSwipe.SetActive(false);
				GoodSwipe.SetActive(false);
				GreatSwipe.SetActive(true);
				ExcellentSwipe.SetActive(false);
				break;
			case SwipeMessageType.Excellent:
				BadSwipe.SetActive(false);
				GoodSwipe.SetActive(false);
				GreatSwipe.SetActive(false);
				ExcellentSwipe.SetActive(true);
				break;
			
		
		}

		// Toggle runs after any value, even one that matches no case and leaves the rating objects
		// as they were.
		ScaleTween.Toggle();

	}
	
	public void ReturnToParent()
	{
		// The guard ensures the second Toggle happens only after the message has been moved away,
		// keeping the tween paired with ActiveSwipe.
		if(transform.parent != SwipeParent)
		{
			transform.parent = SwipeParent;
			BadSwipe.SetActive(false);
			GoodSwipe.SetActive(false);
			GreatSwipe.SetActive(false);
			ExcellentSwipe.SetActive(false);

			ScaleTween.Toggle();
		}
	}
}
