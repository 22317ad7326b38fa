/*
 * Keeps an on-screen battle log. Start spawns the log prefab 100 units below the origin and finds
 * its grid and its template text object. NewLog clones that template with new text into the grid,
 * so it depends on Start having run first.
 */
using UnityEngine;

public class BattleLog : MonoBehaviour {

	private UIGrid parentGrid;
	private GameObject textObject;
	private UICenterOnChild centerOnChild;
	private GameObject BattleLogObj;
	
	// Use this for initialization
	private void Start () {
		BattleLogObj =  GameObject.Instantiate(Resources.LoadAssetAtPath<GameObject>("Assets/Game/Prefabs/DebugHUD/BattleLog.prefab"), Vector3.up*-100, Quaternion.identity) as GameObject;
	
		parentGrid = BattleLogObj.GetComponentInChildren<UIGrid>();
		centerOnChild = BattleLogObj.GetComponentInChildren<UICenterOnChild>();
		textObject = BattleLogObj.transform.FindChild("Panel/Grid/TextObject").gameObject;
	}
	
	public void NewLog(string text)
	{
		// The clone starts at the template's position; Reposition then lays it out in the grid.
		GameObject newLog = GameObject.Instantiate( textObject, textObject.transform.position, textObject.transform.rotation ) as GameObject;
		
		if( newLog != null )
		{
			newLog.GetComponentInChildren<UILabel>().text = text;
			newLog.transform.parent = parentGrid.transform;
			// Scale is reset to one after reparenting so each entry matches the template.
			newLog.transform.localScale = Vector3.one;
			parentGrid.Reposition();
		}
	}
}
