/*
 * Fills a dialog box label with localized text and sizes the box to fit. TextOfGameLoad uses the
 * text tied to the current confrontation level if the message asset has one. Otherwise it picks a
 * random text of this object's StateTextType. The static StringFormat helpers upper-case a
 * localized text and word-wrap it at a character limit.
 */
using UnityEngine;

public class TextOfGame : MonoBehaviour {

	public StateTextType m_stateTextType;
	public MessageBoxCONTEXTAsset m_message;
	
	private int m_maxCharactersPerLine = 22;
	private float m_scaleFactorY = 25f;
	private float m_spaceAfterText = 26f;
	/// <summary>
	/// Padding added to the label height to get the box height.
	/// </summary>
	private int m_spaceBox = 36;
	
	
	
	// Use this for initialization
	public void Start () 
	{
		TextOfGameLoad();
	}
	
	public void TextOfGameLoad()
	{
		// The level number is parsed from the confrontation name from index 13 onward; a
		// non-numeric tail makes int.Parse throw.
		DialogTextForLevel dialogLevel = m_message.ContainsLevel(int.Parse(LoadScene.m_Confrotation.m_strName.Substring(13)));
		UISprite box = this.gameObject.transform.FindChild("sprite_R_BOXbeige").GetComponent<UISprite>();
		UILabel mensaje = this.gameObject.GetComponentInChildren<UILabel>();
		if (dialogLevel != null)
		{
			mensaje.text = LanguageManager.GetText(dialogLevel.m_textID);
			box.height = mensaje.height + m_spaceBox;
		}
		else
		{		
			if(m_message.m_DialogTextList.Count == 0)
			{
				mensaje.text = "";
				return;
			}

			// Default is the first dialog of the first list, kept when no list matches the type.
			string textID = m_message.m_DialogTextList[0].m_DialogsList[0];
            foreach (DialogsText dialogText in m_message.m_DialogTextList)
			{
				// When several lists match, the last one wins.
				if (dialogText.m_StateTextType == m_stateTextType )
				{
					//aleatory of list
					textID = dialogText.m_DialogsList[Random.Range(0,dialogText.m_DialogsList.Count)];
				}
			}
			mensaje.text = LanguageManager.GetText(textID);
			box.height = mensaje.height + m_spaceBox;
		}
	}
	
	public static string StringFormat(string textID, int maxCharactersPerLine, float scaleFactorY, float spaceAfterText, Transform boxDialogTransform)
	{
		
		string stringTemp = LanguageManager.GetText(textID);
		string textMessage = string.Empty;

		stringTemp = (stringTemp).ToUpper();
		
		int characterCounter = 0;
		int counterLine = 1;
			
		char[] charSpliters = new char[] { ' '};
		char addInJump = '\n';
		
		// Splits on single spaces only, so two spaces in a row give an empty word.
		string[] stringsSplitForLang = stringTemp.Split(charSpliters);
		
		textMessage += stringsSplitForLang[0];
		characterCounter += stringsSplitForLang[0].ToString().Length;
		
		for (int i = 1; i < stringsSplitForLang.Length; i++) 
		{
			// The check leaves out the joining space, so a line can reach maxCharactersPerLine +
			// 1. With a limit of 10, "HELLO BIG WORLD" becomes "HELLO BIG" then "WORLD".
			if ((characterCounter + stringsSplitForLang[i].ToString().Length) <= maxCharactersPerLine)
			{
				textMessage = textMessage+" "+stringsSplitForLang[i];
				characterCounter += stringsSplitForLang[i].ToString().Length+1;
			} 
			else 
			{
				textMessage = textMessage+addInJump+stringsSplitForLang[i];
				characterCounter = stringsSplitForLang[i].ToString().Length;
				counterLine++;
			}
		}
		Vector3 boxScale = boxDialogTransform.localScale;
		// Box height is the line count times scaleFactorY plus spaceAfterText; 3 lines at 25 with
		// 26 give 101.
		boxDialogTransform.localScale = new Vector3(boxScale.x, ((counterLine)*scaleFactorY)+spaceAfterText, boxScale.z);
		return textMessage;
	}
	
	public static string StringFormat (string textID, int maxCharactersPerLine)
	{
		string stringTemp = LanguageManager.GetText (textID);
		string textMessage = string.Empty;
		
		stringTemp = (stringTemp).ToUpper ();
		
		int characterCounter = 0;
		// Starts at 0 and is not returned, so this overload leaves box sizing to the caller.
		int counterLine = 0;
		
		char[] charSpliters = new char[]{' ',};
		char addInJump = '\n';
		
		string[] stringsSplitForLang = stringTemp.Split (charSpliters);
		
		textMessage += stringsSplitForLang[0];
		characterCounter += stringsSplitForLang[0].ToString ().Length;
		
		for (int i = 1; i < stringsSplitForLang.Length; i++)
		{
			if ((characterCounter + stringsSplitForLang [i].ToString ().Length) <= maxCharactersPerLine)
			{
				textMessage = textMessage + " " + stringsSplitForLang [i];
				characterCounter += stringsSplitForLang [i].ToString ().Length + 1;
			} 
			else 
			{
				textMessage = textMessage + addInJump + stringsSplitForLang [i];
				characterCounter = stringsSplitForLang [i].ToString ().Length;
				counterLine++;
			}
		}
		return textMessage;
	}

}
