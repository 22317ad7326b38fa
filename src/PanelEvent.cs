/*
 * Holds static delegate slots that buttons and panels call to announce clicks; the callers here
 * check for null first, so an unassigned slot just drops the event.
 */
using UnityEngine;

public class PanelEvent : MonoBehaviour
{
	
	public static SetUp panelSetUp;
	public static ChangeItem changeItem;
	public static ChangeCategory changeCategory;
	public static BuyItem buyItem;
	public static EquipItem equipItem;
	public static FilterCatalog applyFilter;
	public static upgradeEquipment upgradeEquipment;
	public static SaleItem saleItem;
	public static BuyConsumable buyComsumable;
	public static BuyTool buyTool;
	public static WeaponPanelSetUp weaponPanelSetUp;
	
}
