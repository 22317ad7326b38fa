/*
 * Keeps one selection marker built from a prefab. Init must run first because every other method
 * uses the RageSpline it finds there. The marker is shown, hidden and recolored through that
 * spline.
 */
using UnityEngine;

public class EnemySelected : MonoBehaviour
{
    public RageSpline selectedEnemyIndicator;
    private GameObject indicator;

    public void Init()
    {
        indicator = (GameObject)Instantiate(Resources.Load("Prefabs/HUD/SelectedEnemy", typeof(GameObject)) as GameObject);
        selectedEnemyIndicator = indicator.GetComponentInChildren<RageSpline>();
    }

    private void SetSelectedIndicator(Transform trans)
    {
        EnableSelectedIndicator();
        // The position is set before parenting, so the marker lands on the target's position and
        // then moves with it as a child.
        selectedEnemyIndicator.transform.position = trans.position;
        selectedEnemyIndicator.transform.parent = trans;
    }

    public void DisableSelectedIndicator()
    {
        selectedEnemyIndicator.Visible = false;
    }

    public void EnableSelectedIndicator()
    {
        selectedEnemyIndicator.RefreshMesh(true, false, false);
        selectedEnemyIndicator.Visible = true;
    }

    public void ChangeSelectedIndColor(Color color)
    {
        selectedEnemyIndicator.outlineColor1 = color;
        selectedEnemyIndicator.outlineColor2 = color;
        // Color is a struct, so this alpha change affects only the local copy. The outline keeps
        // the caller's alpha and the fill uses 0.75.
        color.a = 0.75f;
        selectedEnemyIndicator.fillColor1 = color;
        selectedEnemyIndicator.fillColor2 = color;
        // Rebuilds the spline mesh so the new colors show.
        selectedEnemyIndicator.RefreshMesh(true, false, false);
    }
}
