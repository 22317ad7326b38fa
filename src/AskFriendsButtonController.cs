/*
 * On click, a player logged in to Facebook has social sent AskForStamina or AskForHealth, chosen
 * by isStamina. Otherwise the timerMore popup closes and FBRequest shows the login popup, passing
 * isStamina along.
 */
using UnityEngine;

public class AskFriendsButtonController : MonoBehaviour 
{
    public bool isStamina;

    public GameObject social;

    public GameObject timerMore;

    private void Clicked () 
    {
        if(FB.IsLoggedIn)
        {
            if(isStamina)
            {
                social.SendMessage("AskForStamina");
            }
            else
            {
                social.SendMessage("AskForHealth");
            }
        }
        else
        {
            //close timer more
            timerMore.SendMessage("PopUpClose");

            //show facebook popup
            social.GetComponent<FBRequest>().DisplayLogInPopUp(true, isStamina);

        }
	}
}
