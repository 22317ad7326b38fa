/*
 * Sizes the attached UISprite once at start to the camera's pixel size plus its pixel-rect offset.
 */
using UnityEngine;

public class OutlineBoxPosition : MonoBehaviour
{
	public	Camera m_camera;

	void Start() 
	{
		UISprite itemSprite =  gameObject.GetComponent<UISprite>();
		// E.g. a camera 800 pixels wide starting at x 100 gives a sprite 900 wide.
		itemSprite.width = (int)(m_camera.pixelWidth + (float) m_camera.pixelRect.x);
		itemSprite.height = (int)(m_camera.pixelHeight + (float) m_camera.pixelRect.y);
	}
	
	void Update() 
	{
	}
}
