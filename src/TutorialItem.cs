/*
 * Runs the item store tutorial as a step counter, TutoPartOf, that NextTuto advances. Each step
 * raises the draw depth of one of three widget groups (HSA, EST, IG) by 30 and places the
 * explanation box at an anchor. Steps can also show overlays that cover all but one entry of a
 * group. Start hides the box and all overlays, then defers StartLate by 0.01 s; with the flags
 * set, StartLate disables every collider in AllCol, highlights HSA and jumps to step 3. From there
 * calls go 3 → 10 → 11, ending with the back button highlighted and the flags passing from the
 * item tutorial to the social one.
 */
using UnityEngine;

public class TutorialItem : MonoBehaviour {
	
	public GameObject		TutoBlackSprite;
	public Collider[]		AllCol;
	// BACK BUTTON
	public Collider			TutoBackCol;
	public UISprite			TutoBackSprite;
	public UILabel			TutoBackLabel;
	public bool				TutoIsBackAugmented;
	// HSA
	public bool				TutoHSAIsAugmented;
	public UISprite[]		TutoHSASprites;
	public UILabel[]		TutoHSALabel;
	// EST
	public bool				TutoESTIsAugmented;
	public UISprite[]		TutoESTSprites;
	public UILabel[]		TutoESTLabel;
	// IG
	public bool				TutoIGIsAugmented;
	public UISprite[]		TutoIGSprites;
	public UILabel[]		TutoIGLabel;
	//
	public string 			TutoTextExpShop = "This is the item store";
	public string 			TutoTextHealth = "Health explanation";
	public string 			TutoTextStamina = "Stamnia explanation";
	public string 			TutoTextAdrenaline = "Adrenaline explanation";
	public string 			TutoTextExpShop2 = "This are the granades";
	public string 			TutoTextExplosive = "Explosive explanation";
	public string 			TutoTextSmoke = "Smoke explanation";
	public string 			TutoTextToxic = "Toxic explanation";
	public string 			TutoTextExpShop3 = "This are the type of granades";
	public string 			TutoTextIndividual = "Individul granades explanation";
	public string 			TutoTextGroup = "Group granades explanation";
	public string 			TutoTextFinal = "Final explanation";
	public GameObject 		TutoExpToShow;
	public Collider			TutoCollForGo;
	public LabelLanguageSetter TutoLabelExp;
	public GameObject		TutoGoBox;
	public Transform		TutoTextFirstParent;
	public Transform[]		TutoTextBoxPos;
	public GameObject[]		TutoOverlayHSA;
	public GameObject[]		TutoOverlayEST;
	public GameObject[]		TutoOverlayGS;
	//
	public int				TutoPartOf = 0;
	
	/// <summary>
	/// Turns on every HSA overlay except the one at index ovHSA, which is turned off; with three
	/// overlays, OverlayHSA(1) gives on, off, on, and an index outside the array turns them all on.
	/// deactive true then turns every overlay off, whatever the index.
	/// </summary>
	void OverlayHSA(int ovHSA, bool deactive = false)
	{
		int cont = 0;
		foreach(GameObject Overlay in TutoOverlayHSA)
		{
			if(ovHSA == cont)
			{
				Overlay.SetActive(false);
			}
			else
			{
				Overlay.SetActive(true);
			}
			cont++;
		}	
		if(deactive)
		{
			foreach(GameObject Overlay in TutoOverlayHSA)
			{
				Overlay.SetActive(false);
			}	
		}
	}
	/// <summary>
	/// Same pattern as OverlayHSA, applied to the EST overlays.
	/// </summary>
	void OverlayEST(int ovEST, bool deactive = false)
	{
		int cont = 0;
		foreach(GameObject Overlay in TutoOverlayEST)
		{
			if(ovEST == cont)
			{
				Overlay.SetActive(false);
			}
			else
			{
				Overlay.SetActive(true);
			}
			cont++;
		}	
		if(deactive)
		{
			foreach(GameObject Overlay in TutoOverlayEST)
			{
				Overlay.SetActive(false);
			}	
		}
	}
	/// <summary>
	/// Same pattern again, over the GS overlays, which the steps index with 0 and 1.
	/// </summary>
	void OverlayGS(int ovGS, bool deactive = false)
	{
		int cont = 0;
		foreach(GameObject Overlay in TutoOverlayGS)
		{
			if(ovGS == cont)
			{
				Overlay.SetActive(false);
			}
			else
			{
				Overlay.SetActive(true);
			}
			cont++;
		}	
		if(deactive)
		{
			foreach(GameObject Overlay in TutoOverlayGS)
			{
				Overlay.SetActive(false);
			}	
		}
	}
	
