/*
 * Toggles the vigilante's rotation on every press event, whether isDown is true or false.
 */
using UnityEngine;

public class RotationToggler : MonoBehaviour {

    public StoreVigilanteCustomizer vigilante;

    void OnPress(bool isDown)
    {
        vigilante.ToggleVigilanteRotation();
    }
}
