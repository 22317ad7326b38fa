/*
 * Plays SoundID through AudioManager when the object is clicked or when it becomes enabled,
 * depending on ActionType. An empty SoundID plays nothing.
 */
using UnityEngine;

public class PlayButtonSound : MonoBehaviour {

    public enum ACTION_TYPE {On_Click, On_Enable}

    public ACTION_TYPE ActionType;
    public string SoundID = string.Empty;

    void OnClick()
    {
        if ( ActionType == ACTION_TYPE.On_Click && SoundID != string.Empty)
        {
            AudioManager.GetInstance().PlayAudioFX(SoundID);
        }
    }

    void OnEnable()
    {
        if (ActionType == ACTION_TYPE.On_Enable && SoundID != string.Empty)
        {
            AudioManager.GetInstance().PlayAudioFX(SoundID);
        }
    }


}
