using UnityEngine;

public class DebugOnlyLoadDeviceLanguage : MonoBehaviour
{
	void Awake()
	{
		
#if UNITY_EDITOR || UNITY_DEVELOPMENT_BUILD
		if(!InitData.KillTheVatosButton)
		{
		// loads in editor or when development flag is set
		// useful for testing languages
		Debug.Log ("BAMBAM");
		LanguageManager.LoadLanguage(Application.systemLanguage.ToString());		
		}
#endif
	}
}
