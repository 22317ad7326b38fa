/*
 * Plays the lair ring sound, at Start when TutorialSection is -1 or on OnEnter, and starts
 * tutorial part 0 when "open" is pressed.
 */
using UnityEngine;

public class CellphoneRingLair : MonoBehaviour
{

	public GameObject m_Cellphone;
	public string m_soundActive;
	public TutorialManager m_tutorialManager;

	private void Start ()
	{
		if (GameSettingsManager.TutorialSection == -1) {
			OnEnter ();
		}
	}

	public void OnEnter ()
	{
		if (m_soundActive != string.Empty) {
			AudioManager.GetInstance ().PlayAudioFX (m_soundActive);
		}
	}

	public void OnButtonPress (string id)
	{
		if (id == "open") {
			m_tutorialManager.SwitchLairTutorialPart (0);
		}
	}

}
