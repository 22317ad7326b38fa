/*
 * Keeps the hero's active equipment ID for each armour slot and weapon ID for each weapon slot.
 * Awake fills both with starting IDs, and the change methods overwrite one slot.
 */
using UnityEngine;

public class HeroEquipment : MonoBehaviour 
{
    [HideInInspector]
    public int[] i_Equipment;
    [HideInInspector]
    public int[] i_Weapons;

   
    void Awake()
    {
        //                                  HEAD    CHEST   GLOVES  LEGS    BOOTS
        i_Equipment = new int[5] {16, 18, 2, 1, 0};


        //											LEFT    RIGHT   TOP     BOTTOM
        i_Weapons = new int[4]   {2, 1, 4, 6};
    }

    public void changeActiveEquipment(e_EquipmentType Equipment, int ID)
    {
        i_Equipment[getEquipmentTypeIndex(Equipment)] = ID;
    }

    /// <summary>
    /// The slot index is not checked, so a value outside 0 to 3 throws IndexOutOfRangeException.
    /// </summary>
    public void changeActiveWeapon(int WeaponSlotIndex, int ID)
    {
        i_Weapons[WeaponSlotIndex] = ID;
    }

    /// <summary>
    /// Returns the enum's integer value when it is below the array length, otherwise -1. For
    /// example, value 2 gives slot 2 (gloves), and -1 used as an index throws.
    /// </summary>
    private int getEquipmentTypeIndex(e_EquipmentType type)
    {
        for (int i = 0; i < i_Equipment.Length; i++)
        {
            if (i == (int)type)
            {
                return i;
            }
        }
        return -1;
    }

}
