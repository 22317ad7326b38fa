using UnityEngine;

public class SkillPointsLabel : MonoBehaviour {

	private UILabel MyLabel;

	// Use this for initialization
	void Start () {
		MyLabel = transform.GetComponent<UILabel>();
		MyLabel.text = GameSettingsManager.AvailableSkillPoints.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// Start reads GameSettingsManager, but every frame after shows
		// SkillAddButton.AvailableSkillPoints.
		MyLabel.text = SkillAddButton.AvailableSkillPoints.ToString();
	}
}
