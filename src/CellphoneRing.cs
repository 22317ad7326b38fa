/*
 * Plays the ring animation and optional sound on entry and reverses the animation on exit; "open"
 * asks CityviewManager to show the cellphone.
 */
using UnityEngine;

public class CellphoneRing : MonoBehaviour
{
	public string m_soundActive;

	public void OnEnter ()
	{
		base.gameObject.SendMessage ("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
		base.gameObject.SendMessage ("Play",true,SendMessageOptions.DontRequireReceiver);
		if (m_soundActive != string.Empty) {
			AudioManager.GetInstance ().PlayAudioFX (m_soundActive);
		}
	}

	public void OnExit ()
	{
		base.gameObject.SendMessage ("PlayReverse",SendMessageOptions.DontRequireReceiver);
	}

	public void OnButtonPress (string id)
	{
		if (id == "open") {
			CityviewManager.ProcessMessageEvent ("EVENT_ViewCellphone");
		}
	}
}
