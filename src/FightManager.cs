/*
 * Keeps per-fight counters in one shared instance that is created on first access and replaced by
 * NewFight, which resets every counter. SetStamina turns a defence outcome and the attacker's side
 * into an E_ACTION_RESULT value and increments that value's slot in StaminaLoss.
 */
using VSFramework;

public class FightManager
{
	// Singleton
	private static FightManager _instance;

	/// <summary>
	/// There is one slot per enum name, indexed by the enum value cast to byte, so every value must
	/// be below the number of names.
	/// </summary>
	public int[]  StaminaLoss = new int[System.Enum.GetNames(typeof(E_ACTION_RESULT)).Length];
	
	public byte[] UsedWeapons = new byte[4];

	protected FightManager()
	{
	}

	//
	// Property
	//
	public static FightManager Instance
	{
		get
		{
			// Created lazily on first use; after NewFight this returns the fresh instance.
			return _instance ?? (_instance = new FightManager());
		}
	}

	// Every battle counts its own turns, hits and defeated enemies.
	public static void NewFight()
	{
		_instance = new FightManager();
	}

	public byte UsedItems	                { get; set; }
	public byte UsedPunches	                { get; set; }
	public byte UsedKicks	                { get; set; }
	public byte UsedAdrenalide	            { get; set; }
	public byte UsedHealth	                { get; set; }
	public byte Turns                       { get; set; }
	public byte HitsReceived                { get; set; }
	public byte EnemiesDefeated             { get; set; }
    public float AttackTurns                { get; set; }

	public void SetStamina(NVCharacterBehaviour agressor, ChooseDefencePanel.DefenceType actionResult)
	{
		// A failed defence or evasion means the attacker landed the hit, and every other outcome
		// counts as a miss.
		if (actionResult.Equals(ChooseDefencePanel.DefenceType.Defense_Fail) || actionResult.Equals(ChooseDefencePanel.DefenceType.Evade_Fail)) //Fail
		{
			if (agressor.IsPlayer)
			{
                // The enum name is built from the weapon type, so type X gives "X_SUCCESFUL_HIT";
                // Enum.Parse throws if no member has that name.
                E_ACTION_RESULT result = (E_ACTION_RESULT)System.Enum.Parse(typeof(E_ACTION_RESULT), agressor.CurrentWeapon.Type + "_SUCCESFUL_HIT");
                StaminaLoss[(byte)result]++;
			}
			else
			{
                StaminaLoss[(byte)E_ACTION_RESULT.ENEMY_SUCCESFUL_HIT]++;
			}
		}
		else
		{
			if (agressor.IsPlayer)
			{
                E_ACTION_RESULT result = (E_ACTION_RESULT)System.Enum.Parse(typeof(E_ACTION_RESULT), agressor.CurrentWeapon.Type + "_FAILED_HIT");
                StaminaLoss[(byte)result]++;
			}
			else
			{
                StaminaLoss[(byte)E_ACTION_RESULT.ENEMY_FAILED_EVASION]++;
			}
		}
	}
}
