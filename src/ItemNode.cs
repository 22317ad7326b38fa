/*
 * One shop entry for a consumable bundle. Init stores the item with Price set to unit price times
 * quantity, e.g. 7 × 5 = 35, and a click raises the buy event when that total fits a fixed budget
 * of 5000.
 */
using UnityEngine;

public class ItemNode : MonoBehaviour {

    public UISprite Icon;
    public UILabel Price;
    public UILabel Quantity;

    Consumable Current;

    void Init (Consumable Item)
    {
        Current = Item;
        Current.Price = Item.Price * Item.Quantity;
        Icon.spriteName = Item.Icon;
        Price.text = Current.Price.ToString();
        Quantity.text = "x " + Item.Quantity.ToString();
    }

    void OnClick()
    {
        int managerCurrentPack = 5000;

        if(managerCurrentPack >= Current.Price)
        {
            PanelEvent.buyComsumable(Current);
        }
        else
        {
            Debug.Log("no money, nope");
        }
    }
}
