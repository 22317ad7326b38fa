/*
 * Toggles, on the changeView button, between showing all ConfroIcons and hiding the complete ones,
 * and swaps the eye sprite to match.
 */
using UnityEngine;

public class ViewAllConfro : MonoBehaviour {


	public ConfroIcons m_confroIcons;
	public UISprite m_EyeSprite;

	/// <summary>
	/// Starts true, so the first press hides the complete icons.
	/// </summary>
	public bool m_isAllConfro = true;



    public void OnButtonPress(string id)
    {

        if (id == "changeView")
        {
            m_isAllConfro = !m_isAllConfro;
            if (m_isAllConfro)
            {
                m_confroIcons.ShowAllIcons();
                m_EyeSprite.spriteName = "ojo_abierto";
            }
            else
            {
                m_confroIcons.HideCompleteConfroIcons();
                m_EyeSprite.spriteName = "ojo_cerrado";
            }


        }


    }

}
