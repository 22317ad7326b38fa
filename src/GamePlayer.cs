/*
 * Builds the player character on this object. Awake sets lighting and outline values on the body's
 * shared material, caches the mesh and skinned renderer, and calls Player.Start; later methods use
 * these cached fields, so Awake must run first. LoadPlayer fills NVCharacterBehaviour's weapon
 * table and applies each equipped item as a texture, a blend shape or an object attached to the
 * head bone. LoadRage adds three collision-effect objects and an AnimationEffects component. The
 * two Move methods hide or show the body, the stored head items and the current weapon.
 */
using System.Collections.Generic;

using UnityEngine;

public class GamePlayer : MonoBehaviour
{
    /// <summary>
    /// Replaced wholesale with Player's list at the start of LoadVisualStyle.
    /// </summary>
    public List<CustomItem> CurrentItems = new List<CustomItem>();

	private GameObject playerMesh;
	private SkinnedMeshRenderer playerSkin;


	/// <summary>
	/// Holds either a helmet or hair. The Helmet branch destroys whatever is stored here before
	/// replacing it, while the Hair branch overwrites it without destroying.
	/// </summary>
	private GameObject currentHelmet;
	private GameObject currentGlasses;
	private GameObject currentEarrings;
	private GameObject currentMouth;

	/// <summary>
	/// The same three values go to the body's material and to each attached head item's material.
	/// </summary>
	private float shaderLightValue;
	private float shaderAmbientValue;
	private float shaderOutlineValue;

	/// <summary>
	/// Once an Arms item is applied, later Arms items are skipped. Nothing here clears the flag, so
	/// later LoadVisualStyle calls skip arms too.
	/// </summary>
	private bool alreadyHasArms = false;

    private void Awake()
    {
		//Shader Settings
		this.shaderLightValue = 1.1f;
		this.shaderAmbientValue = 1.2f;
		this.shaderOutlineValue = 0.2f;

        this.playerMesh = this.gameObject.transform.FindChild("FBX_NV_Hero_Mesh").gameObject;
		// Writing to sharedMaterial changes the material asset itself, so every renderer using it
		// picks up these values.
		this.playerMesh.renderer.sharedMaterial.SetFloat("_Light", this.shaderLightValue);
		this.playerMesh.renderer.sharedMaterial.SetFloat("_AmbientIntensity", this.shaderAmbientValue);
		this.playerMesh.renderer.sharedMaterial.SetFloat("_Size", this.shaderOutlineValue);
		this.playerMesh.renderer.sharedMaterial.SetFloat("_Fade", 1.0F);
        // The cast requires the body renderer to be a SkinnedMeshRenderer, because blend shape
        // weights are set through it.
        this.playerSkin = (SkinnedMeshRenderer)this.playerMesh.renderer;

        Player.Start();
    }
    
    public void LoadPlayer()
    {
        // Weapons are loaded before the visual style is applied.
        LoadWeapons();
        LoadVisualStyle();
    }

