/*
 * Keeps a single tab selected in a store category bar. Tabs call ButtonClicked, which deactivates
 * every other tab, filters the Customization catalog to the chosen type, and has the preview
 * character drop its current item or weapon. Start fills only the array that matches
 * IsWeaponStore.
 */
using UnityEngine;

public class ItemClassManager : MonoBehaviour 
{
	private ItemClassButton[] Buttons = new ItemClassButton[8];
	private WeaponClassButton[] WeaponButtons = new WeaponClassButton[4];
	
	public GameObject CustomizationObj;
	private Customization MyCustomization;
	public StoreVigilanteCustomizer vigilanteCustomizer;
	public bool IsWeaponStore;

	
	// Use this for initialization
	void Start () 
	{
		if(IsWeaponStore == false)
		{
			Buttons = GetComponentsInChildren<ItemClassButton>();
		}
		else
		{
			WeaponButtons = GetComponentsInChildren<WeaponClassButton>();
		}
		
		MyCustomization= CustomizationObj.GetComponent<Customization>();
	}
	
	public void ButtonClicked(ItemClassButton _button)
	{
		for(int i = 0; i < Buttons.Length; ++i)
		{
			// Compares references, so the clicked tab, which already set itself active, is
			// skipped.
			if(Buttons[i] != _button)
			{
				Buttons[i].Deactivate();
			}
		}
		
		MyCustomization.FilterCatalog(_button.Type );

		// The customizer removes a weapon or an item, depending on its own store flag, so the
		// preview no longer shows a piece from the previous category.
		if(vigilanteCustomizer != null)
		{
			if(vigilanteCustomizer.bIsWeaponStore == true)
				vigilanteCustomizer.RemoveWeapon();
			else
				vigilanteCustomizer.RemoveItem();
		}
		else
		{
			Debug.LogWarning("VIGILANTE OBJECT IN ITEMCLASSMANAGER IS NULL");
		}
	}
	
	
	
	/// <summary>
	/// Same flow as the overload above, but for weapon tabs and the weapon catalog.
	/// </summary>
	public void ButtonClicked(WeaponClassButton _button)
	{
		for(int i = 0; i < WeaponButtons.Length; ++i)
		{
			if(WeaponButtons[i] != _button)
			{
				WeaponButtons[i].Deactivate();
			}
		}
		
		MyCustomization.FilterWeaponCatalog(_button.Type );
		
		if(vigilanteCustomizer != null)
		{
			if(vigilanteCustomizer.bIsWeaponStore == true)
				vigilanteCustomizer.RemoveWeapon();
			else
				vigilanteCustomizer.RemoveItem();
		}
		else
		{
			Debug.LogWarning("VIGILANTE OBJECT IN ITEMCLASSMANAGER IS NULL");
		}
	}
	
	
	
}
