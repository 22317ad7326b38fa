/*
 * Hides its GameObject as soon as Unity calls Awake, at load or first activation.
 */
using UnityEngine;

public class EditorOnlyObject : MonoBehaviour
{
    private void Awake()
    {
        base.gameObject.SetActive(false);
    }
}
