/*
 * Drives one combat-item row in a menu: name, icon, quantity, use text and description, plus a
 * greyed-out state and a raised-depth state. Two Granade records hold individual and group data;
 * ChangeInformationIndividual or ChangeInformationGroup copies one into the shared widgets and
 * picks the enabled or disabled look from its m_isActive flag. SetInfomation updates a stored
 * quantity and disables the row when it reaches zero. Augment raises or lowers every widget's
 * depth by 30, and IsAugment stops the shift from being applied twice. Awake must run first,
 * because both looks take the name sprite's colour from the value it saves.
 */
using UnityEngine;

public class ItemInfoPanel : MonoBehaviour
{
    #region Members
    public UILabel              m_ItemNameText;
    public UISprite             m_SpriteName;
    public UILabel              m_QuantityText;
    public UILabel              m_UseText;
    public UISprite             m_UseSprite;
    public UISprite             m_ItemBackgroundSprite;
    public UISprite             m_ItemIconSprite;
    public ColliderButton       m_colliderbutton;
    public UILabel              m_DescriptionText;
    public Granade              m_GranadeInfoInd;
    public Granade              m_GranadeInfoGroup;
    /// <summary>
    /// True while depths are raised; setting it by hand makes the next Augment call skip or double
    /// the shift.
    /// </summary>
    public bool                 IsAugment;

    /// <summary>
    /// Name sprite colour saved in Awake; it is the base for both the enabled and the disabled
    /// look.
    /// </summary>
    private Color               myColor;
    #endregion

    /// <summary>
    /// Data for one item entry; m_isActive starts true, and in this class only SetInfomation clears
    /// it.
    /// </summary>
    public class Granade
    {
        public string              m_nameItem;
        public int                 m_quantity;
        public string              m_descGranade;
        public string              m_GranadeType;
        /// <summary>
        /// Its enum name is also used as the icon's sprite name.
        /// </summary>
        public DataCombatItems.CombatItemsType  m_CombatItemsType;
        public bool                m_isActive = true;
    }

    public void Awake()
    {
        myColor = m_SpriteName.color;
    }

    public void Augment( bool doit )
    {
        if ( doit)
        {
            // The guard stops repeated calls from stacking another 30 each time, so one raise is
            // always undone by exactly one lowering.
            if(IsAugment)
                return;
            m_ItemNameText.depth += 30;
            m_QuantityText.depth += 30;
            m_UseText.depth += 30;
            m_SpriteName.depth += 30;
            m_ItemBackgroundSprite.depth += 30;
            m_UseSprite.depth += 30;
            // The description and icon are shifted only when an icon sprite is assigned.
            if (m_ItemIconSprite != null)
            {
                m_DescriptionText.depth += 30;
                m_ItemIconSprite.depth += 30;
            }
            IsAugment = true;

        }
        else
        {
            if(!IsAugment)
                return;
            m_ItemNameText.depth -= 30;
            m_QuantityText.depth -= 30;
            m_UseText.depth -= 30;
            m_SpriteName.depth -= 30;
            m_ItemBackgroundSprite.depth -= 30;
            m_UseSprite.depth -= 30;
            if (m_ItemIconSprite != null)
            {
                m_DescriptionText.depth -= 30;
                m_ItemIconSprite.depth -= 30;
            }
            IsAugment = false;
        }
    }

    #region Methods
    public void DisabledItem(Color letterGray, Color gray)
    {
        m_ItemNameText.color = letterGray;
        m_QuantityText.color = letterGray;
        m_UseText.color = letterGray;
        // Subtracts gray from the saved name colour per channel; for example (0.9, 0.6, 0.4) minus
        // (0.2, 0.2, 0.2) gives (0.7, 0.4, 0.2).
        m_SpriteName.color = new Color(myColor.r - gray.r,
            myColor.g - gray.g,
            myColor.b - gray.b, 255);
        m_ItemBackgroundSprite.color = gray;
        m_UseSprite.color = gray;
        // Marks the row's button as disabled; EnabledItem sets it back.
        m_colliderbutton.m_IsEnableButton = false;
        if (m_ItemIconSprite != null)
        {
            m_DescriptionText.color = letterGray;
            m_ItemIconSprite.color = gray;
        }
    }

    public void EnabledItem()
    {
        // Restores fixed colours, except for the name sprite, which returns to the colour saved in
        // Awake.
        m_ItemNameText.color = Color.white;
        m_QuantityText.color = Color.black;
        m_UseText.color = Color.black;
        m_SpriteName.color = myColor;
        m_ItemBackgroundSprite.color = Color.white;
        m_UseSprite.color = Color.white;
        m_colliderbutton.m_IsEnableButton = true;
        if (m_ItemIconSprite != null)
        {
            m_DescriptionText.color = Color.black;
            m_ItemIconSprite.color = Color.white;
        }
    }

    public void ChangeInformationIndividual(Color letterGray, Color gray, string use)
    {
        m_ItemNameText.text = m_GranadeInfoInd.m_nameItem;
        // m_ItemIconSprite must be assigned here, because it is used without the null check that
        // the look methods make.
        m_ItemIconSprite.spriteName = m_GranadeInfoInd.m_CombatItemsType.ToString();
        m_QuantityText.text = "x " + m_GranadeInfoInd.m_quantity;
        m_DescriptionText.text = m_GranadeInfoInd.m_descGranade;
        m_UseText.text = use;
        // The stored flag decides the look, so a record with quantity 0 still appears enabled
        // until SetInfomation clears the flag.
        if (m_GranadeInfoInd.m_isActive == true)
        {
            EnabledItem();
        }
        else
        {
            DisabledItem(letterGray, gray);
        }
    }

    public void ChangeInformationGroup(Color letterGray, Color gray, string use)
    {
        // Writes to the same widgets as the individual version, so whichever of the two runs last
        // decides what the row shows.
        m_ItemNameText.text = m_GranadeInfoGroup.m_nameItem;
        m_ItemIconSprite.spriteName = m_GranadeInfoGroup.m_CombatItemsType.ToString();
        m_QuantityText.text = "x " + m_GranadeInfoGroup.m_quantity;
        m_DescriptionText.text = m_GranadeInfoGroup.m_descGranade;
        m_UseText.text = use;
        if (m_GranadeInfoGroup.m_isActive == true)
        {
            EnabledItem();
        }
        else
        {
            DisabledItem(letterGray, gray);
        }
    }

    public void SetInfomation(bool isindividual, int quantity, Color letterGray, Color gray)
    {
        // Only a quantity of zero changes the state; a positive quantity does not set m_isActive
        // back to true.
        if(isindividual == true)
        {
            m_GranadeInfoInd.m_quantity = quantity;
            m_QuantityText.text = "x " + m_GranadeInfoInd.m_quantity;
            // Example: quantity 0 greys the row and clears the flag, so later ChangeInformation
            // calls keep it disabled.
            if (quantity == 0)
            {
                DisabledItem(letterGray, gray);
                m_GranadeInfoInd.m_isActive = false;
            }
        }
        else if(isindividual == false)
        {
            m_GranadeInfoGroup.m_quantity = quantity;
            m_QuantityText.text = "x " + m_GranadeInfoGroup.m_quantity;
            if (quantity == 0)
            {
                DisabledItem(letterGray, gray);
                m_GranadeInfoGroup.m_isActive = false;
            }
        }
    }
    #endregion
}
