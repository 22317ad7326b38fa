/*
 * Once a second, advances the health and stamina timers, lets StaminaManager check its last time
 * and forces every CharacterBarStat found in Awake to update.
 */
using UnityEngine;

public class CheckCurrentHealthStamina : MonoBehaviour 
{
	private CharacterBarStat[] AllBars;
	public TimerMore myTimerHealth;
	public TimerMore myTimerStamina;

	void Awake()
	{
		// Clears any pending repeat on this component before scheduling a new one.
		CancelInvoke("CheckCurrentHealthAndStamina");
		// Bars are collected only once, so bars created later are not refreshed.
		AllBars = FindObjectsOfType<CharacterBarStat>();
		if(AllBars != null)
		{
			foreach(CharacterBarStat _current in AllBars)
			{
				if(_current != null)
					_current.StartTween();
			}
		}
		
		InvokeRepeating("CheckCurrentHealthAndStamina",0f,1f);
	
	}
	
	void  CheckCurrentHealthAndStamina(  )
	{

		myTimerHealth.ChangeTime();
		myTimerStamina.ChangeTime();
		StaminaManager.CheckCurrentLastTime();
		if(AllBars != null)
		{
			foreach(CharacterBarStat _current in AllBars)
			{
				if(_current != null)
					_current.ForceUpdate(true);
			}
		}
	}

}
