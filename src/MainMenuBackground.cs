using UnityEngine;

public class MainMenuBackground : MonoBehaviour {

    public Texture texture;
    public UITexture oldTexture;

    // Use this for initialization
    void Awake ()
    {
        // Uses the alternate background texture when the status built from Mission.MissionCount
        // reports IsFinished.
        GameSettingsManager.MissionStatus missionStatus3 = new GameSettingsManager.MissionStatus(Mission.MissionCount);
        if (missionStatus3.IsFinished)
        {
            oldTexture.mainTexture = texture;
        }
    }
    	
    void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }
}
