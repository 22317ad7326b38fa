/*
 * While IsLoading is set, spins this object around z at SpinSpeed using real time, so it keeps
 * turning even when the time scale is zero. LoadLevelWithProgress starts the asynchronous scene
 * load and turns the spin on.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour 
{
	public float SpinSpeed;
	public bool IsLoading;

	private AsyncOperation Async;
	private float PrevTime;
	private float DeltaTime;
	private float TotalTime;

	void Update()
	{
		if (!IsLoading)
			return;

		// Real seconds since the previous frame.
		DeltaTime = Time.realtimeSinceStartup - PrevTime;
		if (transform.rotation.eulerAngles.normalized.z >= 0.8f)
		{
			transform.Rotate(0.0f, 0.0f, -360.0f);
		}
		transform.Rotate(0.0f, 0.0f, transform.rotation.z + SpinSpeed * DeltaTime);
		PrevTime = Time.realtimeSinceStartup;


	}

	// Use this for initialization
	void Start () 
	{
		PrevTime = Time.realtimeSinceStartup;
	}

	public IEnumerator LoadLevelWithProgress(string _DestinationScene)
	{
		IsLoading = true;
		// Reset so the first spin step does not count the time before loading began.
		PrevTime = Time.realtimeSinceStartup;
		Async = Application.LoadLevelAsync(_DestinationScene);
		while (!Async.isDone)
		{
			yield return true;
		}
	}
}
