/*
 * Models fists or kicks as a weapon with one trail per hand. Only one trail is active at a time,
 * held in Trail. SwitchTrail moves that role between the right and left trails. Stats come from
 * the enemy, or from the player by weapon type when no enemy is given.
 */
using UnityEngine;

public class PhysicalWeapon : Weapon
{
    Trail LeftTrail;
    Trail RightTrail;

    public PhysicalWeapon(string name, Transform rightHand, Transform leftHand, GameEnemy gameEnemy = null)
        : base(name, gameEnemy)
    {
        // Type is already set once the base constructor has run. Kick gives kick trails, and every
        // other type gives fist trails.
        CustomItem.AnimationType type = CustomItem.AnimationType.Fist;
        if (Type == CustomItem.WeaponType.Kick) type = CustomItem.AnimationType.Kick;

        Hand = rightHand;
        Trail = new WeaponTrail(type, Hand);
        // The right hand starts as the active trail.
        RightTrail = Trail;

        LeftTrail = new WeaponTrail(type, leftHand);

        // Set after the trails are built, so they keep the Fist or Kick type.
        AnimationType = CustomItem.AnimationType.nW;

        LoadStats(gameEnemy);
    }

    public override bool IsPhysicalWeapon()
    {
        return true;
    }

    void LoadStats(GameEnemy gameEnemy = null)
    {
        if (gameEnemy == null) LoadPlayer();
        else
            LoadEnemyStats(gameEnemy);
    }

    private void LoadPlayer()
    {
        LoadStatsPlayer(Type);
    }

    public override void SwitchTrail(bool rightTransformTrail)
    {
        // The old trail is reset and turned off before the swap. SwitchTrail(false) therefore
        // leaves only the left trail on.
        Trail.ResetAlpha();
        Trail.ResetLifeTime();
        Trail.Enable(false);
        Trail = rightTransformTrail ? RightTrail : LeftTrail;
        Trail.Enable(true);
    }
}
