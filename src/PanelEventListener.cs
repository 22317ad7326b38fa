/*
 * A click passes this object's equipment type to panelSetUp, when it is assigned.
 */
using UnityEngine;

public class PanelEventListener : MonoBehaviour {
	
	public e_EquipmentType E_type;

	void OnClick()
	{
		if(PanelEvent.panelSetUp != null)
			PanelEvent.panelSetUp(E_type);
	}
}
