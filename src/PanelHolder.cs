/*
 * Activates a given panel, reparents it under this object and centres it locally.
 */
using UnityEngine;

public class PanelHolder : MonoBehaviour {

	public void setupPanels(Transform trs_panel)
	{
		trs_panel.gameObject.SetActive(true);
		trs_panel.parent = this.transform;
		trs_panel.localPosition = new Vector3(0,0,0);
	}
	
}
