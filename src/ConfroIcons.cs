/*
 * Places one clickable balloon icon around a city globe for each confrontation of a mission that
 * passes the filter, and opens its detail panel when an icon is pressed. FillConfrontacionsIcons
 * first calls Clear. It then filters confrontations by saved unlock and finish status and by
 * balloon type, spawns the matching prefab, and positions it on a sphere around the pivot. Each
 * icon is recorded in m_CurrentConfrontations, and its list index becomes its button id.
 * OnButtonPress parses that id back into an index, hands the confrontation to InfoConfro and
 * raises the view-confrontation event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfroIcons : MonoBehaviour 
{
	#region Member

	private Mission m_currentMission;

	/// <summary>
	/// An entry's index equals its icon's ColliderButton id, so entries must not be reordered or
	/// removed without reassigning the ids.
	/// </summary>
	public	List<ConfrotationIcon> m_CurrentConfrontations = new List<ConfrotationIcon>();

	/// <summary>
	/// Holds only the icons spawned as Complete, so HideCompleteConfroIcons can hide them and
	/// ShowAllIcons can bring them back.
	/// </summary>
	private List<GameObject> m_HideConfro = new List<GameObject>();

	private Transform m_myTransform;
		
	public InfoConfro m_InfoConfro;

	public Transform m_CityPivot;

	public GameObject m_CityIconAlert;
	
	public GameObject m_CityIconComplete;
	
	public GameObject m_CityIconObjective;
	
	public GameObject m_CityIconRadio;

	public GameObject m_CityIconExtra;
	
	/// <summary>
	/// Degrees of pitch per unit of a confrontation's globe-pivot y. It is scaled to 85% when y is
	/// positive.
	/// </summary>
	public float m_xAngleRatio = 45f;
	
	/// <summary>
	/// The first spawned icon that is neither Complete nor Extra, or null if there is none.
	/// </summary>
	public Transform m_FirstUnlckedConfro;

	#endregion

	#region Auxiliar class

	/// <summary>
	/// Pairs a spawned icon with the confrontation it opens.
	/// </summary>
	public class ConfrotationIcon
	{
		public GameObject m_iconObj;
		public Confrontation m_confro;
		
		public ConfrotationIcon(GameObject _iconObj, Confrontation _confro)
		{
			m_iconObj = _iconObj;
			m_confro = _confro;
		}
	}

	#endregion

	#region Monobehaviour

	public void Awake()
	{
		m_myTransform = this.gameObject.transform;
		m_FirstUnlckedConfro = null;
	}

	/// <summary>
	/// Clears this instance.
	/// </summary>
	public void Clear()
	{
		// Destroys every spawned icon, empties both lists and drops the first-unlocked reference,
		// so the next fill starts from nothing.
		for(int i = m_CurrentConfrontations.Count - 1; i >= 0; i--)
		{
			Destroy(m_CurrentConfrontations[i].m_iconObj);
		}

		for(int i = m_HideConfro.Count - 1; i >= 0; i--)
		{
			Destroy(m_HideConfro[i]);
		}
		
		m_CurrentConfrontations.Clear();
		m_HideConfro.Clear();
		
		m_CurrentConfrontations = new List<ConfrotationIcon>();
		m_HideConfro = new List<GameObject>();
		m_FirstUnlckedConfro = null;
	}

	/// <summary>
	/// Fills the confrontacions icons.
	/// </summary>
	/// <param name='_currentMission'>
	/// _current mission.
	/// </param>
	public void FillConfrontacionsIcons(Mission _currentMission)
	{
		Clear();

		m_currentMission = _currentMission;

		int listLenght = m_currentMission.m_lstConfrontations.Count;
		
		
		for(int i = 0; i < listLenght; i++)
		{
			Confrontation confro = m_currentMission.m_lstConfrontations[i];
			
			GameSettingsManager.ConfrontationStatus status = new GameSettingsManager.ConfrontationStatus(confro.Mission.m_nMissionNumber, confro.m_nID);
			
			// Only unlocked confrontations whose balloon is neither Flash nor Complement get an
			// icon.
			if(status.IsUnlocked 
			   && confro.m_balloonType != Confrontation.BalloonType.Flash 
			   && confro.m_balloonType != Confrontation.BalloonType.Complement)
			{
				// A non-repeatable confrontation is shown only until it is finished; a repeatable
				// one is shown whether finished or not.
				bool IsNoRepeatNowFinish 	= !confro.m_bRepeatable && !status.IsFinished;
				bool IsRepeatable 			= confro.m_bRepeatable;
			
				if(IsNoRepeatNowFinish || IsRepeatable)
				{
					// Only repeatable confrontations reach this point finished. Unless they are
					// Extra, they switch to the Complete balloon, and this writes to the
					// Confrontation object itself.
					if(status.IsFinished && confro.m_balloonType != Confrontation.BalloonType.Extra)
					{
						confro.m_balloonType = Confrontation.BalloonType.Complete;
					}
					
					GameObject iconObj = null;
					
					switch(confro.m_balloonType)
					{
						case Confrontation.BalloonType.Alert:
							iconObj = (GameObject) Instantiate(m_CityIconAlert, m_myTransform.position, m_myTransform.rotation); 		
						break;
						
						case Confrontation.BalloonType.Complete:
							iconObj = (GameObject) Instantiate(m_CityIconComplete, m_myTransform.position, m_myTransform.rotation);
							m_HideConfro.Add(iconObj);
						break;
						
						case Confrontation.BalloonType.Objective:
							iconObj = (GameObject) Instantiate(m_CityIconObjective, m_myTransform.position, m_myTransform.rotation);
						break;
						
						case Confrontation.BalloonType.Radio:
							iconObj = (GameObject) Instantiate(m_CityIconRadio, m_myTransform.position, m_myTransform.rotation);
						break;

						case Confrontation.BalloonType.Extra:
							iconObj = (GameObject) Instantiate(m_CityIconExtra, m_myTransform.position, m_myTransform.rotation);
						break;
					}
					
					// The pivot is rotated only to find the icon's spot and is then restored, so
					// the globe's own orientation does not change.
					Quaternion previousOrientation = m_CityPivot.transform.rotation;
				
					// Globe-pivot x is a fraction of a full turn of yaw, and y scales the pitch.
					// For example, x = 0.25 gives 90°. With the default ratio of 45, y = 1 gives
					// 38.25° and y = -1 gives -45°.
					float xAngleRatio = confro.m_v3GlobePivot.y > 0 ? m_xAngleRatio * 0.85f : m_xAngleRatio;
					
					m_CityPivot.transform.Rotate(confro.m_v3GlobePivot.y * xAngleRatio, confro.m_v3GlobePivot.x * 360, 0);
					
					// Places the icon 1.5 units out along the rotated forward axis.
					iconObj.transform.position = m_CityPivot.transform.position + m_CityPivot.transform.forward * 1.5f;
							
					iconObj.transform.LookAt(m_CityPivot.transform.position);
					m_CityPivot.transform.rotation = previousOrientation;
					
					// LookAt points the icon's forward axis at the centre, and the 180° turn makes
					// it face outward.
					iconObj.transform.Rotate(Vector3.up * 180f);
					
					// Parenting after placement keeps the world position, so the icons turn with
					// the pivot. Scale is reset to 1 afterwards.
					iconObj.transform.parent = m_CityPivot.transform;
					
					iconObj.transform.localScale = Vector3.one;
					
					ConfrotationIcon confrontacionIcon = new ConfrotationIcon(iconObj, confro);

					m_CurrentConfrontations.Add(confrontacionIcon);
					
					ColliderButton button = iconObj.GetComponent<ColliderButton>();
					
					// The id is the index of the entry just added, that is Count - 1.
					button.id = (m_CurrentConfrontations.Count - 1).ToString();
					
					button.target = this.gameObject;

					if(confro.m_balloonType != Confrontation.BalloonType.Complete 
					   && confro.m_balloonType != Confrontation.BalloonType.Extra 
					   && m_FirstUnlckedConfro == null)
					{
						m_FirstUnlckedConfro = iconObj.transform;
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Shows the all icons.
	/// </summary>
	public void ShowAllIcons()
	{
		for(int i = 0; i < m_CurrentConfrontations.Count; i++)
		{
			m_CurrentConfrontations[i].m_iconObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the complete confro icons.
	/// </summary>
	public void HideCompleteConfroIcons()
	{
		for(int i = 0; i < m_HideConfro.Count; i++)
		{
			m_HideConfro[i].SetActive(false);
		}
	}

	#endregion
	
	/// <summary>
	/// Raises the button press event.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void OnButtonPress(string id)
	{
		// The id is the list index set during the fill. InfoConfro is filled before the event is
		// raised, so the panel already shows this confrontation when the state changes.
		int index = int.Parse(id);
		
		m_InfoConfro.CreateSuspiciousActivity(m_currentMission, m_CurrentConfrontations[index].m_confro);
		
		CityviewManager.ProcessMessageEvent(CityEvents.EVENT_VIEWCONFRONTATION);
	}
}
