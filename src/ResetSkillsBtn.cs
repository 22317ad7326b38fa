/*
 * The skill reset costs 10 hard currency and is allowed only above level 1 while fewer than (level
 * - 1) * 3 skill points are unspent. OnEnable greys the frame when the reset is not allowed, and
 * OnClick applies the same test.
 */
using UnityEngine;

public class ResetSkillsBtn : MonoBehaviour 
{
	public GameObject CurrencyManagerObj;
	
	public GameObject MyOverlay;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnEnable()
	{
		// Example: at level 4 the full allotment is 9, so with 9 or more points available there is
		// nothing to reset and the frame turns grey.
		if(Player.GetPlayerLevel() <= 1f || GameSettingsManager.AvailableSkillPoints >= (Player.GetPlayerLevel() - 1) * 3)
		{
			transform.Find ("Frame").GetComponent<UISprite>().color = new Color(0.3254f, 0.3254f, 0.3254f);
		}
		else
		{
			transform.Find ("Frame").GetComponent<UISprite>().color = new Color(253.0f / 255.0f, 131.0f / 255.0f, 0.0f / 255.0f);
		}
	}
	
	void OnClick()
	{
		if(Player.GetPlayerLevel() <= 1f || GameSettingsManager.AvailableSkillPoints >= (Player.GetPlayerLevel() - 1) * 3)
		{
			return;
		}
		
		if(Player.GetHardCurrency() >= 10)
		{
			// The 10 hard currency is taken only once the reset has succeeded.
			if(!Stats.current.ResetAllStatsToFirstConf())
			{
				return;
			}
			Player.RemoveHardCurrency(10);
			// Restores the full allotment, for example 9 points at level 4.
			GameSettingsManager.AvailableSkillPoints = (Player.GetPlayerLevel() - 1) * 3;
			SkillAddButton.Reset();
			
			
			transform.parent.parent.gameObject.SetActive(false);
			
			MyOverlay.SetActive(false);
		}
		else
		{
			// The player cannot afford the reset, so the currency purchase object is opened
			// instead.
			CurrencyManagerObj.SetActive(true);
		}
	}
}
