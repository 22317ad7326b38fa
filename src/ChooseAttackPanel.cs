/*
 * Drives the battle panel where the player picks weapon attacks and how many hits each gets,
 * within an energy budget. Start builds one WeaponInfoPanel per selected weapon under ScrollAttack
 * and then hides the panel. Active re-prices every weapon for an attack or a counter and resets
 * the selection. OnButtonPress handles the Back and Go buttons and numeric weapon ids. Each weapon
 * press updates m_TotalStamina and m_SelectedList, then re-greys or re-enables weapons against the
 * remaining energy. UpdateBar and ResetBar scale the yellow and gray energy bars to match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChooseAttackPanel : MonoBehaviour
{
    public GameObject m_ChooseEnemy;
    public GameObject m_WeaponInfo;
    public float m_InitialPosition;
    public float m_Separation;

    private NVCharacterBehaviour m_Player;
    public int m_MaxEnergy;
    int m_MaxStamina = 0;
    private Transform m_StaminaBar;
    private Transform m_StaminaBarGray;

    /// <summary>
    /// Overwritten in Start with the yellow bar's starting x scale, which then serves as the
    /// full-bar width.
    /// </summary>
    float m_BarMaxScale = 1.184518f;
    float m_ScaleFactorXSpriteButton = 0.085f;
    float m_SpaceAfterText = 0.2f;
    
    /// <summary>
    /// Energy spent on the current selection, summed as stamina required times hits for each chosen
    /// weapon; remaining energy is m_MaxEnergy minus this.
    /// </summary>
    int m_TotalStamina;
    int m_MinStamina;

    public GameObject m_ColliderGo;
    public UISprite m_SpriteGoButton;
    public UILabel m_GoText;
    public UILabel m_ChooseAttackText;
    public UISprite m_ChooseAttackSprite;
    public UILabel m_AvailableEnergyText;
    public Color m_ColorButtonGray;
    public Color m_ColorButtonWhite;
    public Color m_ColorButtonBeige;
    public Color m_LetterColorGray;
    public Color m_LetterColorNormal;
    public bool m_isCounter;
    public Color m_colorCounter;
    public Color m_colorAttack;

    public UIScrollView m_UIScrollView;

    private Vector3 m_initialPosition;

    /// <summary>
    /// Weapons holding at least one hit, in order of their first hit; Go queues actions in this
    /// order.
    /// </summary>
    private List<WeaponInfoPanel> m_SelectedList = new List<WeaponInfoPanel>(); 
    private List<WeaponInfoPanel> m_Weapons = new List<WeaponInfoPanel>();
    /// <summary>
    /// Filled in Start in the same order as m_Weapons, so index i in either list refers to the same
    /// weapon.
    /// </summary>
    public List<CustomItem.ArmorWeaponsDatabase> m_DataWeapons = new List<CustomItem.ArmorWeaponsDatabase>();
    public string m_LabelChooseAttackID = string.Empty;
    public string m_LabelChooseCounterID = string.Empty;
    public string m_LabelAvailableEnergyID = string.Empty;
    public string m_ButtonGoID= string.Empty;
    public string m_ButtonHitID= string.Empty;
    public string m_ButtonClearID = string.Empty;
    public string m_LabelEnergyID= string.Empty;
    string m_LabelenergyTranslate = string.Empty;


    /// <summary>
    /// Runs as a coroutine so the panel can be built while active and hidden once it has yielded.
    /// </summary>
    IEnumerator Start()
    {
        m_MaxStamina = (int)Player.GetMaxStamina;
        m_Player = GameManager.s_current.m_BattleActions.m_player;
        m_StaminaBarGray = transform.FindChild("Energy/BarEnergy/sprite_box_gray");
        m_StaminaBar = transform.FindChild("Energy/BarEnergy/sprite_box_yellow");
        
        // Reads the full width from the scene instead of keeping the field's initializer.
        m_BarMaxScale = m_StaminaBar.localScale.x;
        
        m_GoText.text = LanguageManager.GetText(m_ButtonGoID);
        m_AvailableEnergyText.text = LanguageManager.GetText(m_LabelAvailableEnergyID);
        string m_TranslateHit = LanguageManager.GetText(m_ButtonHitID);
        string m_TranslateClear = LanguageManager.GetText(m_ButtonClearID);
        m_LabelenergyTranslate = LanguageManager.GetText(m_LabelEnergyID);
        
        Transform scroll = transform.FindChild("ScrollAttack");

        List<string> currentWeapons = new List<string>(); 

        // Copies the player's selected weapon names so the build loop below iterates over a
        // separate list.
        for (int i=0; i < m_Player.m_selectedWeapons.Count; i++)
        {
            currentWeapons.Add(m_Player.m_selectedWeapons[i]);
        }


        for (int i = 0; i < currentWeapons.Count; i++)
        {
            m_DataWeapons.Add(CustomItem.GetInfoItem(currentWeapons[i]));
            GameObject obj = Instantiate(m_WeaponInfo) as GameObject;
            obj.transform.parent = scroll;
            // Stacks entries along local y; for example, an initial position of 0 and a separation
            // of -50 put the third weapon (i = 2) at y = -100.
            obj.transform.localPosition = new Vector3(0f, m_InitialPosition + (m_Separation * i), 0f);
            
            WeaponInfoPanel wip = obj.GetComponent<WeaponInfoPanel>();


            
            string nameWeaponLM = LanguageManager.GetText(m_DataWeapons[i].m_nameLanguage);

            wip.m_WeaponNameText.text = nameWeaponLM;
            // Refreshes the label before its width is read a few lines below to size the name
            // sprite.
            wip.m_WeaponNameText.Update();

            wip.m_WeaponFullName = m_DataWeapons[i].m_nameFile;
            wip.HitName = m_TranslateHit;
            wip.ClearName = m_TranslateClear;
            wip.Init();

            wip.m_WeaponNameSprite.width = wip.m_WeaponNameText.width + 34;
            
            // The attack sprite is chosen by the weapon type's enum name.
            wip.m_SpriteAttack.spriteName = m_DataWeapons[i].m_weaponType.ToString();

            // The two weapons named here get their image sprite hidden; every other weapon gets
            // its icon, sized to pixel-perfect.
            if (currentWeapons[i] == "W_Fist_Punch" || currentWeapons[i] == "W_Kick_Kick")
            {
                wip.m_WeaponImageSprite.gameObject.SetActive(false);
            }
            else
            {
                wip.m_WeaponImageSprite.spriteName = m_DataWeapons[i].m_imageIcon.ToString();
                wip.m_WeaponImageSprite.MakePixelPerfect();
            }
            wip.m_SpriteAttack.color = m_ColorButtonGray;
            wip.m_SpriteAttack.Update();


            // The index is sent back as the button id and parsed in OnButtonPress to look up
            // m_Weapons and m_DataWeapons.
            wip.m_ColliderButton.id = i.ToString();
            wip.m_ColliderButton.soundId = "steelswing";
            
            m_Weapons.Add(wip);

            // Records the panel's world position so Deactive can restore it.
            m_initialPosition = transform.position;
        }
        
        // Yielding a plain value makes Unity resume the coroutine on the next frame, and only then
        // is the panel hidden.
        yield return 5;
        gameObject.SetActive(false);
    }
    
    public void Deactive()
    {
        // Puts the panel back at the position stored in Start before hiding it.
        transform.position = m_initialPosition;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run after Start has filled m_Weapons; each call rebuilds the stamina costs and clears
    /// any earlier choice.
    /// </summary>
    public void Active(bool isCounter)
    {
        m_SpriteGoButton.color = m_ColorButtonGray;
        m_SpriteGoButton.Update();
        
        m_GoText.color = m_LetterColorGray;
        
        m_ColliderGo.SetActive(false);
        
        if (!isCounter)
        {
            m_ChooseAttackText.text = LanguageManager.GetText(m_LabelChooseAttackID);
            m_ChooseAttackSprite.color = m_colorAttack;
        }
        else
        {
            m_ChooseAttackText.text = LanguageManager.GetText(m_LabelChooseCounterID);
            m_ChooseAttackSprite.color = m_colorCounter;
        }
        
        // Starts at the budget and ends as the cheapest cost among the weapons.
        m_MinStamina = m_MaxEnergy;         

        for (int i = 0; i < m_Weapons.Count; i++)
        {
            
            WeaponInfoPanel wip = m_Weapons[i];
            if(isCounter)
            {
                // A counter uses a different cost table than an attack, so the same weapon can
                // cost a different amount in each mode.
                wip.m_staminaRequired = CustomItem.EnergyConsumptionCounter(m_DataWeapons[i].m_weaponType);
            }
            else
            {
                wip.m_staminaRequired = CustomItem.EnergyConsumption(m_DataWeapons[i].m_weaponType);
            }

            if (wip.m_staminaRequired < m_MinStamina)
            {
                m_MinStamina = wip.m_staminaRequired;
            }

            wip.m_EnergyText.text = m_LabelenergyTranslate + " " + wip.m_staminaRequired;
            wip.ResetHits();
            wip.m_SpriteAttack.color = m_ColorButtonGray;
            wip.m_SpriteAttack.Update();
            m_SpriteGoButton.color = m_ColorButtonGray;
            m_GoText.color = m_LetterColorGray;
            m_ColliderGo.SetActive(false);
                        
            // A weapon costing more than the whole budget stays gray with its button disabled, so
            // no press can reach it.
            if (wip.m_staminaRequired <= m_MaxEnergy)
            {
                // m_TotalStamina is only zeroed inside this branch, so it stays as it was if no
                // weapon is affordable.
                m_TotalStamina = 0;
                wip.m_ColliderButton.m_IsEnableButton = true;
                wip.m_ColliderButton.target = gameObject;
                wip.m_isActive = true;
                wip.ResetHits();
                wip.m_WeaponNameText.color = Color.white;
                wip.m_WeaponNameSprite.color = m_ColorButtonBeige;
                wip.m_EnergyText.color = m_LetterColorNormal;
                wip.m_EnergySprite.color = m_ColorButtonBeige;
                wip.m_HITSprite.color = m_ColorButtonWhite;
                wip.m_HITText.color = m_LetterColorNormal;
                wip.m_isNotHit = false;
                ResetBar();
            }
            else
            {
                wip.m_WeaponNameText.color = m_LetterColorGray;
                wip.m_WeaponNameSprite.color = m_ColorButtonGray;
                wip.m_EnergyText.color = m_LetterColorGray;
                wip.m_EnergySprite.color = m_ColorButtonGray;
                wip.m_HITSprite.color = m_ColorButtonGray;
                wip.m_HITText.color =  m_LetterColorGray;
                wip.m_isActive = false;
                wip.m_isNotHit = false;
                wip.m_ColliderButton.m_IsEnableButton = false;
            }
            
        }
        
        m_SelectedList.Clear();
        
        UpdateBar();

        m_UIScrollView.ResetPosition();
    }

    /// <summary>
    /// Receives the id of whichever collider button targeted this object: "Back", "Go", or a weapon
    /// index set in Start.
    /// </summary>
    void OnButtonPress(string id)
    {
        if (id == "Back")
        {
            // Back drops every hit, refunds all energy and returns control to the enemy chooser.
            m_TotalStamina = 0;
            
            for (int i = 0; i < m_Weapons.Count; i++)
            {
                if (m_Weapons[i].m_isActive)
                {
                    m_Weapons[i].ResetHits();
                    m_Weapons[i].m_SpriteAttack.color = m_ColorButtonGray;
                    m_Weapons[i].m_HITSprite.color = m_ColorButtonWhite;
                    m_Weapons[i].m_HITText.color = m_LetterColorNormal;
                }
            }
            
            ResetBar();

            m_SpriteGoButton.color = m_ColorButtonGray;
            m_GoText.color = m_LetterColorGray;

            m_ColliderGo.SetActive(false);
            m_SelectedList.Clear();
            m_ChooseEnemy.SetActive(true);
            gameObject.SetActive(false);
        }
        else if (id == "Go")
        {
            // Go does nothing until at least one weapon has a hit.
            if (m_SelectedList.Count > 0)
            {
                PanelsManager.s_actionsList.Clear();
                for (int i = 0; i < m_SelectedList.Count; i++)
                {
                    // Each weapon's name is queued once per hit; for example, two hits on A then
                    // one on B queue A, A, B.
                    for (int j = 0; j < m_SelectedList[i].Hit; j++)
                    {
                        PanelsManager.s_actionsList.Add(m_SelectedList[i].m_WeaponFullName);
                    }
                }
                // Passes the energy left after the chosen attacks on to the panels manager.
                GameManager.s_current.m_panelsManager.m_CurrentEnergy = m_MaxEnergy - m_TotalStamina;
                GameManager.ProcessMessageEvent("Go");
            }
        }
        else
        {
            int weaponId = int.Parse(id);
            
            int temporalStamina = m_MaxEnergy - m_TotalStamina;
  
            // Presses on inactive (unaffordable) weapons are ignored.
            if (m_Weapons[weaponId].m_isActive)
            {
                // Si el item ha estat pulsat per treure el HIT
                if (m_Weapons[weaponId].m_isNotHit)
                {
                    m_Weapons[weaponId].m_SpriteAttack.color = m_ColorButtonGray;
                    // Refunds every hit at once; for example, three hits at cost 3 give 9 back.
                    m_TotalStamina -= m_Weapons[weaponId].m_staminaRequired * m_Weapons[weaponId].Hit;
                    m_Weapons[weaponId].ResetHits();
                    m_Weapons[weaponId].m_isNotHit = false;
                    m_SelectedList.Remove(m_Weapons[weaponId]);
                }
                // Si tenim energia i el item no esta a 3 hits
                else if (m_TotalStamina + m_Weapons[weaponId].m_staminaRequired <= m_MaxEnergy
                         && m_Weapons[weaponId].Hit < 3)
                {
                    m_TotalStamina += m_Weapons[weaponId].m_staminaRequired;
                    
                    if (m_Weapons[weaponId].Hit == 0)
                    {
                        m_SelectedList.Add(m_Weapons[weaponId]);
                    }
                    
                    m_Weapons[weaponId].Hit++;
                    
                    if (m_Weapons[weaponId].m_SpriteAttack.color == m_ColorButtonGray)
                    {
                        m_Weapons[weaponId].m_SpriteAttack.color = m_ColorButtonWhite;
                    }
                }
                else if (m_Weapons[weaponId].Hit == 3)
                {
                    m_Weapons[weaponId].m_SpriteAttack.color = m_ColorButtonGray;
                    m_TotalStamina -= m_Weapons[weaponId].m_staminaRequired * m_Weapons[weaponId].Hit;
                    m_Weapons[weaponId].Hit++;
                    m_SelectedList.Remove(m_Weapons[weaponId]);
                }

                temporalStamina = m_MaxEnergy - m_TotalStamina;
                // Mirem quins items cal descartar
                for (int i = 0; i < m_Weapons.Count; i++)
                {
                    if (m_Weapons[i].m_staminaRequired > temporalStamina
                        && !m_Weapons[i].m_isNotHit)
                    {
                        if (m_Weapons[i].Hit > 0)
                        {
                            m_Weapons[i].ChangeClear();
                        }
                        else
                        {
                            m_Weapons[i].m_HITSprite.color = m_ColorButtonGray;
                            m_Weapons[i].m_HITText.color = m_LetterColorGray;
                        }
                        m_Weapons[i].m_isNotHit = true;
                    }
                    else if (m_Weapons[i].m_staminaRequired <= temporalStamina
                        && m_Weapons[i].m_isNotHit)
                    {
                        if (m_Weapons[i].Hit < 3)
                        {
                            m_Weapons[i].ChangeHit();
                        }
                        m_Weapons[i].m_HITSprite.color = m_ColorButtonWhite;
                        m_Weapons[i].m_HITText.color = m_LetterColorNormal;
                        m_Weapons[i].m_isNotHit = false;
                    }
                }

                // The Go button is enabled only while something is selected; the gray-color check
                // keeps it from being re-enabled on every press.
                if (m_SelectedList.Count == 0)
                {
                    m_SpriteGoButton.color = m_ColorButtonGray;
                    m_GoText.color = m_LetterColorGray;
                    m_ColliderGo.SetActive(false);
                }
                else if (m_SpriteGoButton.color == m_ColorButtonGray)
                {
                    m_SpriteGoButton.color = m_ColorButtonWhite;
                    m_GoText.color = m_LetterColorNormal;
                    m_ColliderGo.SetActive(true);
                }
                
                
                UpdateBar();
            }
        }
    }

    void ResetBar()
    {
        // Sets both bars back to full width.
        m_StaminaBar.localScale = new Vector3(m_BarMaxScale,
                                              m_StaminaBar.localScale.y,
                                              m_StaminaBar.localScale.z);

        m_StaminaBarGray.localScale = new Vector3(m_BarMaxScale,
                                               m_StaminaBarGray.localScale.y,
                                               m_StaminaBarGray.localScale.z);
    }

    /// <summary>
    /// Sets the yellow bar to the remaining share of the maximum stamina: scale = Lerp(0.01, full,
    /// (m_MaxEnergy - m_TotalStamina) / m_MaxStamina). For example, 15 remaining out of 20 gives t
    /// = 0.75, and Lerp clamps t to the range 0..1.
    /// </summary>
    void UpdateBar()
    {
        float nextScaleValue = 0;
        float oldScaleValue = m_StaminaBar.localScale.x;
        
        nextScaleValue = Mathf.Lerp(0.01f, m_BarMaxScale, (float)(m_MaxEnergy - m_TotalStamina) / m_MaxStamina);


        if (nextScaleValue == oldScaleValue)
        {
            return;
        }

        m_StaminaBar.localScale = new Vector3(nextScaleValue,
                                              m_StaminaBar.localScale.y,
                                              m_StaminaBar.localScale.z);

        // The gray bar keeps the larger of the old and new widths, so after spending energy it
        // still shows the part just used behind the yellow bar.
        m_StaminaBarGray.localScale = new Vector3(oldScaleValue > nextScaleValue ? oldScaleValue : nextScaleValue,
                                                  m_StaminaBarGray.localScale.y,
                                                  m_StaminaBarGray.localScale.z);
        
    }

}
