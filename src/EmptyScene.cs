/*
 * Unity start-up hook that frees unused assets, then either advances straight to the next scene
 * or, when the loaded level is "Asinc", shows a loading texture and moves itself under the
 * LoadScene object.
 */
using UnityEngine;

public class EmptyScene : MonoBehaviour {

	public GameObject LoadingScreen;
	// Use this for initialization
	void Start () {
        Resources.UnloadUnusedAssets();
        if (GameSettingsManager.LoadedLevel != "Asinc")
        {
            GameSettingsManager.NextScene();
        }
        else
        {
            SetLoadingTexture();

            GameObject parent = GameObject.Find("LoadScene");
            this.transform.parent = parent.transform;
        }
	}


    public void SetLoadingTexture()
    {
        if (this.LoadingScreen == null)
            return;

        UITexture texture = LoadingScreen.GetComponentInChildren<UITexture>();
        // Missions numbered below 2 pick a texture per confrontation, e.g. ID 0 loads loading_1;
        // later missions share the plain one.
        if(GameSettingsManager.CurrentConfrontation.Mission.m_nMissionNumber < 2)
            texture.mainTexture = Resources.Load("LoadingTextures/loading_" + (GameSettingsManager.CurrentConfrontation.m_nID + 1), typeof(Texture2D))as Texture2D;
        else 
            texture.mainTexture = Resources.Load("LoadingTextures/loading", typeof(Texture2D))as Texture2D;

    }
}
