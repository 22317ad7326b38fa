/*
 * Shows a weapon's name, energy cost and a three-part hit bar. Init must run first: it takes the
 * bar's full width and a third of it per hit, then resets. Setting Hit resizes and recolors the
 * bar; at 3 the label switches to ClearName, and any value above 3 wraps back to 0 with HitName.
 */
using UnityEngine;

public class WeaponInfoPanel : MonoBehaviour {

    // Name of weapon
	public string m_WeaponFullName;

	public UILabel m_WeaponNameText;
	public UISprite m_WeaponNameSprite;


	public UISprite m_WeaponImageSprite;
	public Transform m_WeaponNameSpriteTransform;

    // Energy cost
    public UILabel m_EnergyText;
  public UISprite m_EnergySprite;
    

    // HIT name and num hits
    public UILabel m_HITText;
	public UISprite m_HITSprite;
    public Transform m_BarHitTransform;
    public float m_scaleOneSectionBarHitX;
    private float m_TotalScaleBarHitX;
    public UISprite m_SpriteBarHit;
    public Color[] m_ColorBarHit; 
    public UISprite m_SpriteAttack;


    private string m_TranslateHit = string.Empty;
    private string m_TranslateClear = string.Empty;
    
    public int m_staminaRequired;
    public bool m_isActive;
    public bool m_isNotHit;
    public ColliderButton m_ColliderButton;

    public void Init()
    {
        m_TotalScaleBarHitX = m_BarHitTransform.localScale.x;
        // Example: a full width of 300 gives 100 per hit, so Hit 2 draws 200.
        m_scaleOneSectionBarHitX = m_TotalScaleBarHitX/3;
        ResetHits();
    }

    private int m_numHit = 0;
    public int Hit{
        get{return m_numHit;}
        set{
            m_numHit = value;
            if (m_numHit == 3)
            {
                m_HITText.text = ClearName;
            }
            else if (m_numHit > 3)
            {
                // Wraps to 0 here, so the bar below empties.
                m_numHit = 0;
                m_HITText.text = HitName;
            }
            BarHitModify();
        }
    }

    private void BarHitModify()
    {
        float newScale = 0f;
        if (Hit > 2)
        {
            newScale = m_TotalScaleBarHitX;
        }
        else
        {
            newScale = m_scaleOneSectionBarHitX*Hit;
        }

        // At 0 hits the width becomes 0.001 rather than 0, keeping the scale non-zero.
        m_BarHitTransform.localScale = new Vector3(Mathf.Max(0.001f, newScale), 
                                                    m_BarHitTransform.localScale.y, 
                                                    m_BarHitTransform.localScale.z);
        if (Hit>0)
        {
            // Hit runs 1 to 3 here, so m_ColorBarHit needs at least three colors.
            m_SpriteBarHit.color = m_ColorBarHit[Hit-1];
            
        }
    }

    public void ResetHits()
    {
            m_HITText.text = HitName;
        Hit = 0;
    }

    public void ChangeClear()
    {
        m_HITText.text = ClearName;
    }

    public void ChangeHit()
    {
        m_HITText.text = HitName;
    }

    public string HitName
    {
        get { return m_TranslateHit; }
        set { m_TranslateHit = value; }
    }

    public string ClearName
    {
        get { return m_TranslateClear; }
        set { m_TranslateClear = value; }
    }
}
