/*
 * Handles a store slot that can be clicked to buy or equip a weapon, or dragged onto another slot
 * to swap the weapons in the two slots. Start looks up scene objects, so the event handlers rely
 * on it having run first. The static DraggedWeaponIndex holds the slot being dragged, or -1 when
 * no drag is under way. A drag sets it and hides that slot's icon, and a release or a drop clears
 * it.
 */
using UnityEngine;


public class ActivateStoreButton : MonoBehaviour {

	private Customization Cust;	

	public e_EquipmentType	EquipmentType;
	public int				WeaponIndex;

	public GameObject MovableSprite;
	public Camera MyCamera;

	private StoreItemButton MyBtn;
	private Customization MyCustomization ;
	private WeaponIconManager IconMngr;


	/// <summary>
	/// Shared by every instance, so only one slot's weapon can be in a drag at a time; -1 means no
	/// drag.
	/// </summary>
	static int DraggedWeaponIndex = -1;
	void Start () 
	{
		Cust 			= (Customization)(FindObjectOfType (typeof(Customization)));
		MyBtn 			= (StoreItemButton)(FindObjectOfType (typeof(StoreItemButton)));
		MyCustomization = (Customization)(FindObjectOfType (typeof(Customization)));
		IconMngr 		= (WeaponIconManager)(FindObjectOfType (typeof(WeaponIconManager)));
	}

	void OnPress(bool isDown)
	{
		// On release the drag ends whether or not it landed on a slot. The icon comes back and the
		// floating sprite is parked at (1000, 1000), away from the visible area.
		if(false == isDown)
		{
			DraggedWeaponIndex = -1;		
			IconMngr.ActivateIcon(WeaponIndex, true);
			MovableSprite.transform.position = new Vector3(1000.0f, 1000.0f, 0);
		}
	}
	void OnDrag(Vector2 delta)
	{
		// Only the first drag event on a weapon slot starts the drag, and only if that slot holds
		// a weapon.
		if(EquipmentType == e_EquipmentType.Weapons && DraggedWeaponIndex < 0)
		{
			CustomItem ci = Player.GetCurrentWeapon(WeaponIndex);
			if(null != Player.GetCurrentWeapon(WeaponIndex))
			{
				DraggedWeaponIndex = WeaponIndex;
				IconMngr.ActivateIcon(WeaponIndex, false);
				MovableSprite.GetComponent<UISprite>().spriteName = Player.GetCurrentWeapon(WeaponIndex).m_ArmorWeaponsDatabase.m_imageIcon;
			}
			
		}

		if(DraggedWeaponIndex >= 0)
		{
			Vector3 CursorInNGUISpace;
			CursorInNGUISpace = new Vector3();
			MovableSprite.transform.position = new Vector3(CursorInNGUISpace.x, CursorInNGUISpace.y, 0.0f);
		}
	}
	//Dropping Item
	void OnDrop(GameObject drag)
	{
		// drag is the object that was dragged, and raop is the slot it came from. If that slot is
		// empty, nothing changes.
		ActivateStoreButton raop = drag.GetComponent<ActivateStoreButton>();

		CustomItem itmActive = Player.GetCurrentWeapon(WeaponIndex);
		CustomItem itmDragged = Player.GetCurrentWeapon(raop.WeaponIndex);
		if(null == itmDragged)
		{
			return;
		}


		// When this slot holds a weapon, that weapon moves into the dragged slot. Otherwise the
		// dragged weapon is unequipped, which leaves its old slot empty. Each EquipItem call comes
		// right after setting the store index of the slot it fills.
		if(null != itmActive)
		{
			Player.SetCurrentWeaponStoreIndex(raop.WeaponIndex);
			Player.EquipItem(itmActive);
		}
		else
		{
			Player.Unequip(itmDragged);
		}

		Player.SetCurrentWeaponStoreIndex(WeaponIndex);
		Player.EquipItem(itmDragged);

		DraggedWeaponIndex = -1;
		IconMngr.UpdateIcons();
	}

	void OnClick()
	{
		if(EquipmentType != e_EquipmentType.Weapons)
		{
			Player.SetCurrentWeaponStoreIndex(-1);
		}
		else 
		{
			// MyBtn is whichever StoreItemButton FindObjectOfType returned at Start. Buying and
			// equipping both leave it showing the unequip label. Other button types only refresh
			// the owned icons.
			switch(MyBtn.MyType)
			{
			case StoreItemButton.TYPE.BUY_ITEM:
				Player.SetCurrentWeaponStoreIndex(WeaponIndex);
				MyBtn.ForceBuy();
				MyBtn.MyType = StoreItemButton.TYPE.UNEQUIP_ITEM;
				MyBtn.ButtonLabel.text =  LanguageManager.GetText("equip_btn_unequip");
				break;
			case StoreItemButton.TYPE.EQUIP_ITEM:
				Player.SetCurrentWeaponStoreIndex(WeaponIndex);
				Player.EquipItem(MyBtn.GetItem());
				MyBtn.MyType = StoreItemButton.TYPE.UNEQUIP_ITEM;
				MyBtn.ButtonLabel.text =  LanguageManager.GetText("equip_btn_unequip");
				break;
			}	
			MyCustomization.UpdateOwnedIcons();
		}
	}
}
