/*
 * Runs the weapon store tutorial as a step machine keyed by TutoPartOf, starting from StartLate
 * and moved forward one step per NextTuto call. NextTuto is called from class buttons and the
 * unequip overlay. Each step uses the Augment helpers to raise a group of NGUI widgets 30 depth
 * units so they draw in front, and lowers them again later. It also turns colliders on or off to
 * limit what can be clicked, and shows one explanation box through TutoTextActive. The static
 * GameSettingsManager flags gate everything, and the last step clears TutorialStoreWeapon so the
 * tutorial no longer affects the store. TutorialCanBuy and TutorialCanChooseClass let store code
 * ask whether an action is allowed at the current step.
 */
using UnityEngine;
using Prime31;

public class TutorialWeapon : MonoBehaviour {


    public GameObject TutoBlackSprite;
    public GameObject TutoPlayerView;
    public GameObject TutoStatsPanel;
    public GameObject TutoItemsPanel;
    public Collider TutoBackCol;
    public UISprite TutoBackSprite;
    public UILabel TutoBackLabel;
    /// <summary>
    /// True while the back button's sprite and label carry the extra 30 depth; AugmentBack reads it
    /// so repeated calls never stack the offset.
    /// </summary>
    public bool TutoIsBackAugmented;
    public Collider TutoEquipCol;
    public Collider[] TutoClassCol;
    public Collider[] TutoExtraCol;

    public GameObject TutoExpToShow;
    public Collider TutoCollForGo;
    public LabelLanguageSetter TutoLabelExp;
    public GameObject TutoGoBox;
    public Transform TutoTextFirstParent;
    public Transform[] TutoTextBoxPos;

    /// <summary>
    /// Same role as TutoIsBackAugmented for the equip widgets; the catalog, stats and class flags
    /// below work the same way for their own groups.
    /// </summary>
    public bool TutoEquipIsAugmented;
    public UISprite[] TutoEquipSprites;
    public UILabel[] TutoEquipLabel;

    public bool TutoCatalogIsAugmented;
    public UISprite[] TutoCatalogSprites;
    public UILabel[] TutoCatalogLabel;

    public bool TutoStatsIsAugmented;
    public UISprite[] TutoStatsSprites;
    public UILabel[] TutoStatsLabel;

    public bool TutoClassIsAugmented;
    public UISprite[] TutoClassSprites;
    public UILabel[] TutoClassLabel;
    /// <summary>
    /// When AugmentClass lowers the class group with torsoAugment set, this sprite and
    /// TutoClassTorsoLabel keep their raised depth.
    /// </summary>
    public UISprite TutoClassTorsoSprite	;
    public UILabel TutoClassTorsoLabel;
    /// <summary>
    /// Source of CatalogItemList and Panel, used at step 3 to lock and mark catalog entries and at
    /// step 4 to unlock them.
    /// </summary>
    public Customization CatalogToGet;

    //Slot Tutorial

    public GameObject TutoBlackSpriteSlot;
    
    public GameObject TutoSlotExpToShow;
    public Collider TutoSlotCollForGo;
    public LabelLanguageSetter TutoSlotLabelExp;
    public GameObject TutoSlotGoBox;

    /// <summary>
    /// These texts are assigned as LabelID on a LabelLanguageSetter, not shown directly, so each
    /// value acts as the lookup key for the displayed text.
    /// </summary>
    public string TutoTextStatsExp0 = "Is important that you get good weapon so you can defend yourself on the streets!";

    public string TutoTextStatsExp = "The weapon store is the same has the equipment store, you can see here the attack stats!";

    public string TutoTextShardShort = "You should start by buying the pocket knife, choose Shard Short section";

    public string TutoTextSelectKnife = "Choose the pocket knife";

    public string TutoTextStatsView1 = "Each item has different stats that you should consider before buying";
    public string TutoTextStatsView2 = "The first column on SPECS means how much the weapon is going to improve";

    public string TutoTextChooseFirstSlot = "Choose the first slot";
    public string TutoTextChooseFirstSlot2 = "The number of weapons you equip will affect the chances of getting an individual weapon";

    public string TutoTextChooseBackSloot = "Click Back";

