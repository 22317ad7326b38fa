/*
 * One tool in the shop grid. Init shows "Owned" for unlocked tools and the price otherwise. A
 * click on a locked tool costing at most the fixed budget of 100 raises the buyTool event with its
 * ID and relabels the node "Owned".
 */
using UnityEngine;

public class ToolNode : MonoBehaviour {

    public UISprite Icon;
    public UILabel Price;

    ToolStruct Current;

    void Init (ToolStruct Item)
    {
        Current = Item;
        Icon.spriteName = Item.Icon;
        if (Item.Unlocked)
        {
            Price.text = "Owned";
        }
        else
        {
            Price.text = Current.RPrice.ToString();
        }
    }

    void OnClick()
    {
        int managerCurrentPack = 100;

        if(!Current.Unlocked)
        {
            if (managerCurrentPack >= Current.RPrice)
            {
                PanelEvent.buyTool(Current.ID);
                Price.text = "Owned";
            }
            else
            {
                Debug.Log("no money, nope");
            }
        }
    }
}
