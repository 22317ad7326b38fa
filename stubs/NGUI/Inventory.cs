// Stand-in for the NGUI interface kit's example inventory (items, databases, equipment), as EquipItems uses it.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
    public int id;
    public string name = "";
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Junk, Poor, Plain, Common, Good, Fine, Superior, Rare, Exquisite, Heroic, Epic, Mythic }

    public int itemID;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Common;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem item) { itemID = id; baseItem = item; }
}

// The items of the databases in the scene; none are, so every look-up answers null.
public class InvDatabase : MonoBehaviour
{
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in Object.FindObjectsOfType<InvDatabase>())
            foreach (InvBaseItem item in db.items)
                if (item.id == id) return item;
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    public List<InvGameItem> equipped = new List<InvGameItem>();

    public InvGameItem Equip(InvGameItem item)
    {
        if (item != null) equipped.Add(item);
        return null;
    }
}
