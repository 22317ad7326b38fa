/*
 * Shows combat states as comic-book pages and turns between them. Awake builds a screen-sized
 * capture texture and, when a loading scene object exists, renders that object's camera onto the
 * page cube; Start then plays the page turn after half a second. ChangeState skips repeats and
 * "Exit", loads the very first new state directly, and sends every later one through
 * TakePageScreenshot. That coroutine freezes the current screen onto the page cube, loads the next
 * state underneath and then plays the turn. LoadNextState always calls ClearScreen first, then
 * draws up to three camera frames and places the UI elements the state lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PanelsManager : MonoBehaviour
{
	#region SerializeFields
	/// <summary>
	/// Static, so all code shares one value for each of these without needing a reference to this
	/// component.
	/// </summary>
	public static ChooseDefencePanel.DefenceType s_defenceType;
	public static bool s_isFirstDefence;
	public static List<string> s_actionsList = new List<string> ();
	public SwipeDefensePanel m_swipeDefensePanel;
	/// <summary>
	/// Defaults to the first name GetNames returns, which is the enum member with the lowest value.
	/// </summary>
	public static string s_grenadeType = System.Enum.GetNames (typeof(Grenade.GrenadeAttack)) [0];
	public static string s_grenadeRange = System.Enum.GetNames (typeof(Grenade.GrenadeRange)) [0];
	#endregion

	#region Private Attrs
	/// <summary>
	/// Last requested state name, which ChangeState compares against to skip a repeated request;
	/// "---" only has to differ from the first real state name.
	/// </summary>
	private string m_StateName = "---";
	/// <summary>
	/// PanelLoader.LoadPanel fills both lists through out parameters, so these initial instances
	/// are replaced on each load.
	/// </summary>
	private List<PanelCameraFrame> m_PanelCameraFrame = new List<PanelCameraFrame> ();
	private List<PanelElement> m_PanelElement = new List<PanelElement> ();
	/// <summary>
	/// Instantiated per state and destroyed by ClearScreen before the next one; EnableButtons also
	/// messages these.
	/// </summary>
	private List<GameObject> m_elementsDestroy;
	/// <summary>
	/// Shared scene objects reused across states; ClearScreen only sends them "Deactive" instead of
	/// destroying them.
	/// </summary>
	private List<GameObject> m_elementsHide;
	/// <summary>
	/// Every spline frame drawn in the current state, including the shared outline, so ClearScreen
	/// can hide them all.
	/// </summary>
	private List<RageCameraFrame> m_rageFrames;
	/// <summary>
	/// Caps how many camera frames LoadNextState draws: five loaded frames draw only the first
	/// three, two draw both.
	/// </summary>
	private const int m_maxObjRage = 3;
	public int m_distanceCamera = 10;
	/// <summary>
	/// Negative means no override; zero or more replaces the time every option box would take from
	/// its asset.
	/// </summary>
	public float m_stealthTimer = -1.0f;
	/// <summary>
	/// Viewport positions with y measured from the top; LoadNextState flips them with 1 - y, so
	/// 0.19 lands at viewport y 0.81.
	/// </summary>
	private Vector2 m_positionDefMessages = new Vector2 (0.25f, 0.19f);
	private Vector2 m_positionAtkMessages = new Vector2 (0.75f, 0.18f);
	public int m_CurrentEnergy = 100;
	
	#endregion
	
	#region Public Attrs
	/// <summary>
	/// Pool reused by index each state: entry i draws the i-th camera frame.
	/// </summary>
	public RageCameraFrame[] m_blobArray;
	/// <summary>
	/// Only one outline object exists, so each irregular frame in a state reconfigures this same
	/// spline.
	/// </summary>
	public RageCameraFrame m_blobOutLine;
	
	public int m_PoseNumber {get; set; }
	
	
	public CamerasController m_cameraController;
	public int m_configurationpanels;
	public Transform m_UIPanelTransform;
	public GameObject m_InformationBox;
	public GameObject m_MessageBoxContext;
	public GameObject m_MessageBoxTutorial;
	public GameObject m_OptionBox;
	public GameObject m_FinalBigMessage;
	public GameObject m_FinalInfoBox;
	public GameObject m_healthPlayer;
	public GameObject m_healthEnemy;
	public GameObject m_AttackWindow;
	public GameObject m_EnemyWindow;
	public GameObject m_TakeCoverWindow;
	public GameObject m_Energy;
	public GameObject m_DefenseMessage;
	public GameObject m_AttackMessage;
	public StateTextType m_stateTextType;
	public GameObject m_completePage;
	public Camera m_pageCamera;
	public GameObject m_CubePage;
	private Material m_material;
	private Texture2D m_frontPageTexture;
	
	private Transform m_pageTransform;
	private Vector3 m_showPosition;
	private Vector3 m_hidePosition;
	private Animator m_pageAnimator;
	
	//----------------------------------
	private AnimatorManager m_animatorManager;
	private int m_animationId;
	
	/// <summary>
	/// Set once a Render_Enemy frame is handled in the current state, so later pivot frames stop
	/// replacing the enemy camera; ClearScreen resets it.
	/// </summary>
	private bool m_isCameraEnemy;
	
	public GameObject m_PlayerUI;
	public GameObject m_EnemyUI;
	
	/// <summary>
	/// True until ChangeState handles its first new state, which loads without a page screenshot.
	/// </summary>
	private bool m_isFirstState;
	
	/// <summary>
	/// World positions of the current state's Pivot_Defense elements; ClearScreen empties the list.
	/// </summary>
	public List<Vector3> m_posPivotDefense;

	#endregion
	
	void Awake ()
	{
		m_PoseNumber = 1;
		// Panel layout set for the current confrontation, passed with every state name to
		// PanelLoader.LoadPanel.
		m_configurationpanels = LoadScene.m_Confrotation.m_panelConfiguration;
		// Screen-sized RGB texture without mipmaps that TakePageScreenshot copies the frame buffer
		// into; point filtering keeps the copied pixels sharp on the cube.
		m_frontPageTexture = new Texture2D (Screen.width, Screen.height,TextureFormat.RGB24 , false);
		m_frontPageTexture.anisoLevel = 1;
		m_frontPageTexture.filterMode = FilterMode.Point;
		m_frontPageTexture.Apply ();
		
		//Camera Render
		GameObject emptySceneGo = GameObject.Find ("EmptySceneObj");
		Transform emptySceneObj = (emptySceneGo != null) ? emptySceneGo.transform : null;
		// Only when the loading scene object exists: its camera draws once into a new render
		// texture put on the page cube, so the cube starts out showing that image.
		if (emptySceneObj != null) {
			
			RenderTexture loadingPanelRenderTex = new RenderTexture (Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
			loadingPanelRenderTex.name = "Render Texture";
			m_CubePage.renderer.material.SetTexture ("_MainTex", loadingPanelRenderTex);
			Camera loadingCamera = emptySceneObj.Find ("LoadingScreen/Camera").gameObject.GetComponent<Camera> ();
			loadingCamera.targetTexture = loadingPanelRenderTex;
			loadingCamera.Render ();
		}
		
		// Rewinds the cube's tween so the later Play starts from the beginning.
		m_CubePage.SendMessage ("ResetToBeginning");
		
		Stamina stamina = m_InformationBox.GetComponent<Stamina> ();
		m_isFirstState = true;
		// Looks for an existing instance by the name Unity gives clones; a new one is instantiated
		// only when none is found.
		objBlack = GameObject.Find("BlackPanel(Clone)");
		if(objBlack == null)
		{
			objBlack = (GameObject)GameObject.Instantiate(Resources.Load("BlackPanel"));
		}
		m_pageCamera.transform.GetChild (0).GetComponent<TweenPosition> ().to.x = -10.1f;
	}
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the first page turn begins half a second
	/// after startup.
	/// </summary>
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (0.5f);
		PlayPage ();
	}

	/// <summary>
	/// SendMessage passes a single argument, so health and time scale travel in one array, index 0
	/// and 1; nothing happens without an enemy UI or a receiver.
	/// </summary>
	public void ChangeHealthEnemy(float health, float timeScale)
	{
		if (m_EnemyUI != null) {
			float[] values = new float[2];
			values[0] = health;
			values[1] = timeScale;
			m_EnemyUI.SendMessage ("ChangeHealth",values,SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Same packing as ChangeHealthEnemy, sent to the player UI.
	/// </summary>
	public void ChangeHealthPlayer(float health, float timeScale)
	{
		if (m_PlayerUI != null) {
			float[] values = new float[2];
			values[0] = health;
			values[1] = timeScale;
			m_PlayerUI.SendMessage ("ChangeHealth",values,SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// ClearScreen always returns true, so the body always runs: frames and cameras first, then the
	/// main camera choice, then the elements, yielding single frames where newly activated objects
	/// need to set up. GameManager gets the state name at the end, even when nothing was built.
	/// </summary>
	public IEnumerator LoadNextState (string nextState)
	{
		if (ClearScreen ()) {
			// States whose name contains "Anim" switch hit messages back on; TakePageScreenshot
			// switched them off before the load.
			if( nextState.Contains("Anim"))
			{
				GameManager.s_current.m_HitMessagesManager.m_isActiveHitMessages = true;
			}
			
			//Load Panels..
			PanelLoader.LoadPanel (nextState,
				m_configurationpanels,
				out m_PanelCameraFrame,
				out m_PanelElement);
			
			//Render for all configs of camera
			int layer = 50;
			// Whichever camera ends up in enemyCamera becomes the battle's main camera, with
			// playerCamera as the fallback.
			Camera enemyCamera = null;
			Camera playerCamera = null;
			
			int limit = ((m_PanelCameraFrame.Count > PanelsManager.m_maxObjRage) 
			             ? PanelsManager.m_maxObjRage : m_PanelCameraFrame.Count);
			
			for (int i = 0; i < limit; i++) {
				bool isComplete = false;
				//camera rage
				m_blobArray [i].gameObject.SetActive (true);
				RageCameraFrame rgf = m_blobArray [i];
				// Layer counts down from 50, so frames 0, 1 and 2 get distances 49, 48 and 47; an
				// outline sits one step further at layer + 1.
				layer--;
				rgf.distanceToCamera = layer;
				rgf.isRegular = m_PanelCameraFrame [i].isRegular;
				
				// Corners are handed over in p1, p2, p4, p3 order.
				Vector2[] pointsPosition = new Vector2[4];
				pointsPosition [0] = m_PanelCameraFrame [i].points.p1.ToUnityVector2 ();
				pointsPosition [1] = m_PanelCameraFrame [i].points.p2.ToUnityVector2 ();
				pointsPosition [2] = m_PanelCameraFrame [i].points.p4.ToUnityVector2 ();
				pointsPosition [3] = m_PanelCameraFrame [i].points.p3.ToUnityVector2 ();
				
				m_blobArray [i].gameObject.GetComponent<RageSpline> ().fill = (m_PanelCameraFrame [i].isStatic 
				                                                               ? RageSpline.Fill.FIXED 
				                                                               : RageSpline.Fill.DYNAMIC);
				
				
				// For non-static frames, the first two returned points place the camera in
				// UseCamera.
				Vector3[] points = rgf.UseRage (pointsPosition, m_PanelCameraFrame [i].isStatic);
				m_rageFrames.Add (rgf);
				yield return 1;
				//if not is regular, create a border
				if (!m_PanelCameraFrame [i].isRegular) {
					m_blobOutLine.gameObject.SetActive (true);
					RageCameraFrame rgfOutline = m_blobOutLine;
					rgfOutline.distanceToCamera = layer + 1;
					rgfOutline.isRegular = m_PanelCameraFrame [i].isRegular;
					rgfOutline.UseRage (pointsPosition, m_PanelCameraFrame [i].isStatic);
					m_rageFrames.Add (rgfOutline);
					isComplete = true;
				}
				
				// Pivot frames are named by their frame type; player and enemy frames are named by
				// their player or enemy type. Static frames render into the spline's renderer, and
				// the rest are placed from its points. Any other type gets a drawn frame but no
				// camera.
				switch (m_PanelCameraFrame [i].type) {
				case PanelCameraFrame.FrameType.Render_ScenaryPivot:
				case PanelCameraFrame.FrameType.Render_EnemiesPivot:
				case PanelCameraFrame.FrameType.Render_ArrivePivot:
				case PanelCameraFrame.FrameType.Render_StealthPivot:
				case PanelCameraFrame.FrameType.Render_TakeCoverPivot:
				case PanelCameraFrame.FrameType.Render_TakingCoverPivot:
				case PanelCameraFrame.FrameType.Render_RunPosPivot:
					Camera camAux = null;
					if (m_PanelCameraFrame [i].isStatic) {
						camAux = m_cameraController.UseCameraStatic (m_PanelCameraFrame [i].type.ToString (),
						                                             rgf.renderer,
						                                             m_PanelCameraFrame [i].type);
					} else {
						camAux = m_cameraController.UseCamera (m_PanelCameraFrame [i].type.ToString (),
						                                       m_PanelCameraFrame [i].type,
						                                       1, points [0],
						                                       points [1],
						                                       isComplete);
					}
					// A pivot camera becomes the enemy camera only while no Render_Enemy frame has
					// been handled yet; a Render_Enemy frame later in the list still overwrites
					// it.
					if (!m_isCameraEnemy) {
						enemyCamera = camAux;
					}
					break;
				case PanelCameraFrame.FrameType.Render_Player:
					if (m_PanelCameraFrame [i].isStatic) {
						playerCamera = m_cameraController.UseCameraStatic (m_PanelCameraFrame [i].playerType.ToString (),
						                                                   rgf.renderer,
						                                                   m_PanelCameraFrame [i].type);
					} else {
						playerCamera = m_cameraController.UseCamera (m_PanelCameraFrame [i].playerType.ToString (),
						                                             m_PanelCameraFrame [i].type,
						                                             1,
						                                             points [0],
						                                             points [1],
						                                             isComplete);
					}
					break;
				case PanelCameraFrame.FrameType.Render_Enemy:
					if (m_PanelCameraFrame [i].isStatic) {
						enemyCamera = m_cameraController.UseCameraStatic (m_PanelCameraFrame [i].enemyType.ToString (),
						                                                  rgf.renderer,
						                                                  m_PanelCameraFrame [i].type);
					} else {
						enemyCamera = m_cameraController.UseCamera (m_PanelCameraFrame [i].enemyType.ToString (),
						                                            m_PanelCameraFrame [i].type,
						                                            1,
						                                            points [0],
						                                            points [1],
						                                            isComplete);
					}
					m_isCameraEnemy = true;
					break;
				}                
				yield return 1;
				
			}
			// Example: a state with only a Render_Player frame ends up with the player camera as
			// its main camera.
			if (enemyCamera == null) {
				enemyCamera = playerCamera;
			}
			if (enemyCamera != null) {
					GameManager.s_current.m_BattleActions.SetMainCamera(enemyCamera.transform);
				
			} else {
				GameManager.s_current.m_BattleActions.SetMainCamera (playerCamera.transform);
			}
			
			
			//Hide Animations
			
			if (GameManager.s_current.IsAttack (nextState) && GameManager.s_current.EnemyIsFar ()) {
				yield return new WaitForEndOfFrame ();
				//hide animation player close
				playerCamera = m_cameraController.UseActiveCamera ("OTS",
				                                                   PanelCameraFrame.FrameType.Render_Player, false);
				GameManager.s_current.m_BattleActions.SetMainCamera (playerCamera.transform);
			}
			
			m_elementsDestroy = new List<GameObject> ();
			m_elementsHide = new List<GameObject> ();
			
			//Generate Objects.
			for (int i = 0; i < m_PanelElement.Count; i++) {
				// posX and posY are viewport fractions with y from the top, hence 1 - posY; z is
				// then forced to 0 whatever the conversion gives.
				Vector3 positionElement = Camera.main.ViewportToWorldPoint (new Vector3 (m_PanelElement [i].posX,
				                                                                         1 - m_PanelElement [i].posY
				                                                                         , 0));
				positionElement.z = 0;
				GameObject objectAux;
				// Shared objects are moved, shown and added to m_elementsHide. Instantiated boxes
				// are parented under the UI transform and added to m_elementsDestroy, and that
				// list choice decides whether ClearScreen hides or destroys them.
				switch (m_PanelElement [i].type) {
				case PanelElement.Type.InformationBox:
					m_InformationBox.SetActive (true);					
					m_InformationBox.transform.position = positionElement;
					Stamina s = m_InformationBox.GetComponent<Stamina> ();
					s.SetStaminaPoints ();
					m_elementsHide.Add (m_InformationBox);					
					break;
				case PanelElement.Type.MessageBox_CONTEXT:
					MessageBoxCONTEXTAsset messageBoxAsset = 
						(MessageBoxCONTEXTAsset)m_PanelElement [i].data;
						string text = LoadScene.m_Confrotation.m_strName;
					
					// Shown only when the confrontation name is longer than 14 characters and the
					// number parsed from index 13 onward passes isValid; for a 15-character name
					// that is its last two characters, and int.Parse throws if they are not
					// digits.
					if (text.Length > 14 && 
					   messageBoxAsset.isValid (int.Parse (LoadScene.m_Confrotation.m_strName.Substring (13)))) {
						
						objectAux = (GameObject)Instantiate (m_MessageBoxContext, 
						                                     positionElement, Quaternion.identity);
						objectAux.transform.parent = m_UIPanelTransform;
						
						TextOfGame textOfGame = objectAux.GetComponent<TextOfGame> ();
						textOfGame.m_stateTextType = m_stateTextType;
						textOfGame.m_message = messageBoxAsset;
						
						
						// The prefab needs a child at box/sprite_ followed by the entry type name,
						// or Find returns null here.
						Transform pivotEntryType = objectAux.transform.Find ("box/sprite_" + 
						                                                     m_PanelElement [i].entryType.ToString ());
						pivotEntryType.gameObject.SetActive (true);
						m_elementsDestroy.Add (objectAux);
					}
					break;
					
				case PanelElement.Type.MessageBox_TUTORIAL:
					MessageBoxCONTEXTAsset messageBoxAssetTutorial = 
						(MessageBoxCONTEXTAsset)m_PanelElement [i].data;
						string textT = LoadScene.m_Confrotation.m_strName;
					// Same name check as the context box, but with no entry-type sprite.
					if (textT.Length > 14 && 
					   messageBoxAssetTutorial.isValid (int.Parse (LoadScene.m_Confrotation.m_strName.Substring (13)))) {
						
						objectAux = (GameObject)Instantiate (m_MessageBoxTutorial, 
						                                     positionElement, Quaternion.identity);
						objectAux.transform.parent = m_UIPanelTransform;
						
						TextOfGame textOfGameTutorial = objectAux.GetComponent<TextOfGame> ();
						textOfGameTutorial.m_stateTextType = m_stateTextType;
						textOfGameTutorial.m_message = messageBoxAssetTutorial;
						
						
						m_elementsDestroy.Add (objectAux);
					}
					break;
				case PanelElement.Type.OptionBox:
					objectAux = (GameObject)Instantiate (m_OptionBox,
					                                     positionElement, Quaternion.identity);
					objectAux.transform.parent = m_UIPanelTransform;
					objectAux.transform.position = positionElement;
					OptionBox OptBox = objectAux.GetComponent<OptionBox> ();
					OptionBoxAsset optionBoxAsset = (OptionBoxAsset)m_PanelElement [i].data;
					OptBox.m_stringId = optionBoxAsset.m_textID;
					OptBox.m_eventName = optionBoxAsset.m_eventState;
					OptBox.m_limitedByTime = optionBoxAsset.m_limitedByTime;
					// When the stealth timer is set, it replaces the asset's time for every option
					// box.
					OptBox.m_time = (m_stealthTimer < 0) ? 
						optionBoxAsset.m_time : m_stealthTimer;
					OptBox.m_isCallEventFinishTime = optionBoxAsset.m_isCallEventFinishTime;
					OptBox.m_eventStateFinishTime = optionBoxAsset.m_eventStateFinishTime;
					// Buttons start disabled until EnableButtons sends EnableButton to the
					// instantiated elements.
					OptBox.DisableButton ();
					ColliderButton cb = objectAux.GetComponent<ColliderButton> ();
					cb.soundId = "normal_btn";
					m_elementsDestroy.Add (objectAux);
					break;
				case PanelElement.Type.FinalBigMessage:
					m_FinalBigMessage.SetActive (true);
					m_FinalBigMessage.transform.position = positionElement;
					FinalBigMessage _finalBigMessage = m_FinalBigMessage.GetComponent<FinalBigMessage> ();
					FinalExpresionAsset 	finalExpresionAsset = (FinalExpresionAsset)m_PanelElement [i].data;
					_finalBigMessage.TextFinalBigMessage = LanguageManager.GetText (finalExpresionAsset.m_textID);
					
					m_elementsHide.Add (m_FinalBigMessage);
					break;
				case PanelElement.Type.FinalInfoBox:
					m_FinalInfoBox.SetActive (true);
					m_FinalInfoBox.transform.position = positionElement;
					m_elementsHide.Add (m_FinalInfoBox);
					break;
				case PanelElement.Type.Health_Player:
					m_healthPlayer.SetActive (true);
					m_healthPlayer.transform.position = positionElement;
					HealthPlayerBox _health = m_healthPlayer.GetComponent<HealthPlayerBox> ();
					m_elementsHide.Add (m_healthPlayer);
					break;
				case PanelElement.Type.Health_Enemy:
					m_healthEnemy.SetActive (true);
					m_healthEnemy.transform.position = positionElement;
					HealthEnemyBox _healthEnemy = m_healthEnemy.GetComponent<HealthEnemyBox> ();
					_healthEnemy.ActiveHealthEnemy ();
					m_elementsHide.Add (m_healthEnemy);
					break;
				// The attack window is activated only so it can be wired to the enemy panel, then
				// hidden a frame later; the enemy window stays visible. Each visible enemy frame
				// is then switched off for one frame and back on.
				case PanelElement.Type.AttackWindow:	
					m_AttackWindow.SetActive (true);	
					m_EnemyWindow.transform.position = positionElement;
					m_EnemyWindow.SetActive (true);
					ChooseEnemyPanel chooseEnemy = m_EnemyWindow.GetComponent<ChooseEnemyPanel> ();					
					ChooseAttackPuzzle chooseAtk = m_AttackWindow.GetComponent<ChooseAttackPuzzle> ();
					chooseEnemy.m_ChooseAttack = m_AttackWindow;
					chooseEnemy.m_isTakeOver = false;
					chooseEnemy.CreateAndShowEnemiesInfo ();
					chooseAtk.m_ChooseEnemy = m_EnemyWindow;
					chooseAtk.Active (false);
					yield return 1;
					m_AttackWindow.SetActive (false);	
					yield return 1;
					m_AttackWindow.transform.position = positionElement;
					m_elementsHide.Add (m_EnemyWindow);
					m_elementsHide.Add (m_AttackWindow);
					foreach (EnemyInfoPanel EI in chooseEnemy.m_EnemyFrames) {
						if (EI.gameObject.activeInHierarchy) {
							EI.gameObject.SetActive (false);							
							yield return new WaitForEndOfFrame ();
							EI.gameObject.SetActive (true);
						}
					}
					break;
				// The reverse of the attack window: the take-cover list stays visible, while the
				// enemy window is shown for one frame, hidden, then moved 0.4358 units left of the
				// element position.
				case PanelElement.Type.TakeCover:
					m_TakeCoverWindow.transform.position = positionElement;
					m_TakeCoverWindow.SetActive (true);
					m_EnemyWindow.SetActive (true);
					ChooseEnemyPanel chooseEnemyT = m_EnemyWindow.GetComponent<ChooseEnemyPanel> ();	
					ItemListPanel chooseTakeT = m_TakeCoverWindow.GetComponent<ItemListPanel> ();
					chooseTakeT.m_stamina = m_InformationBox.GetComponent<Stamina>();
					chooseTakeT.m_ChooseEnemyPanel = chooseEnemyT;
					chooseTakeT.ActiveTakeCover ();
					chooseEnemyT.m_isTakeOver = true;
					chooseEnemyT.m_ChooseAttack = m_TakeCoverWindow;
					
					yield return 1;
					m_EnemyWindow.SetActive (false);
					yield return 1;
					m_EnemyWindow.transform.position = new Vector3 (positionElement.x - 0.4358f, positionElement.y, 
					                                                positionElement.z);
					m_elementsHide.Add (m_EnemyWindow);
					m_elementsHide.Add (m_TakeCoverWindow);
					
					break;
				// Defend and counterattack elements place nothing here.
				case PanelElement.Type.DefendWindow:
					break; 
				case PanelElement.Type.CounterAttack:
					break;
				case PanelElement.Type.Pivot_Defense:
					m_posPivotDefense.Add (positionElement);
					break;
				case PanelElement.Type.Energy:
					m_Energy.SetActive(true);
					m_Energy.transform.position = positionElement;
					Energy e = m_Energy.GetComponent<Energy>();
					e.Active();
					m_elementsHide.Add (m_Energy);
					break;
				// Defense and attack messages ignore the element's position and use the fixed
				// viewport points; each tween is rewound, then played forward.
				case PanelElement.Type.DefenseMessage:
					m_DefenseMessage.SetActive (true);
					Vector3 posDef = Camera.main.ViewportToWorldPoint (new Vector3 (m_positionDefMessages.x,
					                                                                1 - m_positionDefMessages.y
					                                                                , 0));
					posDef.z = 0;
					m_DefenseMessage.transform.position = posDef;
					m_DefenseMessage.SendMessage ("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
					m_DefenseMessage.SendMessage ("PlayForward");
					m_elementsHide.Add (m_DefenseMessage);
					break;
				case PanelElement.Type.AttackMessage:
					m_AttackMessage.SetActive (true);
					Vector3 pos = Camera.main.ViewportToWorldPoint (new Vector3 (m_positionAtkMessages.x,
					                                                             1 - m_positionAtkMessages.y
					                                                             , 0));
					pos.z = 0;
					m_AttackMessage.transform.position = pos;
					m_AttackMessage.SendMessage ("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
					m_AttackMessage.SendMessage ("PlayForward");
					m_elementsHide.Add (m_AttackMessage);
					break;
				}
			}
		}				
		GameManager.s_current.SendMessage("SetupJustAfterScreenShot", nextState, SendMessageOptions.DontRequireReceiver);
	}


	/// <summary>
	/// "Exit" or a repeat of the current state only waits 0.3 seconds and loads nothing; calling
	/// "Action_Attack" twice loads it once. The first new state loads directly, and later ones go
	/// through the page screenshot.
	/// </summary>
	public IEnumerator ChangeState (string nextState)
	{
		if (nextState == "Exit" || m_StateName == nextState) {
			yield return new WaitForSeconds (0.3f);
		} else {
			m_StateName = nextState;
			if (!m_isFirstState) {
				yield return StartCoroutine (TakePageScreenshot (nextState));
			} else {
				m_isFirstState = false;
				yield return StartCoroutine (LoadNextStateDelayed (nextState));
				
			}
		}
	}
	
	/// <summary>
	/// Nested coroutine, so callers can yield until LoadNextState has finished.
	/// </summary>
	public IEnumerator LoadNextStateDelayed (string nextState)
	{
		yield return StartCoroutine (LoadNextState (nextState));
	}
	
	public IEnumerator WaitAnimationPage ()
	{
		yield return new WaitForSeconds (1.5f);
		m_pageAnimator.SetBool ("TurningPage_v3", false);
		m_completePage.SetActive (false);
	}
	
	/// <summary>
	/// Captures the finished frame onto the page cube, loads the next state underneath it, then
	/// plays the turn after a delay that depends on the state.
	/// </summary>
	public IEnumerator TakePageScreenshot (string nextState)
	{
		// Depth 11 lets the page camera draw over cameras of lower depth; disableCamera restores
		// the black panel and the depth.
		objBlack.SetActive (false);
		m_pageCamera.depth = 11;
		// ReadPixels has to wait for the end of the frame to read the completed image.
		yield return new WaitForEndOfFrame ();
		
		m_frontPageTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0,false);
		m_frontPageTexture.Apply ();
		m_CubePage.renderer.material.SetTexture ("_MainTex", m_frontPageTexture);
		
		m_CubePage.SendMessage ("ResetToBeginning");
		
		// Hit messages are switched off and cleared before the next state loads; states containing
		// "Anim" switch them back on.
		GameManager.s_current.m_HitMessagesManager.m_isActiveHitMessages = false;
		GameManager.s_current.m_HitMessagesManager.DestroyAll ();
		yield return new WaitForEndOfFrame ();
		
		yield return 1;
		
		yield return StartCoroutine (LoadNextStateDelayed (nextState));
		
		// Delays before the turn: 1.5 s for Exit, Anim_Victory and Anim_Run; 0.8 s for other Anim
		// states and the listed action states; 0.3 s for everything else.
		if (nextState == "Exit" || nextState == "Anim_Victory" || nextState == "Anim_Run") {
			yield return new WaitForSeconds (1.5f);
			PlayPage ();
		} else {
			if (nextState.Contains ("Anim") || 
			    nextState == "Action_Attack" ||
			    nextState == "Action_Take_Cover" ||
			    nextState == "Action_Take_Cover_Distraction") {
					
					yield return new WaitForSeconds (0.8f);
					PlayPage ();
				} else {
				yield return new WaitForSeconds (0.3f);
				PlayPage ();
				
			}
		}
		
		// Ends only after the page camera's enabled flag turns false, plus one frame; if it never
		// turns false, this coroutine never completes.
		while (m_pageCamera.enabled == false) {
			yield return 0;
		}
		yield return 0;
		
	}
	
	/// <summary>
	/// Picks the cube width from the parent camera's aspect: 1.7 or above gives 13.36, 1.5 to 1.7
	/// gives 12.02 and 1.4 to 1.5 gives 11.28. Exactly 1.7 matches the first branch, exactly 1.5
	/// the second, and below 1.4 the scale is left as it is; the tween target is then reset and the
	/// tween played.
	/// </summary>
	private void PlayPage ()
	{
		if (m_CubePage.transform.parent.camera.aspect >= 1.7f) { m_CubePage.transform.localScale = new Vector3 (13.36f, 7.52f, 1);} //16:9
		else if (m_CubePage.transform.parent.camera.aspect <= 1.7f && m_CubePage.transform.parent.camera.aspect >= 1.5f) { m_CubePage.transform.localScale = new Vector3 (12.02f, 7.52f, 1); }// 8:5
		else if (m_CubePage.transform.parent.camera.aspect <= 1.5f && m_CubePage.transform.parent.camera.aspect >= 1.4f) { m_CubePage.transform.localScale = new Vector3 (11.28f, 7.52f, 1); }//3:2
		
		m_CubePage.GetComponent<TweenPosition> ().to = new Vector3 (-16, 0.005f, 10);
		m_CubePage.SendMessage ("Play", true);
	}
	
	/// <summary>
	/// Undoes TakePageScreenshot's setup: the black panel comes back and the page camera drops
	/// behind at depth -1.
	/// </summary>
	public void disableCamera ()
	{
		objBlack.SetActive (true);
		m_pageCamera.depth = -1;
	}
	
	/// <summary>
	/// Reaches only the current state's instantiated elements, such as option boxes; objects
	/// without an EnableButton receiver are skipped.
	/// </summary>
	public void EnableButtons ()
	{
		for (int i = 0; i < m_elementsDestroy.Count; i++) {
			m_elementsDestroy [i].SendMessage ("EnableButton", SendMessageOptions.DontRequireReceiver);
		}
	}
	

	
	/// <summary>
	/// Resets per-state data and the camera controller, destroys instantiated elements and sends
	/// Deactive to shared ones. A shared element that had been hidden is activated first, so every
	/// one gets the message while active.
	/// </summary>
	private bool ClearScreen ()
	{
		m_isCameraEnemy = false;
		m_PanelCameraFrame.Clear ();
		m_PanelElement.Clear ();
		m_posPivotDefense.Clear ();
		m_cameraController.ResetCameras ();
		if (m_elementsDestroy != null) {
			foreach (GameObject obj in m_elementsDestroy) {
				Destroy (obj);
			}
			m_elementsDestroy.Clear ();
		}
		if (m_elementsHide != null) {
			foreach (GameObject obj in m_elementsHide) {
				if (!obj.activeSelf) {
					obj.SetActive (true);
				}
				obj.SendMessage ("Deactive", SendMessageOptions.DontRequireReceiver);
			}
			m_elementsHide.Clear ();
		}
		if (m_rageFrames != null) {
			foreach (RageCameraFrame rgr in m_rageFrames) {				
				rgr.HideSpline ();
			}
			m_rageFrames.Clear ();
		}
		// The lists are replaced with new empty ones either way, and the method always reports
		// success.
		m_rageFrames = new List<RageCameraFrame> ();
		m_elementsHide = new List<GameObject> ();
		m_elementsDestroy = new List<GameObject> ();
		m_posPivotDefense = new List<Vector3>();

		return true;
	}
	
	/// <summary>
	/// Found or created in Awake; hidden while a page is captured and shown again by disableCamera.
	/// </summary>
	private GameObject objBlack;
	

}
