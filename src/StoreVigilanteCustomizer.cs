/*
 * Drives the store preview of a player character. Start caches the character's mesh, animator and
 * head bone, then CreateInitialVisualization dresses the model from Player.GetCurrentItems using
 * material textures, blend shape weights and instantiated head props. Callers try items through
 * PreviewItem, which first undoes the previous try through RemoveItem and RemoveLastPreviewed,
 * then writes the new item into currentItems. It remembers the replaced item in lastItems and any
 * head items it pushed off in the temp fields. ItemWasBoughtOrEquipped commits a try by dropping
 * that undo state, and UnEquip puts slot defaults back. In a weapon store, Update cycles the held
 * weapon every weaponCycleTime seconds unless SetIsInPreview has paused it, and every frame it
 * pins the character to its start position.
 */
using UnityEngine;

public class StoreVigilanteCustomizer : MonoBehaviour {

	/// <summary>
	/// Root of the character being dressed. Start looks up its mesh child, head bone,
	/// AnimatorManager and Animator under it, so it must be assigned before Start runs.
	/// </summary>
	public GameObject player;
	/// <summary>
	/// When true, Update cycles through the player's weapons and ItemWasBoughtOrEquipped only
	/// forgets lastWeapon. When false, ItemWasBoughtOrEquipped commits head and body conflicts
	/// instead.
	/// </summary>
	public bool bIsWeaponStore;
	/// <summary>
	/// Seconds each weapon stays in hand before Update's cycle moves on to the next one.
	/// </summary>
	public float weaponCycleTime = 3f;

	/// <summary>
	/// Toon ramp and color change shaders
	/// </summary>
	public Shader toonRamp;
	/// <summary>
	/// ChangeToStoreShader swaps an instantiated item's shader to one of these three when the
	/// item's current shader name matches the corresponding game shader name.
	/// </summary>
	public Shader colorChange;
	public Shader colorChangeMasked;

	#region PRIVATE MEMBER VARIABLES
	
	/// <summary>
	/// Mesh child found by name in Start. Its renderer's material holds the chest, legs, arms, face
	/// and beard texture slots that body, skin and beard items write to.
	/// </summary>
	private GameObject playerMesh;
	/// <summary>
	/// The same renderer cast to skinned. Items with m_useBlendShape move the blend shape at index
	/// m_objectType between 0 and 100.
	/// </summary>
	private SkinnedMeshRenderer playerSkin;
	/// <summary>
	/// Head bone that AttachItemToPlayer parents helmets, hair, glasses, earrings and mouth props
	/// to.
	/// </summary>
	private Transform headTrs;
	/// <summary>
	/// Captured in Start and written back at the end of every Update, so nothing can move the
	/// character away from it.
	/// </summary>
	private Vector3 playerInitialPos;
	
	/// <summary>
	/// Initialised in Start and used only by OnEnable to replay the idle state for the weapon in
	/// hand.
	/// </summary>
	private AnimatorManager animatorManager;
	private Animator animator;
	/// <summary>
	/// Name of the idle state last played, updated alongside each Play call in this class.
	/// </summary>
	private string lastAnim;
	
	/// <summary>
	/// Player.E_DEFAULTITEM_ID parts
	/// </summary>
	private Player.E_DEFAULTITEM_ID lastItemId = Player.E_DEFAULTITEM_ID.NONE_ID;
	/// <summary>
	/// Undo buffer with one entry per E_DEFAULTITEM_ID slot. It holds the item that sat in a slot
	/// before it was previewed over. RemoveLastPreviewed restores these entries, while
	/// MakeConflictsPermanent and UnEquip clear them.
	/// </summary>
	private CustomItem[] lastItems;
	/// <summary>
	/// Items shown right now, indexed the same way as lastItems. Both arrays are given 9 entries in
	/// Start.
	/// </summary>
	private CustomItem[] currentItems;
	private int torsoID;
	/// <summary>
	/// Weapon data currently in hand. PreviewItem and Update's cycle set it, and UnEquip clears it.
	/// </summary>
	private CustomItem weapon;
	/// <summary>
	/// Weapon held before a weapon preview. RemoveLastPreviewedWeapon puts it back, and
	/// ItemWasBoughtOrEquipped forgets it.
	/// </summary>
	private CustomItem lastWeapon;
	
	/// <summary>
	/// Items that come off with conflict
	/// </summary>
	private CustomItem tempEarrings;
	/// <summary>
	/// Every preview that runs a conflict check sets each temp field it touches to the pushed-off
	/// item, or to null when nothing was pushed off. The temp fields therefore describe only the
	/// most recent such preview.
	/// </summary>
	private CustomItem tempGlasses;
	private CustomItem tempMouth;
	private CustomItem tempSkin;
	private CustomItem tempHelmet;
	private CustomItem tempBeard;
	
	/// <summary>
	/// Current Preview variables
	/// </summary>
	private GameObject currentHelmet;
	/// <summary>
	/// Instantiated props currently on the head bone. PreviewItem destroys a slot's old object
	/// before it creates the next one.
	/// </summary>
	private GameObject currentMouth;
	private GameObject currentGlasses;
	private GameObject currentEarrings;
	/// <summary>
	/// Instantiated weapon model parented to the right hand by AttachWeaponToPlayer.
	/// </summary>
	private GameObject currentWeapon;
	/// <summary>
	/// Index passed to Player.GetCurrentWeapon. Update's cycle wraps it into the range 0 to 3.
	/// </summary>
	private int currentWeaponId;
	/// <summary>
	/// Set by SetIsInPreview. While true, the weapon cycle in Update is paused.
	/// </summary>
	private bool bIsInPreview;
	
	/// <summary>
	/// Is the preview the same?
	/// </summary>
	private bool isSamePreview;

	/// <summary>
	/// While false, every RemoveLastPreviewed call empties the glasses slot and destroys its prop.
	/// Loading a saved pair or committing a glasses preview sets it to true. UnEquip sets it to
	/// false when Player has no default glasses item. The earrings and mouth flags below follow the
	/// same rule for their own slots.
	/// </summary>
	private bool defaultGlassesHaveChanged;
	private bool defaultEarringsHaveChanged;
	private bool defaultMouthHasChanged;
	/// <summary>
	/// Seconds since the last weapon switch. It is seeded with weaponCycleTime so the first switch
	/// happens on the next Update frame.
	/// </summary>
	private float weaponElapsedTime;
	/// <summary>
	/// TouchGestures component found among the children. ToggleVigilanteRotation flips its canMove.
	/// </summary>
	private TouchGestures vigilanteTouch;
	
