/*
 * Shows a stat's old and new values side by side, scaled by ten, and colors the new value green
 * for a rise or red for a drop.
 */
using UnityEngine;

public class StoreStatLabel : MonoBehaviour {
	public UILabel OriginalStatLabel;
	public UILabel NewStatLabel;
	
	public void ResetSpecs(){
		OriginalStatLabel.text = "0";
		NewStatLabel.text = "0";
	}
	
	public bool UpdateLabel(float _OldValue, float _NewValue, float _ItemValue){		
		// Differences under 0.5 leave the label untouched and return false; a difference of
		// exactly 0.5 gets past here but falls to the black case below.
		if(Mathf.Abs (_NewValue - _OldValue) < 0.5f){
			return false;
		}
		
		gameObject.SetActive(true);
		// The cast truncates toward zero after scaling, so 1.27 shows as "12".
		OriginalStatLabel.text = ((int)(_OldValue*10)).ToString();
		NewStatLabel.text = ((int)(_NewValue*10)).ToString();
		
		if(_NewValue > _OldValue && _NewValue - _OldValue > 0.5f){
			NewStatLabel.color = new Color(16f/255f,139f/255f,0f/255f);
		}else if(_NewValue < _OldValue && _OldValue - _NewValue > 0.5f){
			NewStatLabel.color = new Color(255f/255f,0f/255f,0f/255f);
		}else{
			NewStatLabel.color = new Color(0f/255f,0f/255f,0f/255f);				
		}
		
		return true;
	}
	
}
