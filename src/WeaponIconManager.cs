/*
 * Shows the player's four current weapons as icons. Start finds sprites W1 to W4 under
 * WeaponIconsObj and fills them through UpdateIcons. It then sets the store weapon index to 0,
 * fills the weapon catalog, refreshes the owned icons and the selected item, and turns on the
 * customizer preview for slot 0.
 */
using UnityEngine;

public class WeaponIconManager : MonoBehaviour {

	public GameObject WeaponIconsObj;
	private UISprite[] WeaponIcons = new UISprite[4];
	private CustomItem[] MyWeapons;
	private Customization Cust;
	private StoreVigilanteCustomizer StoreVigilante;

	void Start () {

		MyWeapons = Player.GetCurrentWeapons();
		WeaponIcons[0] = WeaponIconsObj.transform.Find("W1").GetComponent<UISprite>();
		WeaponIcons[1] = WeaponIconsObj.transform.Find("W2").GetComponent<UISprite>();
		WeaponIcons[2] = WeaponIconsObj.transform.Find("W3").GetComponent<UISprite>();
		WeaponIcons[3] = WeaponIconsObj.transform.Find("W4").GetComponent<UISprite>();
		UpdateIcons();

		Player.SetCurrentWeaponStoreIndex(0);
		Cust = FindObjectOfType(typeof(Customization)) as Customization;
		Cust.FillWeaponCatalog(e_EquipmentType.Weapons);
		Cust.UpdateOwnedIcons();
		
		StoreSelectedItem storeSelected = FindObjectOfType(typeof(StoreSelectedItem)) as StoreSelectedItem;
		storeSelected.CheckCurrentItemOwned();

		StoreVigilante = FindObjectOfType(typeof(StoreVigilanteCustomizer)) as StoreVigilanteCustomizer;
		StoreVigilante.SetIsInPreview(true, 0);
	}

	public void ActivateIcon(int _index, bool _active)
	{
		WeaponIcons[_index].gameObject.SetActive(_active);
	}

	public void UpdateIcons()
	{
		MyWeapons = Player.GetCurrentWeapons();

		// GetCurrentWeapons must return at least four entries. A null slot blanks its sprite name;
		// otherwise the item's icon is set and resized pixel-perfect.
		for (int i = 0; i < 4; ++i)
		{                  
			if (MyWeapons[i] == null)
				WeaponIcons[i].GetComponent<UISprite>().spriteName = string.Empty;
			else
			{
				WeaponIcons[i].GetComponent<UISprite>().spriteName = MyWeapons[i].m_ArmorWeaponsDatabase.m_imageIcon;
				WeaponIcons[i].GetComponent<UISprite>().MakePixelPerfect();
			}
		}
	}

}
