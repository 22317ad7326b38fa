/*
 * Checks the like status once on start; on a confirmed like it sets hasLikedNVPage, refreshes hard
 * currency and destroys its own object.
 */
using UnityEngine;
using Facebook;
using Boomlagoon.JSON;

public class FacebookLikeChecker : MonoBehaviour
{
    public void LikeDelegate(FBResult result)
    {
        Debug.Log(result.Text);

        if (result.Error == null)
        {
            JSONObjectNV arrayContainer = JSONObjectNV.Parse(result.Text);
            JSONArray someArray = arrayContainer.GetArray("data");

            // An empty data array changes nothing, so a later Start checks again.
            if (someArray.Length > 0)
            {
                Debug.Log("GIVE STUFF!!!");
                GameSettingsManager.hasLikedNVPage = true;
                Player.UpdateHardCurrency();
                Deactivate();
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
        // Cleared on every start, whatever the like status.
        GameSettingsManager.cameFromViewer = false;
        if (GameSettingsManager.hasLikedNVPage)
        {
            Deactivate();
        }
        else
        {
            
            UserControl.CheckNVPageLikeValue(this.LikeDelegate);
        }
    }

    void Deactivate()
    {
        // Removes the whole GameObject, not just this component.
        Destroy(this.gameObject);
    }
}
