/*
 * A click asks the linked UpgradePanel to raise its upgrade event.
 */
using UnityEngine;

public class UpgradeEquipmentButton : MonoBehaviour {

	public UpgradePanel upgrade;
	
	void OnClick()
	{
		upgrade.upgradeEquipment();
	}
}
