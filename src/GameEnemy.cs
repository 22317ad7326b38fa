/*
 * Sets up and drives one enemy character in a Unity scene. LoadEnemy builds it in a fixed order:
 * weapons are attached to skeleton bones and registered on the sibling NVCharacterBehaviour,
 * textures and shader values go on the body and hair materials, and a trigger collider is added
 * that puts the body on the render layer. Combat code reads per-weapon-type stats from
 * enemyAbility through the switch lookups, and the strongest-attack and strongest-defense values
 * cache maxima of those lookups. Trigger callbacks swap layers when a collider named Camera_0
 * enters or leaves the enemy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameEnemy : MonoBehaviour 
{
    /// <summary>
    /// Values match Unity's built-in layer indices: 0 Default, 1 TransparentFX, 2 Ignore Raycast, 4
    /// Water.
    /// </summary>
    public const int WATER = 4;
    public const int IGNORE_RAYCAST_LAYER = 2;
    public const int TRANSPARENT_FX = 1;
    public const int DEFAULT = 0;
	//info
	public Enemy enemyDefinition;
	public Archetype enemyArchetype;
    public EnemyMaterialDef enemyVariation;
    public Ability enemyAbility;

    public RageIndicator EnemyRage { get; set; }

    //shader values
    float shaderLightValue;
    float shaderAmbientValue;
    float shaderOutlineValue;

    //head
    Transform headPos;
    GameObject hairObj;
    /// <summary>
    /// World units above the enemy's pivot where LoadRage places the rage indicator.
    /// </summary>
    float reageIndicatorHeight = 2;

    public bool HasWeapon { get; set; }
    public Weapon InitialWeapon { get; set; }
    public float Level { get{ return enemyDefinition.m_nLevel;}}
    public float Intimidation { get { return enemyAbility.m_baseStats.m_intimidation; } }
    public float Stealth { get { return enemyAbility.m_baseStats.m_stealth; } }
    /// <summary>
    /// Reading returns enemyAbility.m_health, but assigning subtracts instead of storing, so Health
    /// = 15 on 100 health leaves 85.
    /// </summary>
    public int Health { get { return enemyAbility.m_health; } set{ enemyAbility.m_health -= value; } }
    public float StrongestAttack { get; set; }
    public float StrongestDefense { get; set; }

    public Material HairMaterial { get; set; }
    public Material PlaneMaterial { get; set; }
    public Material WeaponMaterial { get; set; }

    /// <summary>
    /// Passes the definition's level to the ability's own stat calculation; enemyDefinition and
    /// enemyAbility must both be assigned first or the call throws.
    /// </summary>
    public void CalculateStats()
    {
       
        enemyAbility.CalculateStats(enemyDefinition.m_nLevel);
    }

    /// <summary>
    /// Maps the weapon type to the matching accuracy stat in enemyAbility.m_baseStats; any type
    /// without a case returns 0.
    /// </summary>
    public float Accuracy(CustomItem.WeaponType currentWeapon)
    {
        switch (currentWeapon)
        { 
            case CustomItem.WeaponType.Sharp_Short:
                return enemyAbility.m_baseStats.m_accuracyKnives;
            case CustomItem.WeaponType.Sharp_Large:
                return enemyAbility.m_baseStats.m_accuracyBlades;
            case CustomItem.WeaponType.Bludgeon_Large:
                return enemyAbility.m_baseStats.m_accuracyBats;
            case CustomItem.WeaponType.Bludgeon_Short:
                return enemyAbility.m_baseStats.m_accuracyHammers;
            case CustomItem.WeaponType.HG:
                return enemyAbility.m_baseStats.m_accuracyGun;
            case CustomItem.WeaponType.Fist:
                return enemyAbility.m_baseStats.m_accuracyFist;
            case CustomItem.WeaponType.Kick:
                return enemyAbility.m_baseStats.m_accuracyKick;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Same mapping as Accuracy but for attack stats; unlisted types yield 0, which
    /// CalculateStrongestAttack treats as no attack.
    /// </summary>
    public float PhysicalAttack(CustomItem.WeaponType currentWeapon)
    {
        switch (currentWeapon)
        {
            case CustomItem.WeaponType.Sharp_Short:
                return enemyAbility.m_baseStats.m_physicalAttackKnives;
            case CustomItem.WeaponType.Sharp_Large:
                return enemyAbility.m_baseStats.m_physicalAttackBlades;
            case CustomItem.WeaponType.Bludgeon_Large:
                return enemyAbility.m_baseStats.m_physicalAttackBats;
            case CustomItem.WeaponType.Bludgeon_Short:
                return enemyAbility.m_baseStats.m_physicalAttackHammers;
            case CustomItem.WeaponType.HG:
                return enemyAbility.m_baseStats.m_physicalAttackGun;
            case CustomItem.WeaponType.Fist:
                return enemyAbility.m_baseStats.m_physicalAttackFist;
            case CustomItem.WeaponType.Kick:
                return enemyAbility.m_baseStats.m_physicalAttackKick;
            default:
                return 0;
        }
    }

    /// <summary>
    /// HG has no case here, so a gun falls to default and gives 0 defense, and
    /// CalculateStrongestDefense can never pick it.
    /// </summary>
    public float PhysicalDefense(CustomItem.WeaponType attackWeapon)
    {
        switch (attackWeapon)
        {
            case CustomItem.WeaponType.Sharp_Short:
                return enemyAbility.m_baseStats.m_physicalDefenseKnives;
            case CustomItem.WeaponType.Sharp_Large:
                return enemyAbility.m_baseStats.m_physicalDefenseBlades;
            case CustomItem.WeaponType.Bludgeon_Large:
                return enemyAbility.m_baseStats.m_physicalDefenseBat;
            case CustomItem.WeaponType.Bludgeon_Short:
                return enemyAbility.m_baseStats.m_physicalDefenseHammers;
            case CustomItem.WeaponType.Fist:
                return enemyAbility.m_baseStats.m_physicalDefenseFist;
            case CustomItem.WeaponType.Kick:
                return enemyAbility.m_baseStats.m_physicalDefenseKick;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Resistance lookup covering the same seven types as Accuracy; any other type gives 0.
    /// </summary>
    public float PhysicalResistance(CustomItem.WeaponType attackWeapon)
    {
        switch (attackWeapon)
        {
            case CustomItem.WeaponType.Sharp_Short:
                return enemyAbility.m_baseStats.m_physicalResistanceKnives;
            case CustomItem.WeaponType.Sharp_Large:
                return enemyAbility.m_baseStats.m_physicalResistanceBlades;
            case CustomItem.WeaponType.Bludgeon_Large:
                return enemyAbility.m_baseStats.m_physicalResistanceBats;
            case CustomItem.WeaponType.Bludgeon_Short:
                return enemyAbility.m_baseStats.m_physicalResistanceHammers;
            case CustomItem.WeaponType.HG:
                return enemyAbility.m_baseStats.m_physicalResistanceGun;
            case CustomItem.WeaponType.Fist:
                return enemyAbility.m_baseStats.m_physicalResistanceFist;
            case CustomItem.WeaponType.Kick:
                return enemyAbility.m_baseStats.m_physicalResistanceKick;
            default:
                return 0;
        }
    }  

    /// <summary>
    /// Reads the weapons LoadWeapons registered on NVCharacterBehaviour, so it must run after
    /// LoadWeapons. The maximum starts at 0 and the test is strict, so attacks of 0 or below leave
    /// StrongestAttack at 0; e.g. fist 3 and kick 5 give 5.
    /// </summary>
    public void CalculateStrongestAttack()
    {
        NVCharacterBehaviour script = GetComponent<NVCharacterBehaviour>();

        float maxPhysicalAttack = 0;
        string maxPhysicalAttackWeapon = string.Empty;

        foreach (KeyValuePair<string, Weapon> entry in script.m_weapons)
        {
            float currentPhysicalAttack = PhysicalAttack(entry.Value.Type);

            if (currentPhysicalAttack > maxPhysicalAttack) 
            {
                maxPhysicalAttackWeapon = entry.Key;
                maxPhysicalAttack = currentPhysicalAttack;
            }
        }

        StrongestAttack = maxPhysicalAttack;
    }

    /// <summary>
    /// Takes the player's weapons, not the enemy's, and stores the highest defense this enemy has
    /// against any of them; an empty dictionary gives 0.
    /// </summary>
    public void CalculateStrongestDefense(Dictionary<string, Weapon> playerWeapons)
    {
        float maxPhysicalDefense = 0;
        
        foreach (KeyValuePair<string, Weapon> entry in playerWeapons)
        {
            float currentPhysicalDefense = PhysicalDefense(entry.Value.Type);
           
            if (currentPhysicalDefense > maxPhysicalDefense)
            {
                maxPhysicalDefense = currentPhysicalDefense;
            }
        }
        
        StrongestDefense = maxPhysicalDefense;
    }

    /// <summary>
    /// Order matters: AddCollider ends in MoveToRenderLayer, which calls InitialWeapon.Activate and
    /// sets hairObj's layer, so LoadWeapons and LoadVisualStyle must run first.
    /// </summary>
    public void LoadEnemy(EnemyMaterialDef currentDef)
    {
        LoadWeapons();
        LoadVisualStyle(currentDef);
        // The prefab needs a child named FBX_ShadowPlane with a renderer, or this line throws.
        PlaneMaterial = transform.FindChild("FBX_ShadowPlane").renderer.material;
        AddCollider();
    }

    private void AddCollider()
    {
        // Height 1.7 centred at 0.85 spans from the pivot (0.85 - 0.85 = 0) up to 1.7, with radius
        // 0.35.
        CapsuleCollider col = gameObject.AddComponent<CapsuleCollider>();
        col.height = 1.7f;
        col.center = Vector3.up * 0.85f;
        col.radius = 0.35f;
        // As a trigger it only raises the OnTrigger callbacks below and does not push other
        // bodies.
        col.isTrigger = true;

        // Unity sends trigger events only when a rigidbody is involved; kinematic with no gravity
        // keeps physics from moving the enemy.
        Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;

        MoveToRenderLayer();
    }

    public void LoadWeapons()
    {
        // Bone paths are fixed; if the rig lacks one, Find returns null and the mount parented to
        // it ends up at the scene root.
        Transform handPos = transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/LeftShoulder/LeftArm/LeftForeArm/LeftHand");
        Transform handPos2 = transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
        Transform footPosLeft = transform.Find("Root/Hips/RightUpLeg/RightLeg/RightFoot");
        Transform footPosRight = transform.Find("Root/Hips/LeftUpLeg/LeftLeg/LeftFoot");

        //aca la posicion de los weapons
        Transform weaponLeft = new GameObject().transform;
        weaponLeft.name = "Weapon";
        weaponLeft.parent = handPos;
        // The left-hand mount gets a fixed rotation and offset, while the right-hand mount below
        // keeps identity rotation.
        weaponLeft.localRotation = Quaternion.Euler(354.11f, 165, 191.2419f);
        weaponLeft.localPosition = new Vector3(0.1122f, 0.0101f, 0.03f);

        Transform weaponRight = new GameObject().transform;
        weaponRight.name = "Weapon";
        weaponRight.parent = handPos2;
        weaponRight.localRotation = Quaternion.identity;
        weaponRight.localPosition = new Vector3(-0.07f, 0.0f, -0.03f);

        NVCharacterBehaviour script = GetComponent<NVCharacterBehaviour>();
        // Punch and kick are always selected; the definition's weapon is added only when its ID is
        // not the "---" placeholder.
        script.m_selectedWeapons = new List<string>() { "W_Fist_Punch", "W_Kick_Kick" };

        if (!enemyDefinition.m_nWeaponID.Equals("---"))
        {
            HasWeapon = true;
            script.m_selectedWeapons.Add(enemyDefinition.m_nWeaponID);
        }

        // Replaced on each call; Dictionary.Add throws on a repeated key, so a definition weapon
        // ID equal to W_Fist_Punch or W_Kick_Kick fails in the loop below.
        script.m_weapons = new Dictionary<string, Weapon>();


        for (int i = 0; i < script.m_selectedWeapons.Count; i++)
        {
            // Type is chosen by substring in this order, so an ID containing both Kick and Fist
            // becomes a kick: kicks mount on the two feet, fists on both hands, HG IDs on the left
            // mount as a GunWeapon, anything else on the right mount as an ObjectWeapon.
            if (script.m_selectedWeapons[i].Contains("Kick"))
            {
                script.m_weapons.Add(script.m_selectedWeapons[i], new PhysicalWeapon(script.m_selectedWeapons[i], footPosLeft, footPosRight, this));
            }
            else if (script.m_selectedWeapons[i].Contains("Fist"))
            {
                script.m_weapons.Add(script.m_selectedWeapons[i], new PhysicalWeapon(script.m_selectedWeapons[i], weaponRight, weaponLeft, this));
            }
            else if (script.m_selectedWeapons[i].Contains("HG"))
            {
                script.m_weapons.Add(script.m_selectedWeapons[i], new GunWeapon(script.m_selectedWeapons[i], weaponLeft, this));
            }
            else
            {
                script.m_weapons.Add(script.m_selectedWeapons[i], new ObjectWeapon(script.m_selectedWeapons[i], weaponRight, this));
            }

            script.m_weapons[script.m_selectedWeapons[i]].OverrideShaderValues();
        }

        // Starting weapon is the definition's weapon when present, else the punch; CurrentWeapon,
        // LastWeapon and InitialWeapon all point at the same instance.
        if (HasWeapon)
        {
            script.CurrentWeapon = script.m_weapons[enemyDefinition.m_nWeaponID];
            script.LastWeapon = script.CurrentWeapon;
            InitialWeapon = script.CurrentWeapon;
        }
        else
        {
            script.CurrentWeapon = script.m_weapons["W_Fist_Punch"];
            script.LastWeapon = script.CurrentWeapon;
            InitialWeapon = script.CurrentWeapon;
        }


    }

    /// <summary>
    /// Not called by LoadEnemy; reageIndicatorHeight of 2 puts the indicator 2 units above the
    /// pivot, e.g. pivot y 0.5 gives y 2.5, and parenting afterwards keeps that world position.
    /// </summary>
    public void LoadRage()
    {
        //Instantiate the enemy rage indicator
        GameObject m_RageIndicatorEnemy = (GameObject)Instantiate(Resources.Load("Prefabs/HUD/RageIndicator", typeof(GameObject)));
        m_RageIndicatorEnemy.transform.position = this.transform.position + Vector3.up * reageIndicatorHeight;
        m_RageIndicatorEnemy.transform.parent = this.transform;

        EnemyRage = m_RageIndicatorEnemy.GetComponent<RageIndicator>();
        EnemyRage.Toggle();

        GameObject effect = (GameObject)Instantiate(Resources.Load("NV_Characters/Weapons/Particles/Attack_Collision_SMALL",
                                                typeof(GameObject)));
        // Instantiate appends (Clone) to the name; stripping it leaves each effect named exactly
        // as its prefab.
        effect.name = effect.name.Replace("(Clone)", string.Empty);
        effect.transform.parent = this.transform;
        // The small effect sits offset beside the body, while the big and gun effects sit at the
        // pivot.
        effect.transform.localPosition = new Vector3(-0.35f, 0.0f, 0.29f);
        effect.transform.localRotation = Quaternion.identity;
   
        GameObject effectBIG = (GameObject)Instantiate(Resources.Load("NV_Characters/Weapons/Particles/Attack_Collision_BIG",
                                        typeof(GameObject)));
        effectBIG.name = effectBIG.name.Replace("(Clone)", string.Empty); 
        effectBIG.transform.parent = this.transform;
        effectBIG.transform.localPosition = Vector3.zero;
        effectBIG.transform.localRotation = Quaternion.identity;

        GameObject effectGUN = (GameObject)Instantiate(Resources.Load("NV_Characters/Weapons/Particles/Attack_Collision_GUN",
                                        typeof(GameObject)));
        effectGUN.name = effectGUN.name.Replace("(Clone)", string.Empty);
        effectGUN.transform.localRotation = Quaternion.identity;
        effectGUN.transform.parent = this.transform;
        effectGUN.transform.localPosition = Vector3.zero;
        InitAnimEffects();
    }

    /// <summary>
    /// AddComponent adds a new AnimationEffects instance on each call; it is stored on
    /// NVCharacterBehaviour before Init runs on it.
    /// </summary>
    public void InitAnimEffects()
    {
        gameObject.GetComponent<NVCharacterBehaviour>().m_animationEffects = gameObject.AddComponent<AnimationEffects>();
        gameObject.GetComponent<NVCharacterBehaviour>().m_animationEffects.Init();
    }

    /// <summary>
    /// Fixed light, ambient and outline values are shared by the body and hair materials, and both
    /// get _Fade 1.
    /// </summary>
    public void LoadVisualStyle(EnemyMaterialDef currentDef)
    {
        //Load shader Data
        shaderAmbientValue = 1.2f;
        shaderLightValue = 1.1f;
        shaderOutlineValue = 0.2f;

        Texture2D beardTemp = null;

        // The local headPos is the Head bone; this.headPos becomes a new HairPos child of it with
        // zero offset, and serves as the hair's parent.
        Transform headPos = this.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head");
        this.headPos = new GameObject().transform;
        this.headPos.name = "HairPos";
        this.headPos.parent = headPos;
        this.headPos.localRotation = Quaternion.identity;
        this.headPos.localPosition = Vector3.zero;

        Material currentMaterial;
        // Police prefabs use the second material slot of the first skinned mesh found; others use
        // its main material.
        if (currentDef.enemyPrefab.Contains("Police"))
            currentMaterial = GetComponentInChildren<SkinnedMeshRenderer>().materials[1];
        else
            currentMaterial = GetComponentInChildren<SkinnedMeshRenderer>().material;
        
        //TEXTURES
        Texture2D texture = Resources.Load("NV_Characters/Enemies/Textures/" + currentDef.mainTexture, typeof(Texture2D)) as Texture2D;
        Texture2D mask = Resources.Load("NV_Characters/Enemies/Textures/ColorMasks/" + currentDef.alphaTexture, typeof(Texture2D)) as Texture2D;
        
        // Any hair name containing "---" skips the hair, leaving hairObj null, which both layer
        // methods check.
        if (!currentDef.hairObj.Contains("---"))
        {
            hairObj = GameObject.Instantiate(Resources.Load("NV_Characters/Head/Hair/" + currentDef.hairObj, typeof(GameObject))) as GameObject;
            // Placed at the head bone in world space, then parented to HairPos, then aligned to
            // the enemy's rotation.
            hairObj.transform.position = headPos.position;
            hairObj.transform.parent = this.headPos;
            hairObj.transform.rotation = transform.rotation;
            HairMaterial = hairObj.renderer.material;
            HairMaterial.SetFloat("_Light", shaderLightValue);
            HairMaterial.SetFloat("_AmbientIntensity", shaderAmbientValue);
            HairMaterial.SetFloat("_Size", shaderOutlineValue);
            HairMaterial.SetFloat("_Fade", 1);
            HairMaterial.SetColor("_Color", currentDef.hairColor);
        }

        // Without a beard texture in the definition, the player's default beard item file is
        // loaded instead.
        if (!currentDef.beardTexture.Contains("---"))
        {
            beardTemp = Resources.Load("NV_Characters/Head/Beard/" + currentDef.beardTexture, typeof(Texture2D)) as Texture2D;
        }
        else
        {
            beardTemp = Resources.Load("NV_Characters/Head/Beard/" + 
                            Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.BEARD_ID).m_ArmorWeaponsDatabase.m_nameFile, typeof(Texture2D)) as Texture2D;
        }
        //SHADER
        currentMaterial.SetTexture("_Texture", texture);
        currentMaterial.SetTexture("_Alpha", mask);
        currentMaterial.SetTexture("_TextureBeard", beardTemp);
        currentMaterial.SetColor("_ColorChest", currentDef.chestColor);
        currentMaterial.SetColor("_ColorBottom", currentDef.bottomColor);
        currentMaterial.SetColor("_ColorSkin", currentDef.skinColor);
        currentMaterial.SetColor("_ColorBeard", currentDef.beardTextureColor);
        currentMaterial.SetColor("_ColorShoes", currentDef.shoesColor);
        currentMaterial.SetFloat("_Light", shaderLightValue);
        currentMaterial.SetFloat("_AmbientIntensity", shaderAmbientValue);
        currentMaterial.SetFloat("_Size", shaderOutlineValue);
        currentMaterial.SetFloat("_Fade", 1);
    }

    /// <summary>
    /// Only direct children are relabelled; the hair sits deeper under the head bone, so it is set
    /// separately, and the initial weapon is deactivated rather than relabelled.
    /// </summary>
    public void MoveToIgnoredLayer()
    {
        gameObject.layer = TRANSPARENT_FX;
        for (int i = 0; i < gameObject.transform.childCount; ++i)
            gameObject.transform.GetChild(i).gameObject.layer = TRANSPARENT_FX;


        if (hairObj != null)
            hairObj.gameObject.layer = TRANSPARENT_FX;
        InitialWeapon.Deactivate();
    }

    /// <summary>
    /// Reverse of MoveToIgnoredLayer using layer 2 and reactivating the initial weapon; AddCollider
    /// also calls it once during loading.
    /// </summary>
    public void MoveToRenderLayer()
    {
        gameObject.layer = IGNORE_RAYCAST_LAYER;
        for (int i = 0; i < gameObject.transform.childCount; ++i)
            gameObject.transform.GetChild(i).gameObject.layer = IGNORE_RAYCAST_LAYER;
        if(hairObj != null)
            hairObj.gameObject.layer = IGNORE_RAYCAST_LAYER;
        InitialWeapon.Activate();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Reacts only to a collider on layer 1 named Camera_0.
        if (other.gameObject.layer == 1 && other.name.Equals("Camera_0"))
            MoveToIgnoredLayer();
    }

    private void OnTriggerStay(Collider other)
    {
        // The layer-2 check repeats the swap only when the body is back on layer 2 while the
        // camera is still inside, e.g. after AddCollider's MoveToRenderLayer, instead of on every
        // physics step.
        if (other.gameObject.layer == 1 && other.name.Equals("Camera_0") && gameObject.layer == 2)
            MoveToIgnoredLayer();
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving the camera restores the render layer and reactivates the weapon.
        if (other.gameObject.layer == 1 && other.name.Equals("Camera_0"))
            MoveToRenderLayer();
    }
}
