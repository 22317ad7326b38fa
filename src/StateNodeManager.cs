/*
 * Runs a state machine keyed by strings. LoadFromFile reads a JSON array of states, creates every
 * node first and then links the nodes by event name. ProcessEvent moves the current node along a
 * link that matches the event, and each move sends OnExitState and OnEnterState to the registered
 * listener GameObjects. Because current starts null, ProcessEvent does nothing until
 * SetInitialNode has been called.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class StateNodeManager : ScriptableObject
{
	public class StateNode
	{
		internal string name;
		internal Dictionary<string, StateNode> outLinks;
		internal StateNodeManager manager;
		private List<string> events;
		
		public string Name { get { return name; }}		
		
		public List<string> Events { get { return events; }}
		
		internal StateNode(string name, StateNodeManager manager)
		{
			this.name = name;
			this.manager = manager;
			this.outLinks = new Dictionary<string, StateNode>();
			this.events = new List<string>();
		}
	
		public void Link(string evtName, StateNode node)
		{
			// Dictionary.Add throws on a second link with the same event name, so each event leads
			// from a node to exactly one target; events keeps the links in insertion order for
			// callers.
			outLinks.Add(evtName, node);
			events.Add(evtName);
		}
	}
	
	
	private StateNode current = null;
	private Dictionary<string, StateNode> nodes = new Dictionary<string, StateNode>();
	private List<GameObject> listeners = new List<GameObject>();

	public StateNodeManager ()
	{
	}
	
	public string NextState{
		set;
		get;
	}
	
	public string InitialNode {
		set;
		get;
	}

	public StateNode Current {
		get { return this.current; } 
	}
	
	public StateNode this[string name]
	{ 
		get { return nodes[name]; } 
	}
	
	public void SetInitialNode(string name)
	{
		current = nodes[name];
		// Listeners registered before this call get OnEnterState for the starting node; listeners
		// added later do not.
		SendMessage("OnEnterState", current.name);
	}
	 
	public void AddNode(string name)
	{
		nodes.Add(name, new StateNode(name, this));
	}
	
	public void AddListener(GameObject go)
	{
		if(!listeners.Contains(go))
		{
			listeners.Add(go);
		}
	}
	
	public bool ProcessEvent(string evtName)
	{
		if(current!=null && current.outLinks.ContainsKey(evtName))
		{
			StateNode next = current.outLinks[evtName];
			// NextState is set before the exit message goes out, so OnExitState handlers can
			// already read the destination.
			this.NextState = next.Name;
			SendMessage("OnExitState", current.name);
			current = next;
			SendMessage("OnEnterState", current.name);
			return true;
		}
		return false;
	}
	
	private void SendMessage(string msgName, string message)
	{
		foreach(GameObject go in listeners)
		{
			if(go != null)
			{
				go.SendMessage(msgName, message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public static StateNodeManager CreateTree()
	{
		StateNodeManager manager = StateNodeManager.CreateInstance<StateNodeManager>();
		
		LoadFromFile("GameManagerNew",manager);

		return manager;
	}

	public static void LoadFromFile(string treeFileName, StateNodeManager manager)
	{
		JSONArray states = new JSONArray();
		JsonUtilsLoad.LoadJsonFromFile(out states,"StateNodes/"+treeFileName);

		string initialNode = null;
		
		foreach(JSONValue nodeObj in states)
		{
			string nodeName = nodeObj.Obj.GetString("State Name");
			// initialNode is taken from the first entry, and from later entries only while it is
			// still null.
			if(initialNode == null)
			{
				initialNode = nodeObj.Obj.GetString("InitialNode");
			}
			manager.AddNode(nodeName);
		}
		
		// A second pass is needed because a link may point to a state listed later in the file;
		// manager[t] throws if t names no state.
		foreach(JSONValue nodeObj in states)
		{
			string nodeName = nodeObj.Obj.GetString("State Name");
			if(nodeObj.Obj.ContainsKey("Events"))
			{
				JSONObjectNV events = nodeObj.Obj.GetObject("Events");
				foreach(KeyValuePair<string, JSONValue> kvp in events)
				{
					string t = events.GetString(kvp.Key);
					if(!string.IsNullOrEmpty(t))
						manager[nodeName].Link(kvp.Key, manager[t]);
				}
			}
		}	

		manager.InitialNode = initialNode;
	}
}
