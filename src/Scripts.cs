using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.ComponentModel;

/// <summary>
/// Values are set explicitly, so reordering members keeps stored numbers stable.
/// </summary>
public enum EntryType
{
	LeftUP   = 0,
	RightUP  = 1,
	LeftDown = 2,
	RightDown = 3
	
};

public enum CameraState
{
	Start		=	0,		
	Idlee		=	1,		
	Attack		=   2, 
};
/// <summary>
/// Values are implicit from 0 in order, so inserting a member shifts every later value.
/// </summary>
public enum E_ACTION_RESULT
{
	Bludgeon_Large_SUCCESFUL_HIT,
	Bludgeon_Large_FAILED_HIT,
	Bludgeon_Short_SUCCESFUL_HIT,
	Bludgeon_Short_FAILED_HIT,
	Sharp_Large_SUCCESFUL_HIT,
	Sharp_Large_FAILED_HIT,
	Sharp_Short_SUCCESFUL_HIT,
	Sharp_Short_FAILED_HIT,
	Fist_SUCCESFUL_HIT,
	Fist_FAILED_HIT,
	Kick_SUCCESFUL_HIT,
	Kick_FAILED_HIT,
	FAILED_DEFENSE,
	SUCCESFUL_DEFENSE,
	ENEMY_SUCCESFUL_HIT,
	ENEMY_FAILED_EVASION
}
/// <summary>
/// Defines how the collision group should be created.
/// </summary>
public enum CollisionGroupDef
{
    /// <summary>
    /// No collision group is created for this GameObject. This effectively disables collisions for this
    /// GameObject's collider.
    /// </summary>
    None,
    /// <summary>
    /// The collision group is defined by the .FPE file specified in the PresetFile field.
    /// </summary>
    PresetFile,
    /// <summary>
    /// The collision group is defined in the Inspector.
    /// </summary>
    Manually
}
/// <summary>
/// Defines where the points for FSShapePoint can come from.
/// </summary>
public enum FSShapePointInput
{
    /// <summary>
    /// A list of Vector2 points are specified in the Inspector.
    /// </summary>
    Vector2List,
    /// <summary>
    /// The points come from child GameObjects specified by the Transform field.
    /// </summary>
    Transform
}
/// <summary>
/// The point on the aabb that the object should be attached to
/// </summary>
public enum Anchor
{
	/// <summary>
	/// Value = row*3 + column, with rows lower, middle, upper and columns left, centre, right.
	/// UpperCenter is 2*3+1 = 7.
	/// </summary>
	LowerLeft,
	LowerCenter,
	LowerRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	UpperLeft,
	UpperCenter,
	UpperRight
}

/// <summary>
/// Orientation of a UFTSprite's plane.
/// </summary>
public enum PlaneType
{
	XY,
	XZ,
	YZ
}

/// <summary>
/// Winding order of a UFTSprite's triangles.
/// </summary>
public enum WindingMode
{
	CW,
	CCW
}

/// <summary>
/// Values 0 to 4 are the armour slots, in the order of HeroEquipment.i_Equipment.
/// </summary>
public enum e_EquipmentType
{
	Head,
	Chest,
	Armguards,
	Legs,
	Boots,
	Weapons
}

/// <summary>
/// The player's mood after a fight; stored as its number by DialogsText.
/// </summary>
public enum StateTextType
{
	Funny,
	Motivated,
	Positive,
	Aggressive,
	Negative,
	Scared
}

public enum SwipeMessageType
{
	Bad,
	Good,
	Great,
	Excellent
}

/// <summary>
/// The weapon index of a tutorial attack block; ignored for an energy block.
/// </summary>
public enum TypeOfBlock
{
	Stamina = 0
}

/// <summary>
/// The number of a tutorial attack block; 4 builds an energy (stamina) block.
/// </summary>
public enum NumberOfBlock
{
	Stamina = 4
}

/// <summary>
/// Event names of the character state nodes (StateNodes/Player and StateNodes/Enemy).
/// </summary>
public enum AgentEvents
{
	Action_Atention,
	Action_Attack,
	Action_Defend,
	Anim_Distraction,
	Anim_Normal_Attack,
	Arrived,
	Attack,
	Cough,
	CoughEnded,
	CounterAttack,
	DefeatExit,
	Defend,
	Died,
	EnemyisDead_YES,
	ExplosiveGrenade,
	ExplosiveToxicGrenade,
	GetAttention,
	Joined,
	JoinedPlayerIsHidden,
	ReachedPos,
	ReplacingDeadEnemy,
	Return,
	Revealing,
	Run,
	StealthAttack,
	TakeCover,
	ThrowedGrenade,
	VictoryExit,
	WalkedBack
}
internal class it{

}

