/*
 * Runs the consumables store scene. Start loads the price data, passes it to the sale window and
 * gathers the scene's ConsumableAddMoreButton objects. It may then open the window at once on
 * health or stamina when a one-shot flag asks for it. UpdateLabels and UpdateGrenadeIcons forward
 * to every gathered button.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ConsumableStore : MonoBehaviour
{

    private ConsumableAddMoreButton[] Buttons;

    public ConsumableSaleWindow MySaleWindow;

    Consumables MyConsumables = new Consumables();

    // Use this for initialization
    void Start ()
    {
        Player.ShowGearInLair = true;

		// Must come before the window is activated below, so OnEnable already has data.
		LoadConsumables();

		// Only objects active at this moment are found, so buttons enabled later receive no
		// UpdateLabels or UpdateGrenadeIcons calls.
		Buttons = FindObjectsOfType(typeof(ConsumableAddMoreButton)) as ConsumableAddMoreButton[];

		MySaleWindow.MyStore = this;
        if(Player.ShowStaminaInStore)
        {
            Player.ShowStaminaInStore = false;
            MySaleWindow.MyItemType = ConsumableBuyButton.ItemType.Stamina;
            MySaleWindow.gameObject.SetActive(true);
        }

        // Health is checked first; when it is set, StoreStaminaOpen stays set for a later visit.
        if(GameSettingsManager.StoreHealthOpen)
        {
            MySaleWindow.MyItemType = ConsumableBuyButton.ItemType.Health;
            MySaleWindow.gameObject.SetActive(true);
            GameSettingsManager.StoreHealthOpen = false;
        }
        else if (GameSettingsManager.StoreStaminaOpen)
        {
            MySaleWindow.MyItemType = ConsumableBuyButton.ItemType.Stamina;
            MySaleWindow.gameObject.SetActive(true);
            GameSettingsManager.StoreStaminaOpen = false;
        }
	}

	public void UpdateLabels()
	{
		for (int i = 0; i < Buttons.Length; ++i)
		{
			Buttons[i].UpdateLabel();
		}
	}

	public void UpdateGrenadeIcons(bool _IsGroup)
	{
		for (int i = 0; i < Buttons.Length; ++i)
		{
			if (Buttons[i].IsGrenade)
			{
				Buttons[i].UpdateGrenadeIcon(_IsGroup);
			}

			// Every button gets MakeGroup; only grenade buttons also change their icon.
			Buttons[i].MakeGroup(_IsGroup);
		}
	}

    void LoadConsumables()
    {
		JSONArray consJson = new JSONArray();
		Consumables readCons = new Consumables();

		JsonUtilsLoad.LoadJsonFromFile(out consJson, "Consumables");

		// On a failed load the Consumables made at construction stay in place and the sale window
		// receives none.
		if (consJson == null)
		{
			return;
		}

		readCons.Load(consJson[0].Obj);

		MyConsumables = readCons;

		MySaleWindow.SetConsumables(readCons);
    }

	public Consumables.RecoveryConsumables GetRecoveryConsumables()
	{
		return MyConsumables.m_RecoveryConsumables;
	}

	public Consumables.CombatItems GetCombatItems()
	{
		return MyConsumables.m_CombatItems;
	}
}
