/*
 * A click sends this button's filterType value to the applyFilter delegate, if one is set.
 */
using UnityEngine;

public class FilterCatalogObjects : MonoBehaviour {

	public enum filters
	{
		All = 0,
		Owned = 1,
		Newest = 2,
		Available = 3,
	}

	public filters filterType;

	void OnClick()
	{
		if(PanelEvent.applyFilter != null)
			PanelEvent.applyFilter(filterType);
	}
}
