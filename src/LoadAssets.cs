/*
 * Coroutines that load a GameObject from an asset bundle, a Texture, an AudioClip or, from a URL,
 * text, and pass the result to a callback. Each runs as a coroutine, and the callback is its only
 * way to return data. The GameObject versions wait for the cache, load the bundle through it with
 * version 1, load one asset asynchronously and then unload the bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadAssets : MonoBehaviour {

	public IEnumerator fromStreamingAssets(string AssetName, Action<GameObject> obj)
	{
		while(!Caching.ready)
		{
			yield return null;
		}
		
		// The asset name is the text before the first dot, so tank.unity3d loads the asset tank.
		string[] Asset = AssetName.Split('.');
		
		string st_Path = Application.streamingAssetsPath + "/" + AssetName;

		WWW www = WWW.LoadFromCacheOrDownload(st_Path, 1);

		yield return www;

		AssetBundleRequest request = www.assetBundle.LoadAsync(Asset[0], typeof(GameObject));

		yield return request;
		
		obj(request.asset as GameObject);
		
		// Passing false unloads the bundle but keeps the GameObject that was already loaded.
		www.assetBundle.Unload(false);
		
		www.Dispose();
	}
	
	public IEnumerator fromStreamingAssets(string AssetName, Action<Texture> tex)
	{
		string st_Path = Application.streamingAssetsPath + "/" + AssetName;
		
		WWW www = new WWW(st_Path);
		
		yield return www;
		
		tex(www.texture);
		
		www.Dispose();
	}
	
	public IEnumerator fromStreamingAssets(string AssetName, Action<AudioClip> tex)
	{
		string st_Path = Application.streamingAssetsPath + "/" + AssetName;
		
		WWW www = new WWW(st_Path);
		
		yield return www;
		
		tex(www.audioClip);
		
		www.Dispose();
	}
	
	
	
	
	public IEnumerator fromServer(string url, Action<GameObject> obj)
	{
		while(!Caching.ready)
		{
			yield return null;
		}
		
		string[] assetAux = url.Split('.');
		
		// Takes the last path segment before the final extension, so a URL ending in
		// /bundles/tank.unity3d gives tank.
		string[] Asset = assetAux[assetAux.Length - 2].ToString().Split('/');
		
		WWW www = WWW.LoadFromCacheOrDownload(url, 1);

		yield return www;

		if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
		{
			// On failure the callback still runs, with null, so receivers must check for it.
			obj(null);
			www.Dispose();
			yield break;
		}

		AssetBundleRequest request = www.assetBundle.LoadAsync(Asset[Asset.Length - 1], typeof(GameObject));

		yield return request;
		
		obj(request.asset as GameObject);
		
		www.assetBundle.Unload(false);
		
		www.Dispose();
	}
	
	public IEnumerator fromServer(string url, Action<Texture> obj)
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		obj(www.texture);
		
		www.Dispose();
	}
	
	public IEnumerator fromServer(string url, Action<AudioClip> obj)
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		obj(www.audioClip);
		
		www.Dispose();
	}
	
	public IEnumerator fromServer(string url, Action<string> obj)
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		obj(www.text);
		
		www.Dispose();
	}
}
