/*
 * Static combat formulas: hit rolls turn a chosen defence into a success or fail outcome, and
 * damage compares attack with resistance using a divisor set per action. Other helpers give
 * stamina loss, experience rewards, flee and awareness scores, the player's mood text and the
 * defence arrow count. Enemy hit rolls write RageFactor and m_missCounter on the enemy, and
 * NothingDefense, ProtectDefense and ArrowSpawnQuantity read RageFactor back. Debug text goes to
 * the static BattleLogger, which must be set whenever InitData.DebugBattle is true. The reward
 * methods read the current confrontation from LoadScene, apply the experience, then send an
 * analytics event and show an ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class CombatResolutions : MonoBehaviour
{
	#region Attributes & Properties

	/// <summary>
	/// Divides the miss counter in CalculateRageFactor; with 10, five misses add half the physical
	/// attack.
	/// </summary>
	public static double rageTuneValue = 10;

	/// <summary>
	/// Receives every debug message; it is only read when InitData.DebugBattle is true, and then it
	/// must not be null.
	/// </summary>
	public static BattleLog BattleLogger { get; set; }

	#endregion

	#region Public Methods

	/// <summary>
	/// Returns 5 whatever the two characters are.
	/// </summary>
	public static float AttackTimeFrame(NVCharacterBehaviour agressor, NVCharacterBehaviour victim)
	{
		return 5;
	}

	/// <summary>
	/// Divisor 10 gives the smallest bonus of the three damage entry points; attack 20 against
	/// resistance 10 returns 24. Defense_Sccs also yields 0, through CalculateDamage.
	/// </summary>
	public static float DamageAmount(NVCharacterBehaviour agressor, NVCharacterBehaviour victim,
		ChooseDefencePanel.DefenceType victimAction)
	{
		if (victimAction.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs))
			return 0;

		return CalculateDamage(agressor, victim, victimAction, 10);
	}

	public static float GrenadeDamage()
	{
		return 1000;
	}
	/// <summary>
	/// Divisor 5 doubles the ratio bonus of DamageAmount: attack 20 against resistance 10 gives 20
	/// + 20 * 0.4 = 28. Evade_Sccs, and Defense_Sccs through CalculateDamage, give 0.
	/// </summary>
	public static float StealthDamage(NVCharacterBehaviour player, NVCharacterBehaviour victim,
		ChooseDefencePanel.DefenceType victimDefAction)
	{
		if (victimDefAction.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs))
			return 0;

		return CalculateDamage(player, victim, victimDefAction, 5);
	}

	/// <summary>
	/// Divisor 2.5 gives the largest bonus: attack 20 against resistance 10 gives 20 + 20 * 0.8 =
	/// 36.
	/// </summary>
	public static float CounterDamage(NVCharacterBehaviour player, NVCharacterBehaviour victim, ChooseDefencePanel.DefenceType victimDefAction)
	{
		if (victimDefAction.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs) ||
			victimDefAction.Equals(ChooseDefencePanel.DefenceType.Defense_Sccs)
			)
			return 0;

		return CalculateDamage(player, victim, victimDefAction, 2.5f);
	}

	/// <summary>
	/// The divisor scales the attack-to-resistance ratio. For example, attack 20, resistance 10 and
	/// divisor 10 give a condition of 0.2, and the returned value is 20 + 20 * 0.2 = 24.
	/// </summary>
	private static float CalculateDamage(NVCharacterBehaviour player, NVCharacterBehaviour victim,ChooseDefencePanel.DefenceType victimAction,float cociente  )
	{
		// A successful evade or block cancels the hit, so every public damage method returns 0 for
		// these two outcomes.
		if (victimAction.Equals(ChooseDefencePanel.DefenceType.Evade_Sccs) ||
			victimAction.Equals(ChooseDefencePanel.DefenceType.Defense_Sccs)
			)
			return 0;

		float playerAttack =  player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSATK) ;
		// Resistance comes from the victim's weapon against the attacker's weapon type, so one
		// victim can resist different weapons differently. Zero resistance with a positive attack
		// makes condition infinite under float division.
		float victimCounterAttack = victim.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSRES, player.CurrentWeapon.Type);

		float condition = (playerAttack / victimCounterAttack / cociente);
		float damage = (playerAttack + playerAttack * condition);

		if (InitData.DebugBattle)
		{
			var data = "DAMAGE\n Attacker: " + player.name + "\nVictim: " + victim.name + " \n Player attack: (STAT_PHYSATK) " + playerAttack + " vs  Enemy resistance: ("
				+ player.CurrentWeapon.Name + ")" + victimCounterAttack + " \n condition = " + condition + "Damage amount : " + damage;
			BattleLogger.NewLog(data);
		}

		// The returned value is the damage value written to the log.
		return damage;
	}

	/// <summary>
	/// For a player attacker the hit chance is about accuracy / (accuracy + victim defence), so
	/// accuracy 30 against defence 10 hits roughly three times in four. The defense argument is
	/// only read here. Defense maps to Defense_Fail or Defense_Sccs, and any other value maps to
	/// the Evade pair. Enemy attacks go to EnemyAttackSuccess, with the victim passed as the
	/// player.
	/// </summary>
	public static ChooseDefencePanel.DefenceType AttackSuccess(NVCharacterBehaviour agressor, NVCharacterBehaviour victim, ref ChooseDefencePanel.DefenceType defense)
	{
		if (agressor.IsPlayer)
		{
			float defendValue = victim.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, agressor.CurrentWeapon.Type);
			float attackValue = agressor.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_ACCURACY);

			float total = attackValue + defendValue;

			// Float Random.Range can return either bound, so when defence is 0 the attack always
			// hits.
			bool result = attackValue >= UnityEngine.Random.Range(0, total);

			if (InitData.DebugBattle)
			{
				var data = " ATTACK SUCCESS?\n Attacker: " + agressor.name + " \n Victim:  " + victim.name + "\nPlayer values ( ACCURACY ): " + attackValue + "\nEnemy values(PHYS_DEF): " + defendValue + "\n Attack Success : " + result;
				BattleLogger.NewLog(data);
			}


			if (result)
			{
				if (defense == ChooseDefencePanel.DefenceType.Defense)
					return ChooseDefencePanel.DefenceType.Defense_Fail;
				return ChooseDefencePanel.DefenceType.Evade_Fail;
			}
			else
			{
				if (defense == ChooseDefencePanel.DefenceType.Defense)
					return ChooseDefencePanel.DefenceType.Defense_Sccs;
				return ChooseDefencePanel.DefenceType.Evade_Sccs;
			}
		}
		else
			return EnemyAttackSuccess(victim, ref defense, agressor);

	}

	/// <summary>
	/// The player's value depends on the chosen stance. A roll in [0, player + enemy] then decides
	/// the outcome, and the enemy hits when the roll is at most its own value. With both values at
	/// 20 the enemy hits about half the time.
	/// </summary>
	public static ChooseDefencePanel.DefenceType EnemyAttackSuccess(NVCharacterBehaviour player, ref ChooseDefencePanel.DefenceType defenseType, NVCharacterBehaviour enemy)
	{
		float playerDefaultValue = 0;
		ChooseDefencePanel.DefenceType playerDefenseType = ChooseDefencePanel.DefenceType.None;

		// Basic and Protect count as blocking, and Evade and Counter as evading. Any other value
		// leaves the player value at 0 and the type at None, so an enemy with a non-negative stat
		// always hits and the result is Evade_Fail.
		switch (defenseType)
		{
			case ChooseDefencePanel.DefenceType.Basic:	
				// Basic uses 90 percent of the physical defence, so 20 becomes 18.
				playerDefaultValue = (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, enemy.CurrentWeapon.Type) - (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, enemy.CurrentWeapon.Type) * 0.1f));
				playerDefenseType = ChooseDefencePanel.DefenceType.Defense;
				break;
			case ChooseDefencePanel.DefenceType.Protect:
				playerDefaultValue = (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, enemy.CurrentWeapon.Type) + (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_ACCURACY) * 0.2f));
				playerDefenseType = ChooseDefencePanel.DefenceType.Defense;
				break;
			case ChooseDefencePanel.DefenceType.Evade:
				playerDefaultValue = (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, enemy.CurrentWeapon.Type) + (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSRES, enemy.CurrentWeapon.Type) * 0.4f));
				playerDefenseType = ChooseDefencePanel.DefenceType.Evade;
				break;
			case ChooseDefencePanel.DefenceType.Counter:
				playerDefaultValue = (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, enemy.CurrentWeapon.Type) + (player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_ACCURACY) * 0.1f));
				playerDefenseType = ChooseDefencePanel.DefenceType.Evade;
				break;
		}

		// The enemy's side is its defence stat against the player's weapon type, not an attack
		// stat.
		float enemyDefaultValue = enemy.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, player.CurrentWeapon.Type);

		  float successValue = UnityEngine.Random.Range(0, playerDefaultValue + enemyDefaultValue);
		if (InitData.DebugBattle)
		{
			var data = "ATTACK SUCCESS?\n Attacker: " + enemy.name + "  - >   Victim:  Player\n Player values: " + playerDefaultValue +
			   " vs  Enemy values: " + enemyDefaultValue + "\n Enemy Attack Success : " + (successValue <= enemyDefaultValue);
			BattleLogger.NewLog(data);
		}

		//Se ataca el player
		if (successValue <= enemyDefaultValue)
		{
			// A landed hit resets the rage inputs; NothingDefense, ProtectDefense and
			// ArrowSpawnQuantity multiply by RageFactor.
			enemy.RageFactor = 1;
			enemy.m_missCounter = 0;
			if (playerDefenseType == ChooseDefencePanel.DefenceType.Defense)
				return ChooseDefencePanel.DefenceType.Defense_Fail;
			return ChooseDefencePanel.DefenceType.Evade_Fail;
		}
		//ataque falla
		else
		{
			// Each miss raises the counter by one, capped at 5.
			enemy.m_missCounter = (byte)Mathf.Clamp(++enemy.m_missCounter, 0, 5);
			if (playerDefenseType == ChooseDefencePanel.DefenceType.Defense)
				return ChooseDefencePanel.DefenceType.Defense_Sccs;
			return ChooseDefencePanel.DefenceType.Evade_Sccs;
		}

	}


	/// <summary>
	/// Example: attack 20 with three misses and rageTuneValue 10 gives 20 * 0.3 = 6, plus the
	/// low-health bonus.
	/// </summary>
	private static float CalculateRageFactor(float physicalAttack, byte missCounter, float healthPercentage)
	{
		float rageFactor = (float)(physicalAttack * (missCounter / rageTuneValue) + BonusPorPocaSangre(healthPercentage));
		if (InitData.DebugBattle)
		{
			var data = " physicalAttack: " + physicalAttack + " \nmissCounter = " + missCounter + " \n rageFactor = " + rageFactor;
			BattleLogger.NewLog(data);
		}

		return rageFactor;
	}

	private static float BonusPorPocaSangre(float healthPercentage)
	{
		// Below 40 percent health the bonus falls linearly from 10 at 0 toward 1 near 40, so 20
		// percent gives 5.5. At 40 or above it is 0.
		if (healthPercentage < 40)
		{
			var  bonus = Mathf.Lerp(10, 1, healthPercentage / 40);
			if (InitData.DebugBattle)
			{
				var data = " Health percentage: " + healthPercentage + " BonusPorPocaSangre = " + bonus;
				BattleLogger.NewLog(data);
			}
			return bonus;
		}
		return 0;
	}

	/// <summary>
	/// The hero score is (level / 2 + strength / 3) times 2 or 3, because integer Random.Range
	/// excludes its upper bound, plus intimidation / 0.8. The enemy side grows with the square of
	/// the group size: two enemies averaging level 5 and intimidation 5 give 10 * 1.1 * 2 * 8 =
	/// 176. A positive result means the hero's score is higher. An empty list divides 0 by 0 and
	/// yields NaN.
	/// </summary>
	public static float EnemyFlee(List<NVCharacterBehaviour> enemies)
	{
		float xpHeroFlee = (Player.GetPlayerLevel() / 2f + Player.Strength / 3f) * UnityEngine.Random.Range(2, 4) +
						   Player.GetStatBattle(Player.E_BASE_STATS.STAT_INTIMIDATION, CustomItem.WeaponType.Fist) / 0.8f;

		float levelAvg = 0f;
		float intimidationAvg = 0f;

		foreach (NVCharacterBehaviour enemy in enemies)
		{
			levelAvg += enemy.GameEnemy.Level;
			intimidationAvg += enemy.GameEnemy.Intimidation;
		}
		int enemiesCount = enemies.Count;
		levelAvg /= enemiesCount;
		intimidationAvg /= enemiesCount;

		float playerXPAwareness = (levelAvg + intimidationAvg) * 1.1f * enemiesCount * (enemiesCount * 4f);

		float totalXP = xpHeroFlee - playerXPAwareness;

		return totalXP;
	}
	/// <summary>
	/// Returns half the average enemy level plus half the average stealth, so levels 4 and 6 with
	/// stealth 2 and 4 give 2.5 + 1.5 = 4. An empty list yields NaN.
	/// </summary>
	public static float Awareness(List<NVCharacterBehaviour> enemies)
	{
		float xpPlayerAwareness = Player.GetPlayerLevel() / 3f + Player.GetStatBattle(Player.E_BASE_STATS.STAT_STEALTH, CustomItem.WeaponType.Fist);

		float levelAvg = 0f;
		float stealthAvg = 0f;

		foreach (NVCharacterBehaviour enemy in enemies)
		{
			levelAvg += enemy.GameEnemy.Level;
			stealthAvg += enemy.GameEnemy.Stealth;
		}
		int enemiesCount = enemies.Count;
		levelAvg = levelAvg / enemiesCount / 2;
		stealthAvg = stealthAvg / enemiesCount / 2;

		return levelAvg + stealthAvg;
	}

	/// <summary>
	/// Builds a new table indexed by E_ACTION_RESULT values. A landed weapon hit costs 4 percent of
	/// that weapon type's energy consumption, a missed hit 2 percent, and defences a flat 0.08 or
	/// 0.02. Results not listed stay 0.
	/// </summary>
	private static void SetBattleStaminaValues(ref float[] staminaLoss)
	{

		staminaLoss = new float[Enum.GetNames(typeof(E_ACTION_RESULT)).Length];

		staminaLoss[(int)E_ACTION_RESULT.Bludgeon_Large_SUCCESFUL_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Bludgeon_Large) * 0.04f;
		staminaLoss[(int)E_ACTION_RESULT.Bludgeon_Large_FAILED_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Bludgeon_Large) * 0.02f;
		staminaLoss[(int)E_ACTION_RESULT.Bludgeon_Short_SUCCESFUL_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Bludgeon_Short) * 0.04f;
		staminaLoss[(int)E_ACTION_RESULT.Bludgeon_Short_FAILED_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Bludgeon_Short) * 0.02f;
		staminaLoss[(int)E_ACTION_RESULT.Sharp_Large_SUCCESFUL_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Sharp_Large) * 0.04f;
		staminaLoss[(int)E_ACTION_RESULT.Sharp_Large_FAILED_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Sharp_Large) * 0.02f;
		staminaLoss[(int)E_ACTION_RESULT.Sharp_Short_SUCCESFUL_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Sharp_Short) * 0.04f;
		staminaLoss[(int)E_ACTION_RESULT.Sharp_Short_FAILED_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Sharp_Short) * 0.02f;
		staminaLoss[(int)E_ACTION_RESULT.Fist_SUCCESFUL_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Fist) * 0.04f;
		staminaLoss[(int)E_ACTION_RESULT.Fist_FAILED_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Fist) * 0.02f;
		staminaLoss[(int)E_ACTION_RESULT.Kick_SUCCESFUL_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Kick) * 0.04f;
		staminaLoss[(int)E_ACTION_RESULT.Kick_FAILED_HIT] = CustomItem.EnergyConsumption(CustomItem.WeaponType.Kick) * 0.02f;
		staminaLoss[(int)E_ACTION_RESULT.SUCCESFUL_DEFENSE] = 0.08f;
		staminaLoss[(int)E_ACTION_RESULT.FAILED_DEFENSE] = 0.02f;
	}

	/// <summary>
	/// lostValues holds a count for each E_ACTION_RESULT index and must not be longer than that
	/// enum. Example: a summed cost of 40 removes 41 stamina after a won fight and 44 after a lost
	/// one; the int cast drops any fraction.
	/// </summary>
	public static void LoseStamina(int[] lostValues, bool succesfulFight)
	{
		float[] staminaLoss = null;
		SetBattleStaminaValues(ref staminaLoss);

		float damage = 0;

		for (int i = 0; i < lostValues.Length; i++)
		{
			damage += lostValues[i] * staminaLoss[i];
		}

		float respiroBonus;
		if (succesfulFight)
		{
			respiroBonus = damage * 0.025f;
		}
		else
		{
			respiroBonus = damage * 0.1f;
		}

		Player.CurrentStamina = Player.CurrentStamina - (int)(damage + respiroBonus);
	}

	public static void VictoryBonus(float initialHealth, float health, int turnsAmount, int enemiesDefeated)
	{
		Confrontation confrontation = LoadScene.m_Confrotation;

		// A lone enemy counts as 2, and larger groups use their real size.
		int amount = confrontation.m_lstEnemies.Count == 1 ? 2 : confrontation.m_lstEnemies.Count;

		GameSettingsManager.ConfrontationStatus status = new GameSettingsManager.ConfrontationStatus(confrontation.Mission.m_nMissionNumber, confrontation.m_nID);

		// A confrontation that is already finished pays the second reward value.
		float xpReward = status.IsFinished ? confrontation.m_fXPReward2 : confrontation.m_fXPReward;
		
		float healthXP = xpReward * 0.15f;
		// The turn share is 15 percent of the reward, scaled by (turns - 3 * amount) / (-2 *
		// amount). With amount 2, two turns give the full share, four turns half, six nothing, and
		// more turns a negative value.
		float turnXP = healthXP*((float)(turnsAmount - (amount * 3)) / (amount - amount * 3));
		healthXP = xpReward * 0.15f;
		// healthFactor is the fraction of health lost. Losing 10 percent earns the full 15 percent
		// share, losing 50 percent earns nothing, and heavier losses subtract.
		float healthFactor = (initialHealth - health) / initialHealth;
		float playerXP = healthXP*SafeDivision(((0.5f - healthFactor)/0.4f),1);

		// Each defeated enemy adds 5 percent of the reward.
		float stealthXP = xpReward *0.05f* enemiesDefeated;

		float totalXP = turnXP + playerXP +stealthXP; 

		// Passed false here; DefeatBonus passes true.
		GameSettingsManager.ApplyConfrontation(confrontation, totalXP, false);

		string eventName = "Victory: " + LoadScene.m_Confrotation.Mission.m_strName + " " + GameSettingsManager.currentConfrontation;

		LorlabexPlugins.GetInstance().FlurryTrackEvent(eventName);
		print("Mision vergueada:" + GameSettingsManager.currentMission + " y " + GameSettingsManager.currentConfrontation);
		LorlabexPlugins.GetInstance().ShowChartboostAd();
	}

	public static void DefeatBonus(int enemiesDefeated)
	{
		Confrontation confrontation = LoadScene.m_Confrotation;

		int amount = confrontation.m_lstEnemies.Count == 1 ? 2 : confrontation.m_lstEnemies.Count;

		GameSettingsManager.ConfrontationStatus status = new GameSettingsManager.ConfrontationStatus(confrontation.Mission.m_nMissionNumber, confrontation.m_nID);

		float xpReward = status.IsFinished ? confrontation.m_fXPReward2 : confrontation.m_fXPReward;
		float enemiesFactor = xpReward * 0.2f;
		int playerEnemiesDefeatedXP = enemiesDefeated;
		// The 20 percent defeat share is split over amount - 1 enemies, so three enemies with two
		// defeated earn all of it. A lone enemy counts as 2, which gives a divisor of 1.
		float enemiesXP = enemiesFactor*((float)playerEnemiesDefeatedXP/(amount-1));
		float totalXP = enemiesXP;
		GameSettingsManager.ApplyConfrontation(confrontation, totalXP, true);
			print(LoadScene.m_Confrotation.Mission.m_strName);
		string eventName = "Defeat: " + LoadScene.m_Confrotation.Mission.m_strName+" " + GameSettingsManager.currentConfrontation;
		Dictionary<string, string> eventValues = new Dictionary<string, string>();
		eventValues.Add("TotalEnemies: ", amount.ToString());
		eventValues.Add("EnemiesDefeated: ", playerEnemiesDefeatedXP.ToString());
		LorlabexPlugins.GetInstance().FlurryTrackEvent(eventName, eventValues);
		LorlabexPlugins.GetInstance().ShowChartboostAd();
	}

	public static float SafeDivision(float numerator, float denominator)
	{
		// float.Epsilon is the smallest positive float, so only a zero denominator returns 0.
		return Math.Abs(denominator) < float.Epsilon ? 0:numerator / denominator;
	}

	/// <summary>
	/// Stores the mood that Victory later reads to choose its pose.
	/// </summary>
	public static void SetStateTextType(NVCharacterBehaviour lastEnemy, int activeEnemies)
	{
		var playerMood = PlayerMood(lastEnemy, activeEnemies);
		GameManager.s_current.m_panelsManager.m_stateTextType = PlayerMood(lastEnemy, activeEnemies);
	}

	/// <summary>
	/// Sums the seven enemy resistances, raises the total 10 percent for each active enemy beyond
	/// the first, and divides by 10. The player side is six attack subskills divided by 10.
	/// Example: resistances of 100 with three active enemies give 12, and player skills of 150 give
	/// 15, so a difference of 3 returns Positive.
	/// </summary>
	public static StateTextType PlayerMood(NVCharacterBehaviour lastEnemy, int activeEnemies)
	{
		float enemyAvrg = lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceBats;
		enemyAvrg += lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceKick;
		enemyAvrg += lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceKnives;
		enemyAvrg += lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceBlades;
		enemyAvrg += lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceFist;
		enemyAvrg += lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceGun;
		enemyAvrg += lastEnemy.GameEnemy.enemyAbility.m_baseStats.m_physicalResistanceHammers;

		var nextTreshold = activeEnemies > 1 ? activeEnemies - 1 : 0;
		enemyAvrg += enemyAvrg*(nextTreshold/10f);

		enemyAvrg /= 10;

		float playerAvrg = Stats.current.SubskillsPhysicalAttack.Fist;
		playerAvrg += Stats.current.SubskillsPhysicalAttack.Kick;
		playerAvrg += Stats.current.SubskillsPhysicalAttack.Bludgeon_Large;
		playerAvrg += Stats.current.SubskillsPhysicalAttack.Bludgeon_Short;
		playerAvrg += Stats.current.SubskillsPhysicalAttack.Sharp_Large;
		playerAvrg += Stats.current.SubskillsPhysicalAttack.Sharp_Short;
		playerAvrg /= 10;

		var diff = playerAvrg - enemyAvrg;

		if (diff >8)
			return StateTextType.Funny;
		if (diff > 5 && diff <=8 )
			return StateTextType.Motivated;
		if (diff > 0 && diff <= 5)
			return StateTextType.Positive;
		if (diff > -5 && diff <= 0)
			return StateTextType.Aggressive;
		if (diff > -8 && diff <= -5)
			return StateTextType.Negative;
		if (diff <= -8 )
			return StateTextType.Scared;

		// Reached only when diff is NaN, because every number falls in one of the bands above.
		return StateTextType.Aggressive;

	}

	/// <summary>
	/// Maps the player's defence minus the enemy's rage-scaled accuracy linearly from the
	/// worst-to-best range onto the min-to-max arrow range. Example: min 3, max 8, worst 0, best 50
	/// and a value of 25 give 3 + (int)2.5 = 5. Nothing caps the count at max, and a negative count
	/// becomes 4.
	/// </summary>
	public static int ArrowSpawnQuantity(NVCharacterBehaviour player, NVCharacterBehaviour enemy)
	{
		var diff = AttackAndDefense.m_AttackDefense.m_Defense.m_MaxArrows -
				   AttackAndDefense.m_AttackDefense.m_Defense.m_MinArrows;

		float enemyAtack = player.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSDEF, enemy.CurrentWeapon.Type) -
						(enemy.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_ACCURACY))*enemy.RageFactor;

		int v = AttackAndDefense.m_AttackDefense.m_Defense.m_BestValue - AttackAndDefense.m_AttackDefense.m_Defense.m_WorstValue;

		int arrowDropCount = AttackAndDefense.m_AttackDefense.m_Defense.m_MinArrows +
			(int)(diff*((enemyAtack- AttackAndDefense.m_AttackDefense.m_Defense.m_WorstValue)/ v));

		if (arrowDropCount < 0)
			arrowDropCount = 4;

		return arrowDropCount;
	}

	public static float NothingDefense(NVCharacterBehaviour player, NVCharacterBehaviour enemy)
	{
		// A null enemy falls back to the current battle's enemy.
		if (enemy == null)
			enemy = GameManager.s_current.m_BattleActions.m_enemy;

		// Enemy attack times RageFactor times the configured multiplier; EnemyAttackSuccess sets
		// RageFactor to 1 whenever the enemy hits.
		return enemy.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSATK) * enemy.RageFactor * AttackAndDefense.m_AttackDefense.m_Defense.m_Nothing;
	}

	/// <summary>
	/// Works like NothingDefense but uses the Protect multiplier.
	/// </summary>
	public static float ProtectDefense(NVCharacterBehaviour enemy)
	{
		if (enemy == null)
			enemy = GameManager.s_current.m_BattleActions.m_enemy;

		return enemy.CurrentWeapon.GetStat(Player.E_BASE_STATS.STAT_PHYSATK) * enemy.RageFactor * AttackAndDefense.m_AttackDefense.m_Defense.m_Protect;
	}

	#endregion

}
