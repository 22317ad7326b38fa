/*
 * Base for a weapon trail. It gets a trail object from ResourcesManager by animation type and
 * parents it to the hand. Its virtual methods do nothing here and are left for subclasses to
 * override.
 */
using UnityEngine;

public class Trail
{
    public GameObject TrailObj;
    /// <summary>
    /// GetColor returns this field, but only subclasses assign it.
    /// </summary>
    protected Color color;

    public Trail(CustomItem.AnimationType weaponType, Transform Hand)
    {
        // The path ends with the enum name plus "Trail", so a type named X loads
        // ".../Particles/XTrail".
        TrailObj = ResourcesManager.Instance.Load<GameObject>("NV_Characters/Weapons/Particles/" + weaponType.ToString() + "Trail");

        AnimationType = weaponType;

        TrailObj.transform.parent = Hand;
    }

    public CustomItem.AnimationType AnimationType { get; set; }

    public float AlteredLifeTime { get; set; }

    public float Speed { get; set; }

    public bool Enabled  { get; set; }

    public float LifeTime { get; set; }

    public virtual void Enable(bool enable)
    {
    }

    public virtual void SetLifeTime(float lifeTime)
    {
    }

    public virtual Color GetColor()
    {
        return color;
    }

    public virtual void SetColor(Color otherColor)
    {
    }

    public virtual void SetAlpha(float alpha)
    {
    }

    public virtual void ResetAlpha()
    {
    }

    public virtual void ResetLifeTime()
    {
    }
}
