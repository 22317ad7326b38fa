/*
 * A stat screen that collects the CharacterStatLabel children under the StatLabels groups,
 * initializes Stats.current and fills every label with its starting value. Weapon group rows are
 * indexed by position: 0 is attack, 1 accuracy, 2 resistance and 3 defence subskills. Each Add
 * method sets a Player attribute, shows it on the given label, then calls UpdateAll so that
 * changed values turn green against their baselines. Start must run before ResetEverything or
 * UpdateAll, because Start fills the arrays.
 */
using UnityEngine;

public class CharacterStatWindow : MonoBehaviour {
	
	/// <summary>
	/// These arrays are placeholders. Start replaces each one with the labels its group holds, so
	/// the lengths come from the hierarchy.
	/// </summary>
	CharacterStatLabel[] FistLabels = new CharacterStatLabel[4];
	CharacterStatLabel[] KickLabels = new CharacterStatLabel[4];
	CharacterStatLabel[] SSWLabels = new CharacterStatLabel[4];
	CharacterStatLabel[] SLWLabels = new CharacterStatLabel[4];
	CharacterStatLabel[] BSWLabels = new CharacterStatLabel[4];
	CharacterStatLabel[] BLWLabels = new CharacterStatLabel[4];
	CharacterStatLabel[] GunLabels = new CharacterStatLabel[2];
	CharacterStatLabel[] OtherLabels = new CharacterStatLabel[4];
	
	void Start() {
		GameObject TmpGmObj, StatLabels;
		
		// Each group is looked up by child name, and the result of Find is used directly, so a
		// missing group makes Start throw.
		StatLabels = transform.Find("StatLabels").gameObject;
		
		TmpGmObj = StatLabels.transform.Find("Fist").gameObject;
		FistLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		TmpGmObj = StatLabels.transform.Find("Kick").gameObject;
		KickLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();

		TmpGmObj = StatLabels.transform.Find("SSW").gameObject;
		SSWLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		TmpGmObj = StatLabels.transform.Find("SLW").gameObject;
		SLWLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		TmpGmObj = StatLabels.transform.Find("BSW").gameObject;
		BSWLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		TmpGmObj = StatLabels.transform.Find("BLW").gameObject;
		BLWLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		TmpGmObj = StatLabels.transform.Find("Gun").gameObject;
		GunLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		TmpGmObj = StatLabels.transform.Find("Other").gameObject;
		OtherLabels = TmpGmObj.transform.GetComponentsInChildren<CharacterStatLabel>();
		
		// Init runs before any label reads Stats.current.
		Stats.current.Init();
		
		// FistLabels.Length sets the row count, so every other weapon group needs at least that
		// many labels.
		for(int i=0; i<FistLabels.Length; i++)
		{
			SetStartingWeaponValue(i);
		}
		
		SetStartingGunValue();
		
		for(int i=0; i<OtherLabels.Length; i++)
		{
			SetStartingValue(OtherLabels[i]);
		}
	}

	/// <summary>
	/// Rebuilds every baseline from the current stats, which turns all labels black again.
	/// </summary>
	public void ResetEverything()
	{
		for(int i=0; i<FistLabels.Length; i++)
		{
			SetStartingWeaponValue(i);
		}
		
		SetStartingGunValue();

		for(int i=0; i<OtherLabels.Length; i++)
		{
			SetStartingValue(OtherLabels[i]);
		}
	}

	void SetStartingValue(CharacterStatLabel _label) {
		_label.SetStartingValue();
	}
	
