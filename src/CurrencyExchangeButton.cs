/*
 * Trades Gems hard currency for Bills soft currency on click, and each frame enables or greys the
 * button depending on whether the player has at least Gems.
 */
using UnityEngine;

public class CurrencyExchangeButton : MonoBehaviour
{
    public int Gems;
    public int Bills;
    private bool bActive;

    UISprite MySprite;

    // Use this for initialization
    void Start()
    {
        // Needs a child named BtnFrame with a UISprite, since Update uses MySprite every frame.
        MySprite = transform.Find("BtnFrame").GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {

        if (Player.GetHardCurrency() >= Gems)
        {
            bActive = true;
            MySprite.color = new Color(255 / 255.0f, (121) / 255.0f, 0);
            GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            bActive = false;
            MySprite.color = new Color(0.325f, 0.325f, 0.325f);
            GetComponent<BoxCollider>().enabled = false;
        }

    }

    void OnClick()
    {
        // For example, with Gems at 10 and 12 held, a click leaves 2 and adds Bills.
        if (bActive)
        {
            Player.RemoveHardCurrency(Gems);
            Player.GiveSoftCurrency(Bills);
        }

    }
}
