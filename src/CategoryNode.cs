/*
 * Labels a category button and uses its name as the sprite; a click sends the label text to
 * changeCategory.
 */
using UnityEngine;

public class CategoryNode : MonoBehaviour {
	public UISprite Icon;
	public UILabel NameLabel;
	public CategoryNode ()
	{
	}
	public void setCategory(string name)
	{
		NameLabel.text = name;
		Icon.spriteName = name;
	}
	void OnClick()
	{
		if(PanelEvent.changeCategory != null)
			PanelEvent.changeCategory(NameLabel.text);
	}
}
