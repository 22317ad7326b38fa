// Stand-in for the UFT texture-atlas tools: atlas metadata, mesh helpers and the sample plane components.
using UnityEngine;

public class UFTAtlasMetadata : ScriptableObject
{
    public UFTAtlasEntryMetadata[] entries = new UFTAtlasEntryMetadata[0];
}

[System.Serializable]
public class UFTAtlasEntryMetadata
{
    public string _name = "";
    public Rect pixelRect;
    public Rect uvRect;
}

public static class UFTMeshUtil
{
    public static Mesh getObjectMesh(GameObject go)
    {
        MeshFilter mf = go.GetComponent<MeshFilter>();
        if (mf == null) return null;
        return mf.mesh != null ? mf.mesh : mf.sharedMesh;
    }

    // A width by height quad in the XY plane, on a new object with a filter and a renderer.
    public static GameObject createPlane(float width, float height)
    {
        var mesh = new Mesh();
        mesh.vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, height, 0f), new Vector3(width, height, 0f), new Vector3(width, 0f, 0f) };
        mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        var go = new GameObject("Plane");
        MeshFilter mf = go.AddComponent<MeshFilter>();
        mf.mesh = mesh;
        mf.sharedMesh = mesh;
        go.AddComponent<MeshRenderer>();
        return go;
    }
}

public class UFTSelectTextureFromAtlas : MonoBehaviour
{
    public UFTAtlasMetadata atlasMetadata;
    public int textureIndex;

    public void updateUV() { }
}

public class PlaneController : MonoBehaviour { }
