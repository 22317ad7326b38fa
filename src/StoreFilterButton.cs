/*
 * Looks up the Customization on the assigned object at Start and, on each click, asks it to filter
 * its catalog by FilterType.
 */
using UnityEngine;

public class StoreFilterButton : MonoBehaviour {
	
	
	public enum CATALOG_FILTER_TYPE
	{
		ALL,
		OWNED,
		AFFORDABLE,
	}
	
	public CATALOG_FILTER_TYPE FilterType;
	
	
	public GameObject ItemsPanelCustObj;
	
	Customization ItemsPanelCust;
	
	
	
	void Start(){
	
		ItemsPanelCust = ItemsPanelCustObj.GetComponent<Customization>();
    }
  
	void OnClick()
	{
		ItemsPanelCust.FilterCatalog(FilterType);
	}
}
