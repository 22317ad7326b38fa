/*
 * Builds the city-view screen's state graph: a StateNodeManager holding nine string-named nodes,
 * linked by string events so that an event raised in one state moves to the linked state.
 * CityStates supplies the node names and CityEvents the event names, and each Link call pairs one
 * event with a target node. These strings must match exactly the ones other code raises through
 * CityviewManager.ProcessMessageEvent. Touch-city is the hub: six of the nine states go back to it
 * on the touch event. EXIT is reached only from touch-city, cellphone and confrontation.
 */
using UnityEngine;
public class CityviewStates : ScriptableObject{


	/// <summary>
	/// Each call builds a new graph. All AddNode calls come before any Link call, because both ends
	/// of a link are fetched from root by name.
	/// </summary>
	public static StateNodeManager CreateTreeCityview()
	{
		// CreateInstance is used rather than new because the generic argument must be a
		// ScriptableObject type.
		StateNodeManager root = ScriptableObject.CreateInstance< StateNodeManager >();
		
		// The trailing numbers are comments that pair each node with the same number on its
		// constant in CityStates.
		root.AddNode(CityStates.DEFAULT); //1
		root.AddNode(CityStates.ACTION_CHALLENGE); //2
		root.AddNode(CityStates.ACTION_ROTATECITY); //3
		root.AddNode(CityStates.ACTION_TOUCHCITY); //4
		root.AddNode(CityStates.ACTION_VIEWCELLPHONE); //5
		root.AddNode(CityStates.ACTION_VIEWRADIO); //6
		root.AddNode(CityStates.ACTION_VIEWCONFRONTATION); //7
		root.AddNode(CityStates.ACTION_LEVELUP); //8
		root.AddNode(CityStates.EXIT); //9

		
		// DEFAULT only leaves by level up, challenge, rotate or radio; CityviewManager.Start selects
		// it once a frame after Awake, and no link leads back to it.
		root[CityStates.DEFAULT].Link( CityEvents.EVENT_LEVELUP , root[ CityStates.ACTION_LEVELUP ]);
		root[CityStates.DEFAULT].Link( CityEvents.EVENT_CHALLENGE , root[ CityStates.ACTION_CHALLENGE ]);
		root[CityStates.DEFAULT].Link( CityEvents.EVENT_ROTATECITY , root[ CityStates.ACTION_ROTATECITY ]);
		root[CityStates.DEFAULT].Link( CityEvents.EVENT_VIEWRADIO , root[ CityStates.ACTION_VIEWRADIO ]);

		// Rotate and level-up each have a single way out, the touch event.
		root[CityStates.ACTION_ROTATECITY].Link( CityEvents.EVENT_TOUCHCITY , root[ CityStates.ACTION_TOUCHCITY ]);

		root[CityStates.ACTION_LEVELUP].Link( CityEvents.EVENT_TOUCHCITY , root[ CityStates.ACTION_TOUCHCITY ]);

		// Challenge can jump straight to level-up as well as go back to touch-city, so level-up is
		// reachable from DEFAULT and from challenge.
		root[CityStates.ACTION_CHALLENGE].Link( CityEvents.EVENT_TOUCHCITY , root[ CityStates.ACTION_TOUCHCITY ]);
		root[CityStates.ACTION_CHALLENGE].Link( CityEvents.EVENT_LEVELUP , root[ CityStates.ACTION_LEVELUP ]);

		// From touch-city the reachable states are cellphone, radio, exit, confrontation and
		// challenge; rotate and level-up cannot be entered from here.
		root[CityStates.ACTION_TOUCHCITY].Link( CityEvents.EVENT_VIEWCELLPHONE , root[ CityStates.ACTION_VIEWCELLPHONE ]);
		root[CityStates.ACTION_TOUCHCITY].Link( CityEvents.EVENT_VIEWRADIO , root[ CityStates.ACTION_VIEWRADIO ]);
		root[CityStates.ACTION_TOUCHCITY].Link( CityEvents.EVENT_EXIT , root[ CityStates.EXIT ]);
		root[CityStates.ACTION_TOUCHCITY].Link( CityEvents.EVENT_VIEWCONFRONTATION , root[ CityStates.ACTION_VIEWCONFRONTATION ]);
		root[CityStates.ACTION_TOUCHCITY].Link( CityEvents.EVENT_CHALLENGE , root[ CityStates.ACTION_CHALLENGE ]);

		root[CityStates.ACTION_VIEWCELLPHONE].Link( CityEvents.EVENT_TOUCHCITY , root[ CityStates.ACTION_TOUCHCITY ]);
		// NEXTSTATEBG and TOUCHCITY lead to the same node here and from radio, so either event
		// closes the cellphone or radio view.
		root[CityStates.ACTION_VIEWCELLPHONE].Link( CityEvents.EVENT_NEXTSTATEBG , root[ CityStates.ACTION_TOUCHCITY ]);
		root[CityStates.ACTION_VIEWCELLPHONE].Link( CityEvents.EVENT_EXIT , root[ CityStates.EXIT ]);

		root[CityStates.ACTION_VIEWRADIO].Link( CityEvents.EVENT_NEXTSTATEBG , root[ CityStates.ACTION_TOUCHCITY ]);
		root[CityStates.ACTION_VIEWRADIO].Link( CityEvents.EVENT_TOUCHCITY , root[ CityStates.ACTION_TOUCHCITY ]);

		root[CityStates.ACTION_VIEWCONFRONTATION].Link( CityEvents.EVENT_TOUCHCITY , root[ CityStates.ACTION_TOUCHCITY ]);
		root[CityStates.ACTION_VIEWCONFRONTATION].Link( CityEvents.EVENT_EXIT , root[ CityStates.EXIT ]);

		// The screen starts in TOUCHCITY until CityviewManager.Start selects DEFAULT.
		root.SetInitialNode(CityStates.ACTION_TOUCHCITY);
		
		return root;
	}
	
	
}