	#endregion //PRIVATE MEMBER VARIABLES

	/// <summary>
	/// The slot arrays and the cached renderer, skin, animator and head bone must all exist before
	/// CreateInitialVisualization writes into them, so they are set up first.
	/// </summary>
	private void Start() {

		torsoID = (int) Player.E_DEFAULTITEM_ID.TORSO_ID;
		lastItems = new CustomItem[9];
		currentItems = new CustomItem[9];
		vigilanteTouch = GetComponentInChildren<TouchGestures>();

		// The child is looked up by exact name, and the cast on the next line requires its
		// renderer to be a SkinnedMeshRenderer.
		playerMesh = player.transform.FindChild("FBX_NV_Hero_Mesh").gameObject;
		playerSkin = (SkinnedMeshRenderer) playerMesh.renderer;
		playerInitialPos = player.transform.position;

		animatorManager = player.GetComponent<AnimatorManager>();
		// Initialised here because OnEnable plays through animatorManager once a weapon has been
		// set.
		animatorManager.Init();
		animator = player.GetComponent<Animator>();

		// Full bone path from the player root. Every head prop is parented to this transform.
		headTrs = player.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head");

		CreateInitialVisualization();
		
		// Starting with a full timer means the first weapon appears one frame after Start instead
		// of after a wait.
		weaponElapsedTime = weaponCycleTime;
	}

