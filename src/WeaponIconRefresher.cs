/*
 * On click, refreshes the weapon icons, activates the default class button, and leaves store
 * preview mode using the current weapon store index. Start must have found all four components
 * before any click.
 */
using UnityEngine;

public class WeaponIconRefresher : MonoBehaviour {
    public GameObject WeaponIconsObj;
    public GameObject StoreVigilanteObj;
    public GameObject ItemClassManagerObj;
    public GameObject DefaultClassBtnObj;

    private StoreVigilanteCustomizer StoreVigilante;
    private WeaponIconManager MyMngr;
    private ItemClassManager MyClassMngr;
    private WeaponClassButton DefaultClassBtn;

    void Start()
    {
        MyMngr = WeaponIconsObj.GetComponent<WeaponIconManager>();
        MyClassMngr = ItemClassManagerObj.GetComponent<ItemClassManager>();
        DefaultClassBtn = DefaultClassBtnObj.GetComponent<WeaponClassButton>();
        StoreVigilante = StoreVigilanteObj.GetComponent<StoreVigilanteCustomizer>();
    }

    void OnClick()
    {
        MyMngr.UpdateIcons();
        // Calls the button's own OnClick, so nothing happens if that button is already active.
        DefaultClassBtn.OnClick();
        StoreVigilante.SetIsInPreview(false, Player.GetCurrentWeaponStoreIndex());
    }

}
