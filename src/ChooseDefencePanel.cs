using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel listing the defence buttons; a defence can be chosen only when its stamina cost fits in
/// m_MaxEnergy, and the energy bar previews what would remain after the chosen one.
/// </summary>
public class ChooseDefencePanel : MonoBehaviour
{
    /// <summary>
    /// The loop in Start runs i from 1 to 4, so only the first four DefenceType values after None
    /// (Basic, Protect, Evade, Counter) get a button; m_defences needs at least four entries.
    /// </summary>
    private const int m_CountDefenceTypes = 5;

    public enum DefenceType
    {
        None = 0,
        Basic,
        Protect,
        Evade,
        Counter,
        Defense,
        Evade_Sccs,
        Defense_Sccs,
        Defense_Fail,
        Evade_Fail
    }

    public GameObject m_chooseCounterAttack;
    private Transform m_StaminaBarTransform;
    private Transform m_StaminaBarGrayTransform;
    private float m_StaminabarMaxScale = 1.184518f;
    public int m_MaxEnergy;
    private int m_MaxStamina;

    //Indicador de posición para ocultar y mostrar su ventana
    private Vector3 m_initialPos;

    //Factor de escala para calcular el largo que poner en el sprite
    private float m_ScaleFactorXSpriteButton = 0.075f;

    //Espacio que queda tras finalizar el texto
    private float m_SpaceAfterText = 0.25f;

    //Defensa seleccionada para lanzar luego
    private DefenceInfoPanel m_selected;

    //Lista que almacena las defensas
    public List<DefenceInfoPanel> m_defences;

    //UI elements
    public GameObject m_ColliderGo;
    public UISprite m_SpriteGoButton;
    public UILabel m_GoText;
    public UILabel m_ChooseDefenceText;
    public UILabel m_AvailableEnergyText;

    // Color de la letra e imagen cuando está apagado
    public Color m_ColorButtonGray;
    // Color de la letra cuando está normal
    public Color m_ColorButtonWhite;
    // color de la imagen cuando está edisponible
    public Color m_ColorButtonBeige;

    // Color de la letra normal
    public Color m_LetterColorGray;
    // Color de la letra normal
    public Color m_LetterColorNormal;

    public string m_LabelChooseDefenceID = string.Empty;
    public string m_LAbelAvailableEnergyID = string.Empty;
    public string m_ButtonGoID = string.Empty;

    //Identificadores base para los distintos tipos de ataque 
    private string m_LabelNameDefenceID = "battle_btn_";

    public string m_ButtonUseID = string.Empty;
    public string m_ButtonRemoveID = string.Empty;
    public string m_LabelEnergyID = string.Empty;

    private string m_translateUseID = string.Empty;
    private string m_translateRemoveID = string.Empty;

