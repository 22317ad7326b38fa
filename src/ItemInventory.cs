/*
 * Keeps the player's consumables and tools, saved as JSON arrays in PlayerPrefs under
 * "InventoryItems" and "InventoryTools". On start it subscribes to the PanelEvent purchase events
 * and loads both lists, seeding defaults on first run. It then hands item i to shop panel i and
 * inventory node i, and the whole tool list to the tool panel. Each purchase updates the in-memory
 * arrays and at once rewrites the matching PlayerPrefs entry. OnDestroy removes the handlers.
 */
using UnityEngine;
using System.Reflection;
using Boomlagoon.JSON;

public class ItemInventory : MonoBehaviour
{

    Consumable[] Items;
    ToolStruct[] Tools;
    public Itempanel[] Panels;
    public InventoryNode[] InvNodes;
    public ToolPanel Toolpanel;
    void Start()
    {
        PanelEvent.buyComsumable += onBuyConsumable;
        PanelEvent.buyTool += onBuyTool;
        LoadfromJSON();
        // Panels and InvNodes are matched to Items by index, so neither array may be longer than
        // the loaded item list.
        for (int i = 0; i < Panels.Length; i++)
        {
            Panels[i].InitPanel(this.Items[i]);
        }
        Toolpanel.InitPanel(Tools);
        for (int i = 0; i < InvNodes.Length; i++)
        {
            InvNodes[i].Init(Items[i]);
        }
    }

    void OnDestroy()
    {
        PanelEvent.buyComsumable -= onBuyConsumable;
        PanelEvent.buyTool -= onBuyTool;
    }

    /// <summary>
    /// Seeds three consumables and six tools with names, icons and prices. Fields not set here,
    /// such as Quantity and Efect, keep their defaults, and only the Drill starts unlocked. The
    /// result is written straight to PlayerPrefs, so LoadfromJSON reads it back like saved data.
    /// </summary>
    void createDatabase()
    {
        Consumable[] ItemsDatabase = new Consumable[3];
        ToolStruct[] ToolsDatabase = new ToolStruct[6];
        //Items
        ItemsDatabase[0].Icon = "Health";
        ItemsDatabase[1].Icon = "Stamina";
        ItemsDatabase[2].Icon = "Distraction";
        ItemsDatabase[0].Name = "Health Pack";
        ItemsDatabase[1].Name = "Energy Drink";
        ItemsDatabase[2].Name = "Smoke Granade";
        ItemsDatabase[0].Price = 3;
        ItemsDatabase[1].Price = 7;
        ItemsDatabase[2].Price = 22;
        //tools
        ToolsDatabase[0].ID = 0;
        ToolsDatabase[0].Name = "Hammah";
        ToolsDatabase[0].Icon = "Hammer";
        ToolsDatabase[0].RPrice = 2;
        ToolsDatabase[1].ID = 5;
        ToolsDatabase[1].Name = "Screwdriver";
        ToolsDatabase[1].Icon = "Screwdriver";
        ToolsDatabase[1].RPrice = 4;
        ToolsDatabase[2].ID = 4;
        ToolsDatabase[2].Name = "Cautin";
        ToolsDatabase[2].Icon = "Cautin";
        ToolsDatabase[2].RPrice = 1;
        ToolsDatabase[3].ID = 2;
        ToolsDatabase[3].Name = "LLave de tuercas";
        ToolsDatabase[3].Icon = "LLave de tuercas";
        ToolsDatabase[3].RPrice = 5;
        ToolsDatabase[4].ID = 7;
        ToolsDatabase[4].Name = "Sledge Hammah";
        ToolsDatabase[4].Icon = "Sledge Hammah";
        ToolsDatabase[4].RPrice = 9;
        ToolsDatabase[5].ID = 9;
        ToolsDatabase[5].Name = "Drill";
        ToolsDatabase[5].Icon = "Drill";
        ToolsDatabase[5].RPrice = 3;
        ToolsDatabase[5].Unlocked = true;
        saveItemstoJSON(ItemsDatabase);
        saveToolstoJSON(ToolsDatabase);
    }

