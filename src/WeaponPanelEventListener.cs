/*
 * On click, raises weaponPanelSetUp with this panel's WeaponIndex when anything has subscribed.
 */
using UnityEngine;

public class WeaponPanelEventListener : MonoBehaviour {

    public int WeaponIndex;

    void OnClick()
    {
        if (PanelEvent.weaponPanelSetUp != null)
        {
            PanelEvent.weaponPanelSetUp(WeaponIndex);
        }
    }
}
