/*
 * Prompts the player when out of stamina, or out of health when isHealth is set, and offers a
 * single action. Start loads the consumable prices from the Consumables JSON and localizes the
 * four message texts for the chosen kind. Each time the prompt is enabled, OnEnable picks a state:
 * use an owned pack, buy one now with soft currency, or go to the store. OnButtonPress carries out
 * that state for "go" and raises EVENT_TouchCity for "close".
 */
using UnityEngine;

public class StaminaNotification : MonoBehaviour {

	public UILabel m_NotificationInfo;

	/// <summary>
	/// Null until Start loads the JSON; Unity calls OnEnable before Start, so OnEnable calls Start
	/// itself while this is null.
	/// </summary>
	private Consumables m_MyConsumables;
	private State m_MyState;

	public enum State
	{
		Use,
		BuyNow,
		BuyInStore,

	};

	public UILabel m_NotificationLabel;
	public string m_NotificationId;
	
	public UILabel m_GoLabel;
	public string m_TextGoId;

	public bool isHealth;

    /// <summary>
    /// Localization keys that Start replaces with translated text; the H variants supply the text
    /// for the health prompt.
    /// </summary>
    private string m_notificacion1="city_notification_nostamina01";
    private string m_notificacion2="city_notification_nostamina02";
    private string m_notificacion3="city_notification_nostamina03";
    private string m_notificacion4="city_notification_nostamina04";

    private string m_notificacion1H = "city_notification_nohealth01";
    private string m_notificacion2H = "city_notification_nohealth02";
    private string m_notificacion3H = "city_notification_nohealth03";
    private string m_notificacion4H = "city_notification_nohealth04";


	// Use this for initialization
	void Start () 
	{
		Boomlagoon.JSON.JSONArray jsonArray = new Boomlagoon.JSON.JSONArray();

		// Search file json
		Consumables jsonConsumables = new Consumables();
		JsonUtilsLoad.LoadJsonFromFile( out jsonArray, "Consumables" );

		// Without JSON data Start returns early, leaving m_MyConsumables null and the texts
		// untranslated.
		if( jsonArray == null )
		{
			return;
		}

		// Load consumables
		jsonConsumables.Load( jsonArray[0].Obj );
		
		// Pass references
		m_MyConsumables = jsonConsumables;

		
        if (!isHealth)
        {
            m_notificacion1 = LanguageManager.GetText(m_notificacion1);
            m_notificacion2 = LanguageManager.GetText(m_notificacion2);
            m_notificacion3 = LanguageManager.GetText(m_notificacion3);
            m_notificacion4 = LanguageManager.GetText(m_notificacion4);

            m_GoLabel.text = LanguageManager.GetText(m_TextGoId);
            m_NotificationLabel.text = LanguageManager.GetText(m_NotificationId);
        }
        else
        {
            m_notificacion1 = LanguageManager.GetText(m_notificacion1H);
            m_notificacion2 = LanguageManager.GetText(m_notificacion2H);
            m_notificacion3 = LanguageManager.GetText(m_notificacion3H);
            m_notificacion4 = LanguageManager.GetText(m_notificacion4H);

            m_GoLabel.text = LanguageManager.GetText(m_TextGoId);
            m_NotificationLabel.text = LanguageManager.GetText(m_NotificationId);
        }


	}
	
	void OnEnable () 
	{
		if( m_MyConsumables == null )
		{
			Start();
		}
		// If player has a pack of stamina (of health for the health prompt) use it
		if( (isHealth ? DataCombatItems.current.m_HealthPacks : DataCombatItems.current.m_StaminaPacks) > 0 )
		{
			m_MyState = State.Use;
			m_NotificationInfo.text = m_notificacion1;
		}
		// If you have softcurrency to buy new packs now
		else if( Player.GetSoftCurrency() >= (isHealth ? m_MyConsumables.m_RecoveryConsumables.m_Health : m_MyConsumables.m_RecoveryConsumables.m_Stamina).m_PriceSinglePack )
		{
			m_MyState = State.BuyNow;
            // The message is the second text, the single-pack price, then the third text, joined
            // by spaces.
            m_NotificationInfo.text = m_notificacion2 + " " + (isHealth ? m_MyConsumables.m_RecoveryConsumables.m_Health : m_MyConsumables.m_RecoveryConsumables.m_Stamina).m_PriceSinglePack.ToString() + " " + m_notificacion3;
		}
		// Needs more softcurrency
		else
		{
			m_MyState = State.BuyInStore;
            m_NotificationInfo.text = m_notificacion4;
		}
				
	}

	public void OnButtonPress(string id)
	{
		if(id == "go")
		{
			switch( m_MyState )
			{
				case State.BuyInStore:
					Player.ShowStaminaInStore = true;
					GameSettingsManager.LoadingScene( "scn_MyGearStore", "menu" );
					break;
				case State.Use:
					// Stamina consumes one pack and closes the prompt; health adds what
					// UseHealthPacks returns to current health and closes only once health reaches
					// 30.
					if( !isHealth )
					{
						DataCombatItems.current.UseStaminaPacks( 1 );
						gameObject.SendMessageUpwards("CloseStamina", SendMessageOptions.DontRequireReceiver);
					}
					else
                    {
                        Player.CurrentHealth += DataCombatItems.current.UseHealthPacks(1);
                        if (Player.CurrentHealth >= 30.0f)
                        {
                            gameObject.SendMessageUpwards("CloseHealth", SendMessageOptions.DontRequireReceiver);
                        }
					}
					break;
				case State.BuyNow:
					if( !isHealth )
					{
						// Buys one pack at the single-pack price and then uses it at once, as the
						// Use case does.
						Player.BuyConsumable( ConsumableBuyButton.ItemType.Stamina, DataCombatItems.CombatItemsType.Individual_Toxic, m_MyConsumables.m_RecoveryConsumables.m_Stamina.m_PriceSinglePack, 1, false );
						DataCombatItems.current.UseStaminaPacks( 1 );
						gameObject.SendMessageUpwards("CloseStamina", SendMessageOptions.DontRequireReceiver);
					}
					else
                    {
						Player.BuyConsumable( ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Toxic, m_MyConsumables.m_RecoveryConsumables.m_Health.m_PriceSinglePack, 1, false );
						Player.CurrentHealth += DataCombatItems.current.UseHealthPacks( 1 );
                        if (Player.CurrentHealth >= 30.0f)
                        {
                            gameObject.SendMessageUpwards("CloseHealth", SendMessageOptions.DontRequireReceiver);
                        }
					}
					break;
				default:
					break;
			}
		}

		// Checked separately from "go", with no else.
		if( id== "close")
		{
			CityviewManager.ProcessMessageEvent( "EVENT_TouchCity");
		}
	}
}