/// <summary>
/// These strings are the node keys given to AddNode and the indexer. The trailing numbers follow
/// the order of the AddNode calls, not the order of declaration.
/// </summary>
public class CityStates
{
	public const string DEFAULT = 						"Default"; //1
	public const string ACTION_ROTATECITY = 			"Action_RotateCity"; //3
	public const string ACTION_TOUCHCITY = 				"Action_TouchCity"; //4
	public const string ACTION_VIEWCELLPHONE = 			"Action_ViewCellphone"; //5
	public const string ACTION_VIEWRADIO = 				"Action_ViewRadio"; //6
	public const string ACTION_VIEWCONFRONTATION = 		"Action_ViewConfrontacion"; //7
	public const string ACTION_LEVELUP = 				"Action_LevelUp"; //8
	public const string ACTION_CHALLENGE = 				"Action_Challenge"; //2
	public const string EXIT = 							"Exit"; //9
}

/// <summary>
/// Event keys for Link. NEXTSTATEBG is linked only from the cellphone and radio states.
/// </summary>
public class CityEvents
{
	public const string EVENT_ROTATECITY = 				"EVENT_RotateCity";
	public const string EVENT_TOUCHCITY = 				"EVENT_TouchCity";
	public const string EVENT_VIEWCELLPHONE = 			"EVENT_ViewCellphone";
	public const string EVENT_VIEWRADIO = 				"EVENT_ViewRadio";
	public const string EVENT_VIEWCONFRONTATION = 		"EVENT_ViewConfrontacion";
	public const string EVENT_LEVELUP = 				"EVENT_LevelUp";
	public const string EVENT_NEXTSTATEBG = 			"EVENT_NextStateBG";
	public const string EVENT_CHALLENGE = 				"EVENT_Challenge";
	public const string EVENT_EXIT = 					"EVENT_Exit";
}
