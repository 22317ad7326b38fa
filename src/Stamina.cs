/*
 * A HUD panel showing the player's energy and health as "current/max", plus level, experience and
 * an XP bar. ItemListPanel calls ResetPoints, AddPointsStamina and SetHealthAnimationPoints after
 * a pack is used, and the Pop methods restart the tweens on the health and stamina objects.
 * m_maxEnergy is taken from the current energy when Start runs and serves afterwards as both label
 * maximum and clamp.
 */
using UnityEngine;

public class Stamina : MonoBehaviour
{
    public UILabel m_staminaTextLabel;
    public UILabel m_healthTextLabel;
    public UILabel       m_levelLabel;
    public UILabel       m_experienceLabel;
    public UILabel       m_expDescLabel;
    public string        m_expDescId;
    public Transform     m_spriteStamina;
    
    private float   m_barMaxScale;
    private int     m_maxEnergy;
    
    public Vector3 m_initialPosition;
    public GameObject m_health, m_stamina;
    
    
    public void Start()
    {
        // The stamina sprite's starting width is the full-bar scale that UpdateBar interpolates
        // toward.
        m_barMaxScale = m_spriteStamina.localScale.x;
        m_expDescLabel.text = LanguageManager.GetText(m_expDescId);
        
        
        SetLevel();
        SetExperiencie();
        
        SetStaminaPoints();
        SetHealthPoints((int)System.Math.Ceiling((double)Player.CurrentHealth));
        UpdateBar();
        
        m_initialPosition = transform.position;
        
        gameObject.SetActive(false);
        
        // Energy at this moment becomes the maximum for every later label and clamp.
        m_maxEnergy = GameManager.s_current.m_panelsManager.m_CurrentEnergy;

        m_stamina.SetActive(true);
        
    }
    
    public void Deactive()
    {
        transform.position = m_initialPosition;
        gameObject.SetActive(false);
    }

    public void ResetPoints()
    {
        SetStaminaPoints();
        // Health is rounded up for display: 7.2 becomes 8.
        SetHealthPoints((int)System.Math.Ceiling((double)Player.CurrentHealth));
    }
    
    public void SetStaminaPoints()
    {
        m_staminaTextLabel.text = GameManager.s_current.m_panelsManager.m_CurrentEnergy + "/" + m_maxEnergy;
    }

    /// <summary>
    /// Adds to the shared energy and clamps at the maximum: with max 10, current 8 and 5 points,
    /// energy ends at 10.
    /// </summary>
    public void  AddPointsStamina(int points)
    {
        GameManager.s_current.m_panelsManager.m_CurrentEnergy+=points;
        
        if( GameManager.s_current.m_panelsManager.m_CurrentEnergy > m_maxEnergy)
            GameManager.s_current.m_panelsManager.m_CurrentEnergy = m_maxEnergy;
		
		SetStaminaAnimationPoints();
    }
    
    public void SetStaminaAnimationPoints()
    {
        SetStaminaPoints();
        PopStamina();
    }
    
    public void SetHealthPoints(int points)
    {
        double maxHealth = System.Math.Ceiling(Player.GetMaxHealth);
        m_healthTextLabel.text = points + "/" + (int)maxHealth;
    }
    
    public void SetHealthAnimationPoints()
    {
        SetHealthPoints((int)System.Math.Ceiling((double)Player.CurrentHealth));
        PopHealth();
    }

    
    void SetLevel()
    {
        string player = Player.GetPlayerLevel().ToString();
        m_levelLabel.text =  player;
        
    }

    void SetExperiencie()
    {
        m_experienceLabel.text = Player.GetCurrentXpToNextLevel.ToString();
    }
    
    /// <summary>
    /// XP maps linearly from width 0.01 to the full scale, so the bar never collapses to zero; with
    /// full scale 200 and half the XP it is about 100.
    /// </summary>
    void UpdateBar()
    {
        float l_updatedScale = Mathf.Lerp(0.01f, m_barMaxScale, Player.GetCurrentXpNormalized());
        m_spriteStamina.localScale = new Vector3(l_updatedScale, m_spriteStamina.localScale.y, m_spriteStamina.localScale.z);
    }
    
    /// <summary>
    /// Restarts the tween on the health object; DontRequireReceiver keeps SendMessage from logging
    /// an error when nothing on it handles the call.
    /// </summary>
    public void PopHealth()
    {
        m_health.SendMessage ("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        m_health.SendMessage ("Play", true, SendMessageOptions.DontRequireReceiver);
    }
    
    
    public void PopStamina()
    {
        m_stamina.SendMessage ("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
        m_stamina.SendMessage ("Play", true, SendMessageOptions.DontRequireReceiver);
    }
}
