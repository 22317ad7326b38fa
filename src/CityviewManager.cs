using System.Collections;
using UnityEngine;

/// <summary>
/// Clase que gestiona los eventos y la maquina de eventos.
/// </summary>
public class CityviewManager : MonoBehaviour 
{
	/// <summary>
	/// Objeto que gestiona la maquina de estados..
	/// </summary>
	public StateNodeManager m_stateNodeManager;	//Gestionará los distintos estados y/o eventos de la cuidad		
	/// <summary>
	/// Gestiora la carga de las misiones cuando se abre el radio en CB, se arrasta la carga a este punto 
	/// para que sea mas fluida la carga, es irrelevante que se cargue en este script
	/// </summary>
	public CityviewLoadMissions m_LoadMissionManager;	
	/// <summary>
	/// El sprite del icono del radio.
	/// </summary>
	public UISprite m_BtnRadioSprite;
	/// <summary>
	/// El collider del radio.
	/// </summary>
	public Collider m_BtnRadioCollider;
	public delegate void CityProcessEventDelegate(string nameEvent);
	/// <summary>
	/// El objeto boton del LLeimar.	
	/// </summary>
	public GameObject m_BthLair;	

	/// <summary>
	/// El string que contiene el nombre del siguiente evento.
	/// </summary>
	private string m_nextEventName = string.Empty;

    public static event CityProcessEventDelegate OnProcessEvent;

	/// <summary>
	/// guarda si se debe de indicar una misión por tutorial. para realizar una confrontación de ejemplo
	/// </summary>
	private bool m_isDefaultChallenge = false;
	/// <summary>
	/// Determina si se completado o no alguna misión
	/// </summary>
	private bool m_isLevelUp = false;
	/// <summary>
	/// Recoge si el radio esta habilitado o no
	/// </summary>
	private bool m_isRadio = false;

	#region tamaño de los paneles activados o desactivados
	private Vector3 m_disableScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
	private Vector3 m_enableScale = new Vector3(1f, 1f, 1f);
	#endregion
	#region referencias a objetos de la cuidad
	/// <summary>
	/// preferencia de componentes en la escena que se necesitan activar para los Panel LevelUp, Panel Cellphone, Panel InfoConfroSelected.
	/// </summary>
	public GameObject m_LevelUPObj;
	/// <summary>
	/// Preferencia del componente que incluye el panel que aparece al hablar por el cellphone.
	/// </summary>
	public GameObject m_CellphoneObj;
	/// <summary>
	/// Preferencia al componente Panel InfoConfroSelected 
	/// </summary>
	public GameObject m_InfoConfroSelectedObj;
	/// <summary>
	/// Preferencia al componente radio 
	/// </summary>
	public GameObject m_RadioObj;
	/// <summary>
	/// Preferencia al componente Challenge
	/// </summary>
	public GameObject m_ChallengeObj;
	/// <summary>
	/// Preferencia al componente Cityview Camera.
	/// </summary>
	public CityviewCamera m_CityviewCamera;
	/// <summary>
	/// Referencia al componente collider que tiene el escenario de la cuidad para poder realizar acciones 
	/// al hacer tap	
	/// </summary>
	public Transform m_BackGroundObj;
	/// <summary>
	/// Referencia al componente de los collider.
	/// </summary>
	public ColliderButton m_BackGrounColBtn;
	#endregion
	#region string
	/// <summary>
	/// Nombre de la escena a la que se quiere ir.
	/// </summary>
	public string m_DestinationScene;
	/// <summary>
	/// Nombre del grupo de audio.
	/// </summary>
	public string m_AudioGroup;
	/// <summary>
	/// Nombre de la musica de fondo del cityview
	/// </summary>
	public string m_soundBackground;
	#endregion

	/// <summary>
	/// Referencia al CityviewManager actual.
	/// </summary>
	public static CityviewManager s_current;

