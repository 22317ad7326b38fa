/*
 * Shows one player stat in a UILabel. It remembers a starting value and redraws the text in green
 * when a later value differs. Callers first call SetStartingValue, which reads Stats.current, or
 * SetStartingValueSkill, which takes the value as an argument. They then call the matching
 * SetNewValue or SetNewValueSkill. Every stat except HP and Stamina is shown multiplied by ten and
 * truncated.
 */
using UnityEngine;

public class CharacterStatLabel : MonoBehaviour {
	
	public enum E_STAT {
		Acc = 0,
		Att, Def, Res, Dis, HP, Stam, Stealth, Intimid
	};
	
	public E_STAT MyStat;
	UILabel MyLabel;
	
	/// <summary>
	/// The baseline captured by the SetStarting methods, which the SetNewValue methods compare
	/// against.
	/// </summary>
	float OriginalValue;
	float CurrentValue;
	
	void Awake() {
		MyLabel = transform.GetComponent<UILabel>();
	}
	
	public void SetStartingValue() {
		switch(MyStat) {
			case E_STAT.Acc:
				OriginalValue = Stats.current.Accuracy;
				break;
			
			case E_STAT.Att:
				OriginalValue = Stats.current.PhysicalAttack;
				break;
			
			case E_STAT.Res:
				OriginalValue = Stats.current.PhysicalResistance;
				break;
			
			case E_STAT.Def:
				OriginalValue = Stats.current.PhysicalDefence;
				break;
			
			case E_STAT.Dis:
				OriginalValue = Stats.current.Disarm;
				break;
			
			case E_STAT.HP:
				OriginalValue = Stats.current.Health;
				break;
			
			case E_STAT.Stam:
				OriginalValue = Stats.current.Stamina;
				break;
				
			case E_STAT.Stealth:
				OriginalValue = Stats.current.Stealth;
				break;
				
			case E_STAT.Intimid:
				OriginalValue = Stats.current.Intimidation;
				break;
		}
		
		MyLabel.color = new Color(0, 0, 0, 1);
		if(MyStat != E_STAT.Stam && MyStat != E_STAT.HP) {
			// For example, an Accuracy of 1.27 gives 12.7, which is truncated and shown as 12.
			MyLabel.text = ((int)(OriginalValue * 10)).ToString();
		}
		else {
			MyLabel.text = ((int)OriginalValue).ToString();
		}
	}
	
	public void SetNewValue() {
		// Starts as OriginalValue, so a stat with no case below returns early and leaves the label
		// as it is.
		float newVal = OriginalValue;
		
		switch(MyStat) {
			case E_STAT.Acc:
				newVal = Stats.current.Accuracy;
				break;
			
			case E_STAT.Att:
				newVal = Stats.current.PhysicalAttack;
				break;
			
			case E_STAT.Res:
				newVal = Stats.current.PhysicalResistance;
				break;
			
			case E_STAT.Def:
				newVal = Stats.current.PhysicalDefence;
				break;
			
			case E_STAT.Dis:
				newVal = Stats.current.Disarm;
				break;
			
			case E_STAT.HP:
				// Truncated to a whole number before the comparison below.
				newVal = (int)Stats.current.Health;
				break;
			
			case E_STAT.Stam:
				newVal = (int)Stats.current.Stamina;
				break;
				
			case E_STAT.Stealth:
				newVal = Stats.current.Stealth;
				break;
				
			case E_STAT.Intimid:
				newVal = Stats.current.Intimidation;
				break;
		}
		
		// Exact float equality. An unchanged stat keeps its black starting text.
		if(newVal == OriginalValue) {
			return;
		}
		
		CurrentValue = newVal;
		MyLabel.color = new Color(0.043f, 0.639f, 0.243f, 1);
		if(MyStat != E_STAT.Stam && MyStat != E_STAT.HP) {
			MyLabel.text = ((int)(CurrentValue * 10)).ToString();
		}
		else {
			MyLabel.text = ((int)CurrentValue).ToString();
		}
	}
	
	public void SetStartingValueSkill(float skill)
	{
		OriginalValue = skill;
		
		MyLabel.color = new Color(0, 0, 0, 1);
		if(MyStat != E_STAT.Stam && MyStat != E_STAT.HP) {
			// Formatting an int with "#.#" prints no decimals, and a zero prints as an empty
			// string.
			MyLabel.text = ((int)(OriginalValue * 10)).ToString("#.#");
		}
		else {
			MyLabel.text = ((int)OriginalValue).ToString("#.#");
		}
	}
	
	public void SetNewValueSkill(float skill)
	{
		// Compares with the baseline from SetStartingValueSkill; an equal value leaves the label
		// untouched.
		if(skill == OriginalValue) {
			return;
		}
		
		CurrentValue = skill;
		MyLabel.color = new Color(0.043f, 0.639f, 0.243f, 1);
		if(MyStat != E_STAT.Stam && MyStat != E_STAT.HP) {
			MyLabel.text = ((int)(CurrentValue * 10)).ToString("#.#");
		}
		else {
			MyLabel.text = ((int)CurrentValue).ToString("#.#");
		}
	}
}
