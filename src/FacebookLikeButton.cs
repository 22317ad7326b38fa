/*
 * Grants a one-time reward for liking the page. A click asks UserControl for the like status, and
 * LikeDelegate either rewards the player and greys the button or opens the page URL.
 */
using UnityEngine;
using Facebook;
using Boomlagoon.JSON;

public class FacebookLikeButton : MonoBehaviour
{
    public void LikeDelegate(FBResult result)
    {
        Debug.Log(result.Text);

        if (result.Error == null)
        {
            JSONObjectNV arrayContainer = JSONObjectNV.Parse(result.Text);
            JSONArray someArray = arrayContainer.GetArray("data");

            // A non-empty data array counts as a like; an empty one sends the player to the page
            // instead, and an error is only logged.
            if (someArray.Length > 0)
            {
                Debug.Log("GIVE STUFF!!!");
                GameSettingsManager.hasLikedNVPage = true;
                Player.GiveSoftCurrency(12);
                // Stored at once, or the next InitAnalytics would read the old flag back.
                GameSettingsManager.SaveAnalitycsInfo();
                Deactivate();
            }
            else
            {
                Application.OpenURL(GameSettingsManager.NVFacebookPageURL);
            }
        }
        else
        {
            Debug.Log("RESULT FOR THE LIKE " + result.Error);
            Debug.Log("Some other error in the liking!!!");
        }
    }

    void Start()
    {
        if(GameSettingsManager.hasLikedNVPage)
        {
            Deactivate();
        }
    }

    void OnClick()
    {
        if (!GameSettingsManager.hasLikedNVPage)
        {
            UserControl.GetNVPageLikeValue(this.LikeDelegate);
        }
    }

    /// <summary>
    /// Greys the Frame child and disables the collider so further clicks stop; both must exist.
    /// </summary>
    void Deactivate()
    {
        this.gameObject.transform.FindChild("Frame").GetComponent<UISprite>().color = new Color(0.3254f, 0.3254f, 0.3254f);
        this.transform.GetComponent<BoxCollider>().enabled = false;
    }
}
