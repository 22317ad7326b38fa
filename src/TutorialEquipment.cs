/*
 * Runs the equipment store tutorial as a step counter, TutoPartOf, that NextTuto moves forward one
 * step per call. Each step can raise the draw depth of a group of sprites and labels by 30 while
 * TutoBlackSprite is shown. It places an explanation box at one of several anchors and enables
 * only the colliders meant for that step. Start hides the box and defers StartLate, which, when
 * both GameSettingsManager tutorial flags are set, lowers and disables everything before running
 * the first step. TutorialCanBuy and TutorialCanChooseClass let other code ask whether a purchase
 * or class choice fits the current step.
 */
using UnityEngine;

public class TutorialEquipment : MonoBehaviour 
{
	public GameObject		TutoBlackSprite;
	public GameObject 		TutoPlayerView;
	public GameObject 		TutoStatsPanel;
	public GameObject 		TutoItemsPanel;
	// BACK BUTTON
	public Collider 		TutoBackCol;
	public UISprite 		TutoBackSprite;
	public UILabel 			TutoBackLabel;
	/// <summary>
	/// True while the back button's depths are raised by 30; each Augment flag makes raising and
	/// lowering take effect only once, so repeated calls never stack offsets.
	/// </summary>
	public bool 			TutoIsBackAugmented;
	public Collider 		TutoEquipCol;
	public string 			TutoTextExpShop = "This is the equipment store";
	public Collider 		TutoClassTorsoCol;
	public Collider[] 		TutoClassCol;
	public Collider[] 		TutoExtraCol;
	public string 			TutoTextCatalog1 = "This is the catalog, you can drag to see more items";
	public string 			TutoTextCatalog2 = "Select the cap";
	public string 			TutoTextBuy = "Buy this item";
	public string 			TutoTextPlayerView = "This is the player view";
	public string 			TutoTextStatsView = "This is the stats view";
	public string 			TutoTextSelectTorso1 = "Choose Torso";
	public string 			TutoTextSelectTorso2 = "The green one is the best!";
	public string 			TutoTextSelectFinal = "Final explanation";
	public GameObject 		TutoExpToShow;
	public Collider			TutoCollForGo;
	public LabelLanguageSetter TutoLabelExp;
	public GameObject		TutoGoBox;
	public Transform		TutoTextFirstParent;
	/// <summary>
	/// Anchor parents for the explanation box, indexed by posText; the steps use indices 0 to 3.
	/// </summary>
	public Transform[]		TutoTextBoxPos;
	// EQUIP
	public bool				TutoEquipIsAugmented;
	public UISprite[]		TutoEquipSprites;
	public UILabel[]		TutoEquipLabel;
	// CATALOG
	public bool				TutoCatalogIsAugmented;
	public UISprite[]		TutoCatalogSprites;
	public UILabel[]		TutoCatalogLabel;
	// STATS
	public bool				TutoStatsIsAugmented;
	public UISprite[]		TutoStatsSprites;
	public UILabel[]		TutoStatsLabel;
	// CLASS
	public bool				TutoClassIsAugmented;
	public UISprite			TutoClassTorsoSprite;
	public UILabel			TutoClassTorsoLabel;
	public UISprite[]		TutoClassSprites;
	public UILabel[]		TutoClassLabel;
	//
	public int				TutoPartOf = 0;
	public Customization	CatalogToGet;
	
