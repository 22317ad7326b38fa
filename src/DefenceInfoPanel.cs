using UnityEngine;

/*
 * Estructura de datos que almacena cada una de las defensas
 * con sus textos, sprites, tipo, estamina requerida y botón
 */

public class DefenceInfoPanel : MonoBehaviour
{
    //Etiquetas para el nombre, puntos y valor
    public UILabel m_DefenceNameText;
    //SPrites de los datos del panel
    public UISprite m_DefenceNameSprite;
    public Transform m_DefenceNameSpriteTransform;

    public UILabel m_EnergyText;
    public UISprite m_EnergySprite;

    public UILabel m_UseText;
    public UISprite m_UseSprite;

    /// <summary>
    /// Shows the selection state: white when selected, gray otherwise, as set by
    /// ChooseDefencePanel.
    /// </summary>
    public UISprite m_SpriteDefend;

    //referencia al tipo de defensa
    public ChooseDefencePanel.DefenceType type;

    //STAMINA requerida
    public int m_staminaRequired;

    //bool para saber si está activo
    public bool m_isActive;

    //Problemas con los colliders al instanciar los quads
    //en todos los casos se selecciona el último, por lo que todos
    //los demás quedan anulados, además de no pulsarse BIEN
    public ColliderButton m_ColliderButton;


    /// <summary>
    /// Called once per button in ChooseDefencePanel.Start, which sets the type by the button's
    /// index.
    /// </summary>
    public void SetType(ChooseDefencePanel.DefenceType newType)
    {
        type = newType;
    }
}
