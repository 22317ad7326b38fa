/*
 * Keeps nine lifetime player statistics in Unity's PlayerPrefs, one integer key each, behind
 * static properties that read and write the store on every access with no cached copy. A missing
 * key reads as 0, so a fresh install, or a store wiped by PlayerPrefs.DeleteAll in ResetAllStuff,
 * starts every record at zero.
 */
using UnityEngine;

public class RecordsManager
{
	/// <summary>
	/// These strings are the saved identity of each record; changing one leaves the old value under
	/// the former key, and the property then reads 0.
	/// </summary>
	private const string VICTORY = "records_victory";
	private const string LOSSES = "records_losses";
	private const string ENEMIESDEFEATED = "records_enemies_defeated";
	private const string HEALTHUSED = "records_health_used";
	private const string ADRENALINEUSED = "records_adrenaline_used";
	private const string GRENADESUSED = "records_grenades_used";
	private const string MONEYEARNED = "records_money_earned";
	private const string GEMSEARNED = "records_gems_earned";
	private const string CONFRONTATIONS = "records_confrontations";

    public static int Confrontations
    {
        get { return PlayerPrefs.GetInt(CONFRONTATIONS, 0); }
        // Assignment overwrites the stored value, so counting an event means reading and writing
        // back, e.g. Confrontations++ turns a stored 4 into 5.
        set { PlayerPrefs.SetInt(CONFRONTATIONS, value); }
    }

    public static int Victory
    {
        get { return PlayerPrefs.GetInt(VICTORY, 0); }
        set { PlayerPrefs.SetInt(VICTORY, value); }
    }

    public static int Losses
    {
        get { return PlayerPrefs.GetInt(LOSSES, 0); }
        set { PlayerPrefs.SetInt(LOSSES, value); }
    }

    public static int EnemiesDefeated
    {
        get { return PlayerPrefs.GetInt(ENEMIESDEFEATED, 0); }
        set { PlayerPrefs.SetInt(ENEMIESDEFEATED, value); }
    }

    public static int HealthUsed
    {
        get { return PlayerPrefs.GetInt(HEALTHUSED, 0); }
        set { PlayerPrefs.SetInt(HEALTHUSED, value); }
    }

    public static int AdrenalineUsed
    {
        get { return PlayerPrefs.GetInt(ADRENALINEUSED, 0); }
        set { PlayerPrefs.SetInt(ADRENALINEUSED, value); }
    }

    public static int GrenadesUsed
    {
        get { return PlayerPrefs.GetInt(GRENADESUSED, 0); }
        set { PlayerPrefs.SetInt(GRENADESUSED, value); }
    }

    public static int MoneyEarned
    {
        get { return PlayerPrefs.GetInt(MONEYEARNED, 0); }
        set { PlayerPrefs.SetInt(MONEYEARNED, value); }
    }

    public static int GemsEarned
    {
        get { return PlayerPrefs.GetInt(GEMSEARNED, 0); }
        set { PlayerPrefs.SetInt(GEMSEARNED, value); }
    }
}
