using UnityEngine;

/// <summary>
/// Energy bar shared with the panels manager. UpdateBar adds points to the current energy and keeps
/// the result between 0 and max stamina.
/// </summary>
public class Energy : MonoBehaviour 
{
    public string m_LabelEnergyID = string.Empty;

	private Transform m_StaminaBar;
    private float m_BarMaxScale;
    
    public int m_MaxStamina;

	//Indicador de posición para ocultar y mostrar su ventana
    private Vector3 m_initialPosition;

	void Start()
	{
        m_MaxStamina = (int)Player.GetMaxStamina;
        m_StaminaBar = transform.FindChild("BarEnergy/sprite_box_yellow");
        
        m_Energy = gameObject;

        m_BarMaxScale = m_StaminaBar.localScale.x;
        //Almacenamos la posición inicial
        m_initialPosition = transform.position;
        gameObject.SetActive(false);
    }

    //Oculta el panel y lo devuelve a su poisición inicial
    public void Deactive()
    {
        transform.position = m_initialPosition;
        gameObject.SetActive(false);
    }
    
    
    //Muestra el panel en la posición del pivote
    public void Active()
    {
        // Passing 0 only redraws the bar from the current energy.
        UpdateBar( 0 );
        transform.position = m_pivotEnergy.position;
    }

    public Stamina m_Stamina;

    //Método que reduce el porcentaje de la barra de estamina
    public void UpdateBar(int points)
    {
        float scale = 0;

        GameManager.s_current.m_panelsManager.m_CurrentEnergy += points;

        if ( GameManager.s_current.m_panelsManager.m_CurrentEnergy > m_MaxStamina )
        {
            GameManager.s_current.m_panelsManager.m_CurrentEnergy = m_MaxStamina;
        }

        // With the clamp above, the energy stays between 0 and m_MaxStamina; overflow beyond the
        // maximum is dropped, not stored.
        GameManager.s_current.m_panelsManager.m_CurrentEnergy = Mathf.Max(0,GameManager.s_current.m_panelsManager.m_CurrentEnergy );

        // The bar never drops below 0.01. Example: 5 of 20 energy gives Lerp(0.01, max, 0.25).
        scale = Mathf.Lerp( 0.01f, m_BarMaxScale, (float)GameManager.s_current.m_panelsManager.m_CurrentEnergy/ (float)m_MaxStamina );

        m_StaminaBar.localScale = new Vector3( scale, m_StaminaBar.localScale.y, m_StaminaBar.localScale.z);

        if( m_Stamina != null )
        {
            m_Stamina.SetStaminaPoints( );
        }

        // The bar plays its pop animation again on every update, even when nothing changed.
        PopEnergy();
    }

    public Transform m_pivotEnergy;
    private GameObject m_Energy;

    public void PopEnergy( )
    {
        // The tween is reset before playing so it starts from the beginning each time.
        m_Energy.SendMessage("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
        m_Energy.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);
    }
}
