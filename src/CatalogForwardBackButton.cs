/*
 * Registers a forward or back button with the Customization component on a linked object when it
 * wakes, then hides the button until something activates it.
 */
using UnityEngine;

public class CatalogForwardBackButton : MonoBehaviour
{

	public enum ButtonType
	{
		Forward,
		Back,
	}

    public ButtonType Type;
    /// <summary>
    /// Must carry a Customization component, which Awake reads first; Type picks whether
    /// SetBackButton or SetForwardButton receives this button's GameObject.
    /// </summary>
    public GameObject CustomizationObj;

    Customization MyCustomization;

	void Awake ()
	{
		// Get Customization
        MyCustomization = CustomizationObj.GetComponent<Customization>();

		// Add Button to Catalog Script
        switch(Type)
        {
            case ButtonType.Back:
                MyCustomization.SetBackButton(this.gameObject);
                break;
            case ButtonType.Forward:
                MyCustomization.SetForwardButton(this.gameObject);
                break;
        }
        // Initially, set inactive, only activate when we have enough items
        gameObject.SetActive(false);
	}


	void OnClick ()
	{
        switch(Type)
        {
            case ButtonType.Back:
                break;
            case ButtonType.Forward:
                break;
        }
	}
}
