using UnityEngine;
using System;

/// <summary>
/// Utilidades temporales para el manejo de stamina en el juego.
/// </summary>
public static class StaminaManager
{

	public static bool CheckCheat = true;

	/// <summary>
	/// Calcula la stamina actual.
	/// </summary>
	/// <returns>El valor actual de la stamina.</returns>
	/// <param name="stamina">Stamina inicial.</param>
	public static float CalculateStaminaRecovery(float stamina)
	{
		// Adds one point per elapsed minute with no upper cap, so 90 seconds adds 1.5.
		stamina += CalculateTimeDifference ();
		return stamina;
	}

	/// <summary>
	/// Calcula la salud actual.
	/// </summary>
	/// <returns>El valor actual de la salud.</returns>
	/// <param name="healt">Salud inicial.</param>
	public static float CalculateHealtRecovery(float healt)
	{
		healt += CalculateTimeDifference ();
		return healt;
	}

	/// <summary>
	/// Calcula la diferencia de tiempo entre el tiempo actual y la última vez
	/// que se jugó en el dispositivo.
	/// </summary>
	/// <returns>Minutos (valores decimales) que han pasado desde la última vez que se jugó.</returns>
	static float CalculateTimeDifference ()
	{
		bool playerCheated = false;
		DateTime timeNow = DateTime.Now;
		if (CheckCheat) {
			timeNow = GetCurrentTime (out playerCheated);
			// Cleared after the first call, so later calls in the session use the local clock
			// without an online check.
			CheckCheat = false;
		}
		// LastTimePlaying must be in round-trip "O" format, as CheckCurrentLastTime writes it, or
		// ParseExact throws.
		var oldDate = DateTime.ParseExact (
						GameSettingsManager.LastTimePlaying, 
						"O",
						System.Globalization.CultureInfo.InvariantCulture);
		TimeSpan difference = timeNow.Subtract (oldDate);
		// Si eres un tramposo no recuperas nada.
		if (playerCheated) {
			// A detected cheat yields zero recovery whatever the elapsed time.
			return 0f;
		}

		// Recuperar 1 punto por minuto
		float minutes = (float)difference.TotalMinutes;

		return minutes;
	}

	/// <summary>
	/// Guarda la hora actual del dispositivo en el GameSettingsManager como la última vez que se jugó.
	/// </summary>
	public static void CheckCurrentLastTime()
	{
		// Round-trip format keeps the value parseable by CalculateTimeDifference.
		GameSettingsManager.LastTimePlaying = DateTime.Now.ToString ("O");
	}

	/// <summary>
	/// Gets the current time.
	/// </summary>
	/// <returns>Tiempo actual online (o la hora local si falla la consulta)</returns>
	static DateTime GetCurrentTime (out bool playerCheated)
	{
		playerCheated = false;		
		DateTime returnTime;
		try
		{
			returnTime = DateTimeIntenet.GetNetworkTime ();
			// Retornó la misma hora que tengo es porque no estoy conectado
			if ((returnTime - DateTime.Now).Duration () > TimeSpan.FromMinutes (1)) {
				playerCheated = true;
				// Pela al viajero del tiempo.
				if (!GameSettingsManager.KarmaTimeTraveler)
				{
					// Penalizes only once until an online check agrees with the local clock again
					// and resets the flag.
					GameSettingsManager.KarmaTimeTraveler = true;
					PenalizePlayer ();
				}
			}
			else
			{
				GameSettingsManager.KarmaTimeTraveler = false;
			}
		}
		catch (Exception)
		{
			// Any lookup failure falls back to local time and leaves playerCheated false.
			returnTime = DateTime.Now;
		}

		return returnTime;
	}

	static void PenalizePlayer ()
	{
	}

	public static void ScheduleLocalStaminaNotification ()
	{
	}
}
