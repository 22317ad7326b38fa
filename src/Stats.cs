/*
 * Keeps a character's six primary parameters, the skills derived from them, and a bonus total for
 * each skill in the last_ fields, shared through the lazily created static current. Links tie each
 * parameter to the skills it feeds, each with a weight. Each level gained in a parameter adds a
 * value to every linked skill's bonus, read from an ease-in-out cubic curve over that skill's
 * configured level range. Init loads base values and links from the Stats JSON, zeroes the
 * bonuses, then overlays the values saved in GameSettingsManager, where -1 means nothing is saved.
 * SaveToSettings writes them back, and the string indexer gives the name-based access the link
 * loops and Subskills use.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class Stats {
	/// <summary>
	/// Set at the end of Init, so later Init calls on this instance return at once. InitEditor and
	/// InitReset ignore it.
	/// </summary>
	private bool isInit;

	//Main stats
	public int vitality;
	public int endurance;
	public int strength;
	public int resistance;
	public int dexterity;
	public int intelligence;

	public float health;
	public float stamina;
	public float physicalAttack;
	public float accuracy;
	public float physicalResistance;
	public float physicalDefence;
	public float disarm;
	public float stealth;
	public float intimidation;

	/// <summary>
	/// When SaveToSettings or LoadFromSettings finds no valid saved value, currentStamina is reset
	/// to the Stamina total.
	/// </summary>
	public float currentHealth;
	public float currentStamina;

	//Aditional
	private	float last_health;
	private	float last_stamina;
	private	float last_physicalAttack;
	private	float last_accuracy;
	private	float last_physicalResistance;
	private	float last_physicalDefence;
	private	float last_disarm;
	private	float last_stealth;	
	private	float last_intimidation;

	//Subskills
	public	Subskills SubskillsPhysicalAttack;
	public	Subskills SubskillsAccuracy;
	public	Subskills SubskillsPhysicalResistance;	
	public	Subskills SubskillsPhysicalDefence;
	public	Subskills SubskillsDisarm;

	//Config Values	
	public  ConfigValues ConfigValuesHealth;
	public  ConfigValues ConfigValuesStamina;
	public	ConfigValues ConfigValuesPhysicalAttack;
	public	ConfigValues ConfigValuesAccuracy;
	public	ConfigValues ConfigValuesPhysicalResistance;	
	public	ConfigValues ConfigValuesPhysicalDefence;
	public	ConfigValues ConfigValuesDisarm;
	public	ConfigValues ConfigValuesStealth;
	public	ConfigValues ConfigValuesIntimidation;

	public  List<StatsLink> links = new List<StatsLink>();
	
	private static Stats stats;
	/// <summary>
	/// Created on first read. ResetStats and ResetAllStatsToFirstConf replace it, so references
	/// held to the old instance keep the old values, and a new instance still needs Init.
	/// </summary>
	public static Stats current{
		get{
			if(stats == null){
				stats = new Stats();
			}
			return stats;
		}
	}
	public static void ResetStats(){
		stats = new Stats();
	}
	//*******************************	
	//GET AND SET
	//*******************************	
	public float this[string name]
	{
		// Lookup is case-sensitive. Lowercase names give base values, capitalized names give
		// totals (base plus bonus), last_ names give bonuses, and any other name gives -1. Primary
		// parameters have no capitalized form, so for example "Strength" returns -1.
		get{
			switch(name){
				case "vitality":
				return vitality;
				case "endurance":
				return endurance;
				case "strength":
				return strength;
				case "resistance":
				return resistance;
				case "dexterity":
				return dexterity;
				case "intelligence":
				return intelligence;
				case "health":
				return health;
				case "stamina":
				return stamina;
				case "physicalattack":
				return physicalAttack;
				case "accuracy":
				return accuracy;
				case "physicalresistance":
				return physicalResistance;
				case "physicaldefence":
				return physicalDefence;
				case "disarm":
				return disarm;
				case "stealth":
				return stealth;
				case "intimidation":
				return intimidation;
				case "Health":
				return Health;
				case "Stamina":
				return Stamina;
				case "Physicalattack":
				return PhysicalAttack;
				case "Accuracy":
				return Accuracy;
				case "Physicalresistance":
				return PhysicalResistance;
				case "Physicaldefence":
				return PhysicalDefence;
				case "Disarm":
				return Disarm;
				case "Stealth":
				return Stealth;
				case "Intimidation":
				return Intimidation;
				case "last_health":
				return last_health;
				case "last_stamina":
				return last_stamina;
				case "last_physicalattack":
				return last_physicalAttack;
				case "last_accuracy":
				return last_accuracy;
				case "last_physicalresistance":
				return last_physicalResistance;
				case "last_physicaldefence":
				return last_physicalDefence;
				case "last_disarm":
				return last_disarm;
				case "last_stealth":
				return last_stealth;
				case "last_intimidation":
				return last_intimidation;
				default:
					return -1; //should not happen
			}
		}
		// Unlike get, the setter lowercases the name first, so "Health" writes the base health,
		// not the total; totals cannot be set. Primary parameters are truncated toward zero by the
		// int cast, and unknown names are ignored.
		set{
			switch(name.ToLower()){
				case "vitality":
					vitality = (int)value;
					break;
				case "endurance":
					endurance = (int)value;
					break;
				case "strength":
					strength = (int)value;
					break;
				case "resistance":
					resistance = (int)value;
					break;
				case "dexterity":
					dexterity = (int)value;
					break;
				case "intelligence":
					intelligence = (int)value;
					break;
				case "health":
					health = value;
					break;
				case "stamina":
					stamina = value;
					break;
				case "physicalattack":
					physicalAttack = value;
					break;
				case "accuracy":
					accuracy = value;
					break;
				case "physicalresistance":
					physicalResistance = value;
					break;
				case "physicaldefence":
					physicalDefence = value;
					break;
				case "disarm":
					disarm = value;
					break;
				case "stealth":
					stealth = value;
					break;
				case "intimidation":
					intimidation = value;
					break;
				case "last_health":
					last_health = value;
					break;
				case "last_stamina":
					last_stamina = value;
					break;
				case "last_physicalattack":
					last_physicalAttack = value;
					break;
				case "last_accuracy":
					last_accuracy = value;
					break;
				case "last_physicalresistance":
					last_physicalResistance = value;
					break;
				case "last_physicaldefence":
					last_physicalDefence = value;
					break;
				case "last_disarm":
					last_disarm = value;
					break;
				case "last_stealth":
					last_stealth = value;
					break;
				case "last_intimidation":
					last_intimidation = value;
					break;
			}			
		}
	}
	/// <summary>
	/// Each total is the base value plus the accumulated bonus. For example, health 100 with
	/// last_health 12.5 gives 112.5.
	/// </summary>
	public float Health{
		get{
			return health + this["last_health"];
		}
	}
	public float Stamina{
		get{
			return stamina + this["last_stamina"];
		}
	}
	public float PhysicalAttack{
		get{
			return physicalAttack + this["last_physicalattack"];
		}
	}
	public float Accuracy{
		get{
			return accuracy + this["last_accuracy"];
		}
	}
	public float PhysicalResistance{
		get{
			return physicalResistance + this["last_physicalresistance"];
		}
	}
	public float PhysicalDefence{
		get{
			return physicalDefence + this["last_physicaldefence"];
		}
	}
	public float Disarm{
		get{
			return disarm + this["last_disarm"];
		}
	}
	public float Stealth{
		get{
			return stealth + this["last_stealth"];
		}
	}
	public float Intimidation{
		get{
			return intimidation + this["last_intimidation"];
		}
	}
	
	//*******************************
	//MANAGE SUBSKILLS AND CONFIG VAlUES
	//*******************************
	public void Init(){
		if(isInit){return;}
		
		// Subskills and ConfigValues are recreated before loading. LoadFromJSON must run before
		// LoadFromSettings, so that saved values override the JSON defaults and replace the
		// bonuses the JSON load has just zeroed.
		SubskillsPhysicalAttack = new Subskills(this, "Physicalattack");
		SubskillsAccuracy = new Subskills(this, "Accuracy");
		SubskillsPhysicalResistance = new Subskills(this, "Physicalresistance");
		SubskillsPhysicalDefence = new Subskills(this, "Physicaldefence");
		SubskillsDisarm = new Subskills(this, "Disarm");
		
		ConfigValuesHealth = new ConfigValues();
		ConfigValuesStamina = new ConfigValues();
		ConfigValuesPhysicalAttack = new ConfigValues();
		ConfigValuesAccuracy = new ConfigValues();
		ConfigValuesPhysicalResistance = new ConfigValues();
		ConfigValuesPhysicalDefence = new ConfigValues();
		ConfigValuesDisarm = new ConfigValues();
		ConfigValuesStealth = new ConfigValues();
		ConfigValuesIntimidation = new ConfigValues();

		LoadFromJSON();
		LoadFromSettings();
		isInit = true;
	}

	
	/// <summary>
	/// Same as Init but with no guard and no read of saved settings, so it can be rerun and leaves
	/// the values as the JSON gives them.
	/// </summary>
	public void InitEditor(){
		SubskillsPhysicalAttack = new Subskills(this, "Physicalattack");
		SubskillsAccuracy = new Subskills(this, "Accuracy");
		SubskillsPhysicalResistance = new Subskills(this, "Physicalresistance");
		SubskillsPhysicalDefence = new Subskills(this, "Physicaldefence");
		SubskillsDisarm = new Subskills(this, "Disarm");

		ConfigValuesHealth = new ConfigValues();
		ConfigValuesStamina = new ConfigValues();
		ConfigValuesPhysicalAttack = new ConfigValues();
		ConfigValuesAccuracy = new ConfigValues();
		ConfigValuesPhysicalResistance = new ConfigValues();
		ConfigValuesPhysicalDefence = new ConfigValues();
		ConfigValuesDisarm = new ConfigValues();
		ConfigValuesStealth = new ConfigValues();
		ConfigValuesIntimidation = new ConfigValues();

		LoadFromJSON();
	}

	/// <summary>
	/// Case-insensitive. Only the five combat skills have Subskills; any other name returns null.
	/// </summary>
	public Subskills GetSubskills(string name){
		switch(name.ToLower()){
			case "physicalattack":
				return SubskillsPhysicalAttack;
			case "accuracy":
				return SubskillsAccuracy;
			case "physicalresistance":
				return SubskillsPhysicalResistance;
			case "physicaldefence":
				return SubskillsPhysicalDefence;
			case "disarm":
				return SubskillsDisarm;
		}
		return null;
	}
	/// <summary>
	/// Unknown names are ignored.
	/// </summary>
	public void SetSubskills(string name, Subskills subskillsAux){
		switch(name.ToLower()){
			case "physicalattack":
				SubskillsPhysicalAttack = subskillsAux;
				break;
			case "accuracy":
				SubskillsAccuracy = subskillsAux;
				break;
			case "physicalresistance":
				SubskillsPhysicalResistance = subskillsAux;
				break;
			case "physicaldefence":
				SubskillsPhysicalDefence = subskillsAux;
				break;
			case "disarm":
				SubskillsDisarm = subskillsAux;
				break;
		}
	}

	/// <summary>
	/// Case-insensitive and covers all nine skills. Anything else returns null, including primary
	/// parameter names.
	/// </summary>
	public ConfigValues GetConfigValues(string name){
		switch(name.ToLower()){
			case "health":
				return ConfigValuesHealth;
			case "stamina":
				return ConfigValuesStamina;
			case "physicalattack":
				return ConfigValuesPhysicalAttack;
			case "accuracy":
				return ConfigValuesAccuracy;
			case "physicalresistance":
				return ConfigValuesPhysicalResistance;
			case "physicaldefence":
				return ConfigValuesPhysicalDefence;
			case "disarm":
				return ConfigValuesDisarm;
			case "stealth":
				return ConfigValuesStealth;
			case "intimidation":
				return ConfigValuesIntimidation;
		}
		return null;
	}
	public void SetConfigValues(string name, ConfigValues subValuesAux){
		switch(name.ToLower()){
			case "health":
				ConfigValuesHealth = subValuesAux;
				break;
			case "stamina":
				ConfigValuesStamina = subValuesAux;
				break;
			case "physicalattack":
				ConfigValuesPhysicalAttack = subValuesAux;
				break;
			case "accuracy":
				ConfigValuesAccuracy = subValuesAux;
				break;
			case "physicalresistance":
				ConfigValuesPhysicalResistance = subValuesAux;
				break;
			case "physicaldefence":
				ConfigValuesPhysicalDefence = subValuesAux;
				break;
			case "disarm":
				ConfigValuesDisarm = subValuesAux;
				break;
			case "stealth":
				ConfigValuesStealth = subValuesAux;
				break;
			case "intimidation":
				ConfigValuesIntimidation = subValuesAux;
				break;
		}
	}

	//*******************************	
	//LINKS
	//*******************************
	public List<StatsLink> Links{
		// Returns a copy, so changes to it do not reach the stats. Use AddLink, RemoveLink or
		// ClearLinks to change links.
		get{
			return new List<StatsLink>(links);
		}
	}
	/// <summary>
	/// Both names are lowercased so that GetSkills and the "last_" + skill indexer keys match;
	/// "physicalAttack" becomes "physicalattack". Duplicates are not checked, so a repeated link
	/// adds its bonus twice.
	/// </summary>
	public void AddLink(string param, string skill, float weight){
		var statsLink = new StatsLink();
		statsLink.parameter = param.ToLower();
		statsLink.skill = skill.ToLower();
		statsLink.weight = weight;

		statsLink.stats = this;

		links.Add(statsLink);
	}
	/// <summary>
	/// Same as the three-argument form with a weight of 1.
	/// </summary>
	public void AddLink(string param, string skill){
		var statsLink = new StatsLink();
		statsLink.parameter = param.ToLower();
		statsLink.skill = skill.ToLower();
		statsLink.weight = 1;

		statsLink.stats = this;

		links.Add(statsLink);
	}	
	/// <summary>
	/// List.Remove uses StatsLink.Equals, so it removes the first link with the same parameter,
	/// skill and weight, even if that is a different instance.
	/// </summary>
	public void RemoveLink(StatsLink link){
		links.Remove(link);
	}

	/// <summary>
	/// Returns the bonus for a single level, not a running total; callers add it once per level
	/// gained. The curve runs from StartValue at StartLevel to StartValue + EndValue at EndLevel,
	/// because EaseInOutCubic adds its change on top of its start. A level of 0 or below gives 0.
	/// </summary>
	public float GetAdditionalPoints(string skill, int level, float weight){
		var links = Links;
		float ret = 0;
		var config = GetConfigValues(skill);
		// EndLevel below StartLevel counts as a zero span. With a zero span the ratio is infinite,
		// so levels past StartLevel clamp to 1 and levels at or before it to 0.
		float diff = (config.EndLevel - config.StartLevel);
		diff = (diff < 0) ? 0 : diff;
			
		if(level > 0){
			// Example: StartLevel 1, EndLevel 11, StartValue 2, EndValue 10 and level 6 give diff
			// 10, nLvl 0.5 and a curve value of 7, so 7 with weight 1. Level 1 gives 2, and level
			// 11 or above gives 12.
			var nLvl = (level - config.StartLevel)/diff;
			
			if(!(nLvl > 0)){
				nLvl = 0;
			}else if(nLvl > 1){
				nLvl = 1;
			}
			ret += EaseInOutCubic(nLvl, config.StartValue, config.EndValue, 1);
		}
		return ret * weight;
	}

	/// <summary>
	/// Ease-in-out cubic with t the elapsed time, b the start, c the change and d the duration. It
	/// returns b at t = 0, b + c/2 at t = d/2 and b + c at t = d. Called here with d = 1, so t is
	/// the fraction from 0 to 1.
	/// </summary>
	public float EaseInOutCubic(float t, float b, float c, float d) {
		t /= d/2;
		if (t < 1) return c/2 * t * t * t + b;
		t -= 2;
		return c/2 * (t * t * t + 2) + b;
	}

	public void ClearLinks(){
		links.Clear();
	}
	/// <summary>
	/// Replaces all links with a built-in map, every weight 1. A parameter may feed several skills
	/// and a skill may draw on several parameters; for example, strength feeds physicalattack,
	/// physicalresistance and physicaldefence.
	/// </summary>
	public void DefaultLinks(){		
		ClearLinks();
		//base points conversion
		AddLink("vitality",		"health");
		AddLink("endurance",	"stamina");
		AddLink("strength",		"physicalAttack");
		AddLink("dexterity",	"accuracy");
		AddLink("intelligence",	"accuracy");		
		AddLink("endurance",	"physicalResistance");
		AddLink("strength",		"physicalResistance");
		AddLink("resistance",	"physicalResistance");		
		AddLink("vitality",		"physicalDefence");
		AddLink("strength",		"physicalDefence");
		AddLink("resistance",	"physicalDefence");		
		AddLink("dexterity",	"disarm");
		//new add skills
		AddLink("intelligence",	"stealth");
		AddLink("intelligence",	"intimidation");
	}
	//*******************************	
	//ADD ADITIONAL PARAMETERS
	//*******************************
	public void ADDParam(string param, int levels){
		// levels is relative. param must be a lowercase name, because GetSkills matches exactly
		// and the getter returns -1 for other casing. Zero or negative levels change nothing.
		if(levels == 0){
			return;
		}		
		//primary param
		string[] skillsParam = GetSkills(param);
		var weights = GetWeights(param);
		for(int i = 1 ; i <= levels ;i++){
			// Each step raises the parameter first, then adds the curve value at the new level to
			// every linked skill's bonus. For example, strength 3 with levels 2 adds the curve
			// value at 4, then the one at 5.
			this[param]++;
			for(int k = 0; k < skillsParam.Length; k++){
				// skillsParam[k] and weights[k] come from the same link, because GetSkills and
				// GetWeights scan the list with the same test.
				this["last_"+skillsParam[k]] += GetAdditionalPoints(skillsParam[k], (int)this[param], weights[k]);
			}
		}		
	}

	/// <summary>
	/// levels is the absolute target. Raising adds only the missing levels; lowering takes param
	/// to zero, removing the bonuses its levels gave, then replays from level 1.
	/// </summary>
	public void ADDParamEditor(string param, int levels){
		if(levels == this[param]){
			return;
		}
		//primary param
		if(levels > this[param]){
			// Turns the absolute target into the number of levels to add; going from 3 to 7 adds
			// 4.
			levels -= (int)this[param];
			string[] skillsParam = GetSkills(param);
			var weights = GetWeights(param);
			for(int i = 1 ; i <= levels ;i++){
				this[param]++;
				for(int k = 0; k < skillsParam.Length; k++){
					this["last_"+skillsParam[k]] += GetAdditionalPoints(skillsParam[k], (int)this[param], weights[k]);
				}
			}
		}else{
			string[] skillsParam = GetSkills(param);
			var weights = GetWeights(param);	
			// Subtracting the curve value at each level before stepping down cancels what those
			// levels added, as long as the links and config values have not changed since. For
			// example, going from 5 to 3 removes the values at 5, 4, 3, 2 and 1, then adds those
			// at 1, 2 and 3.
			while(this[param] > 0){
				for(int k = 0; k < skillsParam.Length; k++){
					this["last_"+skillsParam[k]] -= GetAdditionalPoints(skillsParam[k], (int)this[param], weights[k]);
				}
				this[param]--;
			}
			for(int i = 1 ; i <= levels ;i++){
				this[param]++;
				for(int k = 0; k < skillsParam.Length; k++){
					this["last_"+skillsParam[k]] += GetAdditionalPoints(skillsParam[k], (int)this[param], weights[k]);
				}
			}		
		}
	}

	//*******************************	
	//HELPER METHODS
	//*******************************
	public string[] GetParams(string skill){
		// Exact-match scan over the links. Names must be lowercase, as AddLink stores them, and an
		// empty array results when nothing matches.
		List<string> ret = new List<string>();
		foreach(var l in links){
			if(l.skill == skill){
				ret.Add(l.parameter);
			}
		}
		return ret.ToArray();
	}
	public string[] GetSkills(string param){
		List<string> ret = new List<string>();
		foreach(var l in links){
			if(l.parameter == param){
				ret.Add(l.skill);
			}
		}
		return ret.ToArray();
	}
	/// <summary>
	/// Keeps the same order as GetSkills, so index k in both arrays describes one link.
	/// </summary>
	public float[] GetWeights(string param){
		List<float> ret = new List<float>();
		foreach(var l in links){
			if(l.parameter == param){
				ret.Add(l.weight);
			}
		}
		return ret.ToArray();
	}

	//*******************************		
	//DB LOCAL
	//*******************************	
	public void SaveSpecificParamSettings(string param){
		// Writes one primary parameter to the saved settings. Names must be lowercase, and any
		// other name is ignored.
		switch(param){
			case "vitality":
				GameSettingsManager.Vitality = vitality;
				break;
			case "endurance":
				GameSettingsManager.Endurance = endurance;
				break;
			case "strength":
				GameSettingsManager.Strength = strength;
				break;
			case "resistance":
				GameSettingsManager.Resistance = resistance;
				break;
			case "dexterity":
				GameSettingsManager.Dexterity = dexterity;
				break;
			case "intelligence":
				GameSettingsManager.Intelligence = intelligence;
				break;
		}
	}

	public void SaveToSettings(){
		//if base health of stamina needs to be recalculate
		if(GameSettingsManager.BaseStamina != last_stamina || GameSettingsManager.CurrentStamina == -1){
			GameSettingsManager.CurrentStamina = Stamina;
			currentStamina = Stamina;
		}

		//param
		GameSettingsManager.Vitality = vitality;
		GameSettingsManager.Endurance = endurance;
		GameSettingsManager.Strength = strength;
		GameSettingsManager.Resistance = resistance;
		GameSettingsManager.Dexterity = dexterity;
		GameSettingsManager.Intelligence = intelligence;
		//stats
		GameSettingsManager.BaseHealth = last_health;
		GameSettingsManager.BaseStamina = last_stamina;
		GameSettingsManager.PhysicalAttack = last_physicalAttack;
		GameSettingsManager.Accuracy = last_accuracy;
		GameSettingsManager.PhysicalResistance = last_physicalResistance;
		GameSettingsManager.PhysicalDefence = last_physicalDefence;
		GameSettingsManager.Disarm = last_disarm;
		GameSettingsManager.Stealth = last_stealth;
		GameSettingsManager.Intimidation = last_intimidation;

		// Current health is saved as held. Current stamina is written again and equals the
		// refilled value when the check above fired.
		GameSettingsManager.CurrentHealth = currentHealth;
		GameSettingsManager.CurrentStamina = currentStamina;
	}
	
	/// <summary>
	/// Reloads base values and links from the JSON, zeroes all bonuses and writes the result to the
	/// settings, overwriting saved progress rather than reading it. Always returns true. Expects
	/// the JSON array to have at least one element.
	/// </summary>
	public bool InitReset(){
		SubskillsPhysicalAttack = new Subskills(this, "Physicalattack");
		SubskillsAccuracy = new Subskills(this, "Accuracy");
		SubskillsPhysicalResistance = new Subskills(this, "Physicalresistance");
		SubskillsPhysicalDefence = new Subskills(this, "Physicaldefence");
		SubskillsDisarm = new Subskills(this, "Disarm");
		
		ConfigValuesHealth = new ConfigValues();
		ConfigValuesStamina = new ConfigValues();
		ConfigValuesPhysicalAttack = new ConfigValues();
		ConfigValuesAccuracy = new ConfigValues();
		ConfigValuesPhysicalResistance = new ConfigValues();
		ConfigValuesPhysicalDefence = new ConfigValues();
		ConfigValuesDisarm = new ConfigValues();
		ConfigValuesStealth = new ConfigValues();
		ConfigValuesIntimidation = new ConfigValues();

		JSONArray container = new JSONArray();
		JsonUtilsLoad.LoadJsonFromFile(out container, "Stats");
	
		Debug.Log("container " + container);
		JsonUtilsLoad.Deserialize(this, container[0].Obj);
		DeserializeLinks(container[0].Obj);
		
		last_health = 0;
		last_stamina  = 0;
		last_physicalAttack  = 0;
		last_accuracy  = 0;
		last_physicalResistance  = 0;
		last_physicalDefence  = 0;
		last_disarm = 0;
		last_stealth = 0;
		last_intimidation  = 0;

		//if base health of stamina needs to be recalculate
		if(GameSettingsManager.BaseStamina != last_stamina || GameSettingsManager.CurrentStamina == -1){
			GameSettingsManager.CurrentStamina = Stamina;
			currentStamina = Stamina;
		}
		
		//param
		GameSettingsManager.Vitality = vitality;
		GameSettingsManager.Endurance = endurance;
		GameSettingsManager.Strength = strength;
		GameSettingsManager.Resistance = resistance;
		GameSettingsManager.Dexterity = dexterity;
		GameSettingsManager.Intelligence = intelligence;
		//stats
		GameSettingsManager.BaseHealth = last_health;
		GameSettingsManager.BaseStamina = last_stamina;
		GameSettingsManager.PhysicalAttack = last_physicalAttack;
		GameSettingsManager.Accuracy = last_accuracy;
		GameSettingsManager.PhysicalResistance = last_physicalResistance;
		GameSettingsManager.PhysicalDefence = last_physicalDefence;
		GameSettingsManager.Disarm = last_disarm;
		GameSettingsManager.Stealth = last_stealth;
		GameSettingsManager.Intimidation = last_intimidation;
		
		GameSettingsManager.CurrentHealth = currentHealth;
		GameSettingsManager.CurrentStamina = currentStamina;
		
		return true;
	}
	public bool ResetAllStatsToFirstConf(){
		// Acts on a fresh instance, not on this one: current recreates the static, and InitReset
		// runs on the new object.
		stats = null;
		return current.InitReset();
	}
	public void CancelChangeStats(){
		// Discards unsaved changes by reloading the saved values. Fields with no saved value (-1)
		// keep what is in memory.
		Debug.Log("CancelChangeStats");
		LoadFromSettings();
	}
	
	public void LoadFromSettings(){
		//param
		vitality = (GameSettingsManager.Vitality != -1)? GameSettingsManager.Vitality : vitality;
		endurance = (GameSettingsManager.Endurance != -1)? GameSettingsManager.Endurance : endurance;
		strength = (GameSettingsManager.Strength != -1)? GameSettingsManager.Strength : strength;
		resistance = (GameSettingsManager.Resistance != -1)? GameSettingsManager.Resistance : resistance;
		dexterity = (GameSettingsManager.Dexterity != -1)? GameSettingsManager.Dexterity : dexterity;
		intelligence = (GameSettingsManager.Intelligence != -1)? GameSettingsManager.Intelligence : intelligence;
		//stats
		last_health = (GameSettingsManager.BaseHealth != -1)? GameSettingsManager.BaseHealth : last_health;
		last_stamina = (GameSettingsManager.BaseStamina != -1)? GameSettingsManager.BaseStamina : last_stamina;
		last_physicalAttack = (GameSettingsManager.PhysicalAttack != -1)? GameSettingsManager.PhysicalAttack : last_physicalAttack;
		last_accuracy = (GameSettingsManager.Accuracy != -1)? GameSettingsManager.Accuracy : last_accuracy;
		last_physicalResistance = (GameSettingsManager.PhysicalResistance != -1)? GameSettingsManager.PhysicalResistance : last_physicalResistance;
		last_physicalDefence = (GameSettingsManager.PhysicalDefence != -1)? GameSettingsManager.PhysicalDefence : last_physicalDefence;
		last_disarm = (GameSettingsManager.Disarm != -1)? GameSettingsManager.Disarm : last_disarm;
		last_stealth = (GameSettingsManager.Stealth != -1)? GameSettingsManager.Stealth : last_stealth;
		last_intimidation = (GameSettingsManager.Intimidation != -1)? GameSettingsManager.Intimidation : last_intimidation;
		// Read after the bonuses, so the Stamina fallback includes the loaded stamina bonus. A
		// missing current stamina means full stamina, while a missing current health keeps the
		// in-memory value.
		currentStamina = (GameSettingsManager.CurrentStamina != -1)? GameSettingsManager.CurrentStamina : Stamina;
		currentHealth = (GameSettingsManager.CurrentHealth != -1)? GameSettingsManager.CurrentHealth : currentHealth;
	
		// An unsaved Vitality is taken to mean nothing has been saved at all, and everything is
		// written out once.
		if(GameSettingsManager.Vitality == -1){
			SaveToSettings();
		}
	}
	/// <summary>
	/// JsonUtilsLoad fills fields from the first object in the Stats JSON array. Its links are
	/// appended to the existing list without clearing it, so a second call on the same instance
	/// adds every link again. The bonuses are zeroed afterwards.
	/// </summary>
	public void LoadFromJSON(){
		JSONArray container = new JSONArray();
		JsonUtilsLoad.LoadJsonFromFile(out container, "Stats");
	
		JsonUtilsLoad.Deserialize(this, container[0].Obj);
		DeserializeLinks(container[0].Obj);
		
		last_health = 0;
		last_stamina  = 0;
		last_physicalAttack  = 0;
		last_accuracy  = 0;
		last_physicalResistance  = 0;
		last_physicalDefence  = 0;
		last_disarm = 0;
		last_stealth = 0;
		last_intimidation  = 0;		
	}


	public void DeserializeLinks(JSONObjectNV json){		
		// Each entry is read by its Param, Skill and Weight keys, and AddLink lowercases both
		// names.
		var links = json.GetArray("links");	
		
		foreach(JSONValue jv in links){
			var attr = jv.Obj;
			
			AddLink(attr.GetString("Param"), attr.GetString("Skill"), (float)attr.GetNumber("Weight"));
		}	
	}	
}
