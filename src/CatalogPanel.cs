/*
 * Fills an NGUI grid with catalog item nodes and rebuilds it when a filter event arrives.
 * setCatalog stores the item array and lays out its visible items, while onApplyFilter redraws
 * from that stored array under one of four filters. Both paths clear the grid first, then add a
 * scaled CatalogNode for each passing item and reposition the grid.
 */
using UnityEngine;
using System.Collections;

public class CatalogPanel : MonoBehaviour {

	public GameObject CatalogNode;
	public UIGrid Grid;

	/// <summary>
	/// Kept from the last setCatalog call so filters can redraw the grid; setCatalog must run
	/// before any filter event.
	/// </summary>
	private catalogSpecs[] categoryItems;


	// Use this for initialization
	void Start() {
		PanelEvent.applyFilter +=onApplyFilter;
	}

	void OnDestroy() {
		// Pairs with the subscription in Start so the static event keeps no handler for a
		// destroyed panel.
		PanelEvent.applyFilter -=onApplyFilter;
	}
	
	public  IEnumerator setCatalog(catalogSpecs[] Catalog)
	{
		categoryItems=Catalog;

		// Waiting for the clear keeps old children out of the grid before new nodes are added and
		// repositioned.
		yield return StartCoroutine(ClearGrid());

		int CurrentChapter=0;
		GameObject Helper=null;
		for(int i=0;i<Catalog.Length;i++)
		{

			// CurrentChapter stays 0, so apart from hidden items only those with a negative
			// Chapter are skipped.
			if(Catalog[i].VisibleOnStore && Catalog[i].Chapter>=CurrentChapter)
			{
					Helper=null;

					Helper=NGUITools.AddChild(Grid.gameObject, CatalogNode);
					Helper.transform.localScale=new Vector3(0.7f,0.7f,1);
					Helper.GetComponent<CatalogNode>().setItem(Catalog[i]);

			}

		}

		Grid.Reposition();

	}
	IEnumerator ClearGrid()
	{
		foreach(Transform child in Grid.transform) {
			Destroy(child.gameObject);
		}
		
		// Destroy is deferred, so waiting until end of frame lets the children go before unused
		// assets are unloaded.
		yield return new WaitForEndOfFrame();
		
		Resources.UnloadUnusedAssets();
	}

	public  void onApplyFilter(FilterCatalogObjects.filters filterType)
	{
		StartCoroutine(setFilterObjects(filterType));
	}

	IEnumerator setFilterObjects(FilterCatalogObjects.filters filterType)
	{
		
		yield return StartCoroutine(ClearGrid());

		GameObject Helper=null;
		switch(filterType)
		{
		case FilterCatalogObjects.filters.All:
			for(int i=0;i<categoryItems.Length;i++)
			{
				if(!categoryItems[i].VisibleOnStore) continue;
				Helper=null;
				
				Helper=NGUITools.AddChild(Grid.gameObject, CatalogNode);
				Helper.transform.localScale=new Vector3(0.7f,0.7f,1);
				Helper.GetComponent<CatalogNode>().setItem(categoryItems[i]);
			}	
			break;
		case FilterCatalogObjects.filters.Available:
			// Passes visible, not unlocked items with Level at most 10, Price at most 100 and
			// RPrice at most 100; Level 8 with Price 120 is left out.
			int heroLevel=10;
			int heroCurrency=100;
			int Ramones=100;

			for(int i=0;i<categoryItems.Length;i++)
			{
				if(categoryItems[i].VisibleOnStore && categoryItems[i].Level<=heroLevel && !categoryItems[i].Unlocked && categoryItems[i].Price<=heroCurrency && categoryItems[i].RPrice<=Ramones )
				{
					Helper=null;
				
					Helper=NGUITools.AddChild(Grid.gameObject, CatalogNode);
					Helper.transform.localScale=new Vector3(0.7f,0.7f,1);
					Helper.GetComponent<CatalogNode>().setItem(categoryItems[i]);
				}
				
				
			}
			break;
		case FilterCatalogObjects.filters.Newest:
			// Items whose Version is 1.1 or higher count as newest.
			float version=1.1f;
			for(int i=0;i<categoryItems.Length;i++)
			{
				if(categoryItems[i].VisibleOnStore && categoryItems[i].Version >= version)
				{
					Helper=null;
				
					Helper=NGUITools.AddChild(Grid.gameObject, CatalogNode);
					Helper.transform.localScale=new Vector3(0.7f,0.7f,1);
					Helper.GetComponent<CatalogNode>().setItem(categoryItems[i]);
				}
				
				
			}
			break;
		case FilterCatalogObjects.filters.Owned:
			for(int i=0;i<categoryItems.Length;i++)
			{
				if(categoryItems[i].VisibleOnStore && categoryItems[i].Unlocked)
				{
					Helper=null;
				
					Helper=NGUITools.AddChild(Grid.gameObject, CatalogNode);
					Helper.transform.localScale=new Vector3(0.7f,0.7f,1);
					Helper.GetComponent<CatalogNode>().setItem(categoryItems[i]);
				}
				
				
			}
			break;
		}



		Grid.Reposition();
	
	}
}
