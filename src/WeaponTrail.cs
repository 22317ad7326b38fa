/*
 * Trail backed by every TrailRenderer under the loaded trail object. The constructor snaps the
 * object to the hand, records each renderer's starting time and the starting tint, and leaves the
 * trail disabled. Disabling restores the saved times and the saved alpha. Lifetime, color and
 * alpha changes go to all renderers, with colors written through the "_TintColor" material
 * property.
 */
using UnityEngine;

public class WeaponTrail : Trail
{
    public TrailRenderer[] TrailRenderer;

    private float[]        InitialLifeTime;

    public WeaponTrail(CustomItem.AnimationType weaponType, Transform Hand)
        :base(weaponType, Hand)
    {
        TrailRenderer = TrailObj.GetComponentsInChildren<TrailRenderer>();

        // Reads the first renderer, so the object needs at least one TrailRenderer or this throws
        // IndexOutOfRangeException.
        LifeTime = TrailRenderer[0].time;
        
        TrailObj.transform.parent          = Hand;
        TrailObj.transform.localPosition   = Vector3.zero;
        TrailObj.transform.localRotation   = Quaternion.identity;
	
        // Captures the starting tint so ResetAlpha can restore its alpha later. It is black when
        // the shader has no "_TintColor".
        color = GetColor();
        
        // Must run before Enable(false), whose ResetLifeTime call reads InitialLifeTime.
        SaveInitialLifeTime();

        Enable(false);
    }

    /// <summary>
    /// Disabling restores time and alpha before the renderers are switched off, while enabling only
    /// switches them on.
    /// </summary>
    public sealed override void Enable(bool enable)
    {
        Enabled = enable;

        if(!Enabled) 
        {
            ResetLifeTime();
            ResetAlpha();
        }

        for(int i = 0; i < TrailRenderer.Length; i++)
        {
            TrailRenderer[i].enabled = enable;
        }
    }

    private void SaveInitialLifeTime()
    {
        InitialLifeTime = new float[TrailRenderer.Length];

        for(int i = 0; i < TrailRenderer.Length; i++)
        {
            InitialLifeTime[i] = TrailRenderer[i].time;
        }
    }

    public override void SetLifeTime(float lifeTime)
    {
        for(int i = 0; i < TrailRenderer.Length; i++)
        {
            // Multiplies the current time, so calls compound. Two calls with 0.5 leave a 1.0 time
            // at 0.25 until ResetLifeTime restores it.
            TrailRenderer[i].time *= lifeTime;
        }
    }

    public override void ResetLifeTime()
    {
        for(int i = 0; i < TrailRenderer.Length; i++)
        {
            TrailRenderer[i].time = InitialLifeTime[i];
        }
    }
    
    private void FixTime()
    {
        for(int i = 0; i < TrailRenderer.Length; i++)
        {
            TrailRenderer[i].time = 0;
        }
    }

	public sealed override Color GetColor()
	{
		// Reading .material gives the renderer its own material instance, and only the first
		// renderer's tint is consulted.
		if(TrailRenderer[0].material.HasProperty("_TintColor"))
		{
			return TrailRenderer[0].material.GetColor("_TintColor");
		}
		
		return Color.black;
	}
	
	public override void SetColor(Color otherColor)
	{
		// The stored color's alpha is what ResetAlpha restores afterwards.
		color = otherColor;
		
		for(int i = 0; i < TrailRenderer.Length; i++)
		{
			TrailRenderer[i].material.SetColor("_TintColor", color);
		}
	}

	/// <summary>
	/// Keeps the first renderer's RGB and sets only alpha on every renderer. For example, alpha 0.2
	/// on tint (1, 0.5, 0, 1) gives (1, 0.5, 0, 0.2).
	/// </summary>
	public override void SetAlpha(float alpha)
	{
		if(!TrailRenderer[0].material.HasProperty("_TintColor"))
			return;
		
		Color colorWithAlpha = TrailRenderer[0].material.GetColor("_TintColor");		
		colorWithAlpha.a = alpha;
		
		for(int i = 0; i < TrailRenderer.Length; i++)
		{
			TrailRenderer[i].material.SetColor("_TintColor", colorWithAlpha);
		}		
	}	

	/// <summary>
	/// Restores the alpha saved in the constructor or by the last SetColor call.
	/// </summary>
	public override void ResetAlpha()
	{
		SetAlpha(color.a);
	}
}
