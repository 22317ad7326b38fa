/*
 * Holds the text meshes and sprite that show one item's name, quantity, icon and description.
 */
using UnityEngine;

public class GranadeInfoPanel : MonoBehaviour 
{

    public TextMesh itemName;
    public TextMesh quantity;
    public UFTSprite icon;
    public TextMesh description;
    public TextMesh buttonText;
	
    private void Start()
    {
    }
}
