/*
 * Keeps the lists of challenges and rewards, loaded lazily from the Challenges and Rewards JSON
 * files, and hands out a random challenge as the current one. Rewards load first when challenges
 * need them, since each challenge's RewardId is matched against AllRewards. Challenge objects are
 * created by reflection from their NameId, which must name a Challenge subclass with a constructor
 * taking type, tier, name, title, message and reward id. Instance reuses a scene instance or
 * creates one that survives scene loads.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using Boomlagoon.JSON;
public class ChallengeManager : MonoBehaviour
{
	#region Singleton

	private static ChallengeManager _instance;
	private static object _lock = new System.Object();

	/// <summary>
	/// Set by RandomChallenge; stays null until it is first called.
	/// </summary>
	public Challenge CurrentChallenge { get; set; }

	public static ChallengeManager Instance
	{
		get
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
					
					// With several instances present, the first one found is returned without
					// creating another.
					if (FindObjectsOfType(typeof(ChallengeManager)).Length > 1)
					{
						return _instance;
					}
					
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<ChallengeManager>();
						singleton.name = "(singleton) " + typeof(ChallengeManager).ToString();
						
						DontDestroyOnLoad(singleton);
					}
				}
				
				return _instance;
			}
		}
	}
	#endregion
	private List<Challenge> _allChallenges;
	private List<Reward> _allRewards;


	public List<Challenge> AllChallenges
	{
		get
		{
			// Reloads whenever the list is null or empty, so a file with no entries, or one whose
			// load gives null, is read again on every access.
			if (_allChallenges == null || _allChallenges.Count == 0)
			{
				_allChallenges = LoadChallenges();
			}

			return _allChallenges;
		}
	}

	public List<Reward> AllRewards
	{
		get
		{
			if (_allRewards == null || _allRewards.Count == 0)
			{
				_allRewards = LoadRewards();
			}
			return _allRewards;
		}
	}

	/// <summary>
	/// Integer Random.Range excludes the upper bound, so with 4 challenges the index runs from 0 to
	/// 3; the list must hold at least one challenge.
	/// </summary>
	public Challenge RandomChallenge(int currentMission)
	{
		List<Challenge> possibleChallenges = CheckPossibleChallenges(currentMission);
		int challengeIndex = UnityEngine.Random.Range(0, possibleChallenges.Count);
		CurrentChallenge = possibleChallenges[challengeIndex];

		return CurrentChallenge;
	}

	private List<Challenge> CheckPossibleChallenges(int currentMission)
	{
		// Returns the shared cached list itself, so changes made to it show up in AllChallenges.
		List<Challenge> possibleChallenges = AllChallenges;
	
		return possibleChallenges;
	}



	#region Parsing
	private List<Challenge> LoadChallenges()
	{
		JSONArray challengesFullList = new JSONArray();
		List<Challenge> chlist = new List<Challenge>();

		JsonUtilsLoad.LoadJsonFromFile(out challengesFullList, "Challenges");

		// A null result from the loader is passed on as null rather than as an empty list.
		if (challengesFullList == null)
			return null;

		foreach (JSONValue rawChallenge in challengesFullList)
		{
			JSONObjectNV currentChallengeValues = rawChallenge.Obj;

			string challengeName = currentChallengeValues.GetString("NameId"); // Name Id is the same as the class name.
			// Enum.Parse throws if the Tier or Type text doesn't exactly match an enum member
			// name.
			Challenge.ChallengeTier tier = (Challenge.ChallengeTier)System.Enum.Parse(typeof(Challenge.ChallengeTier), currentChallengeValues.GetString("Tier"));
			Challenge.ChallengeType type = (Challenge.ChallengeType)System.Enum.Parse(typeof(Challenge.ChallengeType), currentChallengeValues.GetString("Type"));

			string rewardId = currentChallengeValues.GetString("RewardId");
			string titleId = currentChallengeValues.GetString("TitleId");
			string msgId = currentChallengeValues.GetString("MessageId");

			// Find returns null when no reward has this id, leaving the challenge without a
			// reward.
			Reward reward = AllRewards.Find(rwd => rwd.RewardId.Equals(rewardId));

			// NameId is used twice: as the class name to instantiate and as the challenge's name
			// id.
			Challenge chllgeItem = CreateChallengeInstance(challengeName, type, tier, challengeName, titleId, msgId, rewardId);
			chllgeItem.Reward = reward;

			chlist.Add(chllgeItem);

			
		}
		return chlist;
	}


	private List<Reward> LoadRewards()
	{
		List<Reward> rewardsList = new List<Reward>();
		JSONArray rewardsFullList = new JSONArray();

		JsonUtilsLoad.LoadJsonFromFile(out rewardsFullList, "Rewards");

		if (rewardsFullList == null)
			return null;

		foreach (JSONValue rewardValues in rewardsFullList)
		{
			JSONObjectNV rewardItem = rewardValues.Obj;

			string rwrdId = rewardItem.GetString("RewardId");
			string rwrdItem = rewardItem.GetString("RewardItem");
			Challenge.ChallengeTier tier = (Challenge.ChallengeTier)System.Enum.Parse(typeof(Challenge.ChallengeTier), rewardItem.GetString("Tier"));
			Reward.RewardType type = (Reward.RewardType)System.Enum.Parse(typeof(Reward.RewardType), rewardItem.GetString("Type"));
			// Quantity is read as a double and truncated by the int cast, so 2.9 becomes 2.
			double quantity = rewardItem.GetNumber("Quantity");
			bool isHidden = rewardItem.GetBoolean("IsHidden");

			Reward item = new Reward(rwrdId, type, tier, isHidden, rwrdItem, (int)quantity);
			rewardsList.Add(item);
		}

		return rewardsList;
	}


	#endregion
	public Challenge CreateChallengeInstance(string challengeName, 
							Challenge.ChallengeType type, 
							Challenge.ChallengeTier tier, 
							string nameId, 
							string titleId, 
							string msgId, 
							string rewardId)
	{
		// Type.GetType with a bare name searches the calling assembly; an unknown name yields
		// null, and the method then returns null.
		Type t = Type.GetType(challengeName);
		System.Object objectInstance = null;
		
		if (t != null)
		{
			// Activator picks the constructor matching these six arguments, so the class must
			// declare one, as TemplateChallenge does.
			objectInstance = Activator.CreateInstance(t, type, tier, nameId, titleId, msgId, rewardId);
		}
		
		// The as cast gives null if the created type isn't a Challenge.
		return objectInstance as Challenge;
	}

	/// <summary>
	/// Same lookup, but through the parameterless constructor.
	/// </summary>
	public Challenge CreateChallengeInstance(string challengeName )
	{
		Type t = Type.GetType(challengeName);
		System.Object objectInstance = null;
		
		if (t != null)
		{
			objectInstance = Activator.CreateInstance(t);
		}
		
		return objectInstance as Challenge;
	}
}
