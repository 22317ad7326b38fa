/*
 * Stores a final message string and copies each assignment to an assigned UILabel and a private
 * shadow field; the object deactivates itself when Start runs.
 */
using UnityEngine;

public class FinalBigMessage : MonoBehaviour {
	
	public UILabel finalBigMessage;
	
	private string _finalBigMessage = string.Empty;
	private string _text_Message_shadow = string.Empty;
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
	}
	
	private string TextMessageShadow {
		get { return _text_Message_shadow; }
		set { _text_Message_shadow = value; }
	}
	
	public string TextFinalBigMessage {
		get { return _finalBigMessage; }
		set {
			_finalBigMessage = value;
			// The label field must be set before this setter runs.
			finalBigMessage.text = value;
			TextMessageShadow = value;
		}
	}
}
