/*
 * Two paired toggle buttons pick a grenade type, and only one of them is active at a time.
 * Clicking the inactive button turns it active and red, turns its OtherGrenadeButton inactive and
 * orange, and asks MyStore to refresh the grenade icons for its group flag and then the labels.
 */
using UnityEngine;

public class GrenadeTypeButton : MonoBehaviour 
{
	public GrenadeTypeButton OtherGrenadeButton;
	public ConsumableStore MyStore;
	public bool bIsGroup;
	public bool bIsActive;
	
	private UISprite ColorSprite;
	// Use this for initialization
	void Start () 
	{
		ColorSprite = transform.Find ("Color").GetComponent<UISprite>();
		if(bIsActive == true)
		{
			ColorSprite.color = new Color(1.0f, 0.0f, 0.0f);
		}
		else
		{
			ColorSprite.color = new Color(252.0f / 255.0f, 129.0f / 255.0f, 0.0f / 255.0f);
		}
	
	}
	
	public void SetActive(bool _flag)
	{
		bIsActive = _flag;
		
		if(bIsActive == true)
		{
			ColorSprite.color = new Color(1.0f, 0.0f, 0.0f);
		}
		else
		{
			ColorSprite.color = new Color(252.0f / 255.0f, 129.0f / 255.0f, 0.0f / 255.0f);
		}
		
		// Only the button that becomes active refreshes the icons, so the partner's deactivation
		// does not trigger a second refresh.
		if(bIsActive)
		{
			MyStore.UpdateGrenadeIcons(bIsGroup);
		}
	}
	
	void OnClick()
	{
		if(bIsActive)
		{
			return;
		}
		
		SetActive(true);
		
		OtherGrenadeButton.SetActive(false);
		
		MyStore.UpdateLabels();
	}

}