	/// <summary>
	/// Obtiene el sting del estado actual.
	/// </summary>
	/// <value>Returna el estado actual de el manager.</value>
	public string GetCurrentState
	{
		get { return m_stateNodeManager.Current.Name; }
	}
	/// <summary>
	/// Obtiene o determina el nombre del siguiente evento.
	/// </summary>
	/// <value>El nombre del siguiente evento.</value>
	public string NextEventName
	{
		get { return m_nextEventName; }
		set { m_nextEventName = value; }
	}
	
	/// <summary>
	/// Crea la maquina de estados y chequea todas las opciones que tiene el radio y la cuidad.
	/// </summary>
	public void Awake()
	{
		// s_current points to the most recently awakened manager.
		s_current = this;
		m_stateNodeManager = CityviewStates.CreateTreeCityview();	//Creamos el arbol de estados
		m_stateNodeManager.AddListener(gameObject);
		// Events raised through the static ProcessMessageEvent reach this instance's state
		// machine.
		OnProcessEvent += ProcessEvent; 
		m_isRadio=false;
		// This must run in Awake, before Start sets the initial node, because entering Default
		// reads m_isDefaultChallenge, m_isRadio and m_isLevelUp to choose the first event.
		m_isDefaultChallenge = UnlocksTutorial ();
		m_isLevelUp = false;
		// A level-up is detected when the current level is above the last stored level.
		if(Player.GetPlayerLevel() > Player.GetLastPlayerLevel)
		{
			m_isLevelUp = true;
		}
		PlayBackgroundSoundCitiview ();
	}
	/// <summary>
	/// Inicializa el seteo del estado del manejador.
	/// </summary>
	public IEnumerator Start()
	{
		// Yielding an integer resumes on the next frame whatever its value. The initial node is
		// set only after that frame, so Default's enter actions never run during Awake or the
		// first Start.
		yield return 2; // Esperamos un frame más para que cargue la cámara
		m_stateNodeManager.SetInitialNode("Default");
	}

	/// <summary>
	/// Quita la suscripcion al evento estatico al destruirse.
	/// </summary>
	private void OnDestroy()
	{
		OnProcessEvent -= ProcessEvent;
	}

	/// <summary>
	/// Reproduce el sonido del Cityview.
	/// </summary>
	public void PlayBackgroundSoundCitiview()
	{
		AudioManager.GetInstance().ChangeBackgroundSong(m_soundBackground);
	}
	/// <summary>
	/// Chequea si se desbloqueo o no el tutorial.
	/// </summary>
	/// <returns><c>true</c>, se desbloqueo el tuturial, <c>false</c> no  se desboloqueo el tutorial.</returns>
	public bool UnlocksTutorial()
	{
		bool aux = false;
		if(!GameSettingsManager.IsUnlockLair)
		{
			// The Lair button stays gray and unclickable while the Lair is locked. The radio
			// button's parent is also hidden unless the conversation id is 1.
			if(GameSettingsManager.CellphoneCurrentConversationId == 1)
			{ 
				m_BthLair.GetComponentInChildren<UISprite>().color = Color.gray;
				m_BthLair.GetComponent<Collider>().enabled = false;
			}
			else
			{
				m_BthLair.GetComponentInChildren<UISprite>().color = Color.gray;
				m_BthLair.GetComponent<Collider>().enabled = false;

				m_BtnRadioCollider.transform.parent.gameObject.SetActive(false);
			}
			// The tutorial section is kept at 2 while the Lair is locked.
			if(GameSettingsManager.TutorialSection != 2) 
				GameSettingsManager.TutorialSection = 2;

		}
		if(!GameSettingsManager.IsUnlockRadio)
		{
			// Conversation 3 only marks the radio as active. It is unlocked on a later Awake, once
			// the conversation id is -1, and it stays grayed and unclickable until then.
			if(!GameSettingsManager.IsActiveRadio && GameSettingsManager.CellphoneCurrentConversationId == 3)
			{
				GameSettingsManager.IsActiveRadio = true;
			}
			if(GameSettingsManager.IsActiveRadio && GameSettingsManager.CellphoneCurrentConversationId == -1)
			{
				// The unlock is saved, and m_isRadio makes Default open the radio panel.
				GameSettingsManager.IsUnlockRadio = true;
				m_isRadio = true;
			}
			else
			{
				m_BtnRadioSprite.color = Color.gray;
				m_BtnRadioCollider.enabled = false;
			}
		}

		// Setting hasShownBalloonInfo makes the example challenge trigger only once, on mission 2,
		// confrontation 0.
		if(!GameSettingsManager.hasShownBalloonInfo && GameSettingsManager.CurrentConfrontation.Mission.m_nMissionNumber == 2 && GameSettingsManager.CurrentConfrontation.m_nConfrontationNumber==0)
		{
			aux = true;
			GameSettingsManager.hasShownBalloonInfo = true;
		}
		return aux;
	}
	/// <summary>
	/// Chequea que boton se pulso.
	/// </summary>
	/// <param name="id">recoge el id del boton.</param>
	public void OnButtonPress(string id)
	{
		if(id == "nextState")
		{
			ProcessMessageEvent("EVENT_NextStateBG");
		}
	}	
	/// <summary>
	/// Recoge un booleano true o false que recibe de CellChatManager.cs (false durante una llamada, true al salir del chat) y se asigna a la variable m_IsEnableButton de
	/// ColliderButton.cs
	/// </summary>
	/// <param name="active"> si se tiene el boolean true, si no se tiene el boolean false</param>
	public void SetActiveBGCollider(bool active)
	{
		// With no ColliderButton assigned, the call does nothing.
		if(m_BackGrounColBtn == null) return; 
		m_BackGrounColBtn.m_IsEnableButton = active;
	}

