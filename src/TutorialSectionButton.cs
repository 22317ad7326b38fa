/*
 * Caches the TutorialManager from TutorialManagerObj at start and, on click, switches the lair
 * tutorial to SectionToGoTo.
 */
using UnityEngine;

public class TutorialSectionButton : MonoBehaviour {

	public GameObject TutorialManagerObj;
	public int SectionToGoTo;
	
	private TutorialManager TutMngr;
	
	// Use this for initialization
	void Start () {
		TutMngr = TutorialManagerObj.GetComponent<TutorialManager>();
	}
	
	void OnClick () 
	{
		TutMngr.SwitchLairTutorialPart(SectionToGoTo);
	}
}
