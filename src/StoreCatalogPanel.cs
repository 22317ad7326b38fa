/*
 * The catalog keeps items in one Hashtable per equipment type, keyed by item name, and counts
 * them. StartUp must run before AddItemInfo because it creates the tables. CalculateBoundaries
 * then resets the panel position and derives the drag limit from the item count.
 */
using UnityEngine;
using System;
using System.Collections;

public class StoreCatalogPanel : StoreHorizontalScrollPanel 
{
	private Hashtable[] Items;
	
	private int AllItemsCount;
	private int CurrentItemsCount;
	
	private float PanelMaxX = -100.0f;
	private float ItemWidth = 110.0f;
	private int NumItemsFit = 5;
	
	public void Empty()
	{
		CurrentItemsCount = 0;
		
		if(Items != null)
		{
			if(Items.Length > 0)
			{
				for(int i = Items.Length - 1; i >= 0; --i)
				{
					Items[i].Clear();
				}
				
				// Array.Clear sets every slot to null, so StartUp must run again before
				// AddItemInfo.
				Array.Clear(Items, 0, Items.Length);
			}
			
		}
	}
	
	public void AddItemInfo(e_EquipmentType _type, CatalogItem _item)
	{
		// Hashtable.Add throws when the same item name is added twice under one type.
		Items[(int)_type].Add(_item.ItemName, _item);
		
		AllItemsCount++;
		CurrentItemsCount++;
	}
	
	public float GetItemWidth()
	{
		return ItemWidth;
	}
	// Use this for initialization
	public void StartUp ()
	{
		int TypesCount = Enum.GetValues(typeof(e_EquipmentType)).Length;
		Items = new Hashtable[TypesCount];
		CurrentItemsCount = 0;
		
		for(int i = 0; i < TypesCount; ++i)
		{
			Items[i] = new Hashtable();
		}
	}
	
	public void CalculateBoundaries()
	{
		// Start caches Parent, which the next line needs.
		Start ();
		Parent.transform.localPosition = new Vector3(PanelMaxX, Parent.transform.localPosition.y, Parent.transform.localPosition.z);
		
		// Example: with 8 items, 110 * (8 - 5) = 330, so MinX = -100 - 380 = -480; with 5 or fewer
		// items, Max keeps MinX at -150.
		MinX = PanelMaxX - (Math.Max (0.0f, ItemWidth * (CurrentItemsCount - NumItemsFit)) + 50.0f);
	}
}
