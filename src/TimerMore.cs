/*
 * Runs a countdown label that restores one point of health or stamina each time a minute rolls
 * over, and opens a shared popup for spending a health or stamina pack. SetTimer loads the time
 * and picks a display format; ChangeTime must then be called repeatedly to advance it. OnClick
 * fills the popup for this timer's stat and points its accept button at PopUpAcceptSpendStamina or
 * PopUpAcceptSpendHealth. Those spend one pack, refresh every CharacterBarStat found at start, and
 * hide this timer once the stat is full, or open the gear store when no packs remain.
 */
using UnityEngine;

public class TimerMore : MonoBehaviour
{
    public enum TypeOFTimer
    {
        Hour,
        Min,
        Sec
    }

    public GameObject PopUpSpendingPack;
    public LabelLanguageSetter PopUpSpendingPackLabel;

    public string IDLabelStamina;
    public string IDLabelHealth;
    public GameObject HealthIcon;
    public GameObject StaminaIcon;
    public UILabel PacksQuantity;
    public UIButtonMessage popUpAcceptButon;
    public UILabel acceptButonLabel;
    public AskFriendsButtonController AskFriendsButtControl;
    public UILabel TimerLabel;
    public bool isStamina;

    int Hours;
    int Minutes;
    int Seconds;
    float StartTime;
    bool StartTimer;
    string textTime = "";
    TypeOFTimer myTypeofTimer;
    CharacterBarStat[] AllBars;

    void Start()
    {

        if (TimerLabel == null)
        {
            TimerLabel = GetComponent<UILabel>();
        }
        if (TimerLabel == null)
        {
            Debug.LogError("THERE IS NO LABEL IN THIS TIMER");
        }

        // Bars are collected once here, so bars created later are not refreshed by the spend
        // methods.
        AllBars = FindObjectsOfType<CharacterBarStat>();
    }

    
    private void PopUpClose()
    {
        NGUITools.SetActive(PopUpSpendingPack, false);
    }

    private void PopUpAcceptSpendStamina()
    {
        if (DataCombatItems.current.m_StaminaPacks > 0)
        {
            // A full stat means there is nothing to restore: the timer object itself is switched
            // off along with the popup, and no pack is spent.
            if (Player.CurrentStamina >= Player.GetMaxStamina)
            {
                gameObject.SetActive(false);
                NGUITools.SetActive(PopUpSpendingPack, false);
                NGUITools.SetActive(StaminaIcon, false);
                return;
            }
            else
            {
                // Only the pack call is made here, whereas the health path adds the value returned
                // by UseHealthPacks to Player.CurrentHealth.
                DataCombatItems.current.UseStaminaPacks(1);

                if (AllBars != null)
                {
                    foreach (CharacterBarStat charStat in AllBars)
                    {
                        if (charStat != null)
                        {
                            charStat.ForceUpdate(true);
                        }
                    }
                }
                if (Player.CurrentStamina >= Player.GetMaxStamina)
                {
                    gameObject.SetActive(false);
                    NGUITools.SetActive(PopUpSpendingPack, false);
                    NGUITools.SetActive(StaminaIcon, false);
                    return;
                }
            }
        }
        else
        {
            // With no packs left, ChangeScene runs after 0.1 s and opens the store.
            Invoke("ChangeScene", 0.1f);
        }
        // Reached when a pack was used without filling the stat, or when none were left: the popup
        // closes but the timer keeps running.
        NGUITools.SetActive(PopUpSpendingPack, false);
        NGUITools.SetActive(StaminaIcon, false);
    } 

    private void PopUpAcceptSpendHealth()
    {
        if (DataCombatItems.current.m_HealthPacks > 0)
        {
            if (Player.CurrentHealth >= Player.GetMaxHealth)
            {
                gameObject.SetActive(false);
                NGUITools.SetActive(PopUpSpendingPack, false);
                NGUITools.SetActive(HealthIcon, false);
                return;
            }
            else
            {
                Player.CurrentHealth += DataCombatItems.current.UseHealthPacks(1);

                if (AllBars != null)
                {
                    foreach (CharacterBarStat charStat in AllBars)
                    {
                        if (charStat != null)
                        {
                            charStat.ForceUpdate(true);
                        }
                    }
                }
                if (Player.CurrentHealth >= Player.GetMaxHealth)
                {
                    gameObject.SetActive(false);
                    NGUITools.SetActive(PopUpSpendingPack, false);
                    NGUITools.SetActive(HealthIcon, false);
                    return;
                }
            }
        }
        else
        {
            Invoke("ChangeScene", 0.1f);
        }

        NGUITools.SetActive(PopUpSpendingPack, false);
        NGUITools.SetActive(HealthIcon, false);
    } 

