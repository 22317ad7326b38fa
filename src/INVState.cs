/*
 * Base for every character state. It holds the owning character and a transition table indexed
 * [state, event] by enum value. ConfigureState binds the owner, calls Init, applies an optional
 * start state and has the subclass build its table; ProcessInternalState then moves currentState
 * along that table. LoadFromFile fills the table from a JSON file of states and their named events
 * instead.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public abstract partial class INVState : StateMachineBehaviourEx
{
	protected object[,] StateTransitions;
	protected NVCharacterBehaviour Character;

	public enum AgentState
	{
		Start,
		Attention,
		Arriving,
		AttackResponse,
		Attack,
		Cough,
		Counter,
		Cover,
		Dead,
		Defeat,
		Distraction,
		Defense,
		Formation,
		Hidden,
		Joining,
		Pose,
		Run,
		Revealing,
		Stealth,
		StealthAttackDistraction,
		ThrowingGrenade,
		Victory,
		Watch,
		StealthAttack,
		RunToStealthAttackPos,
		RunToCounterPosition,
		RunToStealthAttackDistraction,
		CounterHit,
		StealthAttackDistractionHit,
		Turn,
		ExplosionDamage,
		ExplosionToxic,
		Void
	}

	public virtual void ConfigureState(NVCharacterBehaviour owner)
	{
		ConfigureState(owner, AgentState.Void);
	}

	/// <summary>
	/// Passing Void keeps the start state that Init set.
	/// </summary>
	public virtual void ConfigureState(NVCharacterBehaviour owner, AgentState initialState)
	{
		Character = owner;
		Init();

		if (initialState != AgentState.Void)
		{
			currentState = initialState;
		}

		ConfigureInternalTransitions();
	}

	/// <summary>
	/// Both currentState and the event are unboxed to int, so they must be values of the enums the
	/// table was built with. A null event or an empty cell leaves the state unchanged, and a value
	/// outside the table throws IndexOutOfRangeException.
	/// </summary>
	public void ProcessInternalState(object eventName)
	{
		if (eventName != null && StateTransitions[(int)currentState, (int)eventName] != null)
		{
			currentState = StateTransitions[(int)currentState, (int)eventName];
		}
	}

	public virtual void ConfigureInternalTransitions()
	{
	}

	/// <summary>
	/// Reads "StateNodes/" + fileName. Each node has a "State Name" and an optional "Events" object
	/// mapping event names to target state names. A cell is set for each non-empty target. A name
	/// that is not an AgentState or AgentEvents value makes Enum.Parse throw ArgumentException.
	/// </summary>
	public void LoadFromFile(string fileName)
	{
		int states = 0;
		int numTransitions = 0;

		JSONArray data = new JSONArray();

		JsonUtilsLoad.LoadJsonFromFile(out data, "StateNodes/" + fileName);

		string initialNode = null;

		foreach (JSONValue node in data)
		{
			var stateName = node.Obj.GetString("State Name");
			if (initialNode == null)
			{
				initialNode = node.Obj.GetString("InitialNode");
			}
			states++;
		}

		foreach (JSONValue node in data)
		{
			if (node.Obj.ContainsKey("Events"))
			{
				JSONObjectNV transitions = node.Obj.GetObject("Events");

				foreach (KeyValuePair<string, JSONValue> transition in transitions)
				{
					numTransitions++;
				}
			}
		}

		// Rows and columns cover every AgentState and AgentEvents value, since cells are indexed
		// by enum value.
		StateTransitions = new object[Enum.GetValues(typeof(AgentState)).Length, Enum.GetValues(typeof(AgentEvents)).Length];

		foreach (JSONValue node in data)
		{
			var stateName = node.Obj.GetString("State Name");

			if (node.Obj.ContainsKey("Events"))
			{
				JSONObjectNV transitions = node.Obj.GetObject("Events");

				foreach (KeyValuePair<string, JSONValue> transition in transitions)
				{
					var newStateName = transitions.GetString(transition.Key);

					if (!string.IsNullOrEmpty(newStateName))
					{
						StateTransitions[
								(int)Enum.Parse(typeof(AgentState), stateName),
								(int)Enum.Parse(typeof(AgentEvents), transition.Key)]
							= Enum.Parse(typeof(AgentState), newStateName);
					}


				}
				numTransitions++;
			}
		}
		
	}
}
