/*
 * Compares an item's current level stats with the next level's and shows the changed ones, the
 * upgrade price and an upgrade event on click. setUpgradePanel stores the item, but the comparison
 * runs in OnEnable, so the item must be set before the panel is enabled.
 */
using UnityEngine;

public class UpgradePanel : MonoBehaviour {
	
	public UILabel LevelBefore;
	public UILabel SpecsBefore;
	public UILabel LevelAfter;
	public UILabel SpecsAfter;
	public UILabel PriceLabel;
	public UISprite CurrencySprite;
	public UISprite PriceBackground;
	public BoxCollider beforeCollider;
	public BoxCollider afterCollider;
	
	private ItemInfo currentItem;
	
	
	/// <summary>
	/// Labels are matched by position to the fields of Specs, so their order must follow the field
	/// order of Specs.
	/// </summary>
	string[] StatNames = new string[] {"Atk. Fist","Atk. Kick","Atk. Hammer","Atk. Knives","Atk. Bats","Atk. Blades",
										"Acc. Fist","Acc. Kick","Acc. Hammer","Acc. Knives","Acc. Bats","Acc. Blades",
											"Res. Fist","Res. Kick","Res. Hammer","Res. Knives","Res. Bats","Res. Blades","Res. Gun",
											"Def. Fist","Def. Kick","Def. Hammer","Def. Knives","Def. Bats","Def. Blades","Stealth","Intimidation"	
	};
	public GameObject upgradeButton;

	public void setUpgradePanel(ItemInfo ItemInfo)
	{
		currentItem = ItemInfo;
		

	}
	
	void OnEnable(){
	
		SpecsAfter.text = string.Empty;
		SpecsBefore.text = string.Empty;
		
		Specs CurSpecs = new Specs();
		Specs nextSpecs = new Specs();
		
		// Levels 1 to 4 compare with the next level; any other level leaves both as default Specs.
		switch(currentItem.ItemLevel)
		{
			case 1:
				CurSpecs = currentItem.LvL1;
				nextSpecs = currentItem.LvL2;
			break;

			case 2:
				CurSpecs = currentItem.LvL2;
				nextSpecs = currentItem.LvL3;
			break;

			case 3:
				CurSpecs = currentItem.LvL3;
				nextSpecs = currentItem.LvL4;
			break;

			case 4:
				CurSpecs = currentItem.LvL4;
				nextSpecs = currentItem.LvL5;
			break;
		}

		LevelBefore.text = "Lvl. " + currentItem.ItemLevel;
		LevelAfter.text = "Lvl. " + (currentItem.ItemLevel + 1);
		
		string value;
		
		System.Reflection.FieldInfo[] fieldInfoArray = CurSpecs.GetType().GetFields();
		
		// The last two fields are left out, and each compared field is read as an int. Only
		// changed stats are listed: a rise from 10 to 12 shows the new value in green as
		// [00FF00]12[FFFFFF], and a drop shows it in red.
		for(int i = 0; i < fieldInfoArray.Length - 2; i++)
		{
			value = string.Empty;

			if((int)fieldInfoArray[i].GetValue(CurSpecs) != (int)fieldInfoArray[i].GetValue(nextSpecs))
			{				
				if((int)fieldInfoArray[i].GetValue(nextSpecs) > (int)fieldInfoArray[i].GetValue(CurSpecs))
				{
					value = "[00FF00]" + fieldInfoArray[i].GetValue(nextSpecs).ToString() + "[FFFFFF]";
				}
				else
				{
					value = "[FF0000]" + fieldInfoArray[i].GetValue(nextSpecs).ToString() + "[FFFFFF]";
				}

				SpecsAfter.text += StatNames[i] + ": " + value +" \n";
				SpecsBefore.text += StatNames[i] + ": " + (int)fieldInfoArray[i].GetValue(CurSpecs) +" \n";

			}

		}
		
		
		
		if(nextSpecs.Price != 0)
		{
			PriceLabel.text = nextSpecs.Price.ToString();
			CurrencySprite.spriteName = "Basic";
		}
		else
		{
			PriceLabel.text = nextSpecs.RPrice.ToString();
			CurrencySprite.spriteName = "Casual";
		}
		
		
		// The colliders match the label size and are centred half a width right and half a height
		// down; a 200 by 80 label gives a centre of (100, -40, 1).
		afterCollider.size = new Vector3(SpecsAfter.width, SpecsAfter.height, 0.5f);
		afterCollider.center = new Vector3(SpecsAfter.width/2, (SpecsAfter.height/2) * -1, 1);
		
		
		beforeCollider.size = new Vector3(SpecsBefore.width, SpecsBefore.height, 0.5f);
		beforeCollider.center = new Vector3(SpecsBefore.width/2, (SpecsBefore.height/2) * -1, 1);
		
	}
	
	public void upgradeEquipment()
	{
		if(PanelEvent.upgradeEquipment != null)
			PanelEvent.upgradeEquipment(currentItem.ID, currentItem.Category);
	}
}
