using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel for picking an enemy. Each enemy frame shows its stats and a portrait rendered from that
/// enemy's front camera. In takeover mode, picking an enemy uses a grenade instead of opening the
/// attack panel.
/// </summary>
public class ChooseEnemyPanel : MonoBehaviour
{
    // Panel para escoger un ataque hacia el Player
    public GameObject m_ChooseAttack;

    // Textos de la apertura de panel
    public string m_LevelLanguageId;
    public string m_AttackLanguageId;
    public string m_DefenceLanguageId;
    public string m_ChooseEnemyLanguageId;

    // Etiquetas de cabecera
    public UILabel m_ChooseEnemylabel;

    //Booleano que indica si el panel es utilizado para distracción
    public bool m_isTakeOver;
    //Entero que indica la granada utilizada
    public int m_indexGranade;

    // Información de una ventana de enemigo
    public List<EnemyInfoPanel> m_EnemyFrames;

    // Vector con los enemigos activos
    private GameEnemy[] m_Enemies;

    //Posición inicial para ocular el panel fuera de cámara
    private Vector3 m_initialPosition;

    // Cámara para mostrar los modelos de los enemigos
    public Camera m_enemyCamera;

    // Propiedades e la cámara
    public int m_CameraFOV = 110;

    // Datos mostrados recuperados
    private string m_levelID;
    private string m_attackID;
    private string m_defenceID;
    private string m_chooseEnemyID;

    //Valor máximo de la barra de vida del primer enemigo
    //mediante esto sabemos el valor máximo del resto
    private float m_initialLocalXScale;

    // Botón para regresar al panel anterior
    public GameObject m_buttonReturn;

    public GameObject TutorialArrow;

    public int TutoCurrentPart;
    public GameObject TutoBlack;
    
    public GameObject TutoExpToShow;
	public LabelLanguageSetter TutoLabelExp;
	
    public LabelLanguageSetter TutoLabelArrow;

    public bool TutoDontMoveBar;

    public string TutoTextChosePolice             = "Chose the police";
    public string TutoTextStealthAttack           = "During this attack you are going to land full damage!";
    public string TutoTextFirstEnemy              = "Use the granade on the first enemy!";
	
	
	
	/// <summary>
	/// Toggles either the explanation label or the arrow label and sets its text id; an empty id is
	/// passed when hiding.
	/// </summary>
	void TutoTextActive(bool doit, string textToShow="", bool useArroLabel = false)
	{
		if(!useArroLabel)
		{
			TutoExpToShow.SetActive(doit);
			TutoLabelExp.LabelID = textToShow;
		    TutoLabelExp.SetNewText(string.Empty);
		}
		else
		{
			TutorialArrow.SetActive(doit);
			TutoLabelArrow.LabelID = textToShow;
		    TutoLabelArrow.SetNewText(string.Empty);
		}
	    
	}
	
    private void Start()
    {
        TutoBlack.SetActive(false);
        TutoTextActive(false, string.Empty, true);
        TutoTextActive(false, string.Empty, false);
        // Obtenemos el texto de identificación de cada label
        m_levelID = LanguageManager.GetText(m_LevelLanguageId);
        m_attackID = LanguageManager.GetText(m_AttackLanguageId);
        m_defenceID = LanguageManager.GetText(m_DefenceLanguageId);
        m_chooseEnemyID = LanguageManager.GetText(m_ChooseEnemyLanguageId);
        // Título
        m_ChooseEnemylabel.text = m_chooseEnemyID;
        
        //Almacenamos la posición inicial del panel
        m_initialPosition = transform.position;
        gameObject.SetActive(false);
		
		// Seteamos el campo de visión de la cámara
        m_CameraFOV = 20;
        // Obtenemos el valor máximo de la barra de vida de los enemigos
        m_initialLocalXScale = m_EnemyFrames[0].m_LineHealth.localScale.x;
        
        //Ignoramos capa de los enimigos
        m_enemyCamera.cullingMask = ~( 1 << 1 );
        GameSettingsManager.isFirstTimeShowArrows = false;
        
        // Arrow hints are shown only for the first confrontation of mission01.
        if (GameSettingsManager.currentMission == "mission01" && GameSettingsManager.currentConfrontation == 0)
        {
            GameSettingsManager.isFirstTimeShowArrows = true;
        }
    }

