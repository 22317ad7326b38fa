/*
 * Waits until a current user name is set, passes it once to SettingsGA, then disables itself so
 * Update stops.
 */
using UnityEngine;
using GA;
public class GAUpdater : MonoBehaviour
{
    bool userIsSet;
    void Update()
    {
        if (GameSettingsManager.currentUserName.CompareTo(string.Empty) != 0 && userIsSet ==false)
        {
            SettingsGA.SetCustomUserID (GameSettingsManager.currentUserName);
            userIsSet = true;
            this.enabled = false;
        }
    }
}
