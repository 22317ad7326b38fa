/*
 * On click, advances the weapon tutorial if one is assigned, then refreshes the icons of the
 * WeaponIconManager that Start looks up in the scene.
 */
using UnityEngine;

public class ShowWeapons : MonoBehaviour 
{

	private WeaponIconManager WeaponIconMngr;
	public TutorialWeapon MyTutorial;
	

	
	void OnClick()
	{
		if(MyTutorial != null)
		{
			MyTutorial.NextTuto();
		}
		
		WeaponIconMngr.UpdateIcons();
	}

	void Start () {
		WeaponIconMngr = (WeaponIconManager)GameObject.FindObjectOfType(typeof(WeaponIconManager));
		}
	}
