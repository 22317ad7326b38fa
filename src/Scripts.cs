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
	SUCCESFUL_DEFENSE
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
internal class it{

}

public delegate void ChangeItem(int ID,string category);
public delegate void ChangeCategory(string Category);
public delegate void BuyItem(int ID,string category);
public delegate void EquipItem(int ID);
public delegate void BuyTool(int ToolID);
public delegate void BuyConsumable(Consumable Item);
public delegate void FilterCatalog(FilterCatalogObjects.filters filterType);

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
