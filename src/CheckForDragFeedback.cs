/*
 * Plays a one-time drag hint animation once MakeShow is called, then clears the ShowWeaponDrag
 * setting and destroys itself; if that setting is off, the object is destroyed at start.
 */
using UnityEngine;

public class CheckForDragFeedback : MonoBehaviour { 

	UISpriteAnimation anim;
	TweenScale tween;

	public bool show;
	public bool enabled;
	
	void Start () 
	{
		if (GameSettingsManager.ShowWeaponDrag == true){
			anim = gameObject.GetComponent<UISpriteAnimation>();
			anim.enabled = false;
		} else 
			Destroy(gameObject);

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(show)
		{
			if(!enabled)
			{
				anim.enabled = true;
				enabled = true;
			}
			
			if(!anim.isPlaying)
			{
				anim.enabled = true;
				enabled = true;
				GameSettingsManager.ShowWeaponDrag = false;
				Destroy(gameObject);
			}
		}
	}
	
	public void MakeShow()
	{
		show = true;
	}
}
