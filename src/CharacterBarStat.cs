/*
 * Shows one player stat, picked by StatType, either as text on the UILabel on this object or as
 * this object's x scale, and drives an optional countdown timer for refilling health or stamina.
 * Start calls ForceUpdate once. ForceUpdate then rewrites the label or bar from the static Player
 * values and hides the timer once the stat is full. StartTween turns the missing amount into a
 * time span and shows the timer with it.
 */
using System;

using UnityEngine;

public class CharacterBarStat : MonoBehaviour
{
    /// <summary>
    /// Selects the branch in both methods. HealthPacks and StaminaPacks match no case in
    /// ForceUpdate, and in StartTween they leave the missing amount at zero, so the timer is
    /// hidden.
    /// </summary>
    public E_StatType StatType;
    public TimerMore TimerToActive;

    public enum E_StatType
    {
        Health = 0,
        Stamina = 1,
        Level = 2,
        Exp = 3,
        ExpBar = 4,
        HealthBar = 5,
        HealthPacks = 6,
        StaminaPacks = 7,
    }

    private void Start()
    {
        ForceUpdate(false);
    }

    public void StartTween()
    {
        if (TimerToActive == null)
            return;

        // Each missing point counts as one minute, e.g. max 100 and current 97.5 give 2.5 minutes,
        // which the timer shows as 2 min 30 s.
        double missingMinutes = 0d;

        switch (StatType)
        {
            case E_StatType.Health:
            case E_StatType.HealthBar:
                missingMinutes = Player.GetMaxHealth - Player.CurrentHealth;
                break;

            case E_StatType.Stamina:
                missingMinutes = Player.GetMaxStamina - Player.CurrentStamina;
                break;

            case E_StatType.Level:
            case E_StatType.Exp:
            case E_StatType.ExpBar:
                return;
        }

        // A full or overfull stat leaves nothing to count down, so the timer object is hidden
        // instead of set.
        if (missingMinutes <= 0d)
        {
            TimerToActive.gameObject.SetActive(false);
            return;
        }

        TimeSpan remaining = TimeSpan.FromMinutes(missingMinutes);
        TimerToActive.gameObject.SetActive(true);
        // Only the seconds, minutes and hours parts of the span are passed, e.g. 90.5 minutes
        // becomes 30 s, 30 min, 1 h.
        TimerToActive.SetTimer(remaining.Seconds, remaining.Minutes, remaining.Hours);
    }

    /// <summary>
    /// With CheckOnlyHS true, the Level, Exp and ExpBar cases return before touching anything, so
    /// only the health and stamina entries refresh.
    /// </summary>
    public void ForceUpdate(bool CheckOnlyHS = false)
    {
        switch (StatType)
        {
            case E_StatType.Health:
                if (transform.GetComponent<UILabel>() != null)
                    transform.GetComponent<UILabel>().text = (int)Player.CurrentHealth + "/" + (int)Player.GetMaxHealth;

                if (Player.CurrentHealth >= Player.GetMaxHealth && TimerToActive != null)
                    TimerToActive.gameObject.SetActive(false);
                break;

            case E_StatType.Stamina:
                transform.GetComponent<UILabel>().text = (int)Player.CurrentStamina + "/" + (int)Player.GetMaxStamina;

                if (Player.CurrentStamina >= Player.GetMaxStamina && TimerToActive != null)
                    TimerToActive.gameObject.SetActive(false);
                break;

            case E_StatType.Level:
                if (CheckOnlyHS)
                    return;
                transform.GetComponent<UILabel>().text = Player.GetPlayerLevel().ToString();
                break;

            case E_StatType.Exp:
                if (CheckOnlyHS)
                    return;
                transform.GetComponent<UILabel>().text = Player.GetCurrentXpToNextLevel.ToString();
                break;

            case E_StatType.ExpBar:
                if (CheckOnlyHS)
                    return;
                // Lerps from 0.001 toward the bar's current x scale by the normalized experience,
                // so the bar never reaches zero width.
                float expWidth = Mathf.Lerp(0.001f, gameObject.transform.localScale.x, Player.GetCurrentXpNormalized());
                gameObject.transform.localScale = new Vector3(expWidth, gameObject.transform.localScale.y, 1f);
                break;

            case E_StatType.HealthBar:
                // The normalized health is used directly as the x scale, and z is forced to 1.
                float healthWidth = Player.GetCurrentHealthNormalized();
                gameObject.transform.localScale = new Vector3(healthWidth, gameObject.transform.localScale.y, 1f);

                if (Player.CurrentHealth >= Player.GetMaxHealth && TimerToActive != null)
                    TimerToActive.gameObject.SetActive(false);
                break;
        }
    }
}
