/*
 * Makes a pulsing marker that turns to face the camera drawing it. Each frame Update adds to a
 * phase and sets the x and y scale from a sine of it. Scale sets both the size and the pulse speed
 * from a count. Show, Toggle and Enable switch every child MeshRenderer together, and Update does
 * nothing while visible is false.
 */
using System;
using UnityEngine;

public class RageIndicator : MonoBehaviour
{
    private Transform _transform;
    public bool visible;
    public bool toggle;
    private MeshRenderer[] renderers;

    public float scale;
    public float frameSpeed = 0.01f;
    public float maximumRotateSpeed = 60;
    public float minimumTimeToReachTarget = 0.1f;
    private float AnimationSpeed = 10;

    public Transform m_Camera;

    // Use this for initialization
    void Awake()
    {
        // Only renderers under the object at Awake are switched later.
        renderers = GetComponentsInChildren<MeshRenderer>();

        scale = 1;

        visible = true;

        _transform = gameObject.transform;

        gameObject.layer = 8;
    }

    private float Delta = 0;
    private float tmpScale;
    // Update is called once per frame
    void Update()
    {
        if (!visible) return;

        // At the default speed of 10 the phase rises by 10 per second, so one pulse takes about
        // 0.63 s.
        Delta += (Time.deltaTime * AnimationSpeed);

        // With scale 1 the value swings between -1.15 and -0.85.
        tmpScale = (0.15f * Mathf.Sin(Delta)) - scale;

        // 6.283 is close to 2π, one full sine cycle, so the phase restarts at the start of a
        // cycle.
        if (Delta > 6.283f) Delta = 0;

        _transform.localScale = new Vector3(tmpScale, tmpScale, 1);

        // m_Camera stays null until the first render, and until then the marker does not turn.
        if (m_Camera != null)
            _transform.rotation = Quaternion.LookRotation(m_Camera.position - _transform.position);
    }

    public void OnWillRenderObject()
    {
        // Unity calls this once for each camera about to draw the object. Camera.current is that
        // camera, so the marker faces the most recent one.
        m_Camera = Camera.current.transform;
    }

    public void Scale(float misscount)
    {
        // A count near zero gives 1. Otherwise the count is divided by 3, so 6 gives a scale of 2
        // and a speed of 14.
        scale = (Math.Abs(misscount) < Single.Epsilon ? 1.0f : misscount / 3);
        {
            AnimationSpeed = 7f * scale;
        }
    }

    public void Toggle()
    {
        visible = !visible;
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }
    }

    public void Show(bool b)
    {
        visible = b;
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }
    }

    public void Enable(bool b = true)
    {
        visible = b;
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }

        if (!visible)
            Scale(1);
    }
}
