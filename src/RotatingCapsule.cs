using UnityEngine;

public class RotatingCapsule : MonoBehaviour
{
    public float radius;
    float angle;
    // Use this for initialization
    void Start()
    {
        angle = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Circles the world origin in the XZ plane at 50 degrees per second, with Y pinned at 0.
        angle += Time.deltaTime * 50.0f;
        this.gameObject.transform.position = new Vector3(radius * Mathf.Cos(angle * Mathf.Deg2Rad), 0, radius * Mathf.Sin(angle * Mathf.Deg2Rad));

    }
}
