/*
 * Turns a dial under drag so it points at the touch, and maps its z angle to a chapter or mission
 * number on a Radio. The radio's audio plays while dragging and stops on release.
 */
using UnityEngine;
public class MoveDial : MonoBehaviour
{
	
	public Transform m_ObjectRotate;
	
	private int m_maxChapters = 1;
	private int m_maxMissions = 1;
	private float m_TotalDegrees = 360.0f;
	private float m_AngleForChapter;
	private float m_AngleForMission;
	public bool m_isChapter =false;
	
	public Radio m_Radio;

	private GameObject m_AudioObj=null;

	// Use this for initialization
	void Start ()
	{
		m_maxMissions = Mission.MissionCount;
		m_maxChapters = Mission.MaxChapterNumber;
		
		// Each chapter or mission gets an equal share of 360 degrees; for example, 4 chapters give
		// 90 degrees each.
		m_AngleForChapter = m_TotalDegrees / (float) m_maxChapters;
		m_AngleForMission = m_TotalDegrees / (float) m_maxMissions;
	}
	
	void OnPress(bool isDown)
	{
		if (!isDown && m_AudioObj!=null)
		{
			m_AudioObj.audio.Stop();
		}
	}
	
	void OnDrag(Vector2 delta )
	{
		if (m_AudioObj == null)
		{
			m_AudioObj = AudioManager.GetInstance().PlayAudioFX(m_Radio.m_AudioID);
		}
		else if (!m_AudioObj.audio.isPlaying)
		{
			m_AudioObj.audio.Play();
		}
		// Calculate angle between radio and position of touching
		Vector3 vectorToRotate = UICamera.lastHit.point - m_ObjectRotate.position;				
		Quaternion auxQuaternion = Quaternion.FromToRotation( Vector3.up, vectorToRotate );
		
		// Apply rotation to Transform
		m_ObjectRotate.rotation = auxQuaternion;
		
		// Update chapter on Radio Script
		if ( m_isChapter )
		{
			// Chapters count up from 1, so 100 degrees with 90-degree shares gives 2. Missions
			// count down from the maximum, so 10 missions at 36 degrees each give 10 - 2 = 8 at
			// 100 degrees.
			m_Radio.Chapter = (int) ( m_ObjectRotate.eulerAngles.z / m_AngleForChapter ) + 1;
		}else
		{
			m_Radio.Mission = m_maxMissions - ( int )( m_ObjectRotate.eulerAngles.z / m_AngleForMission ) ;
		}

	}
}