    public void LoadWeapons()
    {
        Transform handBone = base.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/LeftShoulder/LeftArm/LeftForeArm/LeftHand");
        Transform hand2Bone = base.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
        Transform leg2Bone = base.transform.Find("Root/Hips/RightUpLeg/RightLeg/RightFoot");
        Transform legBone = base.transform.Find("Root/Hips/LeftUpLeg/LeftLeg/LeftFoot");

        // Creates two empty attach points named "Weapon": the left-hand one is rotated 180° about
        // z and offset, and the right-hand one uses the mirrored offset with no rotation.
        Transform weaponAttacherHand = new GameObject().transform;
        weaponAttacherHand.name = "Weapon";
        weaponAttacherHand.parent = handBone;
        weaponAttacherHand.localRotation = Quaternion.Euler(0f, 0f, 180);
        weaponAttacherHand.localPosition = new Vector3(0.07f, 0f, 0.03f);

        Transform weaponAttacherHand2 = new GameObject().transform;
        weaponAttacherHand2.name = "Weapon";
        weaponAttacherHand2.parent = hand2Bone;
        weaponAttacherHand2.localRotation = Quaternion.identity;
        weaponAttacherHand2.localPosition = new Vector3(-0.07f, 0f, -0.03f);
        Stats.current.Init();

        // Makes sure at least one weapon is equipped before the file names are read, by selecting
        // store slot 0 and equipping the prison knife.
        if (!Player.HasWeapons())
        {
            Player.SetCurrentWeaponStoreIndex(0);
            Player.EquipItem(CustomItem.GetWeaponFromId("W_SS_PrisonKnife"));
        }

        string[] weapons;
        Player.GetCurrentWeaponsFileNames(out weapons);

        NVCharacterBehaviour enemyComponent = base.GetComponent<NVCharacterBehaviour>();
        // Fresh collections replace any earlier weapons, so fist and kick are always the first two
        // entries. The fist uses both hand attach points and the kick uses both foot bones.
        enemyComponent.m_selectedWeapons = new List<string>();
        enemyComponent.m_weapons = new Dictionary<string, Weapon>();

        enemyComponent.m_selectedWeapons.Add("W_Fist_Punch");
        enemyComponent.m_weapons.Add("W_Fist_Punch", new PhysicalWeapon("W_Fist_Punch", weaponAttacherHand2, weaponAttacherHand));
        enemyComponent.m_selectedWeapons.Add("W_Kick_Kick");
        enemyComponent.m_weapons.Add("W_Kick_Kick", new PhysicalWeapon("W_Kick_Kick", leg2Bone, legBone));
      
        if (!Player.HasWeapons())
        {
            Player.SetCurrentWeaponStoreIndex(0);
            Player.EquipItem(CustomItem.GetWeaponFromId("W_SS_PrisonKnife"));
            Player.GetCurrentWeaponsFileNames(out weapons);
        }

        // Empty or null slots are skipped, but j still counts them, so each weapon's Index keeps
        // its slot number. Dictionary.Add throws if a name repeats or matches one of the two
        // built-ins.
        for (int j = 0; j < weapons.Length; j++)
        {
            if (!string.IsNullOrEmpty(weapons[j]))
            {
                // Names containing "HG" become GunWeapon on the left-hand attach point, and the
                // rest become ObjectWeapon on the right-hand one.
                if (weapons[j].Contains("HG"))
                {
                    enemyComponent.m_weapons.Add(weapons[j], new GunWeapon(weapons[j], weaponAttacherHand));
                }
                else
                {
                    enemyComponent.m_weapons.Add(weapons[j], new ObjectWeapon(weapons[j], weaponAttacherHand2));
                }

                enemyComponent.m_selectedWeapons.Add(weapons[j]);
                enemyComponent.m_weapons[weapons[j]].Index = j;
                enemyComponent.m_weapons[weapons[j]].OverrideShaderValues();
                // Every loaded weapon starts deactivated, since the fist is made current below.
                enemyComponent.m_weapons[weapons[j]].Deactivate();
            }
        }

        // Both last and current weapon start as the fist punch.
        enemyComponent.LastWeapon = enemyComponent.m_weapons["W_Fist_Punch"];
        enemyComponent.CurrentWeapon = enemyComponent.m_weapons["W_Fist_Punch"];
    }

	public void LoadRage()
	{
		GameObject rage = (GameObject)Instantiate(Resources.Load("NV_Characters/Weapons/Particles/Attack_Collision_SMALL", typeof(GameObject)) as GameObject);
		// Strips the "(Clone)" suffix that Instantiate adds, so the object carries the prefab's
		// name.
		rage.name = rage.name.Replace("(Clone)", string.Empty);

		rage.transform.parent = base.transform;
		rage.transform.localPosition = new Vector3(0.35F, 0F, 0.1F);
		rage.transform.localRotation = Quaternion.identity;

		GameObject rageBig = (GameObject)Instantiate(Resources.Load("NV_Characters/Weapons/Particles/Attack_Collision_BIG", typeof(GameObject)) as GameObject);
		rageBig.name = rageBig.name.Replace("(Clone)", string.Empty);

		rageBig.transform.parent = base.transform;
		rageBig.transform.localPosition = Vector3.zero;
		rageBig.transform.localRotation = Quaternion.identity;

		GameObject rageGunz = (GameObject)Instantiate(Resources.Load("NV_Characters/Weapons/Particles/Attack_Collision_GUN", typeof(GameObject)) as GameObject);
		rageGunz.name = rageGunz.name.Replace("(Clone)", string.Empty);

		// The rotation here is reset before parenting, so because parenting keeps the world pose,
		// it ends as world identity rather than identity relative to the player.
		rageGunz.transform.localRotation = Quaternion.identity;
		rageGunz.transform.parent = base.transform;
		rageGunz.transform.localPosition = new Vector3(0.35F, 0F, 0.1F);
		InitAnimEffects();
	}

