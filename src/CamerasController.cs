/*
 * Builds a fixed pool of hidden cameras plus one off-screen camera that renders into a texture,
 * then hands them out to panel frames by parenting them under scene pivots or character camera
 * anchors. UseCamera takes a free pooled camera, caches it under a camera-type string and records
 * it as the latest one. UseActiveCamera then moves that latest camera, and UseCameraStatic renders
 * one still frame into the shared texture. ResetCameras hides the pool and empties the cache,
 * which is what frees pooled cameras for new types. GetTransform decides where each camera is
 * placed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CamerasController : MonoBehaviour {
	/// <summary>
	/// Cache entry for one camera-type string; UseCamera stores the pooled camera it picked here.
	/// </summary>
	public class CameraData {
		public Camera camera;
		public PanelCameraFrame.FrameType type;
	}

	/// <summary>
	/// Holds the single off-screen camera and the material that shows its render texture on panels.
	/// </summary>
	public class CameraStatic {
		public Camera camera;
		public PanelCameraFrame.FrameType type;
		public Material material;
	}


	/// <summary>
	/// Camera most recently handed out by UseCamera; UseActiveCamera moves it, and ResetCameras
	/// sets it back to null.
	/// </summary>
	private CameraData lastCameraData;

	private CameraStatic m_CameraStatic;

	/// <summary>
	/// The maximum number of cameras
	/// </summary>
	public int maxCameras = 5;
	/// <summary>
	/// The camera instance
	/// </summary>
	private List<Camera> cameras = new List<Camera>();

	/// <summary>
	/// The cache cameras.
	/// </summary>
	private Dictionary<string, CameraData> cacheCameras = new Dictionary<string, CameraData>();

	/// <summary>
	/// Set to Camera.main in Awake and used only to project frame corners to screen space in
	/// UIViewportCamera.
	/// </summary>
	private Camera sourceCamera;

	/// <summary>
	/// The scenary pivot.
	/// </summary>
	public Transform scenaryPivot;
	/// <summary>
	/// The enemies pivot.
	/// </summary>
	public Transform enemiesPivot;
	/// <summary>
	/// The arrive pivot.
	/// </summary>
	public Transform arrivePivot;
	/// <summary>
	/// The stealth pivot.
	/// </summary>
	public Transform stealthPivot;
	/// <summary>
	/// The take cover pivot.
	/// </summary>
	public Transform takeCoverPivot;
	/// <summary>
	/// The taking cover pivot.
	/// </summary>
	public Transform takingCoverPivot;
	/// <summary>
	/// The run position pivot.
	/// </summary>
	public Transform runPosPivot;

	public void Awake(){
		sourceCamera = Camera.main;
		
		// An inactive pooled camera counts as free, so each one is created disabled.
		for(int i = 0; i < maxCameras; i++){
			GameObject _noCams = new GameObject("Camera_"+i,typeof(Camera));
			Camera _cameraInst = _noCams.GetComponent<Camera>();
			
			_cameraInst.transform.parent = this.transform;
			_cameraInst.transform.localPosition = Vector3.zero;
			_cameraInst.transform.localRotation = Quaternion.identity;
			_cameraInst.farClipPlane = 100; 
			// Excludes layer 1, the layer this camera's own trigger box is put on below.
			_cameraInst.cullingMask = ~(1 << 1);
			
			BoxCollider _boxCollider = _cameraInst.gameObject.AddComponent<BoxCollider>();
			// The collider shares the camera's transform, so this scales the camera object itself
			// to 5 by 2 by 2.5.
			_boxCollider.transform.localScale = new Vector3(5,2,2.5f);
			_boxCollider.gameObject.layer = 1;
			_boxCollider.isTrigger = true;
			
			_cameraInst.gameObject.AddComponent<CameraShake>();
			
			_cameraInst.backgroundColor = new Color(0,0,0,1);
			
			this.cameras.Add(_cameraInst);
			
			_noCams.SetActive(false);
		}
		
		this.m_CameraStatic = new CameraStatic();
			
		GameObject _noCamsStatic = new GameObject("Camera_Static",typeof(Camera));
		Camera _cameraStaticInst = _noCamsStatic.GetComponent<Camera>();
		
		_cameraStaticInst.transform.parent = this.transform;
		_cameraStaticInst.transform.localPosition = Vector3.zero;
		_cameraStaticInst.transform.localRotation = Quaternion.identity;
		_cameraStaticInst.farClipPlane = 100; 
		
		// A 1024 by 1024 texture with a 16-bit depth buffer; every panel given the static material
		// shows this same texture.
		RenderTexture _cameraRenderTexture = new RenderTexture(1024,1024,16,RenderTextureFormat.Default);
		_cameraRenderTexture.name = "RenderTexture_Static";
		_cameraRenderTexture.antiAliasing = 1;
		_cameraRenderTexture.Create();
		_cameraStaticInst.targetTexture = _cameraRenderTexture;
		
		Material _tmpMaterial = new Material(Shader.Find("Night Vigilante/Unlit Color"));
		_tmpMaterial.mainTexture = _cameraRenderTexture;
		
		_cameraStaticInst.backgroundColor = new Color(0,0,0,1);

		this.m_CameraStatic.camera = _cameraStaticInst;
		this.m_CameraStatic.material = _tmpMaterial;
		
		// Stays inactive; UseCameraStatic enables it only around a single manual Render call.
		_noCamsStatic.SetActive(false);
		
		// If ScenaryPivot is missing, only scenaryPivot is set, to this controller, and the other
		// pivots keep their inspector values. If it exists, each of the other six paths is
		// expected to exist too.
		if(GameObject.Find("_SCENARY_CAMERA_PIVOTS/ScenaryPivot")==null){
			this.scenaryPivot = this.transform;
		}else{
			this.scenaryPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/ScenaryPivot").transform;
			this.enemiesPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/EnemiesPivot").transform;
			this.arrivePivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/ArrivePivot").transform;
			this.stealthPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/StealthPivot").transform;
			this.takeCoverPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/TakeCoverPivot").transform;
			this.takingCoverPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/TakingCoverPivot").transform;
			this.runPosPivot = GameObject.Find("_SCENARY_CAMERA_PIVOTS/RunPosPivot").transform;
		}

	}

	void OnDestroy(){
		Destroy(m_CameraStatic.camera);
		Destroy(m_CameraStatic.material);
		cameras.ForEach(cam => Destroy(cam));
	}

	/// <summary>
	/// Hides each pooled camera, puts it back at this controller's origin and removes any
	/// Camera_OST component. It then forgets the latest camera and empties the cache, so the next
	/// UseCamera call for any type picks a camera afresh. The static camera is left as it is.
	/// </summary>
	public void ResetCameras(){
		for(int i = 0; i < cameras.Count; i++){
			if(cameras[i] != null){
				cameras[i].gameObject.SetActive(false);
				cameras[i].transform.parent = this.transform;
				cameras[i].transform.localPosition = Vector3.zero;
				cameras[i].transform.localRotation = Quaternion.identity;				
				if(cameras[i].gameObject.GetComponent<Camera_OST>()!=null){
					Destroy(cameras[i].gameObject.GetComponent<Camera_OST>());
				}
			}
		}
		lastCameraData = null;
		cacheCameras.Clear();
	}

	/// <summary>
	/// With isComplete the camera fills the screen at fullSize. Otherwise the corners are projected
	/// through the main camera. For example, corners at screen (200,600) and (600,300) on an 800 by
	/// 600 screen give rect x 0.25, y 0.5, width 0.5, height 0.5, and an orthographic size of
	/// fullSize times 0.5. Scaling the size by the rect height keeps the world scale equal to a
	/// full-screen view.
	/// </summary>
	void UIViewportCamera(ref Camera camera,float fullSize,Vector3 topLeft,Vector3 bottomRight,bool isComplete){
		Rect _tmpRect = new Rect(0,0,1,1);
		
		if (!isComplete) {
			Vector3 _screenTopLeft = sourceCamera.WorldToScreenPoint (topLeft);
			Vector3 _screenBottomRight = sourceCamera.WorldToScreenPoint (bottomRight);
			_tmpRect = new Rect (_screenTopLeft.x / Screen.width, _screenBottomRight.y / Screen.height, (_screenBottomRight.x -_screenTopLeft.x) / Screen.width, (_screenTopLeft.y - _screenBottomRight.y) / Screen.height);
		}
		
		float _tmpSize = fullSize * _tmpRect.height;
		
		if(_tmpRect != camera.rect){
			camera.rect = _tmpRect;
		}
		
		if(camera.orthographicSize != _tmpSize){
			camera.orthographicSize = _tmpSize;
		}
	}										

	public Camera UseCamera(string cameraType,PanelCameraFrame.FrameType type,float fullSize,Vector2 topLeft, Vector2 bottomRight,bool isComplete){
		CameraData _cameraCache = null;

		if(cacheCameras.ContainsKey(cameraType)){			
			_cameraCache = cacheCameras[cameraType];
		}

		// On a cache hit the camera is only re-enabled. type, fullSize and the corners are
		// ignored, so position and viewport stay as first set.
		if(_cameraCache != null){			
			_cameraCache.camera.gameObject.SetActive(true);
			this.lastCameraData = _cameraCache;
			return cacheCameras[cameraType].camera;
		}else{
			int _camIndex = this.GetAvailableCameraIndex();			
			// Every pooled camera is active, meaning all maxCameras are in use until ResetCameras
			// runs.
			if(_camIndex == -1){
				Debug.LogError("No Cameras Available");
				return null;
			}

			CameraData _cameraData = new CameraData();
			_cameraData.camera = this.cameras[_camIndex];

			// "OTS" cameras get a near plane of 1.2 instead of 0.3.
			if(cameraType.Equals("OTS")){
				_cameraData.camera.nearClipPlane = 1.2f;
			}else{
				_cameraData.camera.nearClipPlane = 0.3f;
			}

			Transform _sceneryPivot = this.GetTransform(cameraType,type);
			
			// Returning here leaves the chosen camera inactive and uncached, so it stays free.
			if(_sceneryPivot==null){
				Debug.LogError("No pivot found for this camera type ["+cameraType+"]");
				return null;
			}

			_cameraData.camera.gameObject.SetActive(true);
					
			// The key was checked absent above, so Add cannot hit a duplicate.
			this.cacheCameras.Add(cameraType,_cameraData);
			
			_cameraData.camera.transform.parent = _sceneryPivot;
			_cameraData.camera.transform.localPosition = Vector3.zero;		
			_cameraData.camera.transform.localRotation = Quaternion.identity;
			UIViewportCamera(ref _cameraData.camera,fullSize,topLeft,bottomRight,isComplete);
			
			this.lastCameraData = _cameraData;
			return _cameraData.camera;
		}
	}

	/// <summary>
	/// Uses the camera static.
	/// </summary>
	/// <returns>The camera static.</returns>
	/// <param name="cameraType">Camera type.</param>
	/// <param name="panelRenderer">Panel renderer.</param>
	/// <param name="type">Type.</param>
	public Camera UseCameraStatic(string cameraType,Renderer panelRenderer,PanelCameraFrame.FrameType type){				
		Transform _sceneryPivot = this.GetTransform(cameraType,type);
		
		if(_sceneryPivot==null){
			Debug.LogError("No pivot found for this camera type ["+cameraType+"]");
			return null;
		}

		this.m_CameraStatic.camera.gameObject.SetActive(true);
		panelRenderer.material = m_CameraStatic.material;
		this.m_CameraStatic.camera.transform.parent = _sceneryPivot;
		this.m_CameraStatic.camera.transform.localPosition = Vector3.zero;		
		this.m_CameraStatic.camera.transform.localRotation = Quaternion.identity;
		// Rolling the camera 180 degrees about its view axis turns the rendered image upside down
		// relative to the pivot.
		this.m_CameraStatic.camera.transform.Rotate (new Vector3 (0f, 0f, 180f), Space.Self);

		// Render draws immediately into the texture, and disabling the camera afterwards stops it
		// from rendering every frame.
		this.m_CameraStatic.camera.Render();
		this.m_CameraStatic.camera.gameObject.SetActive(false);				
		
		return m_CameraStatic.camera;
	}

	/// <summary>
	/// Uses the active camera.
	/// </summary>
	/// <returns>The active camera.</returns>
	/// <param name="cameraType">Camera type.</param>
	/// <param name="type">Type.</param>
	public Camera UseActiveCamera(string cameraType,PanelCameraFrame.FrameType type,bool lookAtPlayer = false){		
		if(lastCameraData == null){
			return null;
		}

		Transform _sceneryPivot = this.GetTransform(cameraType,type);
		
		if(_sceneryPivot==null){
			Debug.LogError("No pivot found for this camera type ["+cameraType+"]");
			return null;
		}

		this.lastCameraData.camera.transform.parent = _sceneryPivot;
		this.lastCameraData.camera.transform.localPosition = Vector3.zero;		
		this.lastCameraData.camera.transform.localRotation = Quaternion.identity;

		if (lookAtPlayer) {
			// Local offset, so the camera moves 1.5 units back along the pivot's own forward axis.
			this.lastCameraData.camera.transform.localPosition += -Vector3.forward*1.5f;
		}

		if(cameraType.Equals("OTS")){
			lastCameraData.camera.nearClipPlane = 1.2f;
		}else{
			lastCameraData.camera.nearClipPlane = 0.3f;
		}

		// The battle actions are told about the same pivot the camera now sits under.
		GameManager.s_current.m_BattleActions.SetMainCamera (_sceneryPivot);

		return lastCameraData.camera;
	}
	
	/// <summary>
	/// Returns the pool index of the first inactive camera, or -1. For example, with cameras 0 and
	/// 1 active it returns 2.
	/// </summary>
	public int GetAvailableCameraIndex(){
		var availables = from c in cameras where c.gameObject.activeSelf==false select c;
		
		if(availables.Count()>0){
			return this.cameras.FindIndex(c => c == availables.First());
		}
		
		return -1;
	}

	/// <summary>
	/// The pivot-based frame types map straight to scene pivots. Render_Player uses the player's
	/// CharacterGameCamera, and every other type uses the enemy's. Returns null when there is no
	/// GameManager or when cameraType matches none of the listed strings.
	/// </summary>
	public Transform GetTransform(string cameraType,PanelCameraFrame.FrameType type){
		switch(type){
		case PanelCameraFrame.FrameType.Render_ScenaryPivot:
			return this.scenaryPivot;
		case PanelCameraFrame.FrameType.Render_EnemiesPivot:
			return this.enemiesPivot;
		case PanelCameraFrame.FrameType.Render_ArrivePivot:
			return this.arrivePivot;
		case PanelCameraFrame.FrameType.Render_StealthPivot:
			return this.stealthPivot;
		case PanelCameraFrame.FrameType.Render_TakeCoverPivot:
			return this.takeCoverPivot;
		case PanelCameraFrame.FrameType.Render_TakingCoverPivot:
			return this.takingCoverPivot;
		case PanelCameraFrame.FrameType.Render_RunPosPivot:
			return this.runPosPivot;
		default: break;
		}
		
		if(GameManager.s_current == null){
			return null;
		}

		CharacterGameCamera _cameraManager = null;

		if(type == PanelCameraFrame.FrameType.Render_Player){
			_cameraManager =GameManager.s_current.m_BattleActions.m_player.GetComponent<CharacterGameCamera>();
		}else{
			_cameraManager =GameManager.s_current.m_BattleActions.m_enemy.GetComponent<CharacterGameCamera>();
		}
		
		switch(cameraType){
		case "Action1":
			return _cameraManager.playerAction1;
		case "Defeat":
			// "Defeat" and "Victory" are looked up by name instead of through a field.
			return _cameraManager.FindCamera("Defeat");
		case "Escape":
			return _cameraManager.playerEscape;
		case "Feet":
			return _cameraManager.playerFeet;
		case "Front":
			return _cameraManager.playerFront;
		case "OTS":
			return _cameraManager.playerOTS;
		case "Victory":
			return _cameraManager.FindCamera("Victory");
		}
		
		return null;
	}
}
