/*
 * On click, waits 0.1 seconds through Invoke, then loads DestinationScene with AudioGroup.
 */
using UnityEngine;

public class SceneChangeButton : MonoBehaviour {
	
	public string DestinationScene;
	public string AudioGroup = string.Empty;
	
	void OnClick()
	{
		this.Invoke("ChangeScene", 0.1f);
	}
	
	void ChangeScene()
	{
		GameSettingsManager.LoadingScene(this.DestinationScene, this.AudioGroup);
	}
}
