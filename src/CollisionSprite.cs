/*
 * Shows a group of RageSpline shapes as a camera-facing sprite that fades out after Play. Init
 * wraps each child spline with its starting colours and hides them. Play shows them and tweens all
 * four colours to transparent with HOTween, while Update rebuilds the meshes each frame so the
 * tween is visible, and turns the object toward m_Camera. Hiding restores the starting colours, so
 * the next Play begins from the original colours.
 */
using UnityEngine;

using Holoville.HOTween;

public class CollisionSprite : MonoBehaviour {

    public float visibleTimelapse;
    private Transform _transform;
    private RageOpacity[] rageOpacities;

    public bool visible;
    public Transform m_Camera;

    void Awake()
    {
        _transform = gameObject.transform;
        // Fade length used by Play; set to one second here, replacing any Inspector value.
        visibleTimelapse = 1f;
    }

    /// <summary>
    /// Must run before Show, Toggle, Play or Reset, which all index rageOpacities.
    /// </summary>
    public void Init () {
        RageSpline[] paths = GetComponentsInChildren<RageSpline>();
        rageOpacities = new RageOpacity[paths.Length];
        for (int i = 0; i < paths.Length; i++)
        {
            rageOpacities[i] = new RageOpacity(paths[i]);
        }
        Show(false);
    }

    void Update() {
        if (!visible)
            return;

        RefreshRageSplines();

        // LookRotation points the forward axis from this object to the camera, so m_Camera must be
        // set while the sprite is visible.
        _transform.rotation = Quaternion.LookRotation(m_Camera.position - _transform.position);
    }

    public void Scale(float size)
    {
        gameObject.transform.localScale = Vector3.one * size;
    }
    
    public void Toggle()
    {
        Show(!visible);
    }

    public void SetCamera(Transform cameraTrs)
    {
        m_Camera = cameraTrs;
    }

    public void Show(bool b)
    {
        visible = b;
        SetVisible(visible);
    }
    
    private void SetVisible(bool v)
    {
		for (int i = 0; i < rageOpacities.Length; i++)
			rageOpacities[i].rageSpline.Visible = v;

        if (!v)
            Reset();
    }

    public void Play(float time)
    {
        Show(true);

        for (int i = 0; i < rageOpacities.Length; i++)
        {
            // Reset comes before FadeOut, so every replay starts from the starting colours rather
            // than from a half-faded state.
            rageOpacities[i].Reset();
            rageOpacities[i].FadeOut(visibleTimelapse);
        }
    }

    public void RefreshRageSplines() {
        for (int i = 0; i < rageOpacities.Length; i++)
            rageOpacities[i].rageSpline.RefreshMesh(true, false, false);
    }

    public void Reset()
    {
        for (int i = 0; i < rageOpacities.Length; i++)
        {
            rageOpacities[i].Reset();
        }
    }

    private class RageOpacity
    {
        /// <summary>
        /// Colours captured when the spline is wrapped; Reset writes them back.
        /// </summary>
        private readonly Color startFillColor1, startFillColor2, startOutlineColor1, startOutlineColor2;
        /// <summary>
        /// Left at the default colour with only alpha set, so all four end at zero in every
        /// channel.
        /// </summary>
        private readonly Color endFillColor1, endFillColor2, endOutlineColor1, endOutlineColor2;
        
        public RageSpline rageSpline;

        public RageOpacity(RageSpline rageSpline)
        {
            startFillColor1 = rageSpline.fillColor1;
            startFillColor2 = rageSpline.fillColor2;
            startOutlineColor1 = rageSpline.outlineColor1;
            startOutlineColor2 = rageSpline.outlineColor2;

            endFillColor1.a = 0f;
            endFillColor2.a = 0f;
            endOutlineColor1.a = 0f;
            endOutlineColor2.a = 0f;

            this.rageSpline = rageSpline;
        }

        public void FadeOut(float time)
        {
            var args = new TweenParms();
            args.Prop("fillColor1", endFillColor1);
            args.Prop("fillColor2", endFillColor2);
            args.Prop("outlineColor1", endOutlineColor1);
            args.Prop("outlineColor2", endOutlineColor2);

            HOTween.To(rageSpline, time, args);
        }

        public void Reset()
        {
            rageSpline.fillColor1 = startFillColor1;
            rageSpline.fillColor2 = startFillColor2;
            rageSpline.outlineColor1 = startOutlineColor1;
            rageSpline.outlineColor2 = startOutlineColor2;
        }
    }
}
