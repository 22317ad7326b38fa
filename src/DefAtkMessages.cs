using UnityEngine;

/*
 * Clase simple, de panel de aviso que se abre cuando
 * Se pulsa el botón ataque o defensa, recibe un texto por parámetro y lo muestra
 */	
public class DefAtkMessages : MonoBehaviour
{
    //Indicador de posición para ocultar y mostrar su ventana
    private Vector3 m_initialPosition;

    //Texto que se le pasará en tiempo de ejecución
    public string m_IDMessage;
    
    /// <summary>
    /// Simple notice panel. Its text is set once in Start and stays the same afterwards.
    /// </summary>
    public UILabel m_messageLabel;
    void Start()
    {
        //Almacenamos la posición inicial
        m_initialPosition = transform.position;
        // Hidden at start; its position is kept so Deactive can restore it.
        gameObject.SetActive(false);
        
        m_messageLabel.text = LanguageManager.GetText(m_IDMessage);
	}
    
    //Oculta el panel y lo devuelve a su poisición inicial
    public void Deactive()
    {
        transform.position = m_initialPosition;
        gameObject.SetActive(false);
    }
}
