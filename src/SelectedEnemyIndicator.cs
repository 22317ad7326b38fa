/*
 * Puts a RageSpline selection marker under the selected enemy. Init must run first: it creates the
 * marker from a prefab and hides it, and every other method uses the marker. SetSelectedIndicator
 * parents the marker to the target and remembers it. Detach, or TryDetach for a matching target,
 * frees the marker again.
 */
using UnityEngine;

public class SelectedEnemyIndicator : MonoBehaviour
{
    public RageSpline selectedEnemyIndicator;
    GameObject indicator;
    Transform selectedEnemy;

    public void Init()
    {
        indicator = Instantiate(Resources.Load("Prefabs/HUD/SelectedEnemy", typeof(GameObject)) as GameObject) as GameObject;
        selectedEnemyIndicator = indicator.GetComponentInChildren<RageSpline>();
        DisableSelectedIndicator();
    }

    /// <summary>
    /// Detach does not clear selectedEnemy, so this stays true after the marker is freed.
    /// </summary>
    public bool HasParent { get { return (selectedEnemy != null); } }

    public void SetSelectedIndicator(Transform trans)
    {
        // A null target is ignored and the marker stays where it is.
        if (trans != null)
        {
            // The marker goes 0.01 below the target's origin. Parenting then keeps it with the
            // target as it moves.
            selectedEnemyIndicator.transform.position = trans.position + (Vector3.up * -0.01f);
            selectedEnemyIndicator.transform.parent = trans;
            selectedEnemy = trans;
        }
    }

    public void Detach()
    {
        selectedEnemyIndicator.transform.parent = null;
    }

    public bool TryDetach(Transform trans)
    {
        // Returns false if nothing was ever selected, since selectedEnemy is still null then.
        if (selectedEnemy != null && selectedEnemy.GetInstanceID() == trans.GetInstanceID())
        {
            selectedEnemyIndicator.transform.parent = null;
            return true;
        }
        return false;
    }

	public void DisableSelectedIndicator()
    {
        // The null check makes this safe to call before Init has found the spline.
        if (selectedEnemyIndicator != null)
			selectedEnemyIndicator.Visible = false;
    }

    public void EnableSelectedIndicator()
    {
        // The mesh is rebuilt before the marker is shown.
        selectedEnemyIndicator.RefreshMesh(true, false, false);
        selectedEnemyIndicator.Visible = true;
    }

    public void ChangeSelectedIndColor(Color color)
    {
        selectedEnemyIndicator.outlineColor1 = color;
        selectedEnemyIndicator.outlineColor2 = color;

        // Color is a struct, so this changes only the local copy: the outline keeps full alpha and
        // the fill gets 0.75.
        color.a = 0.75f;

        selectedEnemyIndicator.fillColor1 = color;
        selectedEnemyIndicator.fillColor2 = color;
        selectedEnemyIndicator.RefreshMesh(true, false, false);
    }
}
