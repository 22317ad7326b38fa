/*
 * Shows this object only while PlayerPrefs lacks the SavedName key, stores that key when first
 * shown, and hides the object on click.
 */
using UnityEngine;

public class TutorialStoreObjects : MonoBehaviour {

    public string SavedName;
	// Use this for initialization
	void Start () {
        if (PlayerPrefs.HasKey(SavedName))
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        PlayerPrefs.SetInt(SavedName, 1);
	}
	
	void OnClick () {
        gameObject.SetActive(false);
	}
}
