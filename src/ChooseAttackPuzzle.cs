/*
 * Runs the attack-choosing puzzle of a battle. Seven WeaponInfoPuzzle blocks are built under
 * ScrollAttack. Each block can be added to one of two combo sequences or discarded, and every move
 * changes a stamina value drawn as a bar. Start builds the blocks and the colour table, then hides
 * the object; Active and OnEnter reload stamina and animate the blocks into place, FuseBlocks
 * merges matching neighbours into combo blocks, and ValidAttacks works out which blocks can still
 * be played. ReorderBlocks moves blocks whose m_used is set to the front, rebuilds them and slides
 * the changed slots back into place, while a Go press copies the chosen attack names into
 * PanelsManager.s_actionsList and writes stamina back. A scripted tutorial, driven by TutoPartOf,
 * highlights chosen blocks and UI parts and takes preset blocks from GameSettingsManager lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public class ChooseAttackPuzzle : MonoBehaviour {
    public GameObject m_ChooseEnemy;
    public GameObject m_WeaponInfo;
    private float m_PosX;
    public float m_InitialPosition;
    public float m_Separation;
    public int m_currentStamina;
    private Transform m_StaminaBar;
    private float m_BarMaxScale;
    private GameObject m_Energy;
    public float m_MoveDistance = -680f;
    public GameObject m_MessageCombo;

    public float m_AnimDuration = 0.3f;
    public float m_AnimInitialDelay = 1.2f;
    public float m_AnimDelay = 0.15f;

    /// <summary>
    /// Maps each weapon type name, plus the keys "Weapon" and "Energy", to a button sprite name. It
    /// is filled in Start and indexed by ConfigNewBlock with weapon type names and by FillAttack
    /// with attack names, so any name looked up must be one of these keys.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> m_WeaponsColor = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// The seven blocks in slot order: index i belongs to slot i. ReorderBlocks replaces this list
    /// so that used blocks come first.
    /// </summary>
    private System.Collections.Generic.List<WeaponInfoPuzzle> m_Weapons = new System.Collections.Generic.List<WeaponInfoPuzzle>();
    /// <summary>
    /// Names of attacks added to either sequence since the last Go, in the order they were added;
    /// Go copies all but "Energy" into the actions list and then clears this list.
    /// </summary>
    private System.Collections.Generic.List<string> m_selectedAttacks = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Item data for the player's selected weapons, in the same order as m_selectedWeapons;
    /// ConfigNewBlock picks a block's weapon by index into this list.
    /// </summary>
    public System.Collections.Generic.List<CustomItem.ArmorWeaponsDatabase> m_DataWeapons = new System.Collections.Generic.List<CustomItem.ArmorWeaponsDatabase>();

    private const int TOTAL_ATTACKS = 7;

    public ActiveSecuenceAttack m_Secuence1;
    public ActiveSecuenceAttack m_Secuence2;
    public bool m_isReset = false;

    private NVCharacterBehaviour m_Player;
    /// <summary>
    /// Copied from the panel manager's energy in Start and used as the full-bar value in UpdateBar;
    /// Active does not refresh it.
    /// </summary>
    public int m_MaxStamina = 0;

    public AttackEnergyMessages m_EnergyMessages = null;

    /// <summary>
    /// Weight of the last attack placed in each sequence, 0 while that sequence is empty.
    /// IsValidAddAttack only accepts a higher weight, so each sequence climbs.
    /// </summary>
    private int m_sec1Attack = 0;
    private int m_sec2Attack = 0;
    /// <summary>
    /// Next frame index to fill in each sequence; frames start at 1, and Start and Go set these
    /// back to 1.
    /// </summary>
    private int m_sec1Pos = 0;
    private int m_sec2Pos = 0;

    private Vector3 m_initialPosition;
    public UILabel m_GoText;
    public UILabel m_ChooseAttackText;
    public string m_LabelChooseAttackID = string.Empty;
    public string m_ButtonGoID = string.Empty;
    public string m_ComboID = string.Empty;
    public Color m_ColorButtonGray;
    public TweenScale m_GoButtonScale = null;

    public bool m_isChooseAttacks = false;
    private GameObject m_AudioObjDiamods = null;

    public bool isTuto = false;
    private bool isFirstConfigBlock = true;
    public bool useTutoBlocks = false;
    public GameObject TutoBlackSprite = null;
    public UISprite[] TutoStaminaSprites;
    public UISprite[] TutoComboSprites;
    public UILabel[] TutoComboLabelSprites;

    public UISprite TutoGoSprite = null;
    public UILabel TutoGoLabel = null;
    public GameObject TutoGoExp = null;
    public GameObject TutoExpToShowArrow = null;
    public GameObject TutoExpToShow = null;
    public GameObject TutoGoArrow = null;
    public LabelLanguageSetter TutoLabelExp = null;
    public LabelLanguageSetter TutoLabelExpArrow = null;
    /// <summary>
    /// Original NGUI depths of the tutorial stamina sprites and of the combo sprites and labels.
    /// Start captures them so that highlight depth changes can be undone.
    /// </summary>
    private System.Collections.Generic.List<int> TutoStaminaDepth = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<int> TutoComboDepth = new System.Collections.Generic.List<int>();
    private System.Collections.Generic.List<int> TutoComboLabelDepth = new System.Collections.Generic.List<int>();

    public string TutoTextDragLeft = "Drag the lightened block to the left to use an attack";
    public string TutoTextDragRight = "Drag the lightened block to the right to discard an attack";
    public string TutoTextPressGo = "Press go to use the combo you prepared";
    public string TutoTextStamina = "Stamina Explanation";
    public string TutoTextComboSlots = "Combo Explanation";
    public string TutoTextCombine = "Combine Explanation";
    public string TutoTextLowStamina = "Low Stamina Explanation";
    public string TutoTextGiveIt = "Give it a try yourself!";
    public string TutoTextColorExplanation = "Color Explanation";
    public string TutoTextNumberExplanation = "Number Explanation";
    /// <summary>
    /// Current step of the tutorial script; ReorderBlocks, OnEnter and NextTuto read it, and
    /// ReorderBlocks, NextTuto and the Go press advance it.
    /// </summary>
    public int TutoPartOf = 0;
    public int TutoBlockOfUse = 0;

    public GameObject TutoBackCollider = null;
    public GameObject TutoGoCollider = null;

    IEnumerator Start () {
        // Depths are recorded before anything changes them, because the highlight helpers restore
        // from these lists by index.
        foreach (UISprite val in TutoStaminaSprites) {
            TutoStaminaDepth.Add(val.depth);
        }
        foreach (UISprite val in TutoComboSprites) {
            TutoComboDepth.Add(val.depth);
        }
        foreach (UILabel val in TutoComboLabelSprites) {
            TutoComboLabelDepth.Add(val.depth);
        }
        TutoBlackSprite.SetActive(false);
        TutoGoArrow.SetActive(false);
        TutoGoCollider.collider.enabled = true;
        TutoBackCollider.collider.enabled = true;
        // m_ComboID starts as a language key and is replaced here by its text, so this must happen
        // only once; FuseBlocks shows the result on each combo message.
        m_ChooseAttackText.text = LanguageManager.GetText(m_LabelChooseAttackID);
        m_GoText.text = LanguageManager.GetText(m_ButtonGoID);
        m_ComboID = LanguageManager.GetText(m_ComboID);

        m_MaxStamina = GameManager.s_current.m_panelsManager.m_CurrentEnergy;
        m_StaminaBar = transform.FindChild(@"Energy/BarEnergy/sprite_box_yellow");
        m_Energy = transform.FindChild(@"Energy").gameObject;
        m_BarMaxScale = m_StaminaBar.localScale.x;

        m_Player = GameManager.s_current.m_BattleActions.m_player;
        m_sec1Attack = 0;
        m_sec2Attack = 0;
        m_sec1Pos = 1;
        m_sec2Pos = 1;

        Transform scroll = transform.FindChild("ScrollAttack");

        System.Collections.Generic.List<string> currentWeapons = new System.Collections.Generic.List<string>();

        m_WeaponsColor.Add(CustomItem.WeaponType.Fist.ToString(), "puzzlebtn yellow");
        m_WeaponsColor.Add(CustomItem.WeaponType.Kick.ToString(), "puzzlebtn orange");
        m_WeaponsColor.Add(CustomItem.WeaponType.Bludgeon_Large.ToString(), "puzzlebtn red");
        m_WeaponsColor.Add(CustomItem.WeaponType.Bludgeon_Short.ToString(), "puzzlebtn red");
        m_WeaponsColor.Add(CustomItem.WeaponType.Sharp_Large.ToString(), "puzzlebtn red");
        m_WeaponsColor.Add(CustomItem.WeaponType.Sharp_Short.ToString(), "puzzlebtn red");
        m_WeaponsColor.Add("Weapon", "puzzlebtn red");
        m_WeaponsColor.Add("Energy", "puzzlebtn green");

        for (int i = 0; i < m_Player.m_selectedWeapons.Count; i++) {
            currentWeapons.Add(m_Player.m_selectedWeapons[i]);
        }

        for (int i = 0; i < currentWeapons.Count; i++) {
            m_DataWeapons.Add(CustomItem.GetInfoItem(currentWeapons[i]));
        }

        // Blocks are stacked along local y. With m_InitialPosition 100 and m_Separation 50, block
        // 3 starts at y = 100 + 150 = 250. Each button's id is its creation index as a string.
        for (int i = 0; i < TOTAL_ATTACKS; i++) {
            GameObject obj = GameObject.Instantiate(m_WeaponInfo) as GameObject;
            obj.transform.parent = scroll;
            obj.transform.localPosition = new Vector3(m_PosX, m_InitialPosition + m_Separation * i, 0);
            WeaponInfoPuzzle wip = obj.GetComponent<WeaponInfoPuzzle>();
            wip.m_puzzle = this;
            wip.Init();
            wip.m_ColliderButton.id = i.ToString();
            wip.m_ColliderButton.soundId = "steelswing";
            m_Weapons.Add(wip);
        }

        AttackAndDefense.m_AttackDefense.m_Attack.ResetCantBlocksForNum();

        // The tutorial is switched on only in the first confrontation of mission01. Once set,
        // isFirstConfigBlock stays false for this component.
        if (GameSettingsManager.currentMission == "mission01" && GameSettingsManager.currentConfrontation == 0 && isFirstConfigBlock) {
            GameSettingsManager.TutorialActive = true;
            isFirstConfigBlock = false;
            isTuto = true;
            useTutoBlocks = true;
        }

        // Block i takes tutorial entry 6 - i, so block 0 gets entry 6 and block 6 gets entry 0.
        // The shared lists must hold at least seven entries when the tutorial is on.
        int TutorialBlocksNumber = 6;
        for (int i = 0; i < TOTAL_ATTACKS; i++) {
            if (useTutoBlocks) {
                ConfigNewBlock(i, (int)GameSettingsManager.NumberOfTutorialBlock[TutorialBlocksNumber], (int)GameSettingsManager.TypeOfTutorialBlock[TutorialBlocksNumber]);
            }
            else {
                ConfigNewBlock(i, 0, 0);
            }
            TutorialBlocksNumber--;
        }

        // The seven entries just used are removed from the front of both shared lists, so the next
        // preset is always at index 0 when ReorderBlocks reads it.
        if (useTutoBlocks) {
            for (int i = 0; i < TOTAL_ATTACKS; i++) {
                GameSettingsManager.NumberOfTutorialBlock.RemoveAt(0);
                GameSettingsManager.TypeOfTutorialBlock.RemoveAt(0);
            }
        }
        
        // When only two presets remain, preset blocks stop and random blocks take over. This check
        // runs whether or not the tutorial is on.
        if (GameSettingsManager.NumberOfTutorialBlock.Count == 2) {
            useTutoBlocks = false;
        }

        m_Secuence1.DeactivateAllFrames ();
        m_Secuence2.DeactivateAllFrames ();
        m_sec1Pos = 1;
        m_sec2Pos = 1;
        m_sec1Attack = 0;
        m_sec2Attack = 0;

        m_isReset = false;
        m_initialPosition = transform.position;
        // Yielding a plain value waits one frame before the puzzle hides itself. The puzzle is
        // left set up but inactive until it is shown again.
        yield return 5;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Highlights one block for the tutorial with a drag direction: left true uses the drag-left
    /// text and false the drag-right text, unless cusTextShow gives other text. TutoBlockOfUse
    /// records the index only when enabling.
    /// </summary>
    private void SetAugment(bool doit, int index, bool left = true, string cusTextShow = "")
    {
        if (doit) {
            TutoBlockOfUse = index;
        }
        m_Weapons[index].TutorialAugment(doit, left);
        string textContent = string.Empty;
        if (left) {
            textContent = TutoTextDragLeft;
        }
        else {
            textContent = TutoTextDragRight;
        }
        if (cusTextShow != string.Empty) {
            textContent = cusTextShow;
        }
        TutoTextActiveArrow(doit, textContent);
    }

    /// <summary>
    /// Shows or hides only the arrow explanation box and leaves the black backdrop as it is.
    /// </summary>
    private void AugmentTextSingle(bool doit)
    {
        TutoExpToShowArrow.SetActive(doit);
    }

    /// <summary>
    /// Both text helpers write the text into LabelID and then call SetNewText. Only TutoTextActive
    /// can also show the Go explanation object.
    /// </summary>
    private void TutoTextActiveArrow(bool doit, string textToShow = "")
    {
        TutoBlackSprite.SetActive(doit);
        TutoExpToShowArrow.SetActive(doit);
        TutoLabelExpArrow.LabelID = textToShow;
        TutoLabelExpArrow.SetNewText(string.Empty);
    }

    private void TutoTextActive(bool doit, string textToShow = "", bool showGo = false)
    {
        TutoBlackSprite.SetActive(doit);
        TutoExpToShow.SetActive(doit);
        TutoGoExp.SetActive(showGo);
        TutoLabelExp.LabelID = textToShow;
        TutoLabelExp.SetNewText(string.Empty);
    }

    /// <summary>
    /// Highlighting multiplies each stamina sprite's depth by 10 to raise it in NGUI's draw order.
    /// Two enables in a row give 100 times the depth, but disabling always restores the depths
    /// captured in Start. Disabling also hides the tutorial text, whatever useText says.
    /// </summary>
    private void TutoSetStaminaText(bool enableIt, bool useText = true, string cusTextShow = "")
    {
        string textToShow = TutoTextStamina;
        if (cusTextShow != string.Empty) {
            textToShow = cusTextShow;
        }
        if (enableIt) {
            foreach(UISprite val in TutoStaminaSprites) {
                val.depth = val.depth * 10;
            }
            if (useText) {
                TutoTextActive(true, textToShow);
            }
        }
        else {
            for (int i = 0; i < TutoStaminaDepth.Count; i++) {
                TutoStaminaSprites[i].depth = TutoStaminaDepth[i];
            }
            TutoTextActive(false);
        }
    }

    /// <summary>
    /// Same pattern as TutoSetStaminaText, applied to the combo sprites and their labels.
    /// </summary>
    private void TutoSetComboText(bool enableIt, bool useText = true, string cusTextShow = "")
    {
        string textToShow = TutoTextComboSlots;
        if (cusTextShow != string.Empty) {
            textToShow = cusTextShow;
        }
        if (enableIt) {
            foreach (UISprite val in TutoComboSprites) {
                val.depth = val.depth * 10;
            }
            foreach (UILabel val in TutoComboLabelSprites) {
                val.depth = val.depth * 10;
            }
            if (useText) {
                TutoTextActive(true, textToShow);
            }
        }
        else {
            for (int i = 0; i < TutoComboDepth.Count; i++) {
                TutoComboSprites[i].depth = TutoComboDepth[i];
            }
            for (int i = 0; i < TutoComboLabelDepth.Count; i++) {
                TutoComboLabelSprites[i].depth = TutoComboLabelDepth[i];
            }
            TutoTextActive(false);
        }
    }

    /// <summary>
    /// Sets or clears the highlight on all seven blocks, always with the left direction.
    /// </summary>
    private void SetAllAugments(bool doit)
    {
        for(int i = 0; i < TOTAL_ATTACKS; i++) {
            m_Weapons[i].TutorialAugment(doit, true);
        }        
    }

    /// <summary>
    /// Unlike the other highlights, disabling sets the Go label and sprite depths to the fixed
    /// values 2 and 1 rather than to stored ones, and it turns the Go collider off. Callers turn
    /// that collider back on when no tutorial is running.
    /// </summary>
    private void TutoSetGoText(bool enableIt, bool useText = true, string cusTextShow = "")
    {
        string textToShow = TutoTextPressGo;
        if (cusTextShow != string.Empty) {
            textToShow = cusTextShow;
        }
        if (enableIt) {
            TutoGoArrow.SetActive(true);
            TutoGoLabel.depth = TutoGoLabel.depth * 10;
            TutoGoSprite.depth = TutoGoSprite.depth * 10;
            if (useText) {
                TutoTextActive(true, textToShow);
            }
            TutoGoCollider.collider.enabled = true;
        }
        else {
            TutoGoArrow.SetActive(false);
            TutoGoLabel.depth = 2;
            TutoGoSprite.depth = 1;
            TutoTextActive(false);
            TutoGoCollider.collider.enabled = false;
        }
    }

    /// <summary>
    /// Steps through the opening explanation. At step 0 it shows the number explanation with the Go
    /// explanation object and moves to step 1. At step 1 it hides the text, highlights block 6 for
    /// a left drag and sets TutoPartOf back to 0, so the next ReorderBlocks shows the Go hint.
    /// </summary>
    public void NextTuto()
    {
        if(TutoPartOf == 0) {
            TutoTextActive(true, TutoTextNumberExplanation, true);
            TutoPartOf++;
        }
        else if (TutoPartOf == 1) {
            TutoTextActive(false);
            SetAugment(true, 6, true);
            TutoPartOf = 0;
        }
    }

    void ReorderBlocks () {
        // Every tutorial highlight is cleared first, so each tutorial step below starts from a
        // clean state.
        SetAllAugments(false);

        TutoSetStaminaText(false);
        TutoSetGoText(false);
        TutoSetComboText(false);
        TutoTextActiveArrow(false);
        TutoTextActive(false);
        if (!isTuto) {
            TutoGoCollider.collider.enabled = true;
        }

        // lastUsed is taken from the order before sorting; FindLastIndex gives -1 when no block is
        // used.
        int lastUsed = m_Weapons.FindLastIndex (w => w.m_used);
        
        // Used blocks move to the front in their old order, followed by the unused ones. Blocks
        // after lastUsed were all unused and keep their indices, which is why only slots 0 to
        // lastUsed are revisited. Example: used blocks at 1 and 4 give lastUsed 4 and the new
        // order [1,4,0,2,3,5,6], and slots 5 and 6 are not touched.
        List<WeaponInfoPuzzle> used = m_Weapons.Where (w => w.m_used).ToList ();
        
        m_Weapons.RemoveAll (w => w.m_used);
        
        used.AddRange (m_Weapons);
        
        m_Weapons = used;
        
        // Walks from the furthest changed slot back to slot 0; when lastUsed is -1 the loop is
        // skipped.
        for (int i = lastUsed; i >= 0; i--)
        {
            // Running tweens are killed before a block is moved again, so that two tweens don't
            // fight over its transform.
            HOTween.Kill (m_Weapons[i].gameObject.transform);
            
            if (m_Weapons[i].m_used) {
                // The block's old m_numBlock is handed back before the block is rebuilt with a new
                // one.
                AttackAndDefense.m_AttackDefense.m_Attack.DeleteCantBlocksForNum(m_Weapons[i].m_numBlock);
              
                m_Weapons[i].gameObject.SetActive(true);
                
                // A recycled block is placed at slot i's creation position and then slides by
                // distToMove. From m_InitialPosition + m_Separation * i, that distance works out
                // to -m_InitialPosition.
                m_Weapons[i].transform.localPosition = new Vector3 (m_PosX, m_InitialPosition + m_Separation * i, 0);
                
                m_Weapons[i].Init();

                if (useTutoBlocks) {
                    // Tutorial presets are read from index 0 and removed right after, so each
                    // rebuilt block uses up one preset.
                    ConfigNewBlock(i, (int)GameSettingsManager.NumberOfTutorialBlock[0], (int)GameSettingsManager.TypeOfTutorialBlock[0]);
                }
                else {
                    ConfigNewBlock(i, 0, 0);
                }
                
                if (useTutoBlocks) {
                    GameSettingsManager.NumberOfTutorialBlock.RemoveAt(0);
                    GameSettingsManager.TypeOfTutorialBlock.RemoveAt(0);
                }
                
                if (GameSettingsManager.NumberOfTutorialBlock.Count == 2) {
                    useTutoBlocks = false;
                }
            }
            
            // The target y for slot i is i * m_Separation. The delay grows toward slot 0: with the
            // defaults 1.2 and 0.15 and lastUsed 3, slot 3 starts at 1.2 s and slot 0 at 1.65 s.
            float newDist = i * m_Separation;
            
            float distToMove = newDist - m_Weapons[i].transform.localPosition.y;
            
            m_Weapons[i].Move(distToMove, m_AnimDuration, m_AnimInitialDelay + m_AnimDelay * (lastUsed - i), i);
        }
        
        // Costs are worked out at once and again after fusing.
        ValidAttacks();
        
        // FuseBlocks runs when slot 0 starts moving, at 1.65 s in the example above; when nothing
        // is used the delay becomes m_AnimInitialDelay - m_AnimDelay.
        Invoke("FuseBlocks", m_AnimInitialDelay + m_AnimDelay * lastUsed);
        
        // Tutorial script after each drag: most steps highlight one block by index with a
        // direction (left to use, right to discard), raise the stamina or combo parts, and advance
        // TutoPartOf. Steps 0 and 8 point at Go instead and leave the Go press to advance the
        // step. From step 9 on, the player plays freely.
        if (isTuto) {
            if(TutoPartOf == 0) {
                TutoSetGoText(true);
            }
            else if (TutoPartOf == 1) {
                TutoSetComboText(true);
                SetAugment(true, 6, true);
                AugmentTextSingle(false);
                TutoPartOf++;
            }
            else if (TutoPartOf == 2) {
                SetAugment(true, 1, true);
                TutoSetStaminaText(true, false);
                TutoPartOf++;
                AugmentTextSingle(false);
            }
            else if (TutoPartOf == 3) {
                TutoSetStaminaText(true, false);
                SetAugment(true, 4, false);
                TutoTextActive(true, TutoTextCombine);
                TutoPartOf++;
            }
            else if (TutoPartOf == 4) {
                TutoSetStaminaText(true, false);
			    SetAugment(true, 5, true);
			    TutoPartOf++;
			    AugmentTextSingle(false);
            }
            else if (TutoPartOf == 5) {
                TutoSetStaminaText(true, false);
                SetAugment(true, 1, false);
                TutoPartOf++;
                AugmentTextSingle(false);
            }
            else if (TutoPartOf == 6) {
                TutoSetStaminaText(true, false);
                SetAugment(true, 3, false);
                TutoPartOf++;
                AugmentTextSingle(false);
            }
            else if (TutoPartOf == 7) {
                SetAugment(true, 4, true);
                TutoSetStaminaText(true, true, TutoTextLowStamina);
                TutoPartOf++;
                AugmentTextSingle(false);
            }
            else if (TutoPartOf == 8) {
                TutoSetGoText(true);
            }
            else if (TutoPartOf >= 9) {
                TutoTextActive(true, TutoTextGiveIt);
                TutoBlackSprite.SetActive(false);
                TutoGoCollider.collider.enabled = true;
                GameSettingsManager.isFirstTimeShowArrows = false;
            }
            
        }
    }
    
    /// <summary>
    /// Restores the position saved in Start and hides the puzzle; OnDisable is also called directly
    /// to stop tweens and reset block positions.
    /// </summary>
    public void Deactive()
    {
        transform.position = m_initialPosition;
        gameObject.SetActive(false);
        OnDisable();
    }
    
    void OnEnter () {
        // Same tutorial clean-up as in ReorderBlocks.
        SetAllAugments(false);
        
        TutoSetStaminaText(false);
        TutoSetGoText(false);
        TutoSetComboText(false);
        TutoTextActiveArrow(false);
        TutoTextActive(false);
        if (!isTuto) {
            TutoGoCollider.collider.enabled = true;
        }
        
        // Every block is made single again, returned by ResetPosition and slid to slot i;
        // distToMove is measured before ResetPosition runs. Delays run from m_AnimInitialDelay +
        // m_AnimDelay for slot 6 up to m_AnimInitialDelay + 7 * m_AnimDelay for slot 0, which is
        // 1.35 s to 2.25 s with the defaults.
        for(int i = m_Weapons.Count - 1; i >= 0; i--)
        {
            float newDist = i * m_Separation;
            
            float distToMove = newDist - m_Weapons[i].transform.localPosition.y;
            
            m_Weapons[i].MakeSingle();
            m_Weapons[i].ResetPosition();
            
            m_Weapons[i].Move(distToMove, m_AnimDuration, m_AnimInitialDelay + m_AnimDelay * (m_Weapons.Count - i), i);
        }
        
        // The sound object is kept so that FuseBlocks can destroy it when it runs.
        m_AudioObjDiamods = AudioManager.GetInstance().PlayAudioFX("diamonds");
        
        // FuseBlocks is scheduled for the moment slot 0 starts moving, 2.25 s with the defaults.
        Invoke("FuseBlocks", m_AnimInitialDelay + m_AnimDelay * m_Weapons.Count);
        
        for (int i = 0; i < TOTAL_ATTACKS; i++)
        {
            m_Weapons[i].Init();
        }

        UpdateBar();

        // Tutorial entry steps: step 0 opens with the colour explanation, step 1 highlights block
        // 1 with the stamina text, and from step 9 only the free-play message is shown. The Back
        // collider stays off while the tutorial runs.
        if (isTuto) {
            TutoBackCollider.collider.enabled = false;
            if (TutoPartOf == 0) {
                TutoTextActive(true, TutoTextColorExplanation, true);
            }
            else if (TutoPartOf == 1) {
                SetAugment(true, 1, true);
                AugmentTextSingle(false);
                TutoSetStaminaText(true, true);
            }
            else if (TutoPartOf >= 9) {
                TutoTextActive(true, TutoTextGiveIt);
                TutoBlackSprite.SetActive(false);
                TutoGoCollider.collider.enabled = true;
            }
            
        }
        else {
            TutoBackCollider.collider.enabled = true;
        }
    }
    
    void OnDisable()
    {
        // Stops every block's tweens and puts each block back with ResetPosition.
        for(int i = m_Weapons.Count - 1; i >= 0; i--)
        {
            HOTween.Kill(m_Weapons[i].transform);
            
            m_Weapons[i].ResetPosition();
        }
    }

    /// <summary>
    /// Rebuilds the block at pos. Outside the tutorial, both numbers come from m_Attack's random
    /// generators; with useTutoBlocks, tutoBlock and tutoRan are used as given.
    /// </summary>
    public void ConfigNewBlock(int pos, int tutoBlock = 0, int tutoRan = 0)
    {
        m_Weapons[pos].MakeSingle();
        int rand = 0;
        rand = AttackAndDefense.m_AttackDefense.m_Attack.GetRandomNumber();
        if(useTutoBlocks) {
            rand = tutoBlock; 
        }
        
        // A value of 4 makes an energy block, whose value is m_StaminaUse, and no weapon is
        // needed.
        if (rand == 4)
        {
            m_Weapons[pos].BuildAttack(pos, rand, m_WeaponsColor["Energy"], AttackAndDefense.m_AttackDefense.m_Attack.m_StaminaUse);
        } 
        else 
        {
            int limit = 0;
            limit = AttackAndDefense.m_AttackDefense.m_Attack.GetRandomNumberAttack();
            if(useTutoBlocks) {
                limit = tutoRan;
            }

            int finalIndex = limit;
            
            // Outside the tutorial, a weapon index past the end is clamped to the last weapon.
            // Index 2 is widened to any index from 2 up, because Random.Range excludes its max:
            // with 4 weapons, 2 becomes 2 or 3 and 5 becomes 3. Tutorial indices are not clamped
            // and must be valid for m_DataWeapons.
            if(!useTutoBlocks) {
                if (limit >= m_DataWeapons.Count)
                {
                    finalIndex = m_DataWeapons.Count-1;
                }
                else if (limit == 2)
                {
                    finalIndex = Random.Range(2, m_DataWeapons.Count);
                }
            }
            // The button colour comes from the weapon type's name, which must be one of the keys
            // added in Start.
            m_Weapons[pos].BuildAttack(pos, m_DataWeapons[finalIndex], rand, m_WeaponsColor [m_DataWeapons[finalIndex].m_weaponType.ToString()]);
        }
    }
    
    public void Active (bool isCounter) 
    {
        // Stamina is reloaded from the panel manager each time the puzzle is activated.
        m_currentStamina = GameManager.s_current.m_panelsManager.m_CurrentEnergy;

        m_isChooseAttacks = false;

        // When m_isReset is set, ResetCantBlocksForNum is called as in Start and all seven blocks
        // are rerolled. ConfigNewBlock gets presets 0 and 0 here, so if useTutoBlocks is still on
        // these blocks get value 0 and weapon index 0.
        if (m_isReset)
        {
            AttackAndDefense.m_AttackDefense.m_Attack.ResetCantBlocksForNum();
            for(int i = 0; i < TOTAL_ATTACKS; i++) {
                ConfigNewBlock(i);
            }
            m_isReset = false;
        }

        for (int i = 0; i < TOTAL_ATTACKS; i++)
        {
            m_Weapons[i].Init();
        }

        UpdateBar();
    }
    
    /// <summary>
    /// The caller chooses the sequence, with the same meaning as the m_IsFirstSecuence flag that
    /// ValidAttacks sets on each block.
    /// </summary>
    public void AddAttack (string name, int value, string attack, int _PointsUse, bool _isFirstSecuence)
    {
        if(_isFirstSecuence) {
            FillAttack(ref m_sec1Pos, ref m_sec1Attack, ref m_Secuence1, value, attack, name, _PointsUse);
        }
        else {
            FillAttack(ref m_sec2Pos, ref m_sec2Attack, ref m_Secuence2, value, attack, name, _PointsUse);
        }
    }

    /// <summary>
    /// Applies a cost that was already checked. The stamina change is capped at 100 rather than at
    /// m_MaxStamina and is shown as a floating message. The attack name is recorded for Go, and the
    /// next frame is filled with the weight and the colour for attack, which must be a key of
    /// m_WeaponsColor.
    /// </summary>
    private void FillAttack(ref int _secPos, ref int _secAttack, ref ActiveSecuenceAttack _Secuence, int _value, string attack, string name, int _PointsUse)
    {
        m_currentStamina += _PointsUse;
        m_currentStamina = Mathf.Min(100, m_currentStamina);

        m_EnergyMessages.InstanciateMessages(_PointsUse);
        PopEnergy();

        m_selectedAttacks.Add(name);

        _Secuence.ActivateFrame(_secPos, _value, m_WeaponsColor [attack], attack);
        // _secAttack becomes the new weight, so later additions to this sequence must be higher
        // than it.
        _secAttack = _value;
        _secPos++;
        UpdateBar();
    }
    
    /// <summary>
    /// Chooses a sequence for a block of weight value and works out its stamina change. Weights 1
    /// to 4 must be higher than the sequence's last weight, weight 5 only starts an empty sequence,
    /// and the first sequence takes weights 1 to 4 only while the second is empty. Example: with
    /// m_sec1Attack 2 and m_sec2Attack 0, weight 3 goes to the first sequence, and weight 2 goes to
    /// the second. If neither fits, _valueUse stays 0 and _isFirstSecuence keeps its old value.
    /// </summary>
    private void IsValidAddAttack (int value, ref int _valueUse, ref bool _isFirstSecuence)
    {
        _valueUse = 0;
        
        if ((value > m_sec1Attack && value < 5 && m_sec2Attack == 0) || (value == 5 && m_sec1Attack == 0))
        {
            _isFirstSecuence = true;
            PointsForAttack(value, ref _valueUse, m_sec1Attack);
        }
        else if ((value > m_sec2Attack && value < 5) || (value == 5 && m_sec2Attack == 0))
        {
            _isFirstSecuence = false;
            PointsForAttack(value, ref _valueUse, m_sec2Attack);
        }
    }

    /// <summary>
    /// The stamina change depends on the gap between the new weight and the sequence's last weight.
    /// A gap of 1 gains m_AddUseOne, or m_FillUseComboFour for 3 to 4. Gaps of 2, 3 and 4 lose
    /// m_ReducedUseTwo, m_ReducedUseTree and m_ReducedUseFour, and weight 5 uses m_StaminaUse.
    /// Example: last weight 0 and new weight 3 costs -m_ReducedUseTree.
    /// </summary>
    private void PointsForAttack(int _value, ref int _valueUse, int _secAttack)
    {
        int testStamina = m_currentStamina;
        
        if (_value == 5) {
            _valueUse = AttackAndDefense.m_AttackDefense.m_Attack.m_StaminaUse;
        }
        else if(_value == _secAttack + 1) {
            if(_secAttack == 3) {
                _valueUse = AttackAndDefense.m_AttackDefense.m_Attack.m_FillUseComboFour;
            }
            else {
                _valueUse = AttackAndDefense.m_AttackDefense.m_Attack.m_AddUseOne;
            }
        }
        else if(_value == _secAttack + 2) {
            _valueUse = -AttackAndDefense.m_AttackDefense.m_Attack.m_ReducedUseTwo;
        }
        else if(_value == _secAttack + 3) {
            _valueUse = -AttackAndDefense.m_AttackDefense.m_Attack.m_ReducedUseTree;
        }
        else if(_value == _secAttack + 4) {
            _valueUse = -AttackAndDefense.m_AttackDefense.m_Attack.m_ReducedUseFour;
        }
        
        // A change that would take stamina below 0 becomes 0, which ValidAttacks treats as not
        // playable; a configured change of 0 has the same effect.
        testStamina += _valueUse;
        
        if (testStamina < 0)
        {
            _valueUse = 0;
        }
    }
    
    /// <summary>
    /// Subtracts a discard cost already checked by IsValidDiscardAttack and shows it as a negative
    /// message; no lower bound is applied here.
    /// </summary>
    public void DiscardAttack (int _valueDiscard)
    {
        m_currentStamina -= _valueDiscard;

        m_EnergyMessages.InstanciateMessages(-_valueDiscard);

        PopEnergy();
        UpdateBar();
    }
    
    /// <summary>
    /// Discarding a fused combo block costs m_ReducedDiscardFour and a single block
    /// m_ReducedDiscard. If paying would take stamina below 0, the cost is reported as 0.
    /// </summary>
    public void IsValidDiscardAttack (bool _isCombo, ref int _valueDiscard)
    {
        int testStamina = m_currentStamina;
        
        if (!_isCombo)
        {
            _valueDiscard = AttackAndDefense.m_AttackDefense.m_Attack.m_ReducedDiscard;
        }
        else
        {
            _valueDiscard = AttackAndDefense.m_AttackDefense.m_Attack.m_ReducedDiscardFour;
        }
        
        testStamina -= _valueDiscard;
        
        if (testStamina < 0)
        {
            _valueDiscard = 0;
        }
    }
    
    /// <summary>
    /// Works out, for every block, its discard cost, its add cost and its target sequence, and
    /// writes them straight into the block's fields through ref. Blocks with a non-zero add cost
    /// are enabled, and m_isChooseAttacks ends true if at least one block is.
    /// </summary>
    public void ValidAttacks ()
    {
        m_isChooseAttacks = false;

        bool canDisplay = false;

        for (int i = 0; i < m_Weapons.Count; i++)
        {
            IsValidDiscardAttack(m_Weapons [i].m_isCombo, ref m_Weapons [i].m_PointsDiscard);
            IsValidAddAttack(m_Weapons [i].m_Weight, ref m_Weapons [i].m_PointsUse, ref m_Weapons [i].m_IsFirstSecuence);
            if (m_Weapons [i].m_IsFirstSecuence) {
                canDisplay = true;
            }

            if (m_Weapons [i].m_PointsUse != 0)
            {
                m_Weapons [i].EnableAttack ();
                if (!m_isChooseAttacks) {
                    m_isChooseAttacks = true;
                }
            }
            else 
            {
                m_Weapons [i].DisableAttack ();
            }
        }

        // While some block is playable, the first sequence's background is hidden only when some
        // block targets it, and the second's is hidden. When no block is playable, both
        // backgrounds are shown and the Go button's scale tween runs.
        if (m_isChooseAttacks) {
            if(canDisplay) {
                m_Secuence1.DeactiveBG();
            }
            else {
                m_Secuence1.ActiveBG();
            }
            m_Secuence2.DeactiveBG();
            OffAnimationGoBtn();
        }
        else {
            m_Secuence1.ActiveBG();
            m_Secuence2.ActiveBG();
            OnAnimationGoBtn();
        }
    }

    private void OnButtonPress(string id)
    {
        // Back returns to enemy selection and hides the puzzle.
        if (id == "Back")
        {
            m_ChooseEnemy.SetActive(true);
            gameObject.SetActive(false);
        }
        else if (id == "Go") {
            // Go empties both sequences for the next turn before handing over the results.
            m_Secuence1.DeactivateAllFrames ();
            m_Secuence2.DeactivateAllFrames ();
            m_sec1Pos = 1;
            m_sec2Pos = 1;
            m_sec1Attack = 0;
            m_sec2Attack = 0;
    
            PanelsManager.s_actionsList.Clear();
           
            // Energy entries are not actions and are left out; if only energy was chosen, or
            // nothing at all, the turn goes straight to defense.
            for (int i = 0; i < m_selectedAttacks.Count; i++) {
                if (m_selectedAttacks[i] != "Energy") {
                    PanelsManager.s_actionsList.Add (m_selectedAttacks [i]);
                }
            }
            m_selectedAttacks.Clear ();

            // The remaining stamina is written back, so the next Active starts from it.
            GameManager.s_current.m_panelsManager.m_CurrentEnergy = m_currentStamina;
            if (PanelsManager.s_actionsList.Count == 0)
                GameManager.ProcessMessageEvent("DirectDefense");
            else
                GameManager.ProcessMessageEvent("Go");

            // Each Go during the tutorial advances the script; the tutorial ends on the Go that
            // takes TutoPartOf past 9.
            if (isTuto) {
                TutoPartOf++;
                if (TutoPartOf > 9) {
                    isTuto = false;
                    GameSettingsManager.TutorialActive = false;
                }
            }
        }
    }

    void FuseBlocks ()
    {
        // Stops the sound started in OnEnter before fusing.
        if (m_AudioObjDiamods != null)
            DestroyImmediate(m_AudioObjDiamods);
        
        // Scans adjacent pairs from the last index toward index 1, and block i absorbs block i-1.
        for (int i = m_Weapons.Count - 1; i > 0; i--)
        {
            // A pair fuses when both blocks share a background sprite and weight, neither is
            // already a combo, and block i is not Energy. Block i-1 is hidden and linked into
            // block i, and i-- skips it so each block joins only one pair: three equal blocks at
            // 4, 5 and 6 fuse 6 with 5 and leave 4 single.
            if (m_Weapons[i].m_BGSprite.spriteName == m_Weapons[i-1].m_BGSprite.spriteName && m_Weapons[i].m_Weight == m_Weapons[i-1].m_Weight && m_Weapons[i].m_WeaponFullName != "Energy" && (!m_Weapons[i].m_isCombo) && (!m_Weapons[i-1].m_isCombo))
            {
                m_Weapons[i].MakeDouble(m_Weapons[i-1]);
                m_Weapons[i].m_isCombo = true;
                m_Weapons[i].AddLinkedBlock(m_Weapons[i-1]);
                m_Weapons[i-1].gameObject.SetActive(false);
                m_Weapons[i-1].m_isCombo = true;
                GameObject comboMessage = (GameObject)Instantiate(m_MessageCombo);
                comboMessage.transform.parent = transform;
                comboMessage.transform.position = m_Weapons[i].gameObject.transform.position;
                comboMessage.GetComponent<AnimationHit>().InsertInfo(m_ComboID);
                i--;
            }
        }

        // Costs are worked out again because fused blocks now count as combos.
        ValidAttacks();
    }

    public void OnAnimationGoBtn ()
    {
        m_GoButtonScale.enabled = true;
    }

    public void OffAnimationGoBtn ()
    {
        m_GoButtonScale.enabled = false;
    }

    /// <summary>
    /// Restarts the tweens on the Energy object that answer ResetToBeginning and Play; with
    /// DontRequireReceiver, no error is raised when no component answers.
    /// </summary>
    public void PopEnergy()
    {
        m_Energy.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        m_Energy.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
    }

    private void ResetBar()
    {
        m_StaminaBar.localScale = new Vector3(m_BarMaxScale, m_StaminaBar.localScale.y, m_StaminaBar.localScale.z);
    }

    /// <summary>
    /// Scales the bar's x by stamina over m_MaxStamina. Mathf.Lerp clamps the ratio to 0..1, so
    /// stamina above the maximum shows a full bar and 0 or less shows 0.01. Example: 30 of 60 with
    /// a full scale of 200 gives 0.01 + 199.99 * 0.5 ≈ 100.
    /// </summary>
    private void UpdateBar()
    {
        float newScale = 0;

        newScale = Mathf.Lerp(0.01f, m_BarMaxScale, (float)m_currentStamina/(float)m_MaxStamina);

        m_StaminaBar.localScale = new Vector3(newScale, m_StaminaBar.localScale.y, m_StaminaBar.localScale.z);
    }

}