public delegate void ChangeItem(int ID,string category);
public delegate void ChangeCategory(string Category);
public delegate void BuyItem(int ID,string category);
public delegate void EquipItem(int ID);
public delegate void BuyTool(int ToolID);
public delegate void BuyConsumable(Consumable Item);
public delegate void FilterCatalog(FilterCatalogObjects.filters filterType);
public delegate void SetUp(e_EquipmentType type);
public delegate void upgradeEquipment(int ID,string Category);
public delegate void SaleItem(int ID,string Category,int Discount);
public delegate void WeaponPanelSetUp(int type);

/// <summary>
/// Consumable is a value type: BuyConsumable handlers get a copy, so changing Quantity there does
/// not affect the caller's copy.
/// </summary>
public struct Consumable
{
    public int ID;
    public string Name;
    public string Icon;
    public int Price;
    public int Efect;
    public int Quantity;
}

/// <summary>
/// The stats of one upgrade level of an old-store item. UpgradePanel lists the fields by position
/// against its labels and skips the last two, Price and RPrice, so keep this order.
/// </summary>
public struct Specs
{
    public int AtkFist, AtkKick, AtkHammer, AtkKnives, AtkBats, AtkBlades;
    public int AccFist, AccKick, AccHammer, AccKnives, AccBats, AccBlades;
    public int ResFist, ResKick, ResHammer, ResKnives, ResBats, ResBlades, ResGun;
    public int DefFist, DefKick, DefHammer, DefKnives, DefBats, DefBlades;
    public int Stealth;
    public int Intimidation;
    public int Price;
    public int RPrice;
}

/// <summary>
/// An item of the old XML store (Equipment.xml), with its stats for levels 1 to 5.
/// </summary>
public struct ItemInfo
{
    public int ID;
    public string Name;
    public string Description;
    public string Asset;
    public string Icon;
    public bool Unlocked;
    public string Category;
    public float Version;
    public int ItemLevel;
    public int Level;
    public int Price;
    public int RPrice;
    public int Chapter;
    public bool VisibleOnStore;
    public Specs LvL1, LvL2, LvL3, LvL4, LvL5;
}

/// <summary>
/// The part of an item a catalogue node shows.
/// </summary>
public struct catalogSpecs
{
    public int ID;
    public string Name;
    public string Icon;
    public bool Unlocked;
    public int Level;
    public string Category;
    public float Version;
    public int Price;
    public int RPrice;
    public int Chapter;
    public bool VisibleOnStore;
    public bool IsDimonds;
}

/// <summary>
/// An item on sale (Sale.xml).
/// </summary>
public struct SaleStruct
{
    public int ID;
    public int Discount;
    public string Category;
    public string Icon;
    public string Name;
}

/// <summary>
/// A tool of the item inventory; the field names are also its JSON keys.
/// </summary>
public struct ToolStruct
{
    public int ID;
    public string Name;
    public string Icon;
    public int RPrice;
    public bool Unlocked;
}

internal struct ABCDStruct
{
	/// <summary>
	/// uint arithmetic wraps modulo 2^32 unless it runs in a checked context.
	/// </summary>
	public uint A, B, C, D;
}


/// <summary>
/// Contains all of the parameters for playing an audio clip.
/// </summary>
/// <description>
/// Note that this is a struct (value type), so it CANNOT be null.
/// </description>
public struct AudioData
{
	/// <summary>
	/// A default AudioData has null strings, volume 0 and pitch 0, so volume and pitch must be set
	/// for a clip to be heard.
	/// </summary>
	public string audioId;				// audio Id reference
	/// <summary>
	/// The name of the audio clip to play. This is the exact name of the AudioData entry in the AudioLibrary used by 
	/// the AudioController.
	/// </summary>
	public string clipName;
	/// <summary>
	/// Whether or not you want the audio clip to continuously loop.
	/// </summary>
	public bool isLoop;
	/// <summary>
	/// How loud the audio clip should be.
	/// </summary>
	public float volume;
	/// <summary>
	/// How much the audio clip's pitch should be adjusted.
	/// </summary>
	public float pitch;
	/// <summary>
	/// Whether or not other sounds should lower their volume when your audio clip is triggered.
	/// </summary>
	public bool lowerOtherSoundsVolume;
}

/// <summary>
/// The loaded form of an AudioData entry: the clip itself with its playing parameters.
/// </summary>
public class PlayerAudioData
{
	public AudioClip clip;
	public bool isLoop;
	public float volume;
	public float pitch;
	public bool lowerOtherSoundsVolume;
}

/// <summary>
/// Contains an AudioData array for each AudioSource in the AudioController
/// </summary>
public struct AudioGroup
{
	/// <summary>
	/// In a default AudioGroup all three arrays are null and must be allocated before indexing.
	/// </summary>
	public AudioData[] fxAudioArray;			// array containing all the audio data for the sfx
	public AudioData[] ambientAudioArray;		// array containing all the audio data for the ambient sounds
	public AudioData[] songAudioArray;			// array containing all the audio data for the songs
}
