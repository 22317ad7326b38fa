// Stand-in for the RageSpline vector-shape component: holds its colours, fill mode and points; nothing draws.
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
    public enum Fill { FIXED, DYNAMIC }

    // Fields, not properties: tweens set them by name.
    public Color fillColor1 = Color.white;
    public Color fillColor2 = Color.white;
    public Color outlineColor1 = Color.black;
    public Color outlineColor2 = Color.black;
    public Fill fill;
    public bool Visible = true;
    public List<Vector3> points = new List<Vector3>();

    public Vector3 GetPosition(int index) { return index < points.Count ? points[index] : Vector3.zero; }

    /// <summary>
    /// Stores the position as given, whereas RageSpline converts a world-space position into the
    /// shape's local space.
    /// </summary>
    public void SetPointWorldSpace(int index, Vector3 position)
    {
        while (points.Count <= index) points.Add(Vector3.zero);
        points[index] = position;
    }

    public void SmartRemovePoint(int index) { if (index < points.Count) points.RemoveAt(index); }

    public void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics) { }
    public void SetTextureOffset(Vector2 offset) { }
    public void SetTextureAngleDeg(float angle) { }
    public void SetTextureScaleInv(float scale) { }
    public void setPivotCenter() { }
}
