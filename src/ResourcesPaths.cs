/// <summary>
/// Collects folder paths for character parts, enemies, weapons, scenes, editor prefabs and loading
/// textures as constants, grouped by editor and game use.
/// </summary>
public class ResourcesPaths
{

	//Debug
	public const string PATH_DEBUG_HUD 				= "Assets/Game/Prefabs/DebugHUD/";

	//Editor
	public const string PATH_EDITOR_BODYTEXTURES 	= "Resources/NV_Characters/Player/Texture/";
	/// <summary>
	/// Editor paths here start with "Resources/" and end in a slash, so a file name is appended
	/// directly; each has a game path below without that prefix.
	/// </summary>
	public const string PATH_EDITOR_HAIR 			= "Resources/NV_Characters/Head/Hair/";
	public const string PATH_EDITOR_HELMETS 		= "Resources/NV_Characters/Head/Helmet/";
	public const string PATH_EDITOR_BEARD 			= "Resources/NV_Characters/Head/Beard/";
	public const string PATH_EDITOR_GLASSES 		= "Resources/NV_Characters/Head/Glasses/";
	public const string PATH_EDITOR_EARRINGS 		= "Resources/NV_Characters/Head/Earrings/";
	/// <summary>
	/// Same folder as PATH_EDITOR_BODYTEXTURES.
	/// </summary>
	public const string PATH_EDITOR_SKIN 			= "Resources/NV_Characters/Player/Texture/";
	public const string PATH_EDITOR_MOUTH 			= "Resources/NV_Characters/Head/Mouth/";
	public const string PATH_EDITOR_WEAPONS 		= "Resources/NV_Characters/Weapons/";

	//Editor enemies Test
	public const string PATH_EDITOR_ENEMIES_PREFABS		= "Resources/NV_Characters/Enemies/Prefabs/";
	public const string PATH_EDITOR_ENEMIES_TEXTURES 	= "Resources/NV_Characters/Enemies/Textures/";
	/// <summary>
	/// Alphas and colour masks point to the same ColorMasks folder.
	/// </summary>
	public const string PATH_EDITOR_ENEMIES_ALPHAS 		= "Resources/NV_Characters/Enemies/Textures/ColorMasks/";
	public const string PATH_EDITOR_ENEMIES_COLORMASKS 	= "Resources/NV_Characters/Enemies/Textures/ColorMasks/";

	//Editor Loader
	public const string PATH_EDITOR_SCENES			= "Game/Scenes/Escenarios/_Scenes/";
	/// <summary>
	/// These two have no trailing slash, so callers must add a separator before a name.
	/// </summary>
	public const string PATH_EDITOR_COMIC_SCENES	= "Game/Scenes/ComicStory";
	public const string PATH_EDITOR_PANEL_FILES 	= "Resources/Panels";

	//Editor Camera & Cameraman (Camera & Character path must be different due to the duplicated files during the resources recover "SynchronicPath Method")
	public const string PATH_EDITOR_CAMERAS 		= "Assets/LarvaEditors/CamerasEditor/Prefabs/_Cameras";
	/// <summary>
	/// Camera and blob paths start at "Assets/" and have no trailing slash.
	/// </summary>
	public const string PATH_EDITOR_MAINCAMERA 		= "Assets/LarvaEditors/CamerasEditor/Prefabs/MainCamera";
	public const string PATH_EDITOR_BLOB 			= "Assets/LarvaEditors/CamerasEditor/Prefabs/Blob";

	public const string PATH_EDITOR_CHARACTER_PLAYERTEST		= "Assets/LarvaEditors/CamerasEditor/Prefabs/NVHero_CamerasEditor";
	public const string PATH_EDITOR_CHARACTER_PLAYERFUGATEST	= "Assets/LarvaEditors/CamerasEditor/Prefabs/_CharacterFuga";
	/// <summary>
	/// Unlike the other camera-editor entries, this one sits under Assets/Resources.
	/// </summary>
	public const string PATH_EDITOR_CHARACTER_CAMERAS 			= "Assets/Resources/NV_Characters/Cameras/CamerasSet";

	public const string PATH_EDITOR_CHARACTER_ENEMYTEST 	= "Assets/LarvaEditors/CamerasEditor/Prefabs/E_Exconvict_M04_editor";

	//Game
	public const string PATH_BODYTEXTURES 		= "NV_Characters/Player/Texture/";
	/// <summary>
	/// Game paths drop the leading "Resources/" of their editor counterparts and keep the trailing
	/// slash.
	/// </summary>
	public const string PATH_HAIR 				= "NV_Characters/Head/Hair/";
	public const string PATH_HELMETS 			= "NV_Characters/Head/Helmet/";
	public const string PATH_BEARD 				= "NV_Characters/Head/Beard/";
	public const string PATH_GLASSES 			= "NV_Characters/Head/Glasses/";
	public const string PATH_EARRINGS 			= "NV_Characters/Head/Earrings/";
	/// <summary>
	/// Same folder as PATH_BODYTEXTURES.
	/// </summary>
	public const string PATH_SKIN 				= "NV_Characters/Player/Texture/";
	public const string PATH_MOUTH 				= "NV_Characters/Head/Mouth/";
	public const string PATH_WEAPONS 			= "NV_Characters/Weapons/";


	//Game Enemies & Aids
	public const string PATH_ENEMIES_COLORMASKS 	= "NV_Characters/Enemies/Textures/ColorMasks/";
	/// <summary>
	/// Root of the character folders; the specific enemy folders lie below it.
	/// </summary>
	public const string PATH_ENEMIES_RESOURCES 		= "NV_Characters/";
	public const string PATH_ENEMIES_PREFABS 		= "NV_Characters/Enemies/Prefabs/";
	public const string PATH_ENEMIES_TEXTURES 		= "NV_Characters/Enemies/Textures/";
	/// <summary>
	/// Same ColorMasks folder as PATH_ENEMIES_COLORMASKS.
	/// </summary>
	public const string PATH_ENEMIES_ALPHAS 		= "NV_Characters/Enemies/Textures/ColorMasks/";
	public const string PATH_ENEMIES_BEARD_TEXTRS 	= "NV_Characters/Head/Beard/";
	/// <summary>
	/// Points at NV_Characters/Hair/, not the Head/Hair/ folder of PATH_HAIR.
	/// </summary>
	public const string PATH_ENEMIES_BEARD_OBJS 	= "NV_Characters/Hair/";
	/// <summary>
	/// HUD prefabs and loading textures lie outside NV_Characters.
	/// </summary>
	public const string PATH_ENEMIES_HUD			= "Prefabs/HUD/";

	//Weapons Trails
	public const string PATH_WEAPONS_TRAILS 		= "NV_Characters/Weapons/Particles/";

	//Loading Textures
	public const string PATH_LOADING_TEXTURES 		= "LoadingTextures/";
}
