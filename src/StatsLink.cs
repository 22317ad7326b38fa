/*
 * One weighted link from a primary parameter to a skill it feeds. Equality compares parameter,
 * skill and weight but not stats, and the hash comes from ToString, which holds exactly those
 * three.
 */
using UnityEngine;

[System.Serializable]
public class StatsLink {
	public Stats stats;
	public string parameter;
	public string skill;
	public float weight = 1.0f;
		
	public StatsLink(){
	}
	public override string ToString(){
		return "[" + parameter + " : " + skill + ":" + weight + "] ";
	}
	public override bool Equals(object obj){
		var sl = obj as StatsLink;
		return (sl != null && sl.weight == weight && sl.skill == skill && sl.parameter == parameter);
	}
	public override int GetHashCode(){
		return ToString().GetHashCode();
	}
}
