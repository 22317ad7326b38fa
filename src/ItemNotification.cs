using UnityEngine;

/// <summary>
/// Script que se encargará de gestionar los mensajes para la notificación
/// de los items requeridos para las misiones
/// </summary>
public class ItemNotification : MonoBehaviour
{
    public UILabel m_NotificationInfo;
    private Consumables m_MyConsumables;
    private State m_MyState;
    public UILabel m_NotificationLabel;
    public string m_NotificationId;
    public UILabel m_DescriptionLabel;
    public UILabel m_NameItemLabel;
    public UISprite m_SpriteObj;
    public UILabel m_UseLabel;
    public UILabel m_BuyStoreLabel;
    public string m_TextUseId;
    public string m_TextBuyStoreId;
    public Confrontation m_MyConfrontation;
    private string m_notificacion1 = "city_notification_itemRequired01";
    private string m_notificacion2 = "city_notification_itemRequired02";

    public enum State
    {
        Use,
        BuyInStore
    }

    private CustomItem m_RequiredItem;

    void Awake()
    {
        m_UseLabel.text = LanguageManager.GetText(m_TextUseId);
        m_BuyStoreLabel.text = LanguageManager.GetText(m_TextBuyStoreId);
        m_NotificationLabel.text = LanguageManager.GetText(m_NotificationId);

        // The fields start as language keys and are swapped for translated text here, when
        // InfoConfro first activates the notice and before it calls ShowItemBuy.
        m_notificacion1 = LanguageManager.GetText(m_notificacion1);
        m_notificacion2 = LanguageManager.GetText(m_notificacion2);
    }

    public void ShowItemBuy(CustomItem _RequiredItem)
    {
        m_RequiredItem = _RequiredItem;

        Player.E_ITEM_OWNED type = Player.Owns(m_RequiredItem);
        
        m_SpriteObj.spriteName = m_RequiredItem.m_ArmorWeaponsDatabase.m_imageIcon;
        m_NameItemLabel.text = LanguageManager.GetText(m_RequiredItem.m_ArmorWeaponsDatabase.m_nameLanguage);
        
        // Only owned and not owned are handled. Any other value updates the icon and name but
        // keeps the buttons and description from the previous call.
        if (type == Player.E_ITEM_OWNED.ITEM_NOT_OWNED)
        {
            // Buttons are toggled through each label's parent, so each label must sit directly
            // under its own button object.
            Transform parent = m_UseLabel.transform.parent;
            
            parent.gameObject.SetActive(false);            
            parent = m_BuyStoreLabel.transform.parent;            
            parent.gameObject.SetActive(true);            
            m_DescriptionLabel.text = m_notificacion1;
        }
        else if (type == Player.E_ITEM_OWNED.ITEM_OWNED)
        {
            Transform parent = m_UseLabel.transform.parent;
            
            parent.gameObject.SetActive(true);            
			parent = m_BuyStoreLabel.transform.parent;
            parent.gameObject.SetActive(false);
            m_DescriptionLabel.text = m_notificacion2;
        }
    }

    public void OnButtonPress(string id)
    {
        switch (id)
        {
            case "buy_in_store":
                GameSettingsManager.LoadingScene("scn_Equipment", "menu");
                break;
            case "use":
                Debug.Log("Item notification: use");
                // m_RequiredItem is set only by ShowItemBuy. The item is equipped and saved before
                // the popup closes.
                Player.EquipItem(m_RequiredItem);
                Player.SavePlayerInfo();
                gameObject.SendMessageUpwards("CloseItem", SendMessageOptions.DontRequireReceiver);
                this.gameObject.SetActive(false);
                break;
        }

        // "close" is not in the switch and only sends the city touch event.
        if(id == "close")
            CityviewManager.ProcessMessageEvent("EVENT_TouchCity");
    }
}
