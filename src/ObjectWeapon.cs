/*
 * Builds a hand-held weapon from a prefab and gives it a WeaponTrail. The prefab is loaded by name
 * and parented to the hand at zero offset. Stats come from the enemy when one is given. With no
 * enemy they come from the player's equipped slot that holds a weapon of this name.
 */
using UnityEngine;

public class ObjectWeapon : Weapon
{
    public GameObject weaponObject;
    public MeshRenderer Renderer;

    public ObjectWeapon(string name, Transform parentHand, GameEnemy gameEnemy = null)
        : base(name, gameEnemy)
    {
        weaponObject = ResourcesManager.Instance.Load("NV_Characters/Weapons/" + name);
        Transform = weaponObject.transform;

        Renderer = weaponObject.GetComponentInChildren<MeshRenderer>();

        Transform.parent = parentHand;
        Transform.localPosition = Vector3.zero;
        Transform.localRotation = Quaternion.identity;

        Material = weaponObject.renderer.material;
        Trail = new WeaponTrail(AnimationType, Transform);

        LoadStats(gameEnemy);
    }

    /// <summary>
    /// A null enemy means the weapon belongs to the player.
    /// </summary>
    void LoadStats(GameEnemy enemyStats = null)
    {
        if (enemyStats == null) LoadPlayer();
        else
            LoadEnemyStats(enemyStats);
    }

    private void LoadPlayer()
    {
        string[] FileNames;
        Player.GetCurrentWeaponsFileNames(out FileNames);
        // Slot i of FileNames is read together with slot i of GetCurrentWeapons(), so both lists
        // must line up. Empty slots are skipped. LoadStatsPlayer runs once for each slot whose
        // file name equals Name, so two matching slots call it twice.
        for (int i = 0; i < FileNames.Length; i++)
        {
            if (!string.IsNullOrEmpty(FileNames[i]) && Player.GetCurrentWeapons()[i].m_ArmorWeaponsDatabase.m_nameFile.Equals(Name))
            {
                LoadStatsPlayer(i);
            }
        }
    }

    public override void OverrideShaderValues()
    {
        // These calls change Material, this weapon's own copy, so other objects keep their values.
        Material.SetFloat("_Light", 1.2F);
        Material.SetFloat("_AmbientIntensity", 1.1F);
        Material.SetFloat("_Size", 0.2F);
        Material.SetFloat("_Fade", 1f);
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
