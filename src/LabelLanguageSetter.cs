/*
 * Replaces a UILabel's text with the translation for LabelID, either once at Start or whenever
 * SetNewText is called.
 */
using UnityEngine;

public class LabelLanguageSetter : MonoBehaviour {

	public string LabelID;
	public UILabel MyLabel;
	private bool SetMyLabelStart = true;
	
	public void Start()
	{
		MyLabel = GetComponent<UILabel>();
		if(SetMyLabelStart)
		{
			string actual = MyLabel.text;
			MyLabel.text = LanguageManager.GetText(LabelID);
			if(MyLabel.text == "NO KEY")
			{
				MyLabel.text = actual;
			}
		}
	}
	public void SetNewText(string newID = "")
	{
		if(newID != string.Empty)
		{
			LabelID = newID;	
		}
		if(MyLabel == null)
		{
			MyLabel = GetComponent<UILabel>();
		}

		MyLabel.text = LanguageManager.GetText(LabelID);
		
		if(MyLabel.text == "NO KEY")
		{
			MyLabel.text = LabelID;
		}
		// If SetNewText runs before Start, Start no longer overwrites the text set here.
		SetMyLabelStart = false;
	}

	
}
