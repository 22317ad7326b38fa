/*
 * Shows a catalog item's icon, name and level, coloring levels above 10 red; a click raises
 * PanelEvent.changeItem with the item's ID and category only when the level is 10 or lower.
 */
using UnityEngine;

public class CatalogNode : MonoBehaviour {

	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel LevelLabel;


	private catalogSpecs CurrentItem;
	
	public void setItem(catalogSpecs Item)
	{
		CurrentItem = Item;
		NameLabel.text = Item.Name;
		LevelLabel.text = Item.Level.ToString();

		Icon.spriteName = Item.Icon;
		if(Item.Level > 10)
			LevelLabel.color = Color.red;
	}

	void OnClick()
	{
		if(CurrentItem.Level <= 10)
		if(PanelEvent.changeItem != null)
			PanelEvent.changeItem(CurrentItem.ID, CurrentItem.Category);
	}

}