    private void OnClick()
    {
        // The popup and its accept button are shared, so each click rewires them for this timer's
        // stat.
        AskFriendsButtControl.isStamina = isStamina;
        if (isStamina)
        {
            if (DataCombatItems.current.m_StaminaPacks < 1)
            {
                // With no packs, the accept button reads as a buy button, which matches the store
                // fallback in the accept handlers.
                acceptButonLabel.text = LanguageManager.GetText("equip_btn_buy");
            }
            else
            {
                acceptButonLabel.text = LanguageManager.GetText("Facebook_Accept");
            }
            PacksQuantity.text = DataCombatItems.current.m_StaminaPacks.ToString();
            PopUpSpendingPackLabel.SetNewText(IDLabelStamina);
            NGUITools.SetActive(PopUpSpendingPack, true);
            NGUITools.SetActive(StaminaIcon, true);
            NGUITools.SetActive(HealthIcon, false);
            popUpAcceptButon.target = this.gameObject;
            popUpAcceptButon.functionName = "PopUpAcceptSpendStamina";
        }
        else
        {
            if (DataCombatItems.current.m_HealthPacks < 1)
            {
                acceptButonLabel.text = LanguageManager.GetText("equip_btn_buy");
            }
            else
            {
                acceptButonLabel.text = LanguageManager.GetText("Facebook_Accept");
            }
            PacksQuantity.text = DataCombatItems.current.m_HealthPacks.ToString();
            PopUpSpendingPackLabel.SetNewText(IDLabelHealth);
            NGUITools.SetActive(PopUpSpendingPack, true);
            NGUITools.SetActive(HealthIcon, true);
            NGUITools.SetActive(StaminaIcon, false);
            popUpAcceptButon.target = this.gameObject;
            popUpAcceptButon.functionName = "PopUpAcceptSpendHealth";
        }
    }

    /// <summary>
    /// {0:00} pads to two digits, so 2 hours 5 minutes 7 seconds gives "02:05:07"; the seconds-only
    /// format is not padded.
    /// </summary>
    string GetTimerText()
    {
        switch (myTypeofTimer)
        {
            case TypeOFTimer.Hour:
                return string.Format("{0:00}:{1:00}:{2:00}", Hours, Minutes, Seconds);
            case TypeOFTimer.Min:
                return string.Format("{0:00}:{1:00}", Minutes, Seconds);
            case TypeOFTimer.Sec:
                return Seconds.ToString();
            default:
                return string.Format("{0:00}:{1:00}", Minutes, Seconds);
        }
    }


    public void SetTimer(int sec = 0, int min = 0, int hr = 0 )
    {

        Hours = hr;
        Minutes = min;
        Seconds = sec;
        StartTimer = true;
        StartTime = Time.time;

        // The format follows the largest non-zero unit: SetTimer(30, 2) shows "02:30" and
        // SetTimer(45) shows "45". It is not changed later as units run out.
        if (Hours > 0)
        {
            myTypeofTimer = TypeOFTimer.Hour;
        }
        else if (min > 0)
        {
            myTypeofTimer = TypeOFTimer.Min;
        }
        else
        {
            myTypeofTimer = TypeOFTimer.Sec;
        }
        TimerLabel.text = GetTimerText();

    }

    public void ChangeTime()
    {
        if (!StartTimer)
        {
            return;
        }
        // Only whole elapsed seconds are taken, and StartTime advances by the same whole amount,
        // so the fraction carries over to the next call. For example, StartTime 10.0 at time 12.7
        // takes 2 seconds and moves StartTime to 12.0.
        Seconds -= (int)(Time.time - StartTime);
        StartTime += (int)(Time.time - StartTime);
        if (Seconds < 0)
        {
            // A rollover sets Seconds to 59 no matter how far below 0 it went, and grants one
            // point to the tracked stat.
            Seconds = 59;
            Minutes--;
            if (!isStamina)
            {
                Player.CurrentHealth++;
            }
            else
            {
                Player.CurrentStamina++;
            }

            if (Minutes < 0)
            {
                Minutes = 59;
                Hours--;
                // Running past zero hours clamps the display to zero and stops the timer; the
                // point for that last rollover has already been given.
                if (Hours < 0)
                {
                    Hours = 0;
                    Minutes = 0;
                    Seconds = 0;
                    StartTimer = false;
                }
            }
        }

        textTime = this.GetTimerText();
        TimerLabel.text = textTime;
    }

    private void ChangeScene()
    {
        // Sets the store flag for this timer's stat before loading the gear store scene.
        if (isStamina)
        {
            GameSettingsManager.StoreStaminaOpen = true;
        }
        else
        {
            GameSettingsManager.StoreHealthOpen = true;
        }
        GameSettingsManager.LoadingScene("scn_MyGearStore", string.Empty);
    }
}
