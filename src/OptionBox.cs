/*
 * Drives one choice button: it shows a localized label, can show a countdown bar that shrinks to
 * nothing and then greys the option out, and sends its event name to
 * GameManager.ProcessMessageEvent when pressed. m_OptionBoxType works as a state machine:
 * DisableButton moves Default to Disable, EnableButton moves Disable to Enable and starts the
 * countdown, and Deactivate only greys out boxes still in Default. During the grenade tutorial of
 * mission02, confrontation 1, CheckTuto lets one box show an explanation, freeze its bar and
 * deactivate every other box. OnPressOption advances or blocks the tutorial flags.
 */
using UnityEngine;
using System.Collections;

public class OptionBox : MonoBehaviour {

    public string m_stringId;
    public string m_eventName;
    public bool m_limitedByTime;
    public float m_time;
    public bool m_isCallEventFinishTime;
    public string m_eventStateFinishTime = string.Empty;
    public UISprite m_buttonRender;
    public UILabel m_buttonLabel;
    public Transform m_greenBar;
    public Transform m_grayBar;
    public Transform m_whiteBar;
    public Color m_grayScaleColor;
    private ChooseAttackPuzzle m_PuzzleToCheck;
    float initialScale;
    public OptionBoxType m_OptionBoxType = OptionBoxType.Default;


    public GameObject TutoLeftExpToShow;
    public GameObject TutoRightExpToShow;
    public GameObject TutoBlackSprite;
    public LabelLanguageSetter TutoLeftLabelExp;
    public LabelLanguageSetter TutoRightLabelExp;
    public bool TutoDontMoveBar = false;

    public string TutoTextStealthAttack = "Chose this options to do a Stealth attack";
    public string TutoTextTakeCover = "Chose this options to do a TakeCover attack";
    public string TutoTextBackToCover = "Select back to reach more battle options";

    public bool TutoDeactive = false;


	// Use this for initialization
	public void Start () {

        m_PuzzleToCheck = GameObject.FindObjectOfType<ChooseAttackPuzzle>();
        m_buttonLabel = GetComponentInChildren<UILabel>();
        m_buttonLabel.text = LanguageManager.GetText(m_stringId);
        // The green bar's starting width is the reference the countdown speed is computed from.
        initialScale = m_greenBar.localScale.x;
        m_grayBar.gameObject.SetActive(false);
        TutoDontMoveBar = false;

        if (m_limitedByTime == false)
        {
            m_whiteBar.gameObject.SetActive(false);
            m_greenBar.gameObject.SetActive(false);
        }

        // Both explanation panels start hidden: the first call hides the right one and the second
        // the left one.
        TutoTextActive(false, "", false);
        TutoTextActive(false, "");

        Invoke("CheckTuto", 0.01f);
	}
	
    /// <summary>
    /// Each call, whether it shows or hides, raises the NGUI depth of the button sprite, white bar
    /// and label by 20 and of the green bar by 40. It then toggles the black backdrop and one
    /// explanation panel and sets that panel's text id.
    /// </summary>
    void TutoTextActive( bool doit, string textToShow = "", bool useLeft = true)
    {
        m_buttonRender.GetComponent<UISprite>().depth += 20;
        m_greenBar.GetComponent<UISprite>().depth += 20;
        m_greenBar.GetComponent<UISprite>().depth += 20;
        m_whiteBar.GetComponent<UISprite>().depth += 20;
        m_buttonLabel.GetComponent<UILabel>().depth += 20;
        TutoBlackSprite.SetActive(doit);
        if (useLeft)
        {
            TutoLeftExpToShow.SetActive(doit);
            TutoLeftLabelExp.LabelID = textToShow;
            TutoLeftLabelExp.SetNewText("");
        }
        else
        {
            TutoRightExpToShow.SetActive(doit);
            TutoRightLabelExp.LabelID = textToShow;
            TutoRightLabelExp.SetNewText("");
        }

    }

    void CheckTuto()
    {
        // Each tutorial flag is cleared once used, so each explanation appears only for the first
        // matching box.
        if (GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 1 && GameSettingsManager.TutorialGranade)
        {
            if ( (m_eventName == "StealthAttack") && (GameSettingsManager.TutorialStealthAttack))
            {
                Invoke("SendMessageToDeactive", 0.01f);
                TutoTextActive(true, TutoTextStealthAttack, true);
                TutoDontMoveBar = true;
                GameSettingsManager.TutorialStealthAttack = false;
            }
            else if ((m_eventName == "TakeCover") && (GameSettingsManager.TutorialTakeCover))
            {
                Invoke("SendMessageToDeactive", 0.01f);
                TutoTextActive(true, TutoTextTakeCover, true);
                TutoDontMoveBar = true;
                GameSettingsManager.TutorialTakeCover = false;
            }
            else if ((m_eventName == "Return") && (GameSettingsManager.TutorialTCBackButton))
            {
                Invoke("SendMessageToDeactive", 0.01f);
                TutoTextActive(true, TutoTextBackToCover, false);
                TutoDontMoveBar = true;
                GameSettingsManager.TutorialTCBackButton = false;
                // OnPressOption clears this flag again when Return is pressed.
                GameSettingsManager.TutorialChoosePanelBackButton = true;
            }
        }
    }

