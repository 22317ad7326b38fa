using UnityEngine;

/// <summary>
/// Toggles forms in intro menu.
/// </summary>
public class ToggleForms : MonoBehaviour {

    #region private attributes

    private GameObject button;

    #endregion

    #region constructors

    #endregion

    #region helper methods

    void Start()
    {
        button = GameObject.Find("ButtonIntroFaceToggler");
    }

    // Update is called once per frame
    void Update()
    {

    }

    //-----------------------------------
    void OnClick()
    {
        // Only an object named "Close_Button" reacts. It replaces the reference found in Start
        // with the login toggler.
        if (name.Equals("Close_Button"))
        {
            button = GameObject.Find("ButtonLoginToggler");
            button.SendMessage("OnClick");
        }
    }

    #endregion
}
