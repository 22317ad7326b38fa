// The scenes that the missing .unity files would hold: for each, only the objects, components and
// inspector values that the game's scripts look up or need to run.
using System;
using UnityEngine;

public static partial class Scenes
{
    public const string First = "scn_Splash";

    // Build order: the index is what OnLevelWasLoaded receives (scn_MainMenu is 1, OptionsMenu.cs).
    public static void Register()
    {
        Engine.RegisterScene(First, Splash);
        RegisterMainMenu();
        Engine.RegisterScene("scn_empty", Empty);
        RegisterLair();
        RegisterCity();
        RegisterComics();
        RegisterBattle();
        RegisterStores();
    }

    static partial void RegisterMainMenu();
    static partial void RegisterLair();
    static partial void RegisterCity();
    static partial void RegisterComics();
    static partial void RegisterBattle();
    static partial void RegisterStores();

    // A new object under parent (or at the root), with the given components added.
    public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    // A label child named name with the given text.
    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static void Splash()
    {
        GameObject plugins = Obj("LorlabexPlugins");
        LorlabexPlugins lorlabex = Add<LorlabexPlugins>(plugins);
        lorlabex.CurrencyToGiveAfterVideo = 10;
        lorlabex.AFTER_VIDEO_VUNGLE_POPUP = Obj("AfterVideoPopup", plugins);
        Add<LabelLanguageSetter>(Label("Label", Obj("Box", lorlabex.AFTER_VIDEO_VUNGLE_POPUP)).gameObject);
        lorlabex.AFTER_VIDEO_VUNGLE_POPUP.SetActive(false);
        GameObject splash = Obj("Splash");
        PlayVideo video = Add<PlayVideo>(splash);
        video.SplashTexture = Add<UITexture>(Obj("SplashTexture", splash));
        video.NVSplash = Obj("NVSplash", splash);
        video.NVSplash.SetActive(false);
        video.LarvaLogo = Obj("LarvaLogo", splash);
        ChangeSceneOnTimer timer = Add<ChangeSceneOnTimer>(Obj("SceneTimer"));
        timer.DestinationScene = "scn_MainMenu";
    }

    static void Empty()
    {
        GameObject root = Obj("EmptySceneObj");
        EmptyScene empty = Add<EmptyScene>(root);
        empty.LoadingScreen = Obj("LoadingScreen", root);
        Add<UITexture>(empty.LoadingScreen);
        Add<Camera>(Obj("Camera", empty.LoadingScreen));
    }
}
