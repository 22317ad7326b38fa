/*
 * Fills a grid with four offers of one consumable in bundles of 1, 5, 10 and 15, because the first
 * bundle of 0 is bumped to 1, then lays the grid out again.
 */
using UnityEngine;

public class Itempanel : MonoBehaviour {

    public GameObject Node;
    public UIGrid Grid;

    public void InitPanel(Consumable Item)
    {
        GameObject temp = null;
        for (int i = 0; i < 4; i++)
        {
            temp = NGUITools.AddChild(Grid.gameObject, Node);
            Item.Quantity = i * 5;
            if(Item.Quantity == 0)
            {
                Item.Quantity = 1;
            }
            temp.SendMessage("Init", Item);
            temp = null;
        }
        Grid.Reposition();
    }
}
