/*
 * Sets up one comic entry: its label text comes from GameSettingsManager.comicInfo keyed by
 * current, and its background from sprite "comic" + current. A locked entry greys every sprite but
 * the one named Lock. An unlocked entry hides Lock and loads the comic on press.
 */
using UnityEngine;

public class ViewComic : MonoBehaviour {

	public bool unlocked = false;
	public int current = 0;
	
	public void Init()
	{
		UILabel name = this.gameObject.transform.FindChild("Button/Label").GetComponent<UILabel>();
		name.text = LanguageManager.GetText(GameSettingsManager.comicInfo[""+current].ToString());
		
		UISprite back = this.gameObject.transform.FindChild("Background").GetComponent<UISprite>();
		back.spriteName = "comic"+current;
		
		if(!this.unlocked)
		{
			UISprite[] totalSprites = this.gameObject.GetComponentsInChildren<UISprite>();
			for(int i = 0; i < totalSprites.Length; i ++)
			{
				if(totalSprites[i].gameObject.name.CompareTo("Lock") != 0)
				{
					totalSprites[i].color = Color.gray;
				}
			}
		}
		else
		{
			GameObject lockSprite = this.gameObject.transform.FindChild("Lock").gameObject;
			lockSprite.SetActive(false);
		}
	}
	
	public void OnButtonPress()
	{
		if(this.unlocked)
		{
			GameSettingsManager.cameFromViewer = true;
			// current 3 loads scene "ch1_comic3.1".
			GameSettingsManager.LoadingScene("ch1_comic"+current+".1", "comic");
		}
	}
}
