/*
 * Holds six public integer stats that Unity serializes for the Inspector; both state callbacks are
 * empty.
 */
using UnityEngine;

public class EnemyProperty : MonoBehaviour 
{
	public int health;
	public int stamina;
	public int defense;
    public int atack;
    public int intimidation;
    public int stealth;

    private  void OnExitState(string stateName)
    {

    }

    private void OnEnterState(string stateName)
    {

    }
}