	void SetStartingWeaponValue(int pos) {
		// This default is kept for positions outside 0–3.
		Subskills subskill = Stats.current.SubskillsPhysicalAttack;
		
		switch(pos)
		{
      case 0:
			 subskill = Stats.current.SubskillsPhysicalAttack;
			break;

      case 1:
			 subskill = Stats.current.SubskillsAccuracy;
			break;

      case 2:
			 subskill = Stats.current.SubskillsPhysicalResistance;
			break;

      case 3:
			 subskill = Stats.current.SubskillsPhysicalDefence;
			break;
		}

		FistLabels[pos].SetStartingValueSkill(subskill.Fist);
		KickLabels[pos].SetStartingValueSkill(subskill.Kick);
		SSWLabels[pos].SetStartingValueSkill(subskill.Sharp_Short);
		SLWLabels[pos].SetStartingValueSkill(subskill.Sharp_Large);
		BSWLabels[pos].SetStartingValueSkill(subskill.Bludgeon_Short);
		BLWLabels[pos].SetStartingValueSkill(subskill.Bludgeon_Large);
	}
	
	void SetStartingGunValue()
	{
		// Gun shows the resistance subskill's Gun value cast to int, and only the first Gun label
		// is written.
		GunLabels[0].SetStartingValueSkill((int) Stats.current.SubskillsPhysicalResistance.Gun);
	}

	/// <summary>
	/// Uses the same position-to-subskill mapping as SetStartingWeaponValue, so the two must stay
	/// in step.
	/// </summary>
	void UpdateWeaponLabel(int pos) {
		Subskills subskill = Stats.current.SubskillsPhysicalAttack;
		
		switch(pos)
		{
      case 0:
			 subskill = Stats.current.SubskillsPhysicalAttack;
			break;

      case 1:
			 subskill = Stats.current.SubskillsAccuracy;
			break;

      case 2:
			 subskill = Stats.current.SubskillsPhysicalResistance;
			break;

      case 3:
			 subskill = Stats.current.SubskillsPhysicalDefence;
			break;
		}

		FistLabels[pos].SetNewValueSkill(subskill.Fist);
		KickLabels[pos].SetNewValueSkill(subskill.Kick);
		SSWLabels[pos].SetNewValueSkill(subskill.Sharp_Short);
		SLWLabels[pos].SetNewValueSkill(subskill.Sharp_Large);
		BSWLabels[pos].SetNewValueSkill(subskill.Bludgeon_Short);
		BLWLabels[pos].SetNewValueSkill(subskill.Bludgeon_Large);
	}

	void UpdateWeaponGunLabel() {
		GunLabels[0].SetNewValueSkill((int)Stats.current.SubskillsPhysicalResistance.Gun);
	}
	
	/// <summary>
	/// Each label recolors only if its value differs from its baseline.
	/// </summary>
	public void UpdateAll() {

		for(int i=0; i<FistLabels.Length; i++)
		{
			UpdateWeaponLabel(i);
		}
		
		UpdateWeaponGunLabel();

		for(int i=0; i<OtherLabels.Length; i++)
		{
			OtherLabels[i].SetNewValue();
		}
	}
	
	/// <summary>
	/// Like the other Add methods, this assigns _amount outright: passing 5 makes Vitality 5
	/// whatever it was, then shows it and refreshes every label.
	/// </summary>
	public void AddVitality(UILabel label, int _amount)
	{
		Player.Vitality = _amount;
		label.text = Player.Vitality.ToString();
		UpdateAll();
	}
	
	public void AddEndurance(UILabel label, int _amount)
	{
		Player.Endurance = _amount;
		label.text = Player.Endurance.ToString();
		UpdateAll();
	}
	
	public void AddStrength(UILabel label, int _amount)
	{
		Player.Strength = _amount;
		label.text = Player.Strength.ToString();
		UpdateAll();
	}
	
	public void AddResistance(UILabel label, int _amount)
	{
		Player.Resistance = _amount;
		label.text = Player.Resistance.ToString();
		UpdateAll();
	}
	
	public void AddDexterity(UILabel label, int _amount)
	{
		Player.Dexterity = _amount;
		label.text = Player.Dexterity.ToString();
		UpdateAll();
	}
	
	public void AddIntelligence(UILabel label, int _amount)
	{
		Player.Intelligence = _amount;
		label.text = Player.Intelligence.ToString();
		UpdateAll();
	}
}
