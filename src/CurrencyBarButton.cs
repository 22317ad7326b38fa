/*
 * Colours its sprite on enable with the two colours CurrencyBarBtnsManager uses and passes clicks
 * on to that manager.
 */
using UnityEngine;

public class CurrencyBarButton : MonoBehaviour {
    public CurrencyBarBtnsManager MyMngr;
    public UISprite MyBtnSprite;
    public bool StartOrange = false;

    public void OnEnable()
    {
        if (StartOrange)
            MyBtnSprite.color = new Color(254 / 255.0f, (179) / 255.0f, 0);
        else
            MyBtnSprite.color = new Color(255 / 255.0f, (121) / 255.0f, 0);

        // Reset so the highlight request lasts for one enable only.
        StartOrange = false;
	}
	
	void OnClick () {
        MyMngr.OrangeButtonClicked(MyBtnSprite);
	}
}
