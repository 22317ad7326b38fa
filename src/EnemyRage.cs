/*
 * Plays a looping sprite-atlas animation and turns it to face an assigned camera. Scale ties both
 * size and frame rate to a rage factor. Awake caches the frame count and all child mesh renderers.
 * Update advances one frame each time frameSpeed seconds pass. Toggle, Show and Enable set the
 * visible flag and every cached renderer together, and Update does nothing while the flag is off.
 */
using System;

using UnityEngine;

public class EnemyRage : MonoBehaviour
{
    public UFTSprite rageImgs;
    private float elapsedTime;
    private int numImgs;
    private Transform _transform;
    public bool visible;
    public bool toggle;
    private MeshRenderer[] renderers;
    public float scale;
    public Transform camera;
    public float frameSpeed = 0.01f;
    private int n = 1;
    public float maximumRotateSpeed = 60f;
    public float minimumTimeToReachTarget = 0.1f;
    private float _velocity = 40f;

    private void Awake()
    {
        rageImgs = GetComponentInChildren<UFTSprite>();
        numImgs = rageImgs.atlasMetadata.entries.Length;
        renderers = GetComponentsInChildren<MeshRenderer>();
        scale = 1f;
        visible = true;
        _transform = gameObject.transform;
        gameObject.layer = 8;
    }

    private void Update()
    {
        if (!visible)
            return;

        elapsedTime += Time.deltaTime;
        // Fires once elapsed time has reached frameSpeed. The index then wraps from the last atlas
        // entry back to 0.
        if (frameSpeed - elapsedTime < float.Epsilon)
        {
            elapsedTime = 0f;
            rageImgs.textureIndex = n;
            rageImgs.UpdateUV();
            n = n == numImgs - 1 ? 0 : n + 1;
        }

        // LookRotation of the vector from this object to the camera points its forward axis at the
        // camera.
        if (camera != null)
            _transform.rotation = Quaternion.LookRotation(camera.position - _transform.position);
    }

    public void OnWillRenderObject()
    {
    }

    public void Scale(float rageFactor)
    {
        // A zero factor is treated as 1. For example, factor 5 gives local scale 1 + 5/10*2 = 2
        // and a frame every 1/(2*5) = 0.1 s, while factor 1 gives 1.2 and 0.5 s.
        scale = Math.Abs(rageFactor) < float.Epsilon ? 1f : rageFactor;
        transform.localScale = Vector3.one * (1f + scale / 10f * 2f);
        frameSpeed = 1f / (2f * scale);
    }

    public void Toggle()
    {
        visible = !visible;
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].enabled = visible;
    }

    public void Show(bool b)
    {
        visible = b;
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].enabled = visible;
    }

    public void Enable(bool b = true)
    {
        visible = b;
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].enabled = visible;

        // Hiding resets the factor to 1, so the next showing starts at scale 1.2 and 0.5 s frames.
        if (!visible)
            Scale(1f);
    }
}
