/*
 * On Start, begins audio group loading, then loads DestinationScene once after Timer seconds.
 */
using UnityEngine;

public class ChangeSceneOnTimer : MonoBehaviour {
	public string DestinationScene;
	public float Timer = 4f;
	private bool loadScheduled;
	
	void Start()
	{
		AudioManager.GetInstance().SelectGroupAndLoad();
	}
	
	void loadNextScene()
	{
		GameSettingsManager.LoadingScene(DestinationScene, string.Empty);
	}

	// Update is called once per frame
	void Update () {
		if (!loadScheduled) {
			// This is set before Invoke so that later frames do not schedule the load again.
			loadScheduled = true;
			Invoke("loadNextScene", Timer);
		}
	}
}
