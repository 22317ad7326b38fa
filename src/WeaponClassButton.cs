/*
 * Toggles a weapon class filter button by adding a trailing "1" to its frame sprite name when
 * activated and removing the last character when deactivated. A click reports the button to
 * ItemClassManager and advances the tutorial when it allows this class.
 */
using UnityEngine;

public class WeaponClassButton : MonoBehaviour {
    public enum CLASSTYPE
    {
        ShortBlunt,
        LongBlunt,
        ShortSharp,
        LongSharp
    }
    public CLASSTYPE Type;
    public bool bActive;

    public UISprite MySprite;
    private ItemClassManager MyManager;
	public TutorialWeapon MyTutorial;

    void Start()
    {
        MySprite = transform.Find("Frame").gameObject.transform.GetComponent<UISprite>();
        MyManager = FindObjectOfType(typeof(ItemClassManager)) as ItemClassManager;
		MyTutorial = FindObjectOfType<TutorialWeapon>();
    }
    public void OnClick()
    {
        if (!bActive)
        {
            // The bActive guard appends the suffix only once, which keeps Deactivate's
            // one-character removal correct.
            bActive = true;
            MySprite.spriteName += "1";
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
            // Drops the last character, so the sprite name must still end with the "1" that
            // OnClick added.
            MySprite.spriteName = MySprite.spriteName.Remove(MySprite.spriteName.Length - 1);
        }
    }

}
