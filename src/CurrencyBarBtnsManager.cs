/*
 * Keeps one OrangeButtons sprite highlighted: the clicked one gets colour (254, 179, 0) and every
 * other listed sprite gets (255, 121, 0).
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrencyBarBtnsManager : MonoBehaviour {

    private UISprite ChosenButton;

    public List<UISprite> OrangeButtons = new List<UISprite>();


    public void OrangeButtonClicked(UISprite _clicked)
    {
        // A repeat click on the chosen sprite returns early without recolouring.
        if (ChosenButton == _clicked)
            return;

        ChosenButton = _clicked;
        for (int i = 0; i < OrangeButtons.Count; ++i)
        {
            if ( OrangeButtons[i] == _clicked )
            {
                OrangeButtons[i].color = new Color(254 / 255.0f, (179) / 255.0f, 0);
            }
            else
            {
                OrangeButtons[i].color = new Color(255 / 255.0f, (121) / 255.0f, 0);
            }
        }
    }
}