	/// <summary>
	/// Shrinks the green bar by initialScale / m_time per second: with width 1 and m_time 5 it
	/// loses 0.2 per second and empties after about 5 seconds. The loop ends early if the box
	/// leaves the Default or Enable state.
	/// </summary>
	public IEnumerator AnimTimeBtn () {
        while ((m_OptionBoxType == OptionBoxType.Default || m_OptionBoxType == OptionBoxType.Enable) && m_limitedByTime && m_greenBar.localScale.x > 0 && m_time > 0)
        {
            float speed = initialScale / m_time;
            float scale = Mathf.Max(m_greenBar.localScale.x - speed * Time.deltaTime, 0);
            if (TutoDontMoveBar == true)
            {
                scale = m_greenBar.localScale.x;
            }
            // Mathf.Max clamps the step at 0, so the bar ends exactly empty. Only then is the
            // finish event raised, if enabled, and the box deactivated.
            if (scale == 0)
            {
                if (m_isCallEventFinishTime)
                {
                    EndTime();
                }
                Deactivate();
                yield break;
            }
            else
            {
                m_greenBar.localScale = new Vector3(scale, m_greenBar.localScale.y, m_greenBar.localScale.z);
            }
            yield return 0;
        }
	}

    /// <summary>
    /// Only a Default box is greyed out; removing its ColliderButton component stops further clicks
    /// from reaching it.
    /// </summary>
    public void Deactivate()
    {
        if (m_OptionBoxType == OptionBoxType.Default)
        {
            m_grayBar.gameObject.SetActive(true);
            m_whiteBar.gameObject.SetActive(false);
            m_greenBar.gameObject.SetActive(false);
            m_buttonRender.color = m_grayScaleColor;
            ColliderButton button = GetComponentInChildren<ColliderButton>();
            DestroyImmediate(button);
        }
    }

    public void EnableButton()
    {
        // Boxes deactivated by the tutorial stay disabled.
        if (TutoDeactive)
        {
            return;
        }
        if (m_OptionBoxType == OptionBoxType.Disable)
        {
            m_OptionBoxType = OptionBoxType.Enable;
            gameObject.GetComponent<Collider>().enabled = true;
            m_grayBar.gameObject.SetActive(false);
            if (!m_limitedByTime)
            {
                m_whiteBar.gameObject.SetActive(false);
                m_greenBar.gameObject.SetActive(false);
            }
            else
            {
                m_whiteBar.gameObject.SetActive(true);
                m_greenBar.gameObject.SetActive(true);
                // The countdown continues from the green bar's current width, which is not reset
                // here.
                StartCoroutine("AnimTimeBtn");
            }
            m_buttonRender.color = Color.white;
        }
    }

    public void DisableButton()
    {
        if (m_OptionBoxType == OptionBoxType.Default)
        {
            // Only a Default box can be disabled; the grey bar is shown only for timed boxes.
            gameObject.GetComponent<Collider>().enabled = false;
            m_OptionBoxType = OptionBoxType.Disable;
            if (!m_limitedByTime)
            {
                m_grayBar.gameObject.SetActive(false);
            }
            else
            {
                m_grayBar.gameObject.SetActive(true);
            }
            m_whiteBar.gameObject.SetActive(false);
            m_greenBar.gameObject.SetActive(false);
            m_buttonRender.color = m_grayScaleColor;
        }

    }

    private void DeactivateTuto()
    {
        TutoDeactive = true;
        Deactivate();
    }

    private void SendMessageToDeactive()
    {
        // Every OptionBox in the scene except this one receives DeactivateTuto, which marks it as
        // deactivated by the tutorial and greys it out if it is still in Default.
        OptionBox[] options = GameObject.FindObjectsOfType<OptionBox>();

        foreach (OptionBox option in options)
        {
            Debug.Log("SendMessageToDeactive: " + option.m_eventName);
            if (option != this)
            {
                option.SendMessage("DeactivateTuto", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void OnPressOption()
    {

        // Inside the grenade tutorial, pressing TakeCover passes the pending lever-cover step on,
        // and GetAttention presses are ignored while that step is pending.
        if (GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 1 && GameSettingsManager.TutorialGranade)
        {
            if ((m_eventName == "Return") && ( ! GameSettingsManager.TutorialTCBackButton))
            {
                GameSettingsManager.TutorialChoosePanelBackButton = false;
            }

            if ((m_eventName == "TakeCover") && (GameSettingsManager.TutorialSetLeveCoverButton))
            {
                GameSettingsManager.TutorialSetLeveCoverButton = false;
                GameSettingsManager.TutorialLeveCoverButton = true;
            }

            if ((m_eventName == "GetAttention") && (GameSettingsManager.TutorialLeveCoverButton))
            {
                return;
            }
        }

        // While any tutorial is active, Return presses are ignored.
        if (GameSettingsManager.TutorialActive && (m_eventName == "Return"))
        {
            return;
        }

        GameManager.ProcessMessageEvent(m_eventName);
    }

    /// <summary>
    /// AnimTimeBtn calls this when the bar empties and m_isCallEventFinishTime is set.
    /// </summary>
    public void EndTime()
    {
        GameManager.ProcessMessageEvent(m_eventStateFinishTime);
    }

    public enum OptionBoxType
    {
        Enable,
        Disable,
        Deactivate,
        Default
    }
}
