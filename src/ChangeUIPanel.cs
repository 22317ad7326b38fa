/*
 * Hides or shows its object by setting local scale to almost zero or to one, either at once or
 * after a half-second Invoke, and it starts hidden.
 */
using UnityEngine;

public class ChangeUIPanel : MonoBehaviour {

	Transform m_transform;
	Vector3 m_HidePos;
	Vector3 m_ShowPos;
	// Use this for initialization
	void Start () 
	{
		m_transform = gameObject.transform;
		m_HidePos = new Vector3(0.001f,0.001f,0.001f);
		m_ShowPos = new Vector3(1,1,1);
		
		HideBackground();
		
	}

	public void DelayHideBackground()
	{
		// Invoke finds the method by its name string, so renaming HideBackground breaks this
		// delay.
		Invoke("HideBackground",0.5f);
	}
	public void DelayShowBackground()
	{
		Invoke("ShowBackground",0.5f);
	}

	public void HideBackground()
	{
		m_transform.localScale = m_HidePos;
	}
	
	public void ShowBackground()
	{
		m_transform.localScale = m_ShowPos;
	}
	
}
