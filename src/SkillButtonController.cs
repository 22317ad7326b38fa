/*
 * A button that, by ControlType, either drops pending skill spends through SkillAddButton.Reset or
 * commits them through SkillAddButton.SavePoints.
 */
using UnityEngine;

public class SkillButtonController : MonoBehaviour {

    public E_SKILLBTNCONTROL ControlType;

    public enum E_SKILLBTNCONTROL
    {
        RESET=0,
        SAVE,
    }

    void OnClick()
    {
        switch(this.ControlType)
        {
            case E_SKILLBTNCONTROL.RESET:
                SkillAddButton.Reset();
                break;

            case E_SKILLBTNCONTROL.SAVE:
                SkillAddButton.SavePoints();
                break;
        }
    }
}
