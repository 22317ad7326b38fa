/*
 * Writes one lifetime record from RecordsManager into the UILabel on this object, chosen by
 * MyRecord. This happens once, in Start, so later changes to the record don't show until the
 * object starts again. "N0" adds group separators and no decimals using the current culture, e.g.
 * 1234567 shows as "1,234,567" under en-US.
 */
using UnityEngine;

public class RecordsLabel : MonoBehaviour
{
    /// <summary>
    /// NONE matches no case in Start, so the label keeps whatever text it already had.
    /// </summary>
    public RECORD MyRecord;

    public enum RECORD
    {
        NONE = 0,
        VICTORY = 1,
        LOSSES = 2,
        ENEMIESDEFEATED = 3,
        HEALTHUSED = 4,
        ADRENALINEUSED = 5,
        GRENADESUSED = 6,
        MONEYEARNED = 7,
        GEMSEARNED = 8,
        CONFRONTATION = 9,
    }

    private void Start()
    {
        // Each case looks up the UILabel itself, and none checks for a missing label before
        // writing.
        switch (MyRecord)
        {
            case RECORD.VICTORY:
                transform.GetComponent<UILabel>().text = RecordsManager.Victory.ToString("N0");
                break;
            case RECORD.LOSSES:
                transform.GetComponent<UILabel>().text = RecordsManager.Losses.ToString("N0");
                break;
            case RECORD.ENEMIESDEFEATED:
                transform.GetComponent<UILabel>().text = RecordsManager.EnemiesDefeated.ToString("N0");
                break;
            case RECORD.HEALTHUSED:
                transform.GetComponent<UILabel>().text = RecordsManager.HealthUsed.ToString("N0");
                break;
            case RECORD.ADRENALINEUSED:
                transform.GetComponent<UILabel>().text = RecordsManager.AdrenalineUsed.ToString("N0");
                break;
            case RECORD.GRENADESUSED:
                transform.GetComponent<UILabel>().text = RecordsManager.GrenadesUsed.ToString("N0");
                break;
            case RECORD.MONEYEARNED:
                transform.GetComponent<UILabel>().text = RecordsManager.MoneyEarned.ToString("N0");
                break;
            case RECORD.GEMSEARNED:
                transform.GetComponent<UILabel>().text = RecordsManager.GemsEarned.ToString("N0");
                break;
            case RECORD.CONFRONTATION:
                transform.GetComponent<UILabel>().text = RecordsManager.Confrontations.ToString("N0");
                break;
        }
    }
}