    public string TutoTextBuy = "Buy this item";

    public string TutoTextGoBack = "Go Back to lair";

    public Collider[] TutoSlotCol;
    public Collider TutoSlot1Col;
    public UISprite[] TutoSlot1Sprites;
    public UILabel[] TutoSlot1Labels;
    public Collider TutoSlotBackCol;
    public UISprite TutoSlotBackSprite;
    public UILabel TutoSlotBackLabel;
    /// <summary>
    /// Current tutorial step. StartLate acts only at 0, NextTuto moves 0 straight to 2 and then
    /// adds one per call up to 11, and at 11 no branch matches.
    /// </summary>
    public int TutoPartOf;
	// Use this for initialization
	void Start () {
        // Hides both explanation boxes at once; Invoke delays the first real step by 0.01 seconds
        // instead of running it inside Start.
        TutoTextActive(false, string.Empty, -1, false, false);
        Invoke("StartLate", 0.01f);
	}

    /// <summary>
    /// While the weapon tutorial runs, only the item named W_SS_PocketKnife at step 4 can be
    /// bought; any other item or step returns false. When either flag is off, every item returns
    /// true.
    /// </summary>
    public bool TutorialCanBuy(string idName)
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreWeapon)
        {
            if (TutoPartOf == 4 && idName == "W_SS_PocketKnife")
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// Checks TutorialStoreEquipment together with TutorialStoreActive; under those flags only the
    /// ShortSharp class at step 2 returns true. WeaponClassButton advances the tutorial only when
    /// this returns true.
    /// </summary>
    public bool TutorialCanChooseClass(WeaponClassButton.CLASSTYPE Type)
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreEquipment)
        {
            if (TutoPartOf == 2 && Type == WeaponClassButton.CLASSTYPE.ShortSharp)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Drives two separate explanation sets, the main one and the slot one; SlotText picks the set
    /// to show and the other set is always fully hidden first. With doit false the chosen set is
    /// hidden too, while showGo still controls its Go box and Go collider.
    /// </summary>
    void TutoTextActive(bool doit, string textToShow = "", int posText = -1, bool showGo = false, bool SlotText = false)
    {
        if (!SlotText)
        {

            TutoSlotExpToShow.SetActive(false);
            TutoSlotGoBox.SetActive(false);
            TutoSlotCollForGo.enabled = false;
            TutoBlackSpriteSlot.SetActive(false);

            TutoGoBox.SetActive(showGo);
            TutoCollForGo.enabled = showGo;

            TutoBlackSprite.SetActive(doit);
            TutoExpToShow.SetActive(doit);
            // The text is passed as a LabelID, and SetNewText gets an empty string, so the
            // displayed text comes from the setter rather than from this argument.
            TutoLabelExp.LabelID = textToShow;


            TutoLabelExp.SetNewText(string.Empty);
            // Setting transform.parent keeps the world position, so localPosition is zeroed again
            // after reparenting to put the box at the new parent's origin.
            TutoExpToShow.transform.localPosition = Vector3.zero;


            // -1 selects TutoTextFirstParent; any other value indexes TutoTextBoxPos and must be
            // within its length. Step 3, for example, passes 3 to anchor the box at
            // TutoTextBoxPos[3].
            if (posText == -1)
            {
                TutoExpToShow.transform.parent = TutoTextFirstParent;
            }
            else
            {
                TutoExpToShow.transform.parent = TutoTextBoxPos[posText];
            }
            TutoExpToShow.transform.localPosition = Vector3.zero;
        }
        else
        {

            TutoExpToShow.SetActive(false);
            TutoGoBox.SetActive(false);
            TutoCollForGo.enabled = false;
            TutoBlackSprite.SetActive(false);

            TutoSlotGoBox.SetActive(showGo);
            TutoSlotCollForGo.enabled = showGo;

            TutoBlackSpriteSlot.SetActive(doit);
            TutoSlotExpToShow.SetActive(doit);
            TutoSlotLabelExp.LabelID = textToShow;
            TutoSlotLabelExp.SetNewText(string.Empty);
            // The slot box is never reparented; only its local position is reset.
            TutoSlotExpToShow.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// true disables every slot collider and false enables them all; step 7 uses true and then
    /// turns the first slot back on.
    /// </summary>
    void DisableSlots(bool doit)
    {
        foreach (Collider col in TutoSlotCol)
        {
            col.enabled = !doit;
        }
    }

    /// <summary>
    /// Sets the first slot's collider. Disabling also lowers its sprites and labels by 5 depth,
    /// while enabling leaves depth unchanged.
    /// </summary>
    void Enable1Slot(bool doit)
    {
        TutoSlot1Col.enabled = doit;
        if (!doit)
        {
            foreach (UISprite spr in TutoSlot1Sprites)
            {
                spr.depth -= 5;
            }
            foreach (UILabel lab in TutoSlot1Labels)
            {
                lab.depth-=5;
            }
        }
    }

    /// <summary>
    /// Toggles the slot back collider and, unless onlyCol is set, shifts its sprite and label depth
    /// by 10. No flag guards the shift, so two raises add 20 and each raise needs one matching
    /// lower.
    /// </summary>
    void EnableSlotBack(bool doit,bool onlyCol = false)
    {
        TutoSlotBackCol.enabled = doit;
        if (onlyCol) return;
            if (doit)
            {
                TutoSlotBackSprite.depth += 10;
                TutoSlotBackLabel.depth += 10;
            }
            else
            {
                TutoSlotBackSprite.depth -= 10;
                TutoSlotBackLabel.depth -= 10;
            }
    }
    /// <summary>
    /// Enables or disables every collider in TutoClassCol; the onlyTorso argument does not change
    /// the result.
    /// </summary>
    void ClassColActive(bool doit, bool onlyTorso = false)
    {
        foreach (Collider col in TutoClassCol)
        {
            col.enabled = doit;
        }
    }
    void ExtraColActive(bool doit)
    {
        foreach (Collider col in TutoExtraCol)
        {
            col.enabled = doit;
        }
    }

    /// <summary>
    /// Raising adds 30 depth and enables the back collider once; the flag turns repeated calls with
    /// the same value into no-ops, so depth always returns to its start.
    /// </summary>
    void AugmentBack(bool doit)
    {
        if (doit)
        {
            if (!TutoIsBackAugmented)
            {
                TutoBackCol.enabled = true;
                TutoBackSprite.depth += 30;
                TutoBackLabel.depth += 30;
                TutoIsBackAugmented = true;
            }
        }
        else
        {
            if (TutoIsBackAugmented)
            {
                TutoBackCol.enabled = false;
                TutoBackSprite.depth -= 30;
                TutoBackLabel.depth -= 30;
                TutoIsBackAugmented = false;
            }
        }
    }

    /// <summary>
    /// Raising adds 30 to every class sprite and label. Lowering with torsoAugment subtracts 30 and
    /// then adds it back for the torso pair, so the torso stays raised, for example at 70 with a
    /// base of 40, while the others return to 40.
    /// </summary>
    void AugmentClass(bool doit, bool torsoAugment=false)
    {
        if (doit)
        {
            if (!TutoClassIsAugmented)
            {
                foreach (UISprite spr in TutoClassSprites)
                {
                    spr.depth += 30;
                }
                foreach (UILabel lab in TutoClassLabel)
                {
                    lab.depth += 30;
                }
                TutoClassIsAugmented = true;
            }
        }
        else
        {
            if (TutoClassIsAugmented)
            {
                foreach (UISprite spr in TutoClassSprites)
                {
                    spr.depth -= 30;
                    if (torsoAugment)
                    {
                        if (spr == TutoClassTorsoSprite)
                        {
                            spr.depth += 30;
                        }
                    }
                }
                foreach (UILabel lab in TutoClassLabel)
                {
                    lab.depth -= 30;
                    if (torsoAugment)
                    {
                        if (lab == TutoClassTorsoLabel)
                        {
                            lab.depth += 30;
                        }
                    }
                }
                TutoClassIsAugmented = false;
            }
        }
    }

    void AugmentStats(bool doit)
    {
        // The panel's active state follows doit on every call, even when the depth flag makes the
        // rest a no-op.
        TutoStatsPanel.SetActive(doit);
        if (doit)
        {
            if (!TutoStatsIsAugmented)
            {
                foreach (UISprite spr in TutoStatsSprites)
                {
                    spr.depth += 30;
                }
                foreach (UILabel lab in TutoStatsLabel)
                {
                    lab.depth += 30;
                }
                TutoStatsIsAugmented = true;
            }
        }
        else
        {
            if (TutoStatsIsAugmented)
            {
                foreach (UISprite spr in TutoStatsSprites)
                {
                    spr.depth -= 30;
                }
                foreach (UILabel lab in TutoStatsLabel)
                {
                    lab.depth -= 30;
                }
                TutoStatsIsAugmented = false;
            }
        }
    }

    void AugmentCatalog(bool doit)
    {
        // The items panel follows doit on every call, regardless of whether the catalog depth was
        // already shifted.
        TutoItemsPanel.SetActive(doit);
        if (doit)
        {
            if (!TutoCatalogIsAugmented)
            {
                foreach (UISprite spr in TutoCatalogSprites)
                {
                    spr.depth += 30;
                }
                foreach (UILabel lab in TutoCatalogLabel)
                {
                    lab.depth += 30;
                }
                TutoCatalogIsAugmented = true;
            }
        }
        else
        {
            if (TutoCatalogIsAugmented)
            {
                foreach (UISprite spr in TutoCatalogSprites)
                {
                    spr.depth -= 30;
                }
                foreach (UILabel lab in TutoCatalogLabel)
                {
                    lab.depth -= 30;
                }
                TutoCatalogIsAugmented = false;
            }
        }
    }

    /// <summary>
    /// Besides the depth shift, this is where TutoEquipCol is enabled or disabled, inside the same
    /// flag guard.
    /// </summary>
    void AugmentEquip(bool doit)
    {
        if (doit)
        {
            if (!TutoEquipIsAugmented)
            {
                TutoEquipCol.enabled = true;
                foreach (UISprite spr in TutoEquipSprites)
                {
                    spr.depth += 30;
                }
                foreach (UILabel lab in TutoEquipLabel)
                {
                    lab.depth += 30;
                }
                TutoEquipIsAugmented = true;
            }
        }
        else
        {
            if (TutoEquipIsAugmented)
            {
                TutoEquipCol.enabled = false;
                foreach (UISprite spr in TutoEquipSprites)
                {
                    spr.depth -= 30;
                }
                foreach (UILabel lab in TutoEquipLabel)
                {
                    lab.depth -= 30;
                }
                TutoEquipIsAugmented = false;
            }
        }
    }



    /// <summary>
    /// Sets up step 0 only: it lowers back and equip, blocks the back, equip, class and extra
    /// colliders, hides player view, stats and catalog, and shows the intro text with a Go button
    /// to continue.
    /// </summary>
    void StartLate()
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreWeapon)
        {
            if (TutoPartOf == 0)
            {
                AugmentBack(false);
                AugmentEquip(false);
                TutoBackCol.enabled = false;
                TutoEquipCol.enabled = false;
                ClassColActive(false);
                ExtraColActive(false);
                TutoPlayerView.SetActive(false);
                AugmentStats(false);
                AugmentCatalog(false);
                TutoTextActive(true, TutoTextStatsExp0, -1, true, false);
            }
        }
    }

    /// <summary>
    /// Each call runs the branch for the current step and then sets the next step number, so a
    /// branch runs once per tutorial unless TutoPartOf is changed elsewhere.
    /// </summary>
    public void NextTuto()
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreWeapon)
        {
            if (TutoPartOf == 0)
            {
                AugmentClass(true);
                TutoTextActive(true, TutoTextStatsExp, -1, true, false);
                // Step 1 is skipped; the next call handles step 2.
                TutoPartOf = 2;
            }
            else if (TutoPartOf == 2)
            {
                // Class colliders come back so the player can pick a class, and the torso pair
                // stays raised while the other class widgets are lowered.
                ClassColActive(true, true);
                AugmentClass(false, true);
                TutoTextActive(true, TutoTextShardShort, -1, true, false);
                TutoPartOf++;
            }
            else if (TutoPartOf == 3)
            {
                ClassColActive(false);
                AugmentCatalog(true);
                // No Go button here, so only a catalog choice can move the tutorial on; the text
                // box sits at TutoTextBoxPos[3].
                TutoTextActive(true, TutoTextSelectKnife, 3, false, false);
                // For each catalog entry, dragging on its ItemIcon is turned off so the list
                // cannot scroll, and AugmentGrey is set active on the pocket knife entry and
                // inactive on all others.
                foreach (GameObject go in CatalogToGet.CatalogItemList)
                {
                    CatalogItem item = go.transform.Find("ItemIcon").GetComponent<CatalogItem>();
                    UIDragScrollView drag = item.GetComponent<UIDragScrollView>();
                    if (drag)
                    {
                        item.GetComponent<UIDragScrollView>().enabled = false;
                    }
                    if (item != null)
                    {
                        if (item.MyItem.name == "W_SS_PocketKnife")
                        {
                            item.AugmentGrey.SetActive(true);
                        }
                        else
                        {
                            item.AugmentGrey.SetActive(false);
                        }
                    }
                }
                // Resets the catalog panel's position once every entry has been locked.
                CatalogToGet.Panel.ResetPosition();
                TutoPartOf++;
            }
            else if (TutoPartOf == 4)
            {
                // Turns dragging back on for every entry that step 3 locked.
                foreach (GameObject go in CatalogToGet.CatalogItemList)
                {
                    CatalogItem item = go.transform.Find("ItemIcon").GetComponent<CatalogItem>();
                    UIDragScrollView drag = item.GetComponent<UIDragScrollView>();
                    if (drag)
                    {
                        item.GetComponent<UIDragScrollView>().enabled = true;
                    }
                }
                ClassColActive(false);
                AugmentClass(false);
                AugmentCatalog(false);
                AugmentStats(true);
                TutoPlayerView.SetActive(false);
                TutoTextActive(true, TutoTextStatsView1, -1, true, false);
                TutoPartOf++;
            }
            else if (TutoPartOf == 5)
            {
                AugmentStats(true);
                TutoPlayerView.SetActive(false);
                TutoTextActive(true, TutoTextStatsView2, -1, true, false);
                TutoPartOf++;
            }
            else if (TutoPartOf == 6)
            {
                AugmentCatalog(false);
                AugmentStats(false);
                AugmentClass(false);
                AugmentEquip(true);
                // The buy prompt has no Go button, so the step moves on only when another
                // component calls NextTuto.
                TutoTextActive(true, TutoTextBuy, -1, false, false);
                TutoPartOf++;
            }

            else if (TutoPartOf == 7)
            {
                    AugmentEquip(false);
                    // Every slot is blocked except the first one, and the slot back button loses
                    // only its collider, which leaves its depth unchanged so that step 9 can raise
                    // it by a single 10.
                    DisableSlots(true);
                    Enable1Slot(true);
                    EnableSlotBack(false,true);
                    TutoTextActive(true, TutoTextChooseFirstSlot, -1, false, true);
                    TutoPartOf++;
            }
            else if (TutoPartOf == 8)
            {
                     DisableSlots(true);
                     // The first slot is closed and lowered by 5; a Go button now shows the
                     // follow-up text.
                     Enable1Slot(false);
                     TutoTextActive(true, TutoTextChooseFirstSlot2, -1, true, true);
                     TutoPartOf++;
            }
            else if (TutoPartOf == 9)
            {
                // Enables the slot back collider and raises its depth by 10; this raise is never
                // lowered inside this file.
                EnableSlotBack(true,false);
                TutoTextActive(true, TutoTextChooseBackSloot, -1, false, true);
                TutoPartOf++;
            }
            else if (TutoPartOf == 10)
            {
                TutoTextActive(true, TutoTextGoBack, -1, false, false);
                AugmentBack(true);
                TutoPartOf++;
                // Hands over to the item tutorial by clearing TutorialStoreWeapon, so later
                // NextTuto and StartLate calls do nothing and TutorialCanBuy returns true for
                // every item.
                GameSettingsManager.TutorialStoreItem = true;
                GameSettingsManager.TutorialStoreWeapon = false;
            }


        }
    }
}
