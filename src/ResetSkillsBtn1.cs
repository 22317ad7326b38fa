using UnityEngine;

/// <summary>
/// Has no behaviour; clicks on it do nothing.
/// </summary>
public class ResetSkillsBtn1 : MonoBehaviour 
{


	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnClick()
	{
		
	}
}