    void Start()
    {
        // Stamina is the divisor for the bar fraction in UpdateBar, so a zero here gives a
        // division by zero in float, not an exception.
        m_MaxStamina = (int)Player.GetMaxStamina;

        //Obtenemos las barras
        m_StaminaBarGrayTransform = transform.FindChild("Energy/BarEnergy/sprite_box_gray");
        m_StaminaBarTransform = transform.FindChild("Energy/BarEnergy/sprite_box_yellow");

        //Obtenemos la escala máxima de las barras
        m_StaminabarMaxScale = m_StaminaBarTransform.localScale.x;
        
        //seteo a null la defensa seleccionada
        m_selected = null;
        m_GoText.text = LanguageManager.GetText(m_ButtonGoID);
        
        //Seteamos la etiqueta de la energía disponible
        m_ChooseDefenceText.text = LanguageManager.GetText(m_LabelChooseDefenceID);
        m_AvailableEnergyText.text = LanguageManager.GetText(m_LAbelAvailableEnergyID);

        m_translateUseID = LanguageManager.GetText(m_ButtonUseID);
        m_translateRemoveID = LanguageManager.GetText(m_ButtonRemoveID);

        Transform attackScroll = transform.FindChild("ScrollAttack");

        // Button i-1 gets type i, because None is 0 and has no button.
        for (int i = 1; i < m_CountDefenceTypes; ++i)
        {
            GameObject go = m_defences[i - 1].gameObject;
            go.transform.parent = attackScroll;

            DefenceInfoPanel defence = m_defences[i - 1];

            defence.SetType((DefenceType)i);

            defence.m_staminaRequired = CustomItem.EnergyConsumptionDefend(defence.type);

            // The language key is the prefix plus the lowercased enum name, for example
            // "battle_btn_evade".
            string name = LanguageManager.GetText(m_LabelNameDefenceID + defence.type.ToString().ToLower());

            defence.m_DefenceNameText.text = name;
            defence.m_EnergyText.text = LanguageManager.GetText(m_LabelEnergyID) + " " + defence.m_staminaRequired;

            Vector3 scale = defence.m_DefenceNameSpriteTransform.localScale;
            // The name plate width grows with the text length: a 6-character name gives 6 * 0.075
            // + 0.25 = 0.7.
            defence.m_DefenceNameSpriteTransform.localScale = new Vector3(name.Length * m_ScaleFactorXSpriteButton + m_SpaceAfterText, scale.y, scale.z);

            defence.m_SpriteDefend.spriteName = defence.type.ToString();
            defence.m_SpriteDefend.color = m_ColorButtonGray;

            defence.m_UseText.text = m_translateUseID;

            // The collider id is the list index as text; OnButtonPress parses it back to pick
            // m_defences[id].
            defence.m_ColliderButton.id = (i - 1).ToString();
        }

        UpdateBar();

        //Almacenamos la posición inicial
        m_initialPos = transform.position;
        // The panel starts hidden once its layout is built; ActiveDefense fills it for each turn.
        gameObject.SetActive(false);
    }

    //Oculta el panel y lo devuelve a su poisición inicial
    public void Deactive()
    {
        transform.position = m_initialPos;
        gameObject.SetActive(false);
    }

    /*
     *  Método para activar las diferentes opciones de defensa en función
     *  de la energía disponible
     */
    public void ActiveDefense()
    {
        // Each call clears any previous choice and locks Go until a defence is picked again.
        m_selected = null;
        m_SpriteGoButton.color = m_ColorButtonGray;
        m_ColliderGo.SetActive (false);

        //Comprobamos con los distintos tipos de defensa
        for (int i = 0; i < m_defences.Count ; ++i)
        {
        	DefenceInfoPanel defence = m_defences[i];
        
		    //Comprobamos la energía disponible
            if (defence.m_staminaRequired <= m_MaxEnergy)
            {
                //Almacenamos la referencia a este panel como delegado del evento del colisionador
                //seteamos el target de la llamada de cada botón
                defence.m_ColliderButton.target = this.gameObject;
                //activamos la defensa
                defence.m_isActive = true;
                m_selected = null;

                //Limpiamos las imágenes
                defence.m_DefenceNameText.color = Color.white;
                defence.m_DefenceNameSprite.color = m_ColorButtonBeige;
                defence.m_EnergyText.color = m_LetterColorNormal;
                defence.m_EnergySprite.color = m_ColorButtonBeige;
                defence.m_UseSprite.color = m_ColorButtonWhite;
                defence.m_SpriteDefend.color = m_ColorButtonGray;
                defence.m_UseText.text = m_translateUseID;
                
                defence.m_ColliderButton.gameObject.SetActive(true);
            }
            else//Si no se tiene la energia necesaria
            {
                 defence.m_DefenceNameText.color = m_LetterColorGray;
                defence.m_DefenceNameSprite.color = m_ColorButtonGray;
                defence.m_EnergyText.color = m_LetterColorGray;
                defence.m_EnergySprite.color = m_ColorButtonGray;
                defence.m_UseSprite.color = m_ColorButtonGray;
                defence.m_SpriteDefend.color = m_ColorButtonGray;
                defence.m_isActive = false;

                //Desactivamos el colisionador
                defence.m_ColliderButton.gameObject.SetActive(false);
            }
        }

        UpdateBar();
    }

