/*
 * Unequips the weapon in slot WeaponIndex when clicked, greying its frame each frame while that
 * slot is empty so clicks are ignored. A click advances any linked tutorial before unequipping and
 * refreshing the icons.
 */
using UnityEngine;

public class UnequipWeaponOverlayBtn : MonoBehaviour {
    public int WeaponIndex;

    private bool bEnabled;
    private UISprite Frame;
    private WeaponIconManager IconMngr;

    public TutorialWeapon MyTutorial;

    void Start()
    {
        Frame = transform.Find("Frame").GetComponent<UISprite>();
        IconMngr = FindObjectOfType(typeof(WeaponIconManager)) as WeaponIconManager;
    }

    void Update()
    {
        // Polled every frame, so the frame colour and clickability follow equip changes made
        // anywhere.
        if(Player.GetCurrentWeapon(WeaponIndex) == null)
        {
            Frame.color = new Color(0.325f,0.325f,0.325f);
            bEnabled = false;
        }
        else
        {
            Frame.color = Color.white;
            bEnabled = true;
        }
    }

    void OnClick()
    {
        if(!bEnabled)
            return;

        // The tutorial step moves forward before the weapon is removed.
        if (MyTutorial != null)
        {
            MyTutorial.NextTuto();
        }

        Player.Unequip(Player.GetCurrentWeapon(WeaponIndex));
        IconMngr.UpdateIcons();
    }
}
