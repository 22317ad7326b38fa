/*
 * Supplies prefabs and device-specific assets through a lazily created singleton MonoBehaviour.
 * Load instantiates a GameObject from Resources at once, while LoadResource is a coroutine that
 * leaves its result in ObjIntance. That result comes either from a device-specific Resources path
 * or, when assetBundles is true, from a bundle fetched through AssetBundleLoader and then
 * instantiated. Start must have run CheckDevice first, since both paths build on _deviceType.
 * Callers yield on LoadResource and then read ObjIntance, which is reset to null at the start of
 * each call.
 */
using UnityEngine;
using System.Collections;

public class ResourcesManager : MonoBehaviour 
{
	protected ResourcesManager() { }

	private static string _url = string.Empty;	
	private static string _deviceType;

	private static bool assetBundles = false;

	private static ResourcesManager _instance;
	
	private static object _lock = new object();	
	public static ResourcesManager Instance
	{
		get 
		{	
			lock(_lock)
			{
				if(_instance == null)
				{
					_instance = (ResourcesManager) FindObjectOfType(typeof(ResourcesManager));
					// When more than one instance exists, the first one found is returned and no
					// new object is created.
					if(FindObjectsOfType(typeof(ResourcesManager)).Length > 1)
					{
						return _instance;
					}
					 
					if(_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<ResourcesManager>();
						
						singleton.name = "(singleton) "+typeof(ResourcesManager).ToString();
						DontDestroyOnLoad(singleton);
					}
				}
				return _instance; 
			}
		}	
	}
		
	private AssetBundleLoader _assetBundleLoader;	
	private AssetBundleLoader AssetBundleLoader
	{
		get
		{
			return _assetBundleLoader ?? (_assetBundleLoader = new AssetBundleLoader());
		}
	}
	
	public int version = 1;
	
	void Start()
	{
		CheckDevice ();
	}
	
	void CheckDevice()
	{
		CheckAndroidSettings();
	}	
	void CheckAndroidSettings()
	{
		string density = DisplayMetricsAndroid.AndroidScreenDensity();
		// For a density string D the prefix is "Android/D", so GetResourceFromResourcesFolder
		// loads from paths such as "Android/D/assetName".
		_deviceType = "Android/" + density;
	}
	
	void CheckIphoneSettings()
	{
		if(Screen.dpi < 264f)
		{
			_deviceType = "IOS/nonretina";
		}
		else
		{
			_deviceType = "IOS/retina";
		}
	}
		
	public Object ObjIntance;
			
	public GameObject Load(string resourceName)
	{
		return (GameObject) Instantiate(Resources.Load(resourceName, typeof(GameObject)))  as GameObject;
	}
	
	public GameObject Load<T>(string resourceName)
	{
		return (GameObject) Instantiate(Resources.Load(resourceName, typeof(GameObject)))  as GameObject;
	}
	
	public IEnumerator LoadResource<T>(string assetName) where T : Object
	{			
		ObjIntance = null;
		if(!assetBundles) 
			GetResourceFromResourcesFolder<T> (assetName);
		else 
			yield return StartCoroutine( GetResourceFromAssetBundle<T>(assetName));		
	}	
	
	/************** Resources folder method *******************/
	
	private void GetResourceFromResourcesFolder<T>(string assetName) where T : Object
	{
		ObjIntance = Resources.Load<T>(_deviceType + "/" + assetName);
	}
	
	/************** Asset Bundles methods *********************/
	
	private IEnumerator GetResourceFromAssetBundle<T>(string assetName) where T : Object
	{
		yield return StartCoroutine( Download<T>(assetName));
	}	
	
	IEnumerator Download<T>(string resourcePathName) where T : Object
	{		
		// The device type becomes a bundle-style name, e.g. "IOS/retina" gives "ios_retina", and
		// only the last path segment names the asset, e.g. "UI/Icons/Star" becomes "Star".
		string tmpDeviceType = _deviceType.Replace("/", "_").ToLower();
		Debug.Log(resourcePathName);
		resourcePathName = resourcePathName.Substring(resourcePathName.LastIndexOf('/')+1);
		
		yield return StartCoroutine(AssetBundleLoader.LoadBundle<T>(_url, version, resourcePathName, tmpDeviceType));		
				
		if(AssetBundleLoader.Obj != null)
		{
			Debug.Log("Asset bundle loader object name :: " + AssetBundleLoader.Obj.name);
			// The loaded asset is instantiated, so ObjIntance holds a new copy rather than the
			// bundle's object; if loading failed it keeps the null set by LoadResource.
			ObjIntance = Instantiate (AssetBundleLoader.Obj);
			Debug.Log(" obj instance " + ObjIntance);
		}
		else
		{
			Debug.Log("Asset bundle name is null ");	
		}
	}	
}
