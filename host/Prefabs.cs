// The prefabs that the missing .prefab files would hold, as Resources.Load finds them.
using UnityEngine;

public static partial class Prefabs
{
    public static void Register()
    {
        Engine.RegisterAsset("SoundManager", () =>
        {
            var go = new GameObject("SoundManager");
            go.AddComponent<AudioSource>();
            go.AddComponent<AudioListener>();
            go.AddComponent<AudioManager>();
            return go;
        });
        Engine.RegisterAsset("RequestManager", () =>
        {
            var go = new GameObject("RequestManager");
            go.AddComponent<RequestManager>();
            return go;
        });
        RegisterBattle();
        RegisterStores();
        RegisterCity();
    }

    static partial void RegisterBattle();
    static partial void RegisterStores();
    static partial void RegisterCity();
}