    //Función delegada del evento de los botones de ataque
    private void OnButtonPress(string id)
    {	
        //Si se ha pulsado sobre el Go
        if (id == "Go")
        {
            //Y además tenemos una defensa elegida
            if(m_selected != null)
            {
           		 // Counter does not end the turn here; it hands the energy left after the counter
           		 // cost to the counter-attack panel and hides this one.
           		 if (m_selected.type == DefenceType.Counter)
            	{
            		m_chooseCounterAttack.SetActive(true);
            		ChooseAttackPuzzle newScript = m_chooseCounterAttack.GetComponent<ChooseAttackPuzzle>();
            		newScript.m_currentStamina = m_MaxEnergy - m_selected.m_staminaRequired;
            		newScript.Active(true);
            		
            		PanelsManager.s_defenceType = m_selected.type;
            		this.gameObject.SetActive(false);
				 }
				 else
				 {
				      PanelsManager.s_defenceType = m_selected.type;
            		  // Other defences store the leftover energy and send "Go" straight away.
            		  GameManager.s_current.m_panelsManager.m_CurrentEnergy = m_MaxEnergy - m_selected.m_staminaRequired;
                      GameManager.ProcessMessageEvent("Go");
				 }
            }
        }
        else//Si se ha pulsado sobre algún ID numérico
        {
            //Obtenemos su valor numérico
            int num = int.Parse (id);
            
            //SI la defensa está activa
            if (m_defences[num].m_staminaRequired <= m_MaxEnergy)
            {
                //Si tenemos algún ataque elegido y vuelve a ser pulsado
                //lo dejamos
                if(m_selected != null && m_selected == m_defences[num])
                {
                    m_SpriteGoButton.color = m_ColorButtonGray;
                    m_ColliderGo.SetActive (false);
                    m_selected.m_SpriteDefend.color = m_ColorButtonGray;
                    m_selected.m_UseText.text = m_translateUseID;
                    m_SpriteGoButton.color = m_ColorButtonGray;
                    m_selected = null;
                }

                else//Se pulsa sobre otro botón distinto                
                {	
                    //Activamos el go si estaba desactivado, sino no hacemos nada
                    if (!m_ColliderGo.activeSelf)
                    {
                        m_ColliderGo.SetActive(true);
                        m_SpriteGoButton.color = m_ColorButtonWhite;
                    }

                    //Si tenemos alguna defensa previa seleccionada
                    if (m_selected != null)
                    {
                        m_selected.m_SpriteDefend.color = m_ColorButtonGray;
                        m_selected.m_UseText.text = m_translateUseID;
                    }

                    //Asignamos la selección
                    m_selected = m_defences[num];
                    m_selected.m_SpriteDefend.color = m_ColorButtonWhite;
                    m_selected.m_UseText.text = m_translateRemoveID;
                }

                UpdateBar();
            }
        }
    }

    /// <summary>
    /// Sets the yellow bar to the energy that would remain. Example: 10 energy, cost 4, max 20
    /// gives 6/20 = 0.3 of full width.
    /// </summary>
    private void UpdateBar()
    {
        float barScale = 0;
        float currentScale = m_StaminaBarTransform.localScale.x;

        if (m_selected != null)
        {
            barScale = Mathf.Lerp(
                0,
                m_StaminabarMaxScale,
                (float)(m_MaxEnergy - m_selected.m_staminaRequired) / (float)m_MaxStamina
            );
        }
        else
        {
            barScale = Mathf.Lerp(0, m_StaminabarMaxScale, (float)m_MaxEnergy / (float)m_MaxStamina);
        }

        // An unchanged width leaves both bars untouched, so the gray bar keeps showing the
        // earlier, larger value.
        if (barScale == currentScale)
        {
            return;
        }
        
        m_StaminaBarTransform.localScale = new Vector3(barScale, m_StaminaBarTransform.localScale.y, m_StaminaBarTransform.localScale.z);
        // The gray bar takes the larger of the old and new width, so when a cost is picked it
        // shows the amount being spent behind the yellow bar.
        m_StaminaBarGrayTransform.localScale = new Vector3(currentScale > barScale ? currentScale : barScale, m_StaminaBarGrayTransform.localScale.y, m_StaminaBarGrayTransform.localScale.z);
    }
}
