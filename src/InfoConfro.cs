/*
 * Fills and animates the panel that describes one confrontation before the player starts it, and
 * controls its Go button. CreateSuspiciousActivity stores the confrontation, writes the mission
 * and confrontation names, shows the highest-level enemy and looks up any required item. It then
 * decides which of the stamina, health and item notices to show, and greys out and disables Go
 * while a notice blocks it. Go stores the confrontation in GameSettingsManager and raises the exit
 * event with the load scene as destination; close returns to touch-city.
 */
using UnityEngine;

public class InfoConfro : MonoBehaviour
{
	public UILabel m_MissionNameLabel;
	public UILabel m_ConfNameLabel;
	public UILabel m_ArchetypeLabel;
	public UILabel m_LevelLabel;
	public UILabel m_GoLabel;
	
	public UISprite m_GoSprite;
	public UISprite m_EnemySprite;

	public string m_TextGoId;
	public string m_TextLevelId;

	/// <summary>
	/// Localised level word, set in Start and put before the enemy's level number.
	/// </summary>
	private string m_LevelTranslate;
	
	public ColliderButton m_ColliderButton;
	
	private Confrontation m_MyConfrontation;
	
	public GameObject m_StaminaNotificationObj;
	public GameObject m_HealthNotificationObj;
	public GameObject m_ItemNotificationObj;
	
	/// <summary>
	/// The current confrontation's required item, or null when it needs none.
	/// </summary>
	private CustomItem m_item;
	
	public void Start()
	{
		m_LevelTranslate = LanguageManager.GetText(m_TextLevelId);
		m_GoLabel.text = LanguageManager.GetText(m_TextGoId);
	}
	
	public void OnEnter()
	{	
		// These messages reach any tween components on this object; DontRequireReceiver avoids an
		// error when there are none.
		this.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		this.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnExit()
	{
		this.SendMessage("PlayReverse", SendMessageOptions.DontRequireReceiver);
	}
	
	public void CreateSuspiciousActivity(Mission mis, Confrontation conf)
	{
		m_MyConfrontation = conf;
		
		m_MissionNameLabel.text = LanguageManager.GetText(mis.m_strName);
		m_ConfNameLabel.text = LanguageManager.GetText(conf.m_strName);

		// With no enemy groups, the method stops after setting the names. The labels, item and
		// notices keep what the previous confrontation set.
		if(conf.m_lstEnemies.Count <= 0)
		{
			Debug.Log("no enemies in this escene");
			return;
		}
		
		//Dispose Enemy load and image
		Enemy actual = conf.m_lstEnemies[0][0];
		for (int a=0; a<conf.m_lstEnemies.Count; a++)
		{
			for (int b=0; b<conf.m_lstEnemies[a].Count; b++)
			{	
				if (conf.m_lstEnemies[a][b].m_nLevel > actual.m_nLevel)
				{
					actual = conf.m_lstEnemies[a][b];
				}
			}		
		}
		
		Archetype archetype = Archetype.GetArchetype(actual.m_strArchetype);
		m_ArchetypeLabel.text = LanguageManager.GetText(archetype.m_languageId);
		m_LevelLabel.text = m_LevelTranslate + " " + actual.m_nLevel.ToString();
		m_EnemySprite.spriteName = conf.NameImageEnemies();
		m_EnemySprite.MakePixelPerfect();

		//Dispose Item
		if(conf.m_iRequiredItem != "---")
		{
			m_item = CustomItem.GetItemFromId(conf.m_iRequiredItem);
		}
		else
		{
			m_item = null;
		}
		
		if(m_ItemNotificationObj.activeSelf)
		{
			m_ItemNotificationObj.SetActive(false);
		}
		
		//Dispose Notifications
		if(Player.CurrentStamina < CustomItem.EnergyConsumption(CustomItem.WeaponType.Fist))
		{
			CloseHealth();
			m_StaminaNotificationObj.SetActive(true);
			
			m_ColliderButton.m_IsEnableButton = false;
			m_ColliderButton.DisableCollider();
			m_GoSprite.color = Color.gray;
		}
		else if(Player.CurrentHealth < 30)
		{
			CloseStamina();
			m_HealthNotificationObj.SetActive(true);
			
			m_ColliderButton.m_IsEnableButton = false;
			m_ColliderButton.DisableCollider();
			m_GoSprite.color =  Color.gray;
		}
		else
		{
			CloseStamina();
			CloseHealth();
		}
	}
	
	/// <summary>
	/// Hides the health notice. If a required item is not equipped, it keeps Go disabled and shows
	/// the buy notice; otherwise it re-enables Go if Go was off.
	/// </summary>
	public void CloseHealth()
	{
		m_HealthNotificationObj.SetActive(false);
		
		if(m_item != null && Player.Owns(m_item) != Player.E_ITEM_OWNED.ITEM_EQUIPPED)
		{
			m_ColliderButton.m_IsEnableButton = false;
			m_ColliderButton.DisableCollider();
			m_GoSprite.color = Color.gray;
			
			Player.GetCurrentItems();
			m_ItemNotificationObj.SetActive(true);
				
			ItemNotification itemNotification = m_ItemNotificationObj.GetComponent<ItemNotification>();
				
			itemNotification.ShowItemBuy(m_item);
		}
		else
		{			
			if(!m_ColliderButton.m_IsEnableButton)
			{
				m_ColliderButton.m_IsEnableButton = true;
				m_ColliderButton.EnabledCollider();
				m_GoSprite.color =  Color.white;
			}
		}
	}
	
	/// <summary>
	/// Same item check as CloseHealth, after hiding the stamina notice.
	/// </summary>
	public void CloseStamina()
	{
		m_StaminaNotificationObj.SetActive(false);
		
		if(m_item != null && Player.Owns(m_item) != Player.E_ITEM_OWNED.ITEM_EQUIPPED)
		{
			m_ColliderButton.m_IsEnableButton = false;
			m_ColliderButton.DisableCollider();
			m_GoSprite.color =  Color.gray;
			
			Player.GetCurrentItems();
			m_ItemNotificationObj.SetActive(true);
				
			ItemNotification itemNotification = m_ItemNotificationObj.GetComponent<ItemNotification>();
				
			itemNotification.ShowItemBuy(m_item);
		}
		else
		{			
			if(!m_ColliderButton.m_IsEnableButton)
			{
				m_ColliderButton.m_IsEnableButton = true;
				m_ColliderButton.EnabledCollider();
				m_GoSprite.color =  Color.white;
			}
		}
	}
	
	/// <summary>
	/// Re-enables Go without checking stamina, health or the item again.
	/// </summary>
	public void CloseItem()
	{
		m_ItemNotificationObj.SetActive(false);
		
		m_ColliderButton.m_IsEnableButton = true;
		m_ColliderButton.EnabledCollider();
		m_GoSprite.color = Color.white;
	}
	
	
	//-------------------Button Listener-----------------------------
	
		public void OnButtonPress(string id)
		{
			if(id == "go")
			{
				// The destination and audio group are set on the manager before the exit event is
				// raised.
				GameSettingsManager.CurrentConfrontation = m_MyConfrontation;
				CityviewManager.s_current.m_DestinationScene = "scn_LoadScene";
				CityviewManager.s_current.m_AudioGroup = "city";
				CityviewManager.ProcessMessageEvent(CityEvents.EVENT_EXIT);
			}

			if(id == "close")
			{
				CityviewManager.ProcessMessageEvent(CityEvents.EVENT_TOUCHCITY);
			}
		}
}
