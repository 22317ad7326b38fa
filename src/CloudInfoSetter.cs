/*
 * On each frame that the settings flag asks for an override, it calls
 * GameSettingsManager.ActuallyOverrideInfo.
 */
using UnityEngine;

public class CloudInfoSetter : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {

        if (GameSettingsManager.bNeedsToOverrideInfo)
        {
            PrepareOverride();
        }

	}

    private void PrepareOverride()
    {
        GameSettingsManager.ActuallyOverrideInfo();
    }
}