	/// <summary>
	/// Applies each saved item straight to the model without touching lastItems, so none of it can
	/// be undone by RemoveLastPreviewed. Body and skin items become material textures plus an
	/// optional blend shape set to 100. Helmet, hair, glasses, earrings and mouth become props
	/// attached to the head. Beard becomes a texture loaded from the Beard folder.
	/// </summary>
	private void CreateInitialVisualization() {

		System.Collections.Generic.List<CustomItem> savedItems = Player.GetCurrentItems();
		for (int i = 0; i < savedItems.Count; ++i) {
			switch(savedItems[i].type) {
			case CustomItem.ItemType.BodyPart:
				switch(savedItems[i].m_ArmorWeaponsDatabase.m_BodyPartType) {
				case CustomItem.BodyPartType.Torso:
					currentItems[torsoID] = savedItems[i];
					playerMesh.renderer.material.SetTexture("_TextureChest", Resources.Load("NV_Characters/Player/Texture/" + 
					                                                                        currentItems[torsoID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					// A torso with a blend shape raises shape m_objectType to full weight, so that
					// mesh region changes along with the texture.
					if(currentItems[torsoID].m_ArmorWeaponsDatabase.m_useBlendShape) {
						playerSkin.SetBlendShapeWeight(currentItems[torsoID].m_ArmorWeaponsDatabase.m_objectType, 100f);
					}
					
					//Deactivate Arms
					if(currentItems[torsoID].m_ArmorWeaponsDatabase.m_isTorsoComplete) {
						// From here on, the arms texture comes from the torso file, unless a later
						// Arms entry passes its null check below and overwrites it.
						currentItems[3] = null;
						playerMesh.renderer.material.SetTexture("_TextureArms", Resources.Load("NV_Characters/Player/Texture/" + 
						                                                                        currentItems[torsoID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					}
					break;
				case CustomItem.BodyPartType.Pants:
					currentItems[2] = savedItems[i];
					playerMesh.renderer.material.SetTexture("_TextureLegs", Resources.Load("NV_Characters/Player/Texture/" + 
					                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					if(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
						playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
					}
					break;
				case CustomItem.BodyPartType.Arms:
					//Only if the arms slot is still free
					if(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] == null) {
						currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = savedItems[i];
						playerMesh.renderer.material.SetTexture("_TextureArms", Resources.Load("NV_Characters/Player/Texture/" + 
						                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
						if(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
							playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
						}
					}
					break;
				}
				break;
				
			case CustomItem.ItemType.Head:
				switch(savedItems[i].m_ArmorWeaponsDatabase.m_HeadType) {
				case CustomItem.HeadType.Helmet:
					currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = savedItems[i];
					// Any prop already in the helmet slot is destroyed before the new helmet is
					// created.
					if(currentHelmet != null) {
						Destroy(currentHelmet);
						currentHelmet = null;
					}
					// Props are loaded by file name from one folder per head type, switched to the
					// store shader, then parented to the head bone.
					currentHelmet = Instantiate(Resources.Load("NV_Characters/Head/Helmet/" + 
					                                          currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentHelmet);
					AttachItemToPlayer(currentHelmet);
					break;
				case CustomItem.HeadType.Hair:
					currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = savedItems[i];
					currentHelmet = Instantiate(Resources.Load("NV_Characters/Head/Hair/" + 
					                                          currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentHelmet);
					AttachItemToPlayer(currentHelmet);
					break;
				case CustomItem.HeadType.Glasses:
					currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = savedItems[i];
					currentGlasses = Instantiate(Resources.Load("NV_Characters/Head/Glasses/" + 
					                                           currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentGlasses);
					AttachItemToPlayer(currentGlasses);
					// Marks the glasses slot as really equipped, so RemoveLastPreviewed won't
					// empty it. The earrings and mouth cases below do the same for their slots.
					defaultGlassesHaveChanged = true;
					break;
				case CustomItem.HeadType.Earrings:
					currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = savedItems[i];
					currentEarrings = Instantiate(Resources.Load("NV_Characters/Head/Earrings/" + 
					                                            currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentEarrings);
					AttachItemToPlayer(currentEarrings);
					defaultEarringsHaveChanged = true;
					break;
				case CustomItem.HeadType.Mouth:
					currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = savedItems[i];
					currentMouth = Instantiate(Resources.Load("NV_Characters/Head/Mouth/" + 
					                                         currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentMouth);
					AttachItemToPlayer(currentMouth);
					defaultMouthHasChanged = true;
					break;
				case CustomItem.HeadType.Skin:
					currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = savedItems[i];
					playerMesh.renderer.material.SetTexture("_TextureFace", Resources.Load("NV_Characters/Player/Texture/" + 
					                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					if(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
						playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
					}
					break;
				case CustomItem.HeadType.Beard:
					currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = savedItems[i];
					// Unlike the skin and body textures, beard textures load from the Head/Beard
					// folder.
					playerMesh.renderer.material.SetTexture("_TextureBeard", Resources.Load("NV_Characters/Head/Beard/" + 
					                                                                        currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					break;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Weapon cycling runs only in a weapon store, only while not paused by SetIsInPreview, and
	/// only when Player.GetCurrentWeaponStoreIndex is not negative.
	/// </summary>
	private void Update(){
		
		//Cycle Weapons here
		if(bIsWeaponStore && !bIsInPreview) {
			
			if(Player.GetCurrentWeaponStoreIndex() >= 0) {
				weaponElapsedTime += Time.deltaTime;
				
				if(weaponElapsedTime > weaponCycleTime) {
					
					// Steps currentWeaponId forward, wrapping at 4, until a slot holds a weapon or
					// four steps have been tried. Example: starting at 1 with weapons only in
					// slots 0 and 3, it tests 2 (empty), then 3, and stops with j = 2. With no
					// weapons at all, it tries 2, 3, 0, 1 and ends back on its start slot.
					int j = 0;
					do {
						++currentWeaponId;
						++j;
					
						if(currentWeaponId >= 4)
							currentWeaponId = 0;
						
					}while(Player.GetCurrentWeapon(currentWeaponId) == null && j < 4);
					
					// Fetched again after the loop, so it is null only when all four tried slots
					// were empty.
					weapon = Player.GetCurrentWeapon(currentWeaponId);
					if(weapon != null) {
						// The old model is destroyed first, so only the newly instantiated weapon
						// stays in the hand.
						if(currentWeapon != null) {
							Destroy(currentWeapon);
							currentWeapon = null;
						}
						currentWeapon = Instantiate(Resources.Load("NV_Characters/Weapons/" + 
					                                           weapon.m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
						ChangeToStoreShader(currentWeapon);
						AttachWeaponToPlayer(currentWeapon, weapon.m_ArmorWeaponsDatabase.m_animationType);
					}
					else if(lastAnim != string.Empty){ //If no weapons, default anim is unarmed
						animator.Play(EventNames.NW_IDLE);
						lastAnim = EventNames.NW_IDLE;
					}
					
					// The timer resets only after a switch attempt, so switches happen about once
					// every weaponCycleTime seconds.
					weaponElapsedTime = 0f;
				}
			}
		}
		
		//Player doesn't move ever
		player.transform.position = new Vector3(playerInitialPos.x, playerInitialPos.y, playerInitialPos.z);
	}

	/// <summary>
	/// When the object is enabled again in a weapon store with a weapon in hand, this replays the
	/// idle state that matches that weapon's animation type and records it in lastAnim. The weapon
	/// is null until one has been previewed or cycled, so before that nothing is played.
	/// </summary>
	public void OnEnable() {
		
		if(bIsWeaponStore && weapon != null) {
			switch(weapon.m_ArmorWeaponsDatabase.m_animationType) {
			case CustomItem.AnimationType.nW:
				animatorManager.Play(EventNames.NW_IDLE);
				lastAnim = EventNames.NW_IDLE;
				break;
			case CustomItem.AnimationType.SS:
				animatorManager.Play(EventNames.SS_IDLE);
				lastAnim = EventNames.SS_IDLE;
				break;
			case CustomItem.AnimationType.SL:
				animatorManager.Play(EventNames.SL_IDLE);
				lastAnim = EventNames.SL_IDLE;
				break;
			case CustomItem.AnimationType.BS:
				animatorManager.Play(EventNames.BS_IDLE);
				lastAnim = EventNames.BS_IDLE;
				break;
			case CustomItem.AnimationType.BL:
				animatorManager.Play(EventNames.BL_IDLE);
				lastAnim = EventNames.BL_IDLE;
				break;
			// Animation types not listed leave the current animation and lastAnim unchanged.
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Undoes the last head and body preview by replaying the entries saved in lastItems and the
	/// temp fields. isSamePreview is cleared first, so the next preview starts a new undo point.
	/// </summary>
	public void RemoveItem() {

		isSamePreview = false;
		RemoveLastPreviewed();
	}

	/// <summary>
	/// Puts back the weapon held before the preview, or unequips the previewed weapon when nothing
	/// was held before.
	/// </summary>
	public void RemoveWeapon() {

		isSamePreview = false;
		RemoveLastPreviewedWeapon(weapon);
	}

	/// <summary>
	/// Shows newItem in its slot. Unless dontRemove is true, the previous preview is undone first.
	/// RemoveLastPreviewed passes true, so its restore calls don't trigger another undo. A null
	/// newItem only triggers that undo. isSamePreview is set at the end of every call, including
	/// the nested restore calls. While it is true, a slot's lastItems entry is not overwritten, so
	/// it keeps the item worn before the previews began.
	/// </summary>
	public void PreviewItem(CustomItem newItem, bool dontRemove = false) {

		if(!dontRemove) RemoveItem();

		if(newItem == null) return;

		switch(newItem.type) {
		case CustomItem.ItemType.BodyPart:
			switch(newItem.m_ArmorWeaponsDatabase.m_BodyPartType) {
			case CustomItem.BodyPartType.Torso:

				//Info for conflict resolution
				lastItemId = Player.E_DEFAULTITEM_ID.TORSO_ID;
				if(!isSamePreview) {
					lastItems[torsoID] = currentItems[torsoID];
				}

				//Or maybe the torso has not yet been initialized?
				if(torsoID < currentItems.Length && currentItems[torsoID] != null) {
					// The old torso's blend shape is zeroed before the new torso's is raised to
					// 100. Otherwise both shapes would stay at full weight.
					if(currentItems[torsoID].m_ArmorWeaponsDatabase.m_useBlendShape) {
						playerSkin.SetBlendShapeWeight(currentItems[torsoID].m_ArmorWeaponsDatabase.m_objectType, 0f);
					}

					//If this is a complete torso model, unequip the arms
					if(currentItems[torsoID].m_ArmorWeaponsDatabase.m_isTorsoComplete) {
						// When the torso being replaced covered the arms, the default arms item
						// goes back into the arms slot and onto the arms texture.
						currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.ARMS_ID);
						playerMesh.renderer.material.SetTexture("_TextureArms", Resources.Load("NV_Characters/Player/Texture/" + 
						                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					}

					currentItems[torsoID] = newItem;
					playerMesh.renderer.material.SetTexture("_TextureChest", Resources.Load("NV_Characters/Player/Texture/" + 
					                                                                        currentItems[torsoID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
					if(currentItems[torsoID].m_ArmorWeaponsDatabase.m_useBlendShape) {
						playerSkin.SetBlendShapeWeight(currentItems[torsoID].m_ArmorWeaponsDatabase.m_objectType, 100f);
					}
				}
				break;

			case CustomItem.BodyPartType.Pants:

				//Info for conflict resolution
				lastItemId = Player.E_DEFAULTITEM_ID.LEGS_ID;
				if(!isSamePreview) {
					lastItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID];
				}

				// If the legs slot was never filled, nothing is shown. The method returns before
				// isSamePreview is set and before unused assets are unloaded.
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] == null) return;

				if(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
					playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_objectType, 0f);
				}

				currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] = newItem;
				playerMesh.renderer.material.SetTexture("_TextureLegs", Resources.Load("NV_Characters/Player/Texture/" + 
				                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
					playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
				}
				break;

			case CustomItem.BodyPartType.Arms:

				lastItemId = Player.E_DEFAULTITEM_ID.ARMS_ID;
				if(!isSamePreview) {
					lastItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID];
				}

				// Same early return as for legs when the arms slot is empty.
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] == null) return;

				if(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
					playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_objectType, 0f);
				}

				currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = newItem;
				playerMesh.renderer.material.SetTexture("_TextureArms", Resources.Load("NV_Characters/Player/Texture/" + 
				                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
					playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
				}
				
				break;
			}
			break;
			
		case CustomItem.ItemType.Head:
			switch(newItem.m_ArmorWeaponsDatabase.m_HeadType) {

			case CustomItem.HeadType.Helmet:
				PreviewHeadStuff(newItem, "NV_Characters/Head/Helmet/", false);
				break;
	
			case CustomItem.HeadType.Hair:
				PreviewHeadStuff(newItem, "NV_Characters/Head/Hair/", true);
				break;

			case CustomItem.HeadType.Glasses:

				//Check if glasses and helmet are compatible
				if(currentHelmet == null || (currentHelmet != null && !IsInConflict(newItem, currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID]))) {

					//Check and remove earrings
					if(lastItemId == Player.E_DEFAULTITEM_ID.EARRINGS_ID || lastItemId == Player.E_DEFAULTITEM_ID.MOUTH_ID || lastItemId == Player.E_DEFAULTITEM_ID.SKIN_ID) {
						// If the previous try was earrings, mouth or skin, that try is undone
						// before the glasses go on. This keeps the temp fields tied to a single
						// face item.
						isSamePreview = false;
						RemoveLastPreviewed();
					}

					lastItemId = Player.E_DEFAULTITEM_ID.GLASSES_ID;				
					
					if(currentGlasses != null) {
						Destroy(currentGlasses);
						currentGlasses = null;
					}

					// Only saves the old glasses when no preview is in place. The same guard
					// appears for every other slot.
					if(!isSamePreview) {
						lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID];
					}	
					
					currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = newItem;
					currentGlasses = Instantiate(Resources.Load("NV_Characters/Head/Glasses/" + 
				                                            currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentGlasses);
					AttachItemToPlayer(currentGlasses);
					
					// Once the glasses are attached, clashing earrings and mouth are stored in the
					// temp fields, cleared from their slots and destroyed. When they don't clash,
					// the temp fields are nulled, so a later undo restores only what this preview
					// pushed off.
					if(currentEarrings != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID],
					                                           currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID])) {
						tempEarrings = currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
						Destroy(currentEarrings);
						currentEarrings = null;
					}
					else {
						tempEarrings = null;
					}
					
					if(currentMouth != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID],
					                                        currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID])) {
						tempMouth = currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
						Destroy(currentMouth);
						currentMouth = null;
					}
					else {
						tempMouth = null;
					}
				}
				else {
					//NOTE: Unequipping already clears the item, so we're just reviewing the default item
					lastItemId = Player.E_DEFAULTITEM_ID.NONE_ID;
				}
				// When the worn helmet clashes with the glasses, the glasses are not shown.
				// lastItemId is reset so the next preview isn't treated as a follow-up to a
				// glasses try.
				break;

			case CustomItem.HeadType.Earrings:

				// Follows the same flow as glasses: a clashing helmet blocks it, a previous
				// glasses, mouth or skin try is undone, and glasses and mouth that clash with the
				// new earrings are pushed off.
				if(currentHelmet == null || (currentHelmet != null && !IsInConflict(newItem, currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID]))) {
					
					//Check and remove glasses, mouth or skin
					if(lastItemId == Player.E_DEFAULTITEM_ID.GLASSES_ID || lastItemId == Player.E_DEFAULTITEM_ID.MOUTH_ID || lastItemId == Player.E_DEFAULTITEM_ID.SKIN_ID) {
						isSamePreview = false;
						RemoveLastPreviewed();
					}

					lastItemId = Player.E_DEFAULTITEM_ID.EARRINGS_ID;
					
					if(currentEarrings != null) {
						Destroy(currentEarrings);
						currentEarrings = null;
					}

					if(!isSamePreview) {
						lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID];
					}	
					
					currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = newItem;
					currentEarrings = Instantiate(Resources.Load("NV_Characters/Head/Earrings/" + 
				                                             currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentEarrings);
					AttachItemToPlayer(currentEarrings);
					
					if(currentGlasses != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID],
					                                          currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID])) {
						tempGlasses = currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
						Destroy(currentGlasses);
						currentGlasses = null;
					}
					else {
						tempGlasses = null;
					}
					
					if(currentMouth != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID],
					                                        currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID])) {
						tempMouth = currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
						Destroy(currentMouth);
						currentMouth = null;
					}
					else {
						tempMouth = null;
					}
				}
				else {
					//NOTE: Unequip already clears the item, so we're just reviewing the default item
					lastItemId = Player.E_DEFAULTITEM_ID.NONE_ID;
				}
				break;

			case CustomItem.HeadType.Mouth:

				// Same flow again for the mouth slot: a clashing helmet blocks it, a previous
				// earrings, glasses or skin try is undone, and clashing earrings and glasses are
				// pushed off.
				if(currentHelmet == null || (currentHelmet != null && !IsInConflict(newItem, currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID]))) {
					
					//Check and remove earrings
					if(lastItemId == Player.E_DEFAULTITEM_ID.EARRINGS_ID || lastItemId == Player.E_DEFAULTITEM_ID.GLASSES_ID || lastItemId == Player.E_DEFAULTITEM_ID.SKIN_ID) {
						isSamePreview = false;
						RemoveLastPreviewed();
					}

					lastItemId = Player.E_DEFAULTITEM_ID.MOUTH_ID;
					
					if(currentMouth != null) {
						Destroy(currentMouth);
						currentMouth = null;
					}
					if(!isSamePreview) {
						lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID];
					}	
					
					currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = newItem;
					currentMouth = Instantiate(Resources.Load("NV_Characters/Head/Mouth/" + 
				                                          currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
					ChangeToStoreShader(currentMouth);
					AttachItemToPlayer(currentMouth);
					
					if(currentEarrings != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID],
					                                           currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID])) {
						tempEarrings = currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
						Destroy(currentEarrings);
						currentEarrings = null;
					}
					else {
						tempEarrings = null;
					}
					
					if(currentGlasses != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID],
					                                          currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID])) {
						tempGlasses = currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
						Destroy(currentGlasses);
						currentGlasses = null;
					}
					else {
						tempGlasses = null;
					}
				}
				else {
					//NOTE: Unequip already clears the item, so we're just reviewing the default item
					lastItemId = Player.E_DEFAULTITEM_ID.NONE_ID;
				}
				break;

			case CustomItem.HeadType.Skin:

				//Check and remove earrings
				if(lastItemId == Player.E_DEFAULTITEM_ID.EARRINGS_ID || lastItemId == Player.E_DEFAULTITEM_ID.MOUTH_ID || lastItemId == Player.E_DEFAULTITEM_ID.GLASSES_ID) {
					isSamePreview = false;
					RemoveLastPreviewed();
				}

				lastItemId = Player.E_DEFAULTITEM_ID.SKIN_ID;

				// If the skin slot was empty, the default skin is saved instead, so an undo still
				// has a face texture to put back.
				if(!isSamePreview) {
					lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID];

					//Possible editor error here. Just in case:
					if(lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] == null) {
						lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.SKIN_ID);
						if(lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] == null)
							Debug.LogError("There's no default skin!");
					}
				}

				// Unlike the body slots, the old skin may be null here, so it is checked before
				// its blend shape is zeroed.
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] != null && currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
					playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_objectType, 0f);
				}

				currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = newItem;
				playerMesh.renderer.material.SetTexture("_TextureFace", Resources.Load("NV_Characters/Player/Texture/" + 
				                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
					playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
				}
				
				// Only a non-default skin clears head items. Any helmet or hair prop is removed
				// without a conflict check. A beard is removed only when IsInConflict says so, and
				// the beard texture is then reset to Player.defaultBeard. Both are stored in temp
				// fields for undo.
				if(!currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_isDefault) {
					//Check and remove conflicting items
					if(currentHelmet != null) {
						tempHelmet = currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
						Destroy(currentHelmet);
						currentHelmet = null;
					}
					else {
						tempHelmet = null;
					}
					
					if(currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID], 
					                                                                                 currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID])) {
						tempBeard = currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID];
						currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = null;
						playerMesh.renderer.material.SetTexture("_TextureBeard", Player.defaultBeard);
					}
					else {
						tempBeard = null;
					}	
				}	
				
				break;

			case CustomItem.HeadType.Beard:
				
				// A beard is applied only while the skin slot is empty. Otherwise the call leaves
				// the beard and lastItemId as they were.
				if(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] == null) {
					lastItemId = Player.E_DEFAULTITEM_ID.BEARD_ID;
					
					if(!isSamePreview) {
						lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID];
					}	
					
					currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = newItem;
					
					playerMesh.renderer.material.SetTexture("_TextureBeard", Resources.Load("NV_Characters/Head/Beard/" + 
					                                                                        currentItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
				}
				//else NO BEARD W/ FACE
				
				break;
			}
			break;
			
		case CustomItem.ItemType.Weapon:
			// lastWeapon is only overwritten while isSamePreview is false.
			// RemoveLastPreviewedWeapon later returns to it.
			if(!isSamePreview) {
				lastWeapon = weapon;
			}
			
			weapon = newItem;
			if(currentWeapon != null) {
				Destroy(currentWeapon);
				currentWeapon = null;
			}
			currentWeapon = Instantiate(Resources.Load("NV_Characters/Weapons/" + 
						                                           weapon.m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
			ChangeToStoreShader(currentWeapon);
			AttachWeaponToPlayer(currentWeapon, weapon.m_ArmorWeaponsDatabase.m_animationType);
			break;
		}

		// Marks that a preview is in place. RemoveItem, RemoveWeapon, ItemWasBoughtOrEquipped and
		// the face-item switch branches clear it again.
		isSamePreview = true;
		// Frees assets that the destroyed props and replaced textures no longer reference.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Used for both helmet and hair, which share the HELMET_ID slot and differ only in the folder
	/// the prop loads from. After the new piece is attached, glasses, earrings and mouth that clash
	/// with it are removed. A clashing non-default skin is replaced by the default skin. Each
	/// pushed-off item is kept in its temp field for RemoveLastPreviewed.
	/// </summary>
	private void PreviewHeadStuff(CustomItem newItem, string resourcesPath, bool isHair) {
		
		lastItemId = Player.E_DEFAULTITEM_ID.HELMET_ID;
		
		if(currentHelmet != null) {
			Destroy(currentHelmet);
			currentHelmet = null;
		}
		
		if(!isSamePreview) {
			lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID];
		}	
		
		currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = newItem;
		currentHelmet = Instantiate(Resources.Load(resourcesPath +  
		                                           currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID].m_ArmorWeaponsDatabase.m_nameFile) as GameObject) as GameObject;
		ChangeToStoreShader(currentHelmet);
		AttachItemToPlayer(currentHelmet);
		
		if(currentGlasses != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID],
		                                          currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID])) {
			tempGlasses = currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID];
			currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			Destroy(currentGlasses);
			currentGlasses = null;
		}
		else {
			tempGlasses = null;
		}
		
		if(currentEarrings != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID],
		                                           currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID])) {
			tempEarrings = currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID];
			currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			Destroy(currentEarrings);
			currentEarrings = null;
		}
		else {
			tempEarrings = null;
		}
		
		if(currentMouth != null && IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID],
		                                        currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID])) {
			tempMouth = currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID];
			currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			Destroy(currentMouth);
			currentMouth = null;
		}
		else {
			tempMouth = null;
		}
		
		// Skin is a texture rather than a prop, so it is replaced instead of destroyed. The
		// default skin's blend shape goes to 100 and the old skin's goes to 0.
		if(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] != null && 
		   !currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_isDefault &&
		   IsInConflict(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID],
		             currentItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID])) {
			tempSkin  = currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID];
			currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.SKIN_ID);
			playerMesh.renderer.material.SetTexture("_TextureFace", Resources.Load("NV_Characters/Player/Texture/" + 
			                                                                       currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_nameFile) as Texture);
			if(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_useBlendShape) {
				playerSkin.SetBlendShapeWeight(currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID].m_ArmorWeaponsDatabase.m_objectType, 100f);
			}
			if(tempSkin.m_ArmorWeaponsDatabase.m_useBlendShape) {
				playerSkin.SetBlendShapeWeight(tempSkin.m_ArmorWeaponsDatabase.m_objectType, 0f);
			}
		}
		else {
			tempSkin = null;
		}
	}

	/// <summary>
	/// Commits the last preview by dropping its undo data. For the slot named by lastItemId, it
	/// clears that lastItems entry and the entries and temp fields of any items the preview pushed
	/// off, so RemoveLastPreviewed no longer brings them back. Committing glasses, earrings or
	/// mouth also sets that slot's default-changed flag, so the item survives later removals.
	/// </summary>
	private void MakeConflictsPermanent() {
		switch(lastItemId) {
		case Player.E_DEFAULTITEM_ID.TORSO_ID:
			lastItems[torsoID] = null;
			break;
		case Player.E_DEFAULTITEM_ID.LEGS_ID:
			lastItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] = null;
			break;
		case Player.E_DEFAULTITEM_ID.ARMS_ID:
			lastItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = null;
			break;
		case Player.E_DEFAULTITEM_ID.HELMET_ID:
			if(tempGlasses != null) {
				tempGlasses = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			}
			if(tempEarrings != null) {
				tempEarrings = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			}
			if(tempMouth != null) {
				tempMouth = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			}
			if(tempSkin != null) {
				tempSkin = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
			}
			lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
			break;
		case Player.E_DEFAULTITEM_ID.GLASSES_ID:
			if(tempEarrings != null) {
				tempEarrings = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			}
			if(tempMouth != null) {
				tempMouth = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			}
			lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			defaultGlassesHaveChanged = true;
			break;
		case Player.E_DEFAULTITEM_ID.EARRINGS_ID:
			if(tempGlasses != null) {
				tempGlasses = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			}
			if(tempMouth != null) {
				tempMouth = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			}
			lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			defaultEarringsHaveChanged = true;
			break;
		case Player.E_DEFAULTITEM_ID.MOUTH_ID:
			if(tempEarrings != null) {
				tempEarrings = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			}
			if(tempGlasses != null) {
				tempGlasses = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			}	
			lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			defaultMouthHasChanged = true;
			break;
		case Player.E_DEFAULTITEM_ID.SKIN_ID:
			if(tempHelmet != null) {
				tempHelmet = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
			}
			if(tempBeard != null) {
				tempBeard = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = null;
			}
			if(tempSkin != null) {
				tempSkin = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
			}
			lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
			break;
		case Player.E_DEFAULTITEM_ID.BEARD_ID:
			lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = null;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Restores each slot that has a saved entry by calling PreviewItem with dontRemove set to
	/// true, then nulls the entry so it is used only once. Head slots first replay the items their
	/// preview pushed off, from the temp fields, and then the saved item itself. Slots are handled
	/// in the order torso, legs, arms, helmet, glasses, earrings, mouth, skin, beard.
	/// </summary>
	private void RemoveLastPreviewed() {

		//Torso
		if(lastItems[torsoID] != null) {
			PreviewItem(lastItems[torsoID], true);
			lastItems[torsoID] = null;
		}
		//Pants
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] != null) {
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] = null;
		}
		//Arms
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] != null) {
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = null;
		}
		//Helmet					
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] != null) {
			//Temp item conflicts
			if(tempGlasses != null) {
				PreviewItem(tempGlasses, true);
				tempGlasses = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			}
			if(tempEarrings != null) {
				PreviewItem(tempEarrings, true);
				tempEarrings = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			}
			if(tempMouth != null) {
				PreviewItem(tempMouth, true);
				tempMouth = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			}
			if(tempSkin != null) {
				PreviewItem(tempSkin, true);
				tempSkin = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
			}
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
		}
		//Glasses
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] != null) {
			//Temp item conflicts
			PreviewItem(tempEarrings, true);
			tempEarrings = null;
			lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			PreviewItem(tempMouth, true);
			tempMouth = null;
			lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
		}
		// Unless glasses were really equipped, the slot is emptied and its prop destroyed on every
		// removal. A previewed pair therefore disappears even when no earlier pair was saved.
		if(!defaultGlassesHaveChanged) {
			currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			if(currentGlasses != null) {
				Destroy(currentGlasses);
				currentGlasses = null;
			}
		}
		//Earrings
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] != null) {
			//Temp item conflicts
			if(tempGlasses != null) {
				PreviewItem(tempGlasses, true);
				tempGlasses = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			}
			if(tempMouth != null) {
				PreviewItem(tempMouth, true);
				tempMouth = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			}
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
		}
		// Same rule for earrings: if none were truly equipped, the previewed pair is removed.
		if(!defaultEarringsHaveChanged) {
			currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			if(currentEarrings != null) {
				Destroy(currentEarrings);
				currentEarrings = null;
			}
		}
		//Mouth
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] != null) {
			//Temp item conflicts
			if(tempGlasses != null) {
				PreviewItem(tempGlasses, true);
				tempGlasses = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
			}
			if(tempEarrings != null) {
				PreviewItem(tempEarrings, true);
				tempEarrings = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
			}
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
		}
		// Same rule for the mouth slot.
		if(!defaultMouthHasChanged) {
			currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
			if(currentMouth != null) {
				Destroy(currentMouth);
				currentMouth = null;
			}
		}
		//Skin
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] != null) {
			//Temp item conflicts
			if(tempBeard != null) {
				PreviewItem(tempBeard, true);
				tempBeard = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = null;
			}
			if(tempHelmet != null) {
				PreviewItem(tempHelmet, true);
				tempHelmet = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
			}
			if(tempSkin != null) {
				tempSkin = null;
				lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
			}
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
			currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
		}
		//Beard
		if(lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] != null) {
			PreviewItem(lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID], true);
			lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = null;
			currentItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
		}
	}
	
	/// <summary>
	/// With a saved weapon, previews it again and then forgets it. Because dontRemove is false
	/// there, RemoveItem also runs first. Without a saved weapon, unequips daWeapon.
	/// </summary>
	private void RemoveLastPreviewedWeapon(CustomItem daWeapon) {
		if(lastWeapon != null) {
			PreviewItem(lastWeapon);
			lastWeapon = null;
		}
		else {
			UnEquip(daWeapon);
		}
	}

	/// <summary>
	/// Null does nothing. Torso, legs, arms, helmet, hair, skin and beard preview their default
	/// item with dontRemove false, so the pending preview is undone first. The saved entry is then
	/// cleared so the default isn't reverted. Glasses, earrings and mouth fall back to an empty
	/// slot, with the prop destroyed and the default-changed flag cleared, when Player has no
	/// default for them.
	/// </summary>
	public void UnEquip(CustomItem itemToRemove) {
		if(itemToRemove == null)
			return;

		switch(itemToRemove.type) {
		case CustomItem.ItemType.BodyPart:
			switch(itemToRemove.m_ArmorWeaponsDatabase.m_BodyPartType) {
			case CustomItem.BodyPartType.Torso:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.TORSO_ID), false);
				lastItems[torsoID] = null;
				break;
			case CustomItem.BodyPartType.Pants:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.LEGS_ID), false);
				lastItems[(int) Player.E_DEFAULTITEM_ID.LEGS_ID] = null;
				break;
			case CustomItem.BodyPartType.Arms:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.ARMS_ID), false);
				lastItems[(int) Player.E_DEFAULTITEM_ID.ARMS_ID] = null;
				break;
			}
			break;
		case CustomItem.ItemType.Head:
			switch(itemToRemove.m_ArmorWeaponsDatabase.m_HeadType) {
			case CustomItem.HeadType.Helmet:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.HELMET_ID), false);
				lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
				break;
			case CustomItem.HeadType.Hair:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.HELMET_ID), false);
				lastItems[(int) Player.E_DEFAULTITEM_ID.HELMET_ID] = null;
				break;
			case CustomItem.HeadType.Glasses:
				CustomItem defaultGlasses = Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.GLASSES_ID);
				if(defaultGlasses != null) {
					PreviewItem(defaultGlasses, false);
					lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
				}
				else {
					// The chained assignment nulls both the saved entry and the current entry in
					// one statement.
					lastItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.GLASSES_ID] = null;
					defaultGlassesHaveChanged = false;
					if(currentGlasses != null) {
						Destroy(currentGlasses);
						currentGlasses = null;
					}
				}
				break;
			case CustomItem.HeadType.Earrings:
				CustomItem defaultEarrings = Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.EARRINGS_ID);
				if(defaultEarrings != null) {
					PreviewItem(defaultEarrings, false);
					lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
				}
				else {
					lastItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.EARRINGS_ID] = null;
					defaultEarringsHaveChanged = false;
					if(currentEarrings != null) {
						Destroy(currentEarrings);
						currentEarrings = null;
					}
				}
				break;
			case CustomItem.HeadType.Mouth:
				CustomItem defaultMouth = Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.MOUTH_ID);
				if(defaultMouth != null) {
					PreviewItem(defaultMouth, false);
					lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
				}
				else {
					lastItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = currentItems[(int) Player.E_DEFAULTITEM_ID.MOUTH_ID] = null;
					defaultMouthHasChanged = false;
					if(currentMouth != null) {
						Destroy(currentMouth);
						currentMouth = null;
					}
				}				
				break;
			case CustomItem.HeadType.Skin:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.SKIN_ID), false);
				lastItems[(int) Player.E_DEFAULTITEM_ID.SKIN_ID] = null;
				break;
			case CustomItem.HeadType.Beard:
				PreviewItem(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.BEARD_ID), false);
				lastItems[(int) Player.E_DEFAULTITEM_ID.BEARD_ID] = null;
				break;
			}
			break;
		// Acts only when a weapon model is in hand. It also clears weapon so OnEnable won't replay
		// an armed idle, and returns the pose to unarmed idle.
		case CustomItem.ItemType.Weapon:
			if(currentWeapon != null) {
				Destroy(currentWeapon);
				currentWeapon = null;
				weapon = null;
				animator.Play(EventNames.NW_IDLE);
				lastAnim = EventNames.NW_IDLE;
			}
			break;
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Only two Head items can conflict; any other pair returns false. Top_Middle_Bottom clashes
	/// with every position, and equal positions clash. Taken together, the remaining checks make
	/// two positions clash when their names share a Top, Middle or Bottom part. Examples: Top with
	/// Top_Middle is true, Middle with Bottom_Middle is true, Top with Bottom is false, and Middle
	/// with Top_Bottom is false.
	/// </summary>
	private bool IsInConflict(CustomItem a, CustomItem b) {
		if(a.type == CustomItem.ItemType.Head && b.type == CustomItem.ItemType.Head) {
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle_Bottom || 
			   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle_Bottom) {
				return true;
			}
			
			if(a.m_ArmorWeaponsDatabase.m_posType == b.m_ArmorWeaponsDatabase.m_posType) {
				return true;
			}

			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Bottom 
				   || b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle) {
					return true;
				}
			}
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Bottom) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top 
				   || b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle) {
					return true;
				}
			}
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top 
				   || b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Bottom) {
					return true;
				}
			}
			
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Middle) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom_Middle) {
					return true;
				}
			}
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom_Middle) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Middle ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle) {
					return true;
				}
			}
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Middle ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom_Middle) {
					return true;
				}
			}
			
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Bottom ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom_Middle) {
					return true;
				}
			}
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom_Middle) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Middle ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Bottom) {
					return true;
				}
			}
			if(a.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Top_Bottom) {
				if(b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom ||
				   b.m_ArmorWeaponsDatabase.m_posType == CustomItem.PositionType.Bottom_Middle) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The prop is moved to the head bone's position before parenting, so assigning the parent
	/// keeps it at the head. It then gets unit local scale, a fixed local rotation and layer 8.
	/// </summary>
	private void AttachItemToPlayer(GameObject attachee) {
		attachee.transform.position = headTrs.position;
		attachee.transform.parent = headTrs;
		attachee.transform.localScale = new Vector3(1, 1, 1);
		attachee.transform.localEulerAngles = new Vector3(78.92534f, 263.8856f, 353.3213f);
		attachee.layer = 8;
	}
	
	/// <summary>
	/// Compares the material's shader name with three exact names and swaps in the matching store
	/// shader. A shader with any other name is left unchanged.
	/// </summary>
	private void ChangeToStoreShader(GameObject item) {
		if(item.renderer.material.shader.name.CompareTo("Night Vigilante/Toon ColorChange Light Probes") == 0) {
			item.renderer.material.shader = colorChange;
		}
		else if(item.renderer.material.shader.name.CompareTo("Night Vigilante/Toon Ramp Light Probes") == 0) {
			item.renderer.material.shader = toonRamp;
		}
		else if(item.renderer.material.shader.name.CompareTo("Night Vigilante/Toon Color Change Masked Light Probes") == 0) {
			item.renderer.material.shader = colorChangeMasked;
		}
	}
	
	/// <summary>
	/// Every listed animation type uses the same right-hand bone; the type only picks which idle
	/// state the Animator plays and records in lastAnim. The localPosition set after parenting
	/// replaces the initial placement with a fixed grip offset from the hand.
	/// </summary>
	private void AttachWeaponToPlayer(GameObject attachee, CustomItem.AnimationType animType) {
		Transform possHand;
		switch(animType) {
		case CustomItem.AnimationType.nW:
			possHand = player.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
			animator.Play(EventNames.NW_IDLE);
			lastAnim = EventNames.NW_IDLE;
			break;
		case CustomItem.AnimationType.SS:
			possHand = player.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
			animator.Play(EventNames.SS_IDLE);
			lastAnim = EventNames.SS_IDLE;
			break;
		case CustomItem.AnimationType.SL:
			possHand = player.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
			animator.Play(EventNames.SL_IDLE);
			lastAnim = EventNames.SL_IDLE;
			break;
		case CustomItem.AnimationType.BS:
			possHand = player.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
			animator.Play(EventNames.BS_IDLE);
			lastAnim = EventNames.BS_IDLE;
			break;
		case CustomItem.AnimationType.BL:
			possHand = player.transform.Find("Root/Hips/Spine/Spine1/Spine2/Spine3/RightShoulder/RightArm/RightForeArm/RightHand");
			animator.Play(EventNames.BL_IDLE);
			lastAnim = EventNames.BL_IDLE;
			break;
		default:
			possHand = null;
			break;
		}
		attachee.transform.position = possHand.position;
		attachee.transform.parent = possHand;
		attachee.transform.localScale = new Vector3(1, 1, 1);
		attachee.transform.localPosition = new Vector3(-0.0899555f, 0.03946315f, -0.05134416f);
		attachee.transform.localEulerAngles = new Vector3(10.58461f, 271.3369f, 359.7092f);
		attachee.layer = 8;
	}

	/// <summary>
	/// Pausing with val true previews the weapon at weaponId, if there is one. Resuming destroys
	/// the previewed model and sets currentWeaponId one below weaponId with a full timer, so the
	/// next cycle step tries weaponId first. For example, weaponId 2 gives 1, and the loop's first
	/// increment tests 2. weaponId 0 gives -1, which the first increment turns into 0.
	/// </summary>
	public void SetIsInPreview(bool val, int weaponId) {
		bIsInPreview = val;
		if(!bIsInPreview) {
			if(currentWeapon != null) {
				Destroy(currentWeapon);
				currentWeapon = null;
			}
			currentWeaponId = weaponId - 1;
			weaponElapsedTime = weaponCycleTime;
		}
		else if(Player.GetCurrentWeapon(weaponId) != null) {
			PreviewItem(Player.GetCurrentWeapon(weaponId));
		}
	}

	/// <summary>
	/// Commits the current try. Outside a weapon store, MakeConflictsPermanent drops the head and
	/// body undo data; inside one, only lastWeapon is forgotten. Clearing isSamePreview makes the
	/// next preview record a fresh undo point.
	/// </summary>
	public void ItemWasBoughtOrEquipped() {
		if(!bIsWeaponStore) {
			MakeConflictsPermanent();
		}
		else {
			lastWeapon = null;
		}
		isSamePreview = false;
	}

	/// <summary>
	/// Flips whether the TouchGestures child is allowed to move the character.
	/// </summary>
	public void ToggleVigilanteRotation() {
		vigilanteTouch.canMove = !vigilanteTouch.canMove;
	}
}