	public void InitAnimEffects() 
	{ 
		// AddComponent adds a new AnimationEffects on each call. It is stored on
		// NVCharacterBehaviour and then initialized.
		base.gameObject.GetComponent<NVCharacterBehaviour>().m_animationEffects = base.gameObject.AddComponent<AnimationEffects>();
		base.gameObject.GetComponent<NVCharacterBehaviour>().m_animationEffects.Init();
	}

    private void LoadVisualStyle()
    {
        // Items are applied in list order, so a later item in the same slot overwrites an earlier
        // one's texture, e.g. an All item after a Torso item replaces the chest texture.
        this.CurrentItems = Player.GetCurrentItems();

        for (int i = 0; i < this.CurrentItems.Count; i++)
        {
            switch (CurrentItems[i].type)
            {
                case CustomItem.ItemType.BodyPart:
                    switch (CurrentItems[i].m_ArmorWeaponsDatabase.m_BodyPartType)
                    {
						case CustomItem.BodyPartType.Torso:
							// Using .material gives this renderer its own copy, so textures don't
							// spread to other users of the shared material.
							playerMesh.renderer.material.SetTexture("_TextureChest", (Resources.Load("NV_Characters/Player/Texture/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture));
							// The item's object type, cast to int, is used as the blend shape
							// index, and a weight of 100 applies it fully.
							if (CurrentItems[i].m_ArmorWeaponsDatabase.m_useBlendShape) 
								playerSkin.SetBlendShapeWeight((int)CurrentItems[i].m_ArmorWeaponsDatabase.m_objectType, 100);
							break;
							
												
						case CustomItem.BodyPartType.Pants:
							this.playerMesh.renderer.material.SetTexture("_TextureLegs", (Resources.Load("NV_Characters/Player/Texture/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture));
							if (CurrentItems[i].m_ArmorWeaponsDatabase.m_useBlendShape) 
								playerSkin.SetBlendShapeWeight((int)CurrentItems[i].m_ArmorWeaponsDatabase.m_objectType, 100);
							break;
												
						case CustomItem.BodyPartType.Arms:
							if (!alreadyHasArms) 
							{ 
								playerMesh.renderer.material.SetTexture("_TextureArms", (Resources.Load("NV_Characters/Player/Texture/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture));
								if (CurrentItems[i].m_ArmorWeaponsDatabase.m_useBlendShape) 
									playerSkin.SetBlendShapeWeight((int)CurrentItems[i].m_ArmorWeaponsDatabase.m_objectType, 100);
								alreadyHasArms =true;
							}
							break;
						case CustomItem.BodyPartType.All:
							// One texture fills all four body slots. This path ignores the arms
							// flag and does not set it.
							Texture allBody = (Resources.Load("NV_Characters/Player/Texture/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
							
							playerMesh.renderer.material.SetTexture("_TextureChest", allBody);
							playerMesh.renderer.material.SetTexture("_TextureLegs", allBody);
							playerMesh.renderer.material.SetTexture("_TextureArms", allBody);
							playerMesh.renderer.material.SetTexture("_TextureFace", allBody);
							if (CurrentItems[i].m_ArmorWeaponsDatabase.m_useBlendShape) 
								playerSkin.SetBlendShapeWeight((int)CurrentItems[i].m_ArmorWeaponsDatabase.m_objectType, 100);
							break;
                    }
                    break;

                case CustomItem.ItemType.Head:
                    switch (CurrentItems[i].m_ArmorWeaponsDatabase.m_HeadType)
                    {
                        case CustomItem.HeadType.Helmet:
							// A stored helmet or hair object is destroyed before the new helmet is
							// created.
							if (currentHelmet != null) 
                            {
                                Destroy(currentHelmet);
                                currentHelmet = null;        
                            }
                            currentHelmet = Instantiate(Resources.Load("NV_Characters/Head/Helmet/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
                            AttachItemToPlayer(currentHelmet);
                        break;
												
						case CustomItem.HeadType.Hair:
							currentHelmet = Instantiate(Resources.Load("NV_Characters/Head/Hair/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
							AttachItemToPlayer(currentHelmet);

						break;
												
						case CustomItem.HeadType.Glasses:
							currentGlasses = Instantiate(Resources.Load("NV_Characters/Head/Glasses/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
							AttachItemToPlayer(currentGlasses);
						break;
												
						case CustomItem.HeadType.Earrings:
							currentEarrings = Instantiate(Resources.Load("NV_Characters/Head/Earrings/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
							AttachItemToPlayer(currentEarrings);
						break;
												
						case CustomItem.HeadType.Mouth:
							currentMouth = Instantiate(Resources.Load("NV_Characters/Head/Mouth/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
							AttachItemToPlayer(currentMouth);
						break;
						
						case CustomItem.HeadType.Skin:
							playerMesh.renderer.material.SetTexture("_TextureFace", (Resources.Load("NV_Characters/Player/Texture/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture));
							if (CurrentItems[i].m_ArmorWeaponsDatabase.m_useBlendShape) 
							playerSkin.SetBlendShapeWeight((int)CurrentItems[i].m_ArmorWeaponsDatabase.m_objectType, 100);
							break;
												
						case CustomItem.HeadType.Beard:
							// Beard textures load from the head folder instead of the player
							// texture folder, and no blend shape is applied.
							this.playerMesh.renderer.material.SetTexture("_TextureBeard", (Resources.Load("NV_Characters/Head/Beard/" + CurrentItems[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture));
							break;
												
					}
                break;
            }
        }
    }

    private void AttachItemToPlayer(GameObject attachee)
    {
        // Position is set before parenting, so the item starts at the head bone's origin. Local
        // scale is then reset to 1, and rotation matches the player root's world rotation.
        Transform headBone = base.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head");
        attachee.transform.position = headBone.position;
        attachee.transform.parent = headBone;
        attachee.transform.localScale = new Vector3(1, 1, 1);
        attachee.transform.rotation = base.transform.rotation;
		// Each item's shared material gets the same lighting and outline values as the body.
		attachee.renderer.sharedMaterial.SetFloat("_Light", this.shaderLightValue);
		attachee.renderer.sharedMaterial.SetFloat("_AmbientIntensity", this.shaderAmbientValue);
		attachee.renderer.sharedMaterial.SetFloat("_Size", this.shaderOutlineValue);
		attachee.renderer.sharedMaterial.SetFloat("_Fade", 1.0F);

    }

    /// <summary>
    /// Only the body and the four stored head items are hidden, each through its own renderer. The
    /// current weapon is deactivated, so LoadWeapons must have set it.
    /// </summary>
    public void MoveToIgnoredLayer()
    {
		playerMesh.renderer.enabled = false;
		
		if(currentGlasses != null){
			currentGlasses.renderer.enabled = false;
		};
		
		if(currentEarrings != null){
			currentEarrings.renderer.enabled = false;
		};
		
		if(currentMouth != null){
			currentMouth.renderer.enabled = false;
		};
		
		if(currentHelmet != null){
			currentHelmet.renderer.enabled = false;
		};

        NVCharacterBehaviour mNVChar = gameObject.GetComponent<NVCharacterBehaviour>(); 
        mNVChar.CurrentWeapon.Deactivate();

    }

    public void MoveToRenderLayer(bool showWeapon)
    {
        playerMesh.renderer.enabled = true;

        if (currentGlasses != null)
        {
            currentGlasses.renderer.enabled = true;
        };

        if (currentEarrings != null)
        {
            currentEarrings.renderer.enabled = true;
        };

        if (currentMouth != null)
        {
            currentMouth.renderer.enabled = true;
        };

        if (currentHelmet != null)
        {
            currentHelmet.renderer.enabled = true;
        };

        NVCharacterBehaviour mNVChar = gameObject.GetComponent<NVCharacterBehaviour>();
        // The weapon is reactivated only on request, otherwise it stays in its current state.
        if (showWeapon)
            mNVChar.CurrentWeapon.Activate();

    }

}
