/*
 * Asset that stores an array of challenges alongside an array of names.
 */
using UnityEngine;

public class ChallengesNamesStorage : ScriptableObject
{
	public Challenge[] AllChallenges;
	public string[] names;
}