    /*
     * Método para ocular y volver a mover el panel a su
     * posición inicial fuera de cámara
     */
    public void Deactive()
    {
        transform.position = m_initialPosition;
        gameObject.SetActive(false);
    }

    //Método privado para obtener los enemigos activos y activar sus componentes
    private void GetActiveEnemies()
    {
        // The array matches the active-enemy count, but dead enemies leave a null slot.
        m_Enemies = new GameEnemy[GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies.Count];

        for(int i = 0; i < m_Enemies.Length; ++i)
        {
        	if(GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies[i].CurrentState != NVAgentBehaviour.AgentState.Dead)
        	{
            	m_Enemies[i] = GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies[i].GameEnemy;
			}
        }

        //Seeteamos los enemigos activos
        for(int i = 0; i < m_EnemyFrames.Count; ++i)
		{
        	if(i < m_Enemies.Length)
        	{
        	    m_EnemyFrames[i].gameObject.SetActive(true);
        	    
                //Desactivamos los colliders de las ventanas de los enemigos
                if (GameSettingsManager.isFirstTimeShowArrows)
                {
                    // While arrows are shown only the first frame can be pressed; the other
                    // colliders stay off.
                    if (i != 0)
                    {
                        m_EnemyFrames[i].m_colliderbutton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_EnemyFrames[i].m_colliderbutton.gameObject.SetActive(true);
                }
                
                if (GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 1 && GameSettingsManager.TutorialGranade)
                {
                    // In step 4 of the grenade tutorial only the first enemy can be picked.
                    if (TutoCurrentPart == 4)
                    {
                        if (i != 0)
                        {
                            m_EnemyFrames[i].m_colliderbutton.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_EnemyFrames[i].m_colliderbutton.gameObject.SetActive(true);
                    }    
                }
                
            }
        	else
        	{
        		m_EnemyFrames[i].gameObject.SetActive(false);
			}
		}
    }
    
    /*
     * Método al que debemos llamar para obtener los modelos de los enemigos
     * en escena antes de ser mostrados, se obtienen sus stats y
     * se crean unas texturas renderizadas que van al quad de cada enemigo
     */
    public void CreateAndShowEnemiesInfo()
    {
        // Back is blocked only in tutorial step 3; every other call unblocks it.
        GranadeCantGoBack = false;
    	TutoBlack.SetActive(false);
        TutoTextActive(false, string.Empty, true);
        TutoTextActive(false, string.Empty, false);
        if (GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 1 && GameSettingsManager.TutorialGranade)
        {
            // Tutorial steps advance on each opening: step 0 shows the stealth hint, and step 3
            // forces the grenade onto the first enemy and disables the way back.
            if (TutoCurrentPart == 0)
            {
                TutoTextActive(true, TutoTextStealthAttack, false);

                GameSettingsManager.TutorialTCBackButton = true;
                GameSettingsManager.TutorialChoosePanelBackButton = false;

                TutoCurrentPart++;
            }
            else if (TutoCurrentPart == 3)
            {
                TutoTextActive(true, TutoTextFirstEnemy, true);

                m_buttonReturn.SetActive(false);

                // The button named "Button(Clone)" under the parent has its collider turned off,
                // so only the enemy frames can be pressed during the hint.
                Transform t = transform.parent.FindChild("Button(Clone)");

                if (t != null)
                {
                    t.collider.enabled = false;
                }

                TutoBlack.SetActive(true);

                GameSettingsManager.TutorialChoosePanelBackButton = false;
                GranadeCantGoBack = true;
                TutoCurrentPart++;
            }
        }
        if (GameSettingsManager.isFirstTimeShowArrows)
        {
            TutoTextActive(true, TutoTextChosePolice, true);
            Transform t = transform.parent.FindChild("Button(Clone)");
            if (t != null)
            {
                t.collider.enabled = false;
            }
            m_buttonReturn.SetActive(false);
            TutoBlack.SetActive(true);            
        }
        // Frames are filled in a coroutine, because rendering needs to wait for frame ends.
        StartCoroutine(CreateEnemyInfos());
    }

    //Método para crear la información de cada enemigo
    public IEnumerator CreateEnemyInfos()
    {
        //El orden es importante en la realización de las llamadas
        //en este caso hacemos que los renderice de uno en uno, ya que
        //si tomamos 4 fotos seguidas, todas son iguales, en lugar de que cada
        //texturas sea una foto de un enemigo
        GetActiveEnemies();

        // ResetEnemiesFrames always returns true, so the coroutine always waits one frame after
        // resetting the bars.
        if (ResetEnemiesFrames())
        {
            yield return 0;
        }
            
        //Activamos la cámara para tomar las fotos de cada enemigo
        m_enemyCamera.gameObject.SetActive(true);
        m_enemyCamera.fieldOfView = m_CameraFOV;

        //Activamos el botón de retorno si aplica
        m_buttonReturn.SetActive(m_isTakeOver);

        //Movemos al jugador a nuestra layer
        //permitiendo el renderizado de la cámara
        if (GameManager.s_current.m_BattleActions.m_player.CurrentState != NVAgentBehaviour.AgentState.Hidden)
        {
            // The player is moved off the render layer after the frame ends, so it is left out of
            // the portraits.
            yield return new WaitForEndOfFrame();
            
            GameManager.s_current.m_BattleActions.m_player.GamePlayer.MoveToIgnoredLayer();
        }

        //Recorremos con un for para obetener información de cada enemigo
        for (int i = 0; i < m_Enemies.Length; ++i)
        {
            if (m_Enemies[i] == null)
            {
                m_EnemyFrames[i].gameObject.SetActive(false);
                continue;
            }

            //obtenemos varios datos
            Archetype arch = m_Enemies[i].enemyArchetype;
            Ability abil = m_Enemies[i].enemyAbility;

            //guardamos en una variable el panel 
            EnemyInfoPanel info = m_EnemyFrames[i];

            NVCharacterBehaviour nvEnemy = GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies[i];

            // Seteamos los datos correspondientes en el EnemyInfoPanel
            info.m_EnemyName.text = LanguageManager.GetText(arch.m_languageId);
            // obtenemos el nombre del enemigo

            info.m_LevelText.text = m_levelID;
            info.m_LevelNumText.text = m_Enemies[i].enemyDefinition.m_nLevel.ToString();

            info.m_AttackText.text = m_attackID;
            info.m_AttackNumText.text = m_Enemies[i].StrongestAttack.ToString();

            info.m_DefenceText.text = m_defenceID;
            info.m_DefenceNumText.text = m_Enemies[i].StrongestDefense.ToString();

            info.m_ChooseEnemyButton.text = m_chooseEnemyID;

            //Obtenemos el texto y lo colocamos
            info.m_HealthEnemy.text = Math.Ceiling(nvEnemy.m_health).ToString();

            info.m_nvEnemy = nvEnemy;
            info.EnemyPanels = this;

            //Obtenemos el valor de la salud del enemigo de manera normalizada
            float healthNorm = nvEnemy.m_health / abil.m_health;

            //Seteamos su valor de la salud en la barra
            info.m_LineHealth.localScale = new Vector3(
                    Mathf.Max(0.001f,
                    info.m_LineHealth.localScale.x * healthNorm),
                    info.m_LineHealth.localScale.y,
                    info.m_LineHealth.localScale.z);

            //Seteamos el target y el actuador del script del botón
            info.m_colliderbutton.target = this.gameObject;
            info.m_colliderbutton.id = i.ToString();

            //Parentamos la cámara al punto de control del enemigo
            //preparado para render frontal o trasero
            Transform faceCameraPivot = m_Enemies[i].transform.FindChild("Cameras/Camera_Front");
            m_enemyCamera.transform.parent = faceCameraPivot;
            m_enemyCamera.transform.localPosition = Vector3.zero;
            m_enemyCamera.transform.localRotation = Quaternion.identity;

            //Movemos los enemigos que no están en la ventana a su layer
            for(int j = 0; j < m_Enemies.Length; ++j)
            {
                if(j != i && m_Enemies[j] != null)
                {
                    m_Enemies[j].MoveToIgnoredLayer();
                }
            }

            m_Enemies[i].MoveToRenderLayer();

            //Creamos la textura de tipo render
            //Las medidas son las que corresponden para el quad de la ventana
            info.m_renderTex = new RenderTexture(303, 210, 24, RenderTextureFormat.ARGB32);
            info.m_renderTex.name = "Render Texture";

            //Se asigna la textura al quad de la ventana
            info.m_frameRenderer.material.mainTexture = info.m_renderTex;

            //Indicamos a la cámara que su textura será la creada
            m_enemyCamera.targetTexture = info.m_renderTex;

            //y llamamos para renderizar
            m_enemyCamera.Render();

            //movemos los enemigos no renderizados a su layer correcta
            for(int j = 0; j < m_Enemies.Length; ++j)
            {
                if(j != i && m_Enemies[j] != null)
                {
                    m_Enemies[j].MoveToRenderLayer();
                }
            }
        }

        // Volver a renderizar al jugador en la capa correcta
        GameManager.s_current.m_BattleActions.m_player.GamePlayer.MoveToRenderLayer(
            GameManager.s_current.m_BattleActions.m_player.CurrentState != NVAgentBehaviour.AgentState.Hidden
            );

        //Movemos la cámara al panel computer
        m_enemyCamera.transform.parent = this.transform;

        //La ocultamos
        m_enemyCamera.gameObject.SetActive(false);
        // The target texture is cleared so the camera stops drawing into the last frame's texture.
        m_enemyCamera.targetTexture = null;

        yield return new WaitForEndOfFrame();
    }

    /*
     * Método que retorna los valores de la barra de vida
     * al valor inicial de cada barra
     */
    private bool ResetEnemiesFrames()
    {
        for(int i = 0; i < m_EnemyFrames.Count; ++i)
        {
            m_EnemyFrames[i].m_LineHealth.localScale = new Vector3(
                m_initialLocalXScale,
                m_EnemyFrames[i].m_LineHealth.localScale.y,
                m_EnemyFrames[i].m_LineHealth.localScale.z
                );
        }

        return true;
    }
    
    /*
     * Función delegada del evento de los botones de los enemigos (quads)
     * se almacena el id del enemigo que se quiera atacar y se comprueba el 
     * color del objeto que ha recibido, para ver si está pulsado o no
     */
    private void GoToChooseAttackPanel(string id)
    {
        // Any press hides the tutorial overlay before the checks below, even when the press is
        // then ignored.
        TutoBlack.SetActive(false);
        TutoTextActive(false, string.Empty, false);
        TutoTextActive(false, string.Empty, false);

        if (GameSettingsManager.TutorialChoosePanelBackButton)
        {
            return;
        }
        
        // In grenade tutorial step 3 the Back press is ignored.
        if (id == "Back" && GranadeCantGoBack)
        {
            return;
        }

        //Si el botón Back es pulsado por el panel de distracción
        if (id == "Back" && m_isTakeOver)
        {            
            //Activamos el panel ChooseAttack
            m_ChooseAttack.SetActive(true);
            m_ChooseAttack.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);

            //y desactivamos el ChooseEnemy actual
            this.gameObject.SetActive(false);

            return;
        }
        
        if (GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 1 && GameSettingsManager.TutorialGranade && TutoCurrentPart == 4)
        {
            TutoCurrentPart++;
        }
		
        //Si se ha seleccionado un personaje, lo almacenamos en player
        GameManager.s_current.m_BattleActions.SetPlayerEnemy(id);
        
        if (GameSettingsManager.TutorialLeveCoverButton)
        {
            GameSettingsManager.TutorialLeveCoverButton = false;
        }
        
        //Si NO estamos en distracción
        if (!m_isTakeOver)
        {
            //Activamos el panel ChooseAttack
            m_ChooseAttack.SetActive(true);
            m_ChooseAttack.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);

            //y desactivamos el ChooseEnemy actual
            this.gameObject.SetActive(false);
        }
		//sí estamos en distracción, consumimos la granada y disparamos el evento correspondiente
        else
        {
            // Uses one grenade of the type at m_indexGranade.
            DataCombatItems.current.RemoveGrenade(DataCombatItems.current.m_granade[m_indexGranade].type, 1);
            GameManager.s_current.ProcessEvent("Distraction");
        }
    }

    private bool GranadeCantGoBack = false;

    //Función delegada del evento de los botones de ataque
    private void OnButtonPress(string id)
    {
        GoToChooseAttackPanel(id);
    }
}
