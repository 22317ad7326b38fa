/*
 * Each press and each release toggles the preview character's rotation.
 */
using UnityEngine;

public class StorePanelDragContainer : MonoBehaviour 
{
	public StoreVigilanteCustomizer MyVigilante;
	
	void OnPress(bool pressed)
	{
		MyVigilante.ToggleVigilanteRotation();
	}
}
