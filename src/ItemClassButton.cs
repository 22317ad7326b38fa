/*
 * Tab buttons choose a clothing category. Clicking an inactive tab marks it active, appends "2" to
 * its frame sprite name, and reports to the parent ItemClassManager, which deactivates the other
 * tabs; the tutorial advances when it allows this category.
 */
using UnityEngine;

public class ItemClassButton : MonoBehaviour 
{
	public enum CLASSTYPE
	{
		HAIR,
		BEARD,
		HELMET,
		FACE,
		TORSO,
		ARMS,
		LEGS
	};
	
	public CLASSTYPE Type;
	public bool bActive;
	public UISprite MySprite;
	
	private ItemClassManager MyManager;
	public TutorialEquipment MyTutorial;
	
	void Start() 
	{
		MySprite = transform.Find ("Frame").gameObject.transform.GetComponent<UISprite>();
		MyManager = transform.parent.GetComponent<ItemClassManager>();
		
		MyTutorial = (TutorialEquipment)GameObject.FindObjectOfType(typeof(TutorialEquipment));
	}
	
	void OnClick()
	{
		if(!bActive)
		{
			bActive = true;
			MySprite.spriteName += "2";
			MyManager.ButtonClicked(this);
			
			if(MyTutorial != null && MyTutorial.TutorialCanChooseClass(Type))
			{
				MyTutorial.NextTuto();
			}
		}
			
		
	}
	
	public void Deactivate()
	{
		if(bActive)
		{
			bActive = false;
			// Removes the single character that OnClick appended, which restores the frame's
			// original sprite; the bActive guard stops repeated calls from removing more.
			MySprite.spriteName = MySprite.spriteName.Remove (MySprite.spriteName.Length - 1);
		}
		
	}
	
}
