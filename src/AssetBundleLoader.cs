/*
 * Downloads an asset bundle as a coroutine and stores one asset from it in Obj: the main asset
 * when no name is given, otherwise the named asset of type T. The cache is used when caching is
 * enabled. Callers must wait for the coroutine to finish before reading Obj, which stays null if
 * the download fails.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoader  {

    public Object Obj;

	private static string severUrl = "http://localhost/assetbundles/";
	//server for local debug:
	public static string AssetbundleBaseURL {get{return severUrl;}}

	public IEnumerator LoadBundle<T>(string url, int version, string assetName, string assetPath) {
        Obj = null;
        // For example, url "ui/" and assetPath "menu" give the base URL followed by
        // "ui/menu.unity3d".
        url = AssetbundleBaseURL + url + assetPath + ".unity3d";
		Debug.Log (" url "+ url);
		WWW download = null;
		if (Caching.enabled) {
			while(!Caching.ready)
				yield return null;
			Debug.Log("Going to load from cache or download");
			download = WWW.LoadFromCacheOrDownload(url, version);
		} else {
			Debug.Log("Create new WWW");
			download = new WWW(url);
		}
				
		yield return download;

		if(download.error != null) {
			Debug.LogError(download.error);
			download.Dispose();
			yield break;
		}
		AssetBundle assetBundle = download.assetBundle;
        
		download.Dispose();
		download = null;
		if (string.IsNullOrEmpty(assetName))
		{
			Debug.Log (" asset name is null - > "+assetName);
			Obj = assetBundle.mainAsset;
		}
		else
		{
			Debug.Log (" asset name is not null - > "+assetName);
			Obj = assetBundle.LoadAsync (assetName,typeof (T)).asset;
			Debug.Log (Obj);
		}

		// Passing false frees the bundle itself but keeps the assets already loaded from it, so
		// Obj stays usable.
		assetBundle.Unload (false);
    }
}