	/// <summary>
	/// TutoBlackSprite and the explanation box are shown or hidden together, while the Go box and
	/// its collider follow showGo alone. The label takes textToShow as its LabelID before
	/// SetNewText is called with an empty string. posText -1 parents the box to
	/// TutoTextFirstParent, any other value indexes TutoTextBoxPos, and zeroing localPosition puts
	/// the box exactly on that anchor.
	/// </summary>
	void TutoTextActive(bool doit, string textToShow = "", int posText = -1, bool showGo = false)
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
	}
	
	/// <summary>
	/// Sets every class collider to doit; when disabling, TutoClassTorsoCol is then set to
	/// onlyTorso, so ClassColActive(false, true) leaves the torso enabled and the rest disabled.
	/// </summary>
	void ClassColActive(bool doit, bool onlyTorso = false)
	{
		foreach(Collider col in TutoClassCol)
		{
			col.enabled = doit;
		}
		if(!doit)
		{
			TutoClassTorsoCol.enabled = onlyTorso;
		}
	}
	
	void ExtraColActive(bool doit)
	{
		foreach(Collider col in TutoExtraCol)
		{
			col.enabled = doit;
		}
	}
	
	void AugmentBack(bool doit)
	{
		if(doit)
		{
			if(!TutoIsBackAugmented)
			{
				TutoBackCol.enabled = true;
				// Lowering later subtracts the same 30, so a raise followed by a lower restores
				// the original depth exactly.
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
	/// With torsoAugment true, the lowering pass takes 30 off each class sprite and label but puts
	/// it straight back on the torso ones, so step 5's pair AugmentClass(true, false) then
	/// AugmentClass(false, true) leaves only the torso raised by 30 while TutoClassIsAugmented
	/// reads false.
	/// </summary>
	void AugmentClass(bool doit, bool torsoAugment = false)
	{
		if(doit)
		{
			if(!TutoClassIsAugmented)
			{
				foreach(UISprite sprit in TutoClassSprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoClassLabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoClassIsAugmented = true;
			}
		}
		else
		{
			if(TutoClassIsAugmented)
			{
				foreach(UISprite sprit in TutoClassSprites)
				{
					sprit.depth = sprit.depth - 30;
					if(torsoAugment && sprit == TutoClassTorsoSprite)
					{
						sprit.depth = sprit.depth + 30;
					}
				}
				foreach(UILabel lab in TutoClassLabel)
				{
					lab.depth = lab.depth - 30;
					if(torsoAugment && lab == TutoClassTorsoLabel)
					{
						lab.depth = lab.depth + 30;
					}
				}
				TutoClassIsAugmented = false;
			}
		}
	}
	
	void AugmentStats(bool doit)
	{
		// The stats panel follows doit on every call, even when the flag blocks the depth change.
		TutoStatsPanel.SetActive(doit);
		if(doit)
		{
			if(!TutoStatsIsAugmented)
			{
				foreach(UISprite sprit in TutoStatsSprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoStatsLabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoStatsIsAugmented = true;
			}
		}
		else
		{
			if(TutoStatsIsAugmented)
			{
				foreach(UISprite sprit in TutoStatsSprites)
				{
					sprit.depth = sprit.depth - 30;
				}
				foreach(UILabel lab in TutoStatsLabel)
				{
					lab.depth = lab.depth - 30;
				}
				TutoStatsIsAugmented = false;
			}
		}
	}
	
	void AugmentCatalog(bool doit)
	{
		// As in AugmentStats, the items panel is shown or hidden on every call, apart from the
		// depth flag.
		TutoItemsPanel.SetActive(doit);
		if(doit)
		{
			if(!TutoCatalogIsAugmented)
			{
				foreach(UISprite sprit in TutoCatalogSprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoCatalogLabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoCatalogIsAugmented = true;
			}
		}
		else
		{
			if(TutoCatalogIsAugmented)
			{
				foreach(UISprite sprit in TutoCatalogSprites)
				{
					sprit.depth = sprit.depth - 30;
				}
				foreach(UILabel lab in TutoCatalogLabel)
				{
					lab.depth = lab.depth - 30;
				}
				TutoCatalogIsAugmented = false;
			}
		}
	}
	
	void AugmentEquip(bool doit)
	{
		if(doit)
		{
			if(!TutoEquipIsAugmented)
			{
				// The equip collider switches together with the highlight, so it is clickable
				// exactly while the equip widgets are raised.
				TutoEquipCol.enabled = true;
				foreach(UISprite sprit in TutoEquipSprites)
				{
					sprit.depth = sprit.depth + 30;
				}
				foreach(UILabel lab in TutoEquipLabel)
				{
					lab.depth = lab.depth + 30;
				}
				TutoEquipIsAugmented = true;
			}
		}
		else
		{
			if(TutoEquipIsAugmented)
			{
				TutoEquipCol.enabled = false;
				foreach(UISprite sprit in TutoEquipSprites)
				{
					sprit.depth = sprit.depth - 30;
				}
				foreach(UILabel lab in TutoEquipLabel)
				{
					lab.depth = lab.depth - 30;
				}
				TutoEquipIsAugmented = false;
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		TutoTextActive(false, string.Empty, -1);
		// Invoke with a 0.01 s delay runs StartLate on a later frame, after this frame's Start
		// calls.
		Invoke("StartLate", 0.01f);
	}
	
	void StartLate()
	{
		if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreEquipment && TutoPartOf == 0)
		{
			AugmentBack(false);
			AugmentEquip(false);
			// Set directly because AugmentBack(false) and AugmentEquip(false) touch these
			// colliders only when their flag was true.
			TutoBackCol.enabled = false;
			TutoEquipCol.enabled = false;
			ClassColActive(false, false);
			ExtraColActive(false);
			TutoPlayerView.SetActive(false);
			AugmentStats(false);
			AugmentCatalog(false);
			
			// With everything lowered and disabled, this runs step 0: the catalog is highlighted
			// and its intro is shown with a Go box.
			NextTuto();
		}
	}
	
	/// <summary>
	/// Each call runs exactly one branch, chosen by TutoPartOf before it is incremented, and
	/// nothing happens unless both store tutorial flags are set.
	/// </summary>
	public void NextTuto()
	{
		if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreEquipment)
		{
			if(TutoPartOf == 0)
			{
				AugmentCatalog(true);
				TutoTextActive(true, TutoTextCatalog1, 0, true);
				TutoPartOf++;
			}
			else if(TutoPartOf == 1)
			{
				TutoTextActive(true, TutoTextCatalog2, 0, false);
				// Dragging is turned off on every catalog item and AugmentGrey is shown only on
				// the item named "HE_Cap"; ResetPosition then returns the scroll panel to its
				// start.
				foreach(GameObject item in CatalogToGet.CatalogItemList)
				{
					CatalogItem currItem = item.transform.Find("ItemIcon").GetComponent<CatalogItem>();
					UIDragScrollView drag = currItem.GetComponent<UIDragScrollView>();
					if(drag)
					{
						currItem.GetComponent<UIDragScrollView>().enabled = false;
					}
					if(currItem != null)
					{
						if(currItem.MyItem.name == "HE_Cap")
						{
							currItem.AugmentGrey.SetActive(true);
						}
						else
						{
							currItem.AugmentGrey.SetActive(false);
						}
					}
				}
				CatalogToGet.Panel.ResetPosition();
				TutoPartOf++;
			}
			else if(TutoPartOf == 2)
			{
				// Undoes step 1's drag lock before the highlight moves from the catalog to the
				// equip button.
				foreach(GameObject item in CatalogToGet.CatalogItemList)
				{
					CatalogItem currItem = item.transform.Find("ItemIcon").GetComponent<CatalogItem>();
					UIDragScrollView drag = currItem.GetComponent<UIDragScrollView>();
					if(drag)
					{
						currItem.GetComponent<UIDragScrollView>().enabled = true;
					}
				}
				AugmentCatalog(false);
				AugmentEquip(true);
				TutoTextActive(true, TutoTextBuy, 1, false);
				TutoPartOf++;
			}
			else if(TutoPartOf == 3)
			{
				AugmentEquip(false);
				TutoPlayerView.SetActive(true);
				TutoTextActive(true, TutoTextPlayerView, 2, true);
				TutoPartOf++;
			}
			else if(TutoPartOf == 4)
			{
				AugmentStats(true);
				TutoPlayerView.SetActive(false);
				TutoTextActive(true, TutoTextStatsView, -1, true);
				TutoPartOf++;
			}
			else if(TutoPartOf == 5)
			{
				AugmentStats(false);
				// Of the class colliders only the torso one stays enabled, and the AugmentClass
				// pair leaves only the torso widgets raised.
				ClassColActive(false, true);
				AugmentClass(true, false);
				AugmentClass(false, true);
				TutoTextActive(true, TutoTextSelectTorso1, -1, false);
				TutoPartOf++;
			}
			else if(TutoPartOf == 6)
			{
				// The torso collider is now disabled too, and the catalog is highlighted with only
				// "TX_NV_Hero_Grunge_Torso" marked and dragging locked, as in step 1.
				ClassColActive(false, false);
				AugmentCatalog(true);
				TutoTextActive(true, TutoTextSelectTorso2, 3, false);
				foreach(GameObject item in CatalogToGet.CatalogItemList)
				{
					CatalogItem currItem = item.transform.Find("ItemIcon").GetComponent<CatalogItem>();
					UIDragScrollView drag = currItem.GetComponent<UIDragScrollView>();
					if(drag)
					{
						currItem.GetComponent<UIDragScrollView>().enabled = false;
					}
					if(currItem != null)
					{
						if(currItem.MyItem.name == "TX_NV_Hero_Grunge_Torso")
						{
							currItem.AugmentGrey.SetActive(true);
						}
						else
						{
							currItem.AugmentGrey.SetActive(false);
						}
					}
				}
				CatalogToGet.Panel.ResetPosition();
				TutoPartOf++;
			}
			else if(TutoPartOf == 7)
			{
				foreach(GameObject item in CatalogToGet.CatalogItemList)
				{
					CatalogItem currItem = item.transform.Find("ItemIcon").GetComponent<CatalogItem>();
					UIDragScrollView drag = currItem.GetComponent<UIDragScrollView>();
					if(drag)
					{
						currItem.GetComponent<UIDragScrollView>().enabled = true;
					}
				}
				AugmentCatalog(false);
				AugmentClass(false, false);
				AugmentEquip(true);
				TutoTextActive(true, TutoTextBuy, 1, false);
				TutoPartOf++;
			}
			else if(TutoPartOf == 8)
			{
				AugmentEquip(false);
				TutoTextActive(true, TutoTextSelectFinal, -1, false);
				AugmentBack(true);
				TutoPartOf++;
				// The back button ends as the highlighted, clickable control and
				// TutorialStoreWeapon is switched on; TutoPartOf is now 9, so later calls change
				// nothing.
				GameSettingsManager.TutorialStoreWeapon = true;
			}
		}
	}
	
	/// <summary>
	/// Outside the tutorial every purchase is allowed. Inside it, TutoPartOf is read after NextTuto
	/// has advanced it: once the "Select the cap" step has run it is 2, so "HE_Cap" returns true
	/// and any other id false; the torso is allowed only at 7.
	/// </summary>
	public bool TutorialCanBuy(string idName)
	{
		if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreEquipment)
		{
			if(TutoPartOf == 2 && idName == "HE_Cap")
			{
				return true;
			}
			else if(TutoPartOf == 7 && idName == "TX_NV_Hero_Grunge_Torso")
			{
				return true;
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// During the tutorial only TORSO is allowed, and only at TutoPartOf 6, reached right after the
	/// "Choose Torso" step runs; outside it any class is allowed.
	/// </summary>
	public bool TutorialCanChooseClass(ItemClassButton.CLASSTYPE Type)
	{
		if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreEquipment)
		{
			if(TutoPartOf == 6 && Type == ItemClassButton.CLASSTYPE.TORSO)
			{
				return true;
			}
			return false;
		}
		return true;
	}
	
}
