/*
 * Gives a gun a muzzle trail made of a particle system, a trail renderer and a bullet mover, all
 * found under TrailObj and pinned to the hand. The constructor finds those parts, fixes their
 * offset on the hand and leaves them switched off. Enable then turns them on or off together;
 * turning them on also frees the bullet from the hand.
 */
using UnityEngine;

public class GunTrail : Trail
{
    public ParticleSystem Particles;

    public TrailRenderer Trail;

    public Bala_MoveForward BalaScript;

    public GunTrail(CustomItem.AnimationType weaponType, Transform Hand)
        : base(weaponType, Hand)
    {
        Particles = TrailObj.GetComponentInChildren<ParticleSystem>();
        BalaScript = TrailObj.GetComponentInChildren<Bala_MoveForward>();


        // The type is forced to HG whatever weaponType was passed in.
        AnimationType = CustomItem.AnimationType.HG;
        // Lifetime is read from the particle system's configured duration.
        LifeTime = Particles.duration;

        TrailObj.transform.parent = Hand;
        // A fixed offset from the hand.
        TrailObj.transform.localPosition = new Vector3(0.3f, 0.09f, 0f);
        TrailObj.transform.localRotation = Quaternion.identity;

        Trail = TrailObj.GetComponentInChildren<TrailRenderer>();

        // The parts start switched off, so nothing plays until Enable(true) is called.
        Enable(false);
    }


    public sealed override void Enable(bool enable)
    {
        Enabled = enable;
        BalaScript.enabled = enable;
        Trail.enabled = enable;

        if (enable)
        {
            // Unparenting lets the bullet travel on its own. It is not put back under the hand on
            // disable.
            BalaScript.transform.parent = null;
            Particles.Play();
        }
        else
        {
            Particles.Stop();
        }
    }
}
