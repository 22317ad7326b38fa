/*
 * Grants 1000 soft currency each time the object is clicked.
 */
using UnityEngine;

public class GetMoney : MonoBehaviour
{
    void OnClick()
    {
        Player.GiveSoftCurrency(1000);
    }
}
