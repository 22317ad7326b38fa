using UnityEngine;


/// <summary>
/// Selects username inuput field
/// </summary>
public class SelectInputField : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	}

    #region API

    /// <summary>
    /// The click message is received and ignored.
    /// </summary>
    void OnClick()
    {
    }

    #endregion
    
}