    void saveItemstoJSON(Consumable[] ItemsDatabase)
    {
        // Every public field of the element type becomes a key whose value is its ToString text,
        // so numbers and bools are saved as strings and parsed on load. The array must be
        // non-empty, since element 0 supplies the type.
        FieldInfo[] infos = ItemsDatabase[0].GetType().GetFields();
        JSONArray itemarray = new JSONArray();
        for (int i = 0; i < ItemsDatabase.Length; i++)
        {
            JSONObjectNV intemobject = new JSONObjectNV();
            for (int j = 0; j < infos.Length; j++)
            {
                intemobject.Add(infos[j].Name, new JSONValue(infos[j].GetValue(ItemsDatabase[i]).ToString()));
            }
            itemarray.Add(new JSONValue(intemobject));
        }
        PlayerPrefs.SetString("InventoryItems", itemarray.ToString());
    }


    void saveToolstoJSON(ToolStruct[] ToolsDatabase)
    {
        FieldInfo[] infos = ToolsDatabase[0].GetType().GetFields();
        JSONArray toolarray = new JSONArray();
        for (int i = 0; i < ToolsDatabase.Length; i++)
        {
            JSONObjectNV intemobject = new JSONObjectNV();
            for (int j = 0; j < infos.Length; j++)
            {
                intemobject.Add(infos[j].Name, new JSONValue(infos[j].GetValue(ToolsDatabase[i]).ToString()));
            }
            toolarray.Add(new JSONValue(intemobject));
        }
        PlayerPrefs.SetString("InventoryTools", toolarray.ToString());
    }

    void LoadfromJSON()
    {
        // Only the items key is checked; seeding writes both keys together.
        if (!PlayerPrefs.HasKey("InventoryItems")) createDatabase();
        JSONArray itemarray = JSONArray.Parse(PlayerPrefs.GetString("InventoryItems"));
        Items = new Consumable[itemarray.Length];
        for (int i = 0; i < itemarray.Length; i++)
        {
            JSONObjectNV myobj = itemarray[i].Obj;
            // IDs are not read from the JSON: each item's ID becomes its position, which
            // onBuyConsumable later uses as an index.
            Items[i].ID = i;
            Items[i].Name = myobj.GetValue("Name").Str;
            Items[i].Icon = myobj.GetValue("Icon").Str;
            Items[i].Price = int.Parse(myobj.GetValue("Price").Str);
            Items[i].Efect = int.Parse(myobj.GetValue("Efect").Str);
            Items[i].Quantity = int.Parse(myobj.GetValue("Quantity").Str);
        }

        JSONArray toolarray = JSONArray.Parse(PlayerPrefs.GetString("InventoryTools"));
        Tools = new ToolStruct[toolarray.Length];
        for (int i = 0; i < toolarray.Length; i++)
        {
            JSONObjectNV myobj = toolarray[i].Obj;
            // Tool IDs also become positions, so seeded IDs such as 5 or 9 turn into 0 to 5 after
            // loading.
            Tools[i].ID = i;
            Tools[i].Name = myobj.GetValue("Name").Str;
            Tools[i].Icon = myobj.GetValue("Icon").Str;
            Tools[i].RPrice = int.Parse(myobj.GetValue("RPrice").Str);
            // bool.Parse accepts the "True" or "False" text that bool.ToString wrote.
            Tools[i].Unlocked = bool.Parse(myobj.GetValue("Unlocked").Str);
        }
    }

    void onBuyConsumable(Consumable boughtItem)
    {
        // The bought ID indexes both Items and InvNodes. For example, buying 5 of item 1 while
        // holding 3 shows "x 8" and saves the new total.
        Items[boughtItem.ID].Quantity += boughtItem.Quantity;
        InvNodes[boughtItem.ID].changeQuantity(Items[boughtItem.ID].Quantity);
        saveItemstoJSON(Items);
    }

    void onBuyTool(int boughtItemID)
    {
        // Only the first tool with that ID is unlocked. An unknown ID unlocks nothing, but the
        // list is still saved.
        for (int i = 0; i < Tools.Length; i++)
        {
            if (Tools[i].ID == boughtItemID)
            {
                Tools[i].Unlocked = true;
                break;
            }
        }
        saveToolstoJSON(Tools);
    }
}
