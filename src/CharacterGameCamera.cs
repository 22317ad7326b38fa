/*
 * Finds the player's camera anchor transforms, which are children under "Cameras". Awake caches
 * the five fixed anchors. Victory and defeat anchors are looked up by name plus a pose number:
 * FindCamera reads that number from the game manager's panel manager, and FindCameraEditor takes
 * it as an argument.
 */
using UnityEngine;

public class CharacterGameCamera : MonoBehaviour
{
    public Transform playerAction1;
    public Transform playerDefeat1;
    public Transform playerDefeat2;
    public Transform playerDefeat3;
    public Transform playerEscape;
    public Transform playerFeet;
    public Transform playerFront;
    public Transform playerOTS;
    public Transform playerVictory1;
    public Transform playerVictory2;
    public Transform playerVictory3;

    public void Awake()
    {
        playerAction1 = transform.FindChild("Cameras/Camera_Action1");
        playerEscape = transform.FindChild("Cameras/Camera_Escape");
        playerFeet = transform.FindChild("Cameras/Camera_Feet");
        playerFront = transform.FindChild("Cameras/Camera_Front");
        playerOTS = transform.FindChild("Cameras/Camera_OTS");
    }

    public Transform FindCamera(string cameraType)
    {
        // Only the exact, case-sensitive string "Victory" picks a victory anchor, and any other
        // value falls through to a defeat anchor.
        bool isVictory = cameraType.Equals("Victory");
        if (isVictory)
            return transform.FindChild("Cameras/Camera_Victory" + GameManager.s_current.m_panelsManager.m_PoseNumber);

        return transform.FindChild("Cameras/Camera_Defeat" + GameManager.s_current.m_panelsManager.m_PoseNumber);
    }

    public Transform FindCameraEditor(string cameraType, int num)
    {
        bool isVictory = cameraType.Equals("Victory");
        if (isVictory)
            return transform.FindChild("Cameras/Camera_Victory" + num);

        return transform.FindChild("Cameras/Camera_Defeat" + num);
    }
}
