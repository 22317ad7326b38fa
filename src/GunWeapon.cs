/*
 * Builds a gun from a prefab and hangs it on a hand. The prefab is loaded by name, parented at
 * zero offset and given a GunTrail. Its stats are then loaded. Activate and Deactivate show or
 * hide the model by switching its first MeshRenderer in children.
 */
using UnityEngine;

public class GunWeapon : Weapon
{
    public GameObject weaponObject;
    public MeshRenderer Renderer;

    public GunWeapon(string name, Transform parentHand, GameEnemy gameEnemy = null)
        : base(name, gameEnemy)
    {
        // The path is the folder plus the weapon name, so a name such as "Pistol" loads
        // "NV_Characters/Weapons/Pistol".
        weaponObject = ResourcesManager.Instance.Load<GameObject>("NV_Characters/Weapons/" + name);
        Transform = weaponObject.transform;

        Renderer = weaponObject.GetComponentInChildren<MeshRenderer>();

        Transform.parent = parentHand;
        Transform.localPosition = Vector3.zero;
        Transform.localRotation = Quaternion.identity;

        // Unity's renderer.material returns a copy of the material for this object.
        Material = weaponObject.renderer.material;
        Trail = new GunTrail(AnimationType, Transform);

        LoadStats(gameEnemy);
    }

    /// <summary>
    /// The value goes to LoadEnemyStats even when it is null; there is no separate player path
    /// here.
    /// </summary>
    void LoadStats(GameEnemy enemyStats = null)
    {
        LoadEnemyStats(enemyStats);
    }

    public override void OverrideShaderValues()
    {
        // sharedMaterial is the asset itself, so these values reach every renderer that uses it,
        // not only this gun.
        Material mat = weaponObject.renderer.sharedMaterial;
        mat.SetFloat("_Light", 1.2F);
        mat.SetFloat("_AmbientIntensity", 1.1F);
        mat.SetFloat("_Size", 0.2F);
        mat.SetFloat("_Fade", 1f);
    }

    public override void Activate()
    {
        Renderer.enabled = true;
    }

    public override void Deactivate()
    {
        Renderer.enabled = false;
    }
}
