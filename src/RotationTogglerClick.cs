/*
 * Toggles the vigilante's rotation once per click.
 */
using UnityEngine;

public class RotationTogglerClick : MonoBehaviour
{

    public StoreVigilanteCustomizer vigilante;

    void OnClick()
    {
        vigilante.ToggleVigilanteRotation();
    }
}
