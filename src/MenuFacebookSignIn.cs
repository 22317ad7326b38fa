using UnityEngine;

/// <summary>
/// Holds only the signUpMenu reference; its callbacks are empty.
/// </summary>
public class MenuFacebookSignIn : MonoBehaviour {

	public	GameObject signUpMenu;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnLevelWasLoaded(int level){
	}
}