	/// <summary>
	/// Places and fills the box as the equipment tutorial does; showTex false hides the box again
	/// after placing it, while TutoBlackSprite stays as doit set it.
	/// </summary>
	void TutoTextActive(bool doit, string textToShow = "", int posText = -1, bool showGo = false, bool showTex = true)
	{
		TutoGoBox.SetActive(showGo);
		TutoCollForGo.enabled = showGo;
		TutoBlackSprite.SetActive(doit);
		TutoExpToShow.SetActive(doit);
		
		TutoLabelExp.LabelID = textToShow;
		TutoLabelExp.SetNewText(string.Empty);
		if(posText == -1)
		{
			TutoExpToShow.transform.parent = TutoTextFirstParent;
		} 
		else 
		{
			TutoExpToShow.transform.parent = TutoTextBoxPos[posText];
		}
		TutoExpToShow.transform.localPosition = Vector3.zero;
		if(!showTex)
		{
			TutoExpToShow.SetActive(false);
		}
	}
	
	void Start()
	{
		TutoTextActive(false, string.Empty, -1, false, true);
		// Index 0 with deactive true hides every overlay in each group.
		OverlayHSA(0, true);
		OverlayEST(0, true);
		OverlayGS(0, true);
		Invoke("StartLate", 0.01f);
	}
	
