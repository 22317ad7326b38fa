/*
 * Shows one consumable's icon and its count as "x N"; changeQuantity rewrites just the count, so 4
 * gives "x 4".
 */
using UnityEngine;

public class InventoryNode : MonoBehaviour {

    public UISprite Icon;
    public UILabel Quantity;

    Consumable Current;

    public void Init (Consumable Item)
    {
        Icon.spriteName = Item.Icon;
        Quantity.text = "x " + Item.Quantity.ToString();
    }

    public void changeQuantity(int newQuantity)
    {
        Quantity.text = "x " + newQuantity.ToString();
    }
}
