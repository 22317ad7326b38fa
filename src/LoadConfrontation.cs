/*
 * When a mission is selected, fills the confrontation popup with that mission's confrontations and
 * sends the mission name to Button as an OnMissionChange message. An unknown mission changes
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
public class LoadConfrontation : MonoBehaviour
{
	[SerializeField]
	private UIPopupList popupListConfrontations;

	[SerializeField]
	private GameObject Button;

	public LoadConfrontation ()
	{

	}

	void Start()
	{

	}

	void OnSelectionChange(string val)
	{
		List<string> m_names_confrontations = new List<string> ();

		Mission m = Mission.GetMission (val);

		if (m == null)
						return;

		m.getConfrontationNames (ref m_names_confrontations);

		popupListConfrontations.items = m_names_confrontations;

		Button.SendMessage ("OnMissionChange", val);
	}

}