	#region CityManager events

	/// <summary>
	/// Procesa el mensaje que recoge de cada evento que se ha creado y su nombre en CityviewStates.cs.
	/// </summary>
	/// <param name="nameEvent">Nombre del evento.</param>
	public static void ProcessMessageEvent(string nameEvent)
	{
		if(OnProcessEvent != null)
		{
			OnProcessEvent(nameEvent);
		}
	}
	/// <summary>
	/// Procesa el evento que recibio, para ir avanzando a la siguiente parte de la maquina de estados.
	/// </summary>
	/// <param name="nameEvent">Nombre del evento.</param>
	public void ProcessEvent(string nameEvent)
	{
		// A false result from the state machine, meaning the event was not handled, is ignored.
		if(m_stateNodeManager.ProcessEvent(nameEvent))
		{

		}
	}
	#endregion
	#region Statenode events
	/// <summary>
	/// Para cada estado recibido en la cadena de estados, se le puede añadir comandos requeridos por cada estado, 
	/// verifica que estado es el actual que se debe actualizar.
	/// </summary>
	/// <param name="stateName">Nombre del estado.</param>
	private IEnumerator OnEnterState(string stateName)
	{
		switch(stateName){
		case("Default"):
			ActiveDefaultComponents(false, false);
			// Every panel is closed on return to Default. DontRequireReceiver keeps objects with
			// no OnExit handler from raising an error.
			m_LevelUPObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
			m_CellphoneObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
			m_InfoConfroSelectedObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
			m_RadioObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
			m_ChallengeObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);

			// The order sets the priority: the tutorial challenge comes first, then the radio, and
			// level-up only when neither is pending. With no flag set, the city simply rotates.
			if((!m_isDefaultChallenge) && (!m_isRadio)  && (!m_isLevelUp))
			{
				ProcessMessageEvent("EVENT_RotateCity");
			}
			else if((!m_isDefaultChallenge) && (!m_isRadio)  && (m_isLevelUp))
			{
				// The flag is cleared before the event is raised, so a later return to Default
				// does not show level-up again.
				m_isLevelUp = false;
				m_CityviewCamera.LookAtNearestConfrontation();
				ProcessMessageEvent("EVENT_LevelUp");
			}
			else if(m_isDefaultChallenge)
			{
				m_CityviewCamera.LookAtNearestConfrontation();
				ProcessMessageEvent("EVENT_Challenge");
			}
			else if(m_isRadio)
			{
				m_CityviewCamera.LookAtNearestConfrontation();
				Debug.Log("entre en el radio");
				ProcessMessageEvent("EVENT_ViewRadio");
			}



			break;

		case "Action_Challenge":
			// The level-up flag is passed to the challenge panel before it is cleared here.
			m_ChallengeObj.SendMessage("OnEnter", m_isLevelUp, SendMessageOptions.DontRequireReceiver);
			if(m_isLevelUp)
			{
				m_isLevelUp = false;
			}
			ActiveDefaultComponents(false,true);
			break;

		case "Action_RotateCity":
			ActiveDefaultComponents(false,true);
			m_CityviewCamera.LookAtNearestConfrontation();
			break;
		case "Action_TouchCity":
			ActiveDefaultComponents(true,false);
			break;
		case "Action_ViewCellphone":
			m_CellphoneObj.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);
			ActiveDefaultComponents(false,true);
			break;
		case "Action_ViewRadio":
			ActiveDefaultComponents(false,true);
			m_RadioObj.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);						
			break;
		case "Action_ViewConfrontacion":
			ActiveDefaultComponents(false,true);
			m_InfoConfroSelectedObj.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);
			break;
		case "Action_LevelUp":
			m_LevelUPObj.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);
			ActiveDefaultComponents(false,true);
			break;
		case "Exit":
			// The scene load starts 0.2 seconds after Exit is entered, with the camera and
			// background input turned off first.
			yield return new WaitForSeconds(0.2f);
			ActiveDefaultComponents(false,true);
			GameSettingsManager.LoadingScene(m_DestinationScene,m_AudioGroup); 
			break;
		default:
			break;
		}
		// The coroutine ends one second after the state's actions.
		yield return new WaitForSeconds(1f);

	}
	/// <summary>
	/// Para cada estado recibido en la cadena de estados, se le puede añadir comandos requeridos por cada estado, 
	/// la funcion se ejecuta cuando se va a salir de un estado dado.
	/// </summary>
	/// <param name="stateName">Nombre del estado.</param>
	private IEnumerator OnExitState(string stateName)
	{
		switch(stateName){
		case("Default"):
			;
			break;
		case("Action_RotateCity"):
			;
			break;
		case("Action_TouchCity"):
			;
			break;
		case("Action_ViewCellphone"):
			m_CellphoneObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);

			break;
		case("Action_ViewRadio"):
			// Missions are loaded when the radio is left, using the chapter and mission chosen
			// there.
			m_RadioObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver); 
			//LoadMissionSteps Load all missions for the current chapter
			m_LoadMissionManager.LoadAllMissionForChapter(GameSettingsManager.CityviewRadioChapter,GameSettingsManager.CityviewRadioMission);
			break;
		case ("Action_ViewConfrontacion"):
			m_InfoConfroSelectedObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
			break;
		case ("Action_LevelUp"):
			m_LevelUPObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);


			break;
		case ("Action_Challenge"):
			m_ChallengeObj.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
			break;
		case "Exit":
			;
			break;
		default:
			break;
		}
		yield return new WaitForSeconds(1f);
	}
	#endregion
	#region metodos adicionales
	/// <summary>
	/// Se da la opcion activar o desactivar la camara o las interacciones con el escenario.
	/// </summary>
	/// <param name="isCameraActive">Determina si se activa la camara, esto hace que 
	/// se puedan girar o no.</param>
	/// <param name="isBackgroundActive">Determina si se activa el determinado evento en el escenario,
	/// al momento de clickear sobre este.</param>
	private void ActiveDefaultComponents(bool isCameraActive, bool isBackgroundActive)
	{
		// Only the touch-city state enables the camera. Every other state disables it and
		// re-enables background taps.
		m_CityviewCamera.SetActive(isCameraActive);
		// The background is hidden by shrinking it rather than deactivating it, and its
		// ColliderButton is disabled along with it.
		m_BackGroundObj.localScale = isBackgroundActive? m_enableScale:m_disableScale;	
		m_BackGrounColBtn.enabled = isBackgroundActive;
	}
	#endregion
}
