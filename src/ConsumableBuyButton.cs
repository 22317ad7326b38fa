/*
 * Buys a fixed quantity of one consumable at a fixed price when clicked, paying in the currency
 * chosen by isDiamonds.
 */
using UnityEngine;

public class ConsumableBuyButton : MonoBehaviour
{
    public enum ItemType
    {
        Health,
        Stamina,
        Adrenaline,
        Grenade
    }

    public int Quantity;
    public int Price;
    public ItemType MyItemType;
    public DataCombatItems.CombatItemsType GrenadeType;
    public ConsumableSaleWindow MySaleWindow;
    public GameObject NotificationObj;
    public QuickButtonEnablerDisabler GoBtn;

    public bool isDiamonds = false;

    void OnClick ()
	{
        // A positive result counts as success and refreshes the sale window's quantity; zero or
        // negative shows the notification, and the Go button is told which currency was used.
        int _returning_value = Player.BuyConsumable(MyItemType, GrenadeType, Price, Quantity, isDiamonds);
        if (_returning_value > 0)
        {
            AudioManager.GetInstance().PlayAudioFX("buy");
            MySaleWindow.UpdateQuantity();
        }
        else
        {
            GoBtn.isDiamonds = isDiamonds;
            NotificationObj.SetActive(true);
        }
    }
}
