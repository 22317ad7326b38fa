/*
 * Shows how many of one consumable the player holds and opens a shared sale window for it when
 * clicked. OnClick copies the item type, the currency flag and, for grenades, the grenade type
 * into ConsumableSaleWindow before activating it, so the window already holds these values when it
 * becomes active. MakeGroup switches GrenadeType between its individual and group variants, which
 * changes both the count UpdateLabel reads and what the sale window is told to sell.
 */
using UnityEngine;

public class ConsumableAddMoreButton : MonoBehaviour
{
    public ConsumableBuyButton.ItemType MyItemType;
    public DataCombatItems.CombatItemsType GrenadeType;

    /// <summary>
    /// Chooses the label's source in UpdateLabel; OnClick uses MyItemType instead, and the two are
    /// independent fields.
    /// </summary>
    public bool IsGrenade;
    public UILabel MyQuantityLabel;
    public GameObject MyGroupGrenadeSprite;
    public GameObject SaleWindowObj;

    /// <summary>
    /// Forwarded unchanged to ConsumableSaleWindow.isDiamonds on click.
    /// </summary>
    public bool isDiamonds = false;

    void Start()
    {
        UpdateLabel();
    }

    void OnClick ()
	{
        SaleWindowObj.GetComponent<ConsumableSaleWindow>().MyItemType = MyItemType;
        SaleWindowObj.GetComponent<ConsumableSaleWindow>().isDiamonds = isDiamonds;
        if (MyItemType == ConsumableBuyButton.ItemType.Grenade)
        {
            // Other item types leave the window's previous GrenadeType in place.
            SaleWindowObj.GetComponent<ConsumableSaleWindow>().GrenadeType = GrenadeType;
        }
        SaleWindowObj.SetActive(true);
	}

    public void UpdateGrenadeIcon(bool _IsGroup)
    {
        MyGroupGrenadeSprite.SetActive(_IsGroup);
    }

    public void MakeGroup(bool _MakeGroup)
    {
        // Types already in the requested form, or outside the three grenade pairs, stay unchanged;
        // for example, MakeGroup(false) turns Group_Toxic into Individual_Toxic, and a second
        // MakeGroup(false) leaves it there.
        if (!_MakeGroup)
        {
            // Transform a group to its individual counterpart
            switch (GrenadeType)
            {
                case DataCombatItems.CombatItemsType.Group_Distraction:
                    GrenadeType = DataCombatItems.CombatItemsType.Individual_Distraction;
                    break;
                case DataCombatItems.CombatItemsType.Group_Explosive:
                    GrenadeType = DataCombatItems.CombatItemsType.Individual_Explosive;
                    break;
                case DataCombatItems.CombatItemsType.Group_Toxic:
                    GrenadeType = DataCombatItems.CombatItemsType.Individual_Toxic;
                    break;
            }
        }
        else
        {
            // Transform an individual to its group counterpart
            switch (GrenadeType)
            {
                case DataCombatItems.CombatItemsType.Individual_Distraction:
                    GrenadeType = DataCombatItems.CombatItemsType.Group_Distraction;
                    break;
                case DataCombatItems.CombatItemsType.Individual_Explosive:
                    GrenadeType = DataCombatItems.CombatItemsType.Group_Explosive;
                    break;
                case DataCombatItems.CombatItemsType.Individual_Toxic:
                    GrenadeType = DataCombatItems.CombatItemsType.Group_Toxic;
                    break;
            }
        }
    }

    /// <summary>
    /// The label changes only when this runs, so the count shown is as of Start or the last call.
    /// </summary>
    public void UpdateLabel()
    {
        if (!IsGrenade)
        {
            // Grenade has no case here, so a button with IsGrenade false and MyItemType Grenade
            // keeps its label text.
            switch (MyItemType)
            {
                case ConsumableBuyButton.ItemType.Health:
                    MyQuantityLabel.text = DataCombatItems.current.m_HealthPacks.ToString();
                    break;

                case ConsumableBuyButton.ItemType.Adrenaline:
                    MyQuantityLabel.text = DataCombatItems.current.m_AdrenalinePacks.ToString();
                    break;

                case ConsumableBuyButton.ItemType.Stamina:
                    MyQuantityLabel.text = DataCombatItems.current.m_StaminaPacks.ToString();
                    break;
            }
        }
        else
        {
            MyQuantityLabel.text = DataCombatItems.current.GetGranade(GrenadeType).ToString();
        }
    }
}