	void StartLate()
	{
		if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreItem && TutoPartOf == 0)
		{
			// Every collider in AllCol is disabled, and nothing in this class enables them again.
			ActiveAllCol(false);
			AugmentBack(false);
			AugmentIG(false);
			AugmentHSA(true);
			AugmentEST(false);
			TutoTextActive(true, TutoTextExpShop, 0, true, true);
			// Jumps straight to 3, so the next NextTuto call runs the grenade step rather than 0,
			// 1 or 2.
			TutoPartOf = 3;
		}
	}
	
	public void NextTuto()
	{
		// Branches compare TutoPartOf before it changes, so each call runs one branch; some
		// branches set it outright instead of incrementing.
		if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreItem)
		{
			if(TutoPartOf == 0)
			{
				OverlayHSA(0, false);
				TutoTextActive(true, TutoTextExpShop, 0, true, true);	
				TutoPartOf = 3;
			}
			else if(TutoPartOf == 1)
			{
				OverlayHSA(1, false);
				TutoTextActive(true, TutoTextStamina, 0, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 2)
			{
				OverlayHSA(2, false);
				TutoTextActive(true, TutoTextAdrenaline, 0, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 3)
			{
				// Clears the HSA overlays and moves the highlight from HSA to EST, with the
				// grenade intro at anchor 1.
				OverlayHSA(0, true);
				AugmentIG(false);
				AugmentHSA(false);
				AugmentEST(true);
				TutoTextActive(true, TutoTextExpShop2, 1, true, true);
				// Set to 10, so the next call runs the final step.
				TutoPartOf = 10;
			}
			else if(TutoPartOf == 4)
			{
				OverlayEST(0, false);
				TutoTextActive(true, TutoTextExplosive, 1, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 5)
			{
				OverlayEST(1, false);
				TutoTextActive(true, TutoTextSmoke, 1, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 6)
			{
				OverlayEST(2, false);
				TutoTextActive(true, TutoTextToxic, 1, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 7)
			{
				// Clears the EST overlays and moves the highlight to the IG group for the grenade
				// type intro at anchor 2.
				OverlayEST(0, true);
				AugmentIG(true);
				AugmentHSA(false);
				AugmentEST(false);
				TutoTextActive(true, TutoTextExpShop3, 2, true, true);
				TutoPartOf++;
			}
			else if(TutoPartOf == 8)
			{
				OverlayGS(0, false);
				TutoTextActive(true, TutoTextIndividual, 2, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 9)
			{
				OverlayGS(1, false);
				TutoTextActive(true, TutoTextGroup, 2, true, true);		
				TutoPartOf++;
			}
			else if(TutoPartOf == 10)
			{
				OverlayGS(0, true);
				AugmentIG(false);
				AugmentHSA(false);
				AugmentEST(false);
				// The second TutoTextActive call sets every value the first one does, so the box
				// ends up showing the final text at TutoTextFirstParent with no Go box.
				TutoTextActive(false, string.Empty, -1, false, true);
				TutoTextActive(true, TutoTextFinal, -1, false, true);
				AugmentBack(true);
				TutoPartOf++;
				// Clearing TutorialStoreItem makes later NextTuto calls do nothing, and
				// TutorialStoreSocial is switched on for the next tutorial.
				GameSettingsManager.TutorialStoreItem = false;
				GameSettingsManager.TutorialStoreSocial = true;
			}
		}
	}
	
	/// <summary>
	/// Sets enabled on every collider in AllCol; an empty array changes nothing.
	/// </summary>
	void ActiveAllCol(bool doit)
	{
		foreach(Collider col in AllCol)
		{
			col.enabled = doit;
		}
	}
	
	/// <summary>
	/// Enables the back collider and raises its sprite and label by 30, or reverses both;
	/// TutoIsBackAugmented makes each direction apply once, so repeated calls never add a second
	/// 30.
	/// </summary>
	void AugmentBack(bool doit)
	{
		if(doit)
		{
			if(!TutoIsBackAugmented)
			{
				TutoBackCol.enabled = true;
				TutoBackSprite.depth = TutoBackSprite.depth + 30;
				TutoBackLabel.depth = TutoBackLabel.depth + 30;
				TutoIsBackAugmented = true;
			}
		}
		else
		{
			if(TutoIsBackAugmented)
			{
				TutoBackCol.enabled = false;
				TutoBackSprite.depth = TutoBackSprite.depth - 30;
				TutoBackLabel.depth = TutoBackLabel.depth - 30;
				TutoIsBackAugmented = false;
			}
		}
	}

	/// <summary>
	/// Raises or lowers every IG sprite and label by 30, guarded by TutoIGIsAugmented so depths
	/// never drift; AugmentEST and AugmentHSA do the same for their groups.
	/// </summary>
	void AugmentIG(bool doit)
	{
		if(doit)
		{
			if(!TutoIGIsAugmented)
			{
				foreach(UISprite sprit in TutoIGSprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoIGLabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoIGIsAugmented = true;
			}
		}
		else
		{
			if(TutoIGIsAugmented)
			{
				foreach(UISprite sprit in TutoIGSprites)
				{
					sprit.depth = sprit.depth - 30;
				}
				foreach(UILabel lab in TutoIGLabel)
				{
					lab.depth = lab.depth - 30;
				}
				TutoIGIsAugmented = false;
			}
		}
	}
	void AugmentEST(bool doit)
	{
		if(doit)
		{
			if(!TutoESTIsAugmented)
			{
				foreach(UISprite sprit in TutoESTSprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoESTLabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoESTIsAugmented = true;
			}
		}
		else
		{
			if(TutoESTIsAugmented)
			{
				foreach(UISprite sprit in TutoESTSprites)
				{
					sprit.depth = sprit.depth - 30;
				}
				foreach(UILabel lab in TutoESTLabel)
				{
					lab.depth = lab.depth - 30;
				}
				TutoESTIsAugmented = false;
			}
		}
	}
	
	void AugmentHSA(bool doit)
	{
		if(doit)
		{
			if(!TutoHSAIsAugmented)
			{
				foreach(UISprite sprit in TutoHSASprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoHSALabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoHSAIsAugmented = true;
			}
		}
		else
		{
			if(TutoHSAIsAugmented)
			{
				foreach(UISprite sprit in TutoHSASprites)
				{
					sprit.depth = sprit.depth - 30;
				}
				foreach(UILabel lab in TutoHSALabel)
				{
					lab.depth = lab.depth - 30;
				}
				TutoHSAIsAugmented = false;
			}
		}
	}
}
