using UnityEngine;

/// <summary>
/// Test script to detect buttons pressed and their values.
/// </summary>
public class SliderButton : MonoBehaviour {

    #region private attributes

    private GameObject optionsPanel;

    #endregion

    #region constructors

    #endregion

    #region helper methods

    void Start()
    {
        optionsPanel = GameObject.Find("OptionsPanel");
    }

    // Update is called once per frame
    void Update()
    {

    }

    //-----------------------------------
    void OnPress()
    {
        // The object's name is sent so the panel can tell which slider fired. This needs an object
        // named "OptionsPanel" to exist at Start.
        optionsPanel.SendMessage("PlayAudio", name);
    }

    //----------------------------------
    void OnDrag()
    {
        optionsPanel.SendMessage("DragAudio", name);
    }

    #endregion

    #region API
    #endregion
}
