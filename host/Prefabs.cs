// The prefabs that the missing .prefab files would hold, as Resources.Load finds them.
using System;
using System.Collections.Generic;
using System.Text.Json;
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
    }
}

// The battle's prefabs and assets: the player and the enemy with their bone chains, meshes, animator and
// state components, the cameras, the HUD markers, the hit effects and weapon trails, the debug win button
// and the enemy material definitions. Also the engine's part of the missing animation clips: the events
// and lengths that AnimationEventsInfo lists for each clip, and the exit of a one-shot clip.
public static partial class Prefabs
{
    public const string PlayerPath = "Battle/Player";
    public const string CamerasPath = "Battle/Cameras";

    static readonly string[] PlayerStates = { "Arriving", "Attention", "Attack", "Defense", "Counter", "Stealth", "Hidden", "ThrowingGrenade", "Revealing", "Run", "Victory", "Defeat", "Dead" };
    static readonly string[] EnemyStates = { "Pose", "Attention", "Watch", "Defense", "Attack", "Distraction", "Cough", "ExplosionDamage", "ExplosionToxic", "Joining", "Dead" };

    static void RegisterBattle()
    {
        RegisterClips();
        Engine.RegisterAsset(PlayerPath, () => Character("Player", true));
        Engine.RegisterAsset("NV_Characters/Enemies/Prefabs/Thug", () => Character("Thug", false));
        Engine.RegisterAsset(CamerasPath, Cameras);
        Engine.RegisterAsset("BlackPanel", () => new GameObject("BlackPanel"));
        Engine.RegisterAsset("Prefabs/HUD/SelectedEnemy", () =>
        {
            var go = new GameObject("SelectedEnemy");
            Scenes.Obj("Ring", go, typeof(RageSpline));
            return go;
        });
        Engine.RegisterAsset("Prefabs/HUD/RageIndicator", () =>
        {
            var go = new GameObject("RageIndicator");
            go.AddComponent<RageIndicator>();
            Scenes.Obj("Mark", go, typeof(MeshRenderer));
            return go;
        });
        foreach (string size in new[] { "SMALL", "BIG" })
        {
            string name = "Attack_Collision_" + size;
            Engine.RegisterAsset("NV_Characters/Weapons/Particles/" + name, () =>
            {
                var go = new GameObject(name);
                go.AddComponent<CollisionSprite>();
                Scenes.Obj("Spark", go, typeof(RageSpline));
                return go;
            });
        }
        Engine.RegisterAsset("NV_Characters/Weapons/Particles/Attack_Collision_GUN", () =>
        {
            var go = new GameObject("Attack_Collision_GUN");
            go.AddComponent<ParticleSystem>();
            return go;
        });
        foreach (string kind in new[] { "Fist", "Kick", "BL", "BS", "SL", "SS" })
        {
            string name = kind + "Trail";
            Engine.RegisterAsset("NV_Characters/Weapons/Particles/" + name, () =>
            {
                var go = new GameObject(name);
                Scenes.Obj("Trail", go, typeof(TrailRenderer)).GetComponent<TrailRenderer>().time = 0.2f;
                return go;
            });
        }
        Engine.RegisterAsset("NV_Characters/Weapons/Particles/HGTrail", () =>
        {
            var go = new GameObject("HGTrail");
            go.AddComponent<ParticleSystem>();
            Scenes.Obj("Bullet", go, typeof(Bala_MoveForward), typeof(TrailRenderer));
            return go;
        });
        Engine.RegisterAsset("KillTheFuckinVatosButton", () =>
        {
            var go = new GameObject("KillTheFuckinVatosButton");
            go.AddComponent<BoxCollider>();
            go.AddComponent<UISprite>();
            go.AddComponent<KillTheFuckinVatos>();
            Scenes.Label("Label", go, "KILL THEM ALL");
            return go;
        });
        Engine.RegisterAsset("EnemyMaterialDefs", () =>
        {
            var storage = ScriptableObject.CreateInstance<EnemyMaterialDefStorage>();
            storage.definitions = new[]
            {
                new EnemyMaterialDef
                {
                    name = "thug_a", baseEnemyId = "thug", variationId = "a", mainTexture = "thug_a", alphaTexture = "thug_a_mask",
                    beardTexture = "---", hairObj = "---", beardObj = "---", enemyPrefab = "Thug",
                    chestColor = new Color(0.6f, 0.1f, 0.1f), bottomColor = new Color(0.2f, 0.2f, 0.3f)
                }
            };
            return storage;
        });
    }

    // A character rig: the bones the game attaches weapons, hair and grenades to, the meshes, the
    // animator (with the clip exits), the agent and its steering, the player's animator manager (the
    // game adds the enemy's) and the state components of its state file, disabled until entered.
    static GameObject Character(string name, bool player)
    {
        var go = new GameObject(name);
        GameObject hips = Scenes.Obj("Hips", Scenes.Obj("Root", go));
        GameObject spine = Scenes.Obj("Spine3", Scenes.Obj("Spine2", Scenes.Obj("Spine1", Scenes.Obj("Spine", hips))));
        foreach (string side in new[] { "Left", "Right" })
        {
            Scenes.Obj(side + "Hand", Scenes.Obj(side + "ForeArm", Scenes.Obj(side + "Arm", Scenes.Obj(side + "Shoulder", spine))));
            Scenes.Obj(side + "Foot", Scenes.Obj(side + "Leg", Scenes.Obj(side + "UpLeg", hips)));
        }
        Scenes.Obj("Head", Scenes.Obj("Neck", spine));

        Material skin = new Material(Shader.Find("Toon")) { name = name + "_Skin" };
        SkinnedMeshRenderer mesh = Scenes.Obj(player ? "FBX_NV_Hero_Mesh" : "FBX_Enemy_Mesh", go).AddComponent<SkinnedMeshRenderer>();
        mesh.sharedMaterial = skin;
        mesh.sharedMaterials = new[] { skin, new Material(skin) };
        Scenes.Obj("FBX_ShadowPlane", go, typeof(MeshRenderer));

        go.AddComponent<Animator>();
        go.AddComponent<ClipExit>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Steering>();
        if (player) go.AddComponent<AnimatorManager>();
        foreach (string state in player ? PlayerStates : EnemyStates)
            ((Behaviour)go.AddComponent(Type.GetType(state + ", Game", true))).enabled = false;
        if (player) Grenade(go);
        return go;
    }

    // The grenade the player throws (GrenadeManager clones it): its mesh, collider, body and the trail
    // and blast particles of each kind.
    static void Grenade(GameObject player)
    {
        GameObject grenade = Scenes.Obj("W_Grenade", player, typeof(SphereCollider));
        Rigidbody body = grenade.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        Scenes.Obj("Mesh", grenade, typeof(SkinnedMeshRenderer));
        foreach (string kind in new[] { "Explosive", "Toxic", "Distraction" })
            for (int i = 0; i < 2; i++)
                Scenes.Obj("Grenade_" + kind + "_" + i, grenade, typeof(ParticleSystem));
        grenade.AddComponent<Grenade>();
        grenade.AddComponent<GrenadeFlight>();
    }

    // The camera pivots each character carries (CharacterGameCamera).
    static GameObject Cameras()
    {
        var go = new GameObject("Cameras");
        var pivots = new Dictionary<string, Vector3>
        {
            { "Camera_Action1", new Vector3(1.5f, 1.6f, 1.5f) }, { "Camera_Escape", new Vector3(0f, 1.7f, 4f) },
            { "Camera_Feet", new Vector3(0.5f, 0.3f, 1.5f) }, { "Camera_Front", new Vector3(0f, 1.6f, 2.5f) },
            { "Camera_OTS", new Vector3(0.6f, 1.8f, -1.5f) }
        };
        for (int i = 1; i <= 4; i++) pivots["Camera_Victory" + i] = new Vector3(0f, 1.6f, 3f);
        for (int i = 1; i <= 3; i++) pivots["Camera_Defeat" + i] = new Vector3(0f, 2.5f, 2f);
        foreach (var pivot in pivots) Scenes.Obj(pivot.Key, go).transform.localPosition = pivot.Value;
        return go;
    }

    // The clips' events and lengths: AnimationEventsInfo lists, for each clip (named as its state), the
    // time of each event it sends and, for a one-shot clip, its "length".
    static void RegisterClips()
    {
        var text = (TextAsset)Resources.Load("AnimationEventsInfo", typeof(TextAsset));
        ClipExit.OneShots.Clear();
        using (JsonDocument doc = JsonDocument.Parse(text.text))
        {
            foreach (JsonElement entry in doc.RootElement.EnumerateArray())
                foreach (JsonProperty clip in entry.EnumerateObject())
                {
                    var events = new List<KeyValuePair<float, string>>();
                    foreach (JsonProperty e in clip.Value.EnumerateObject())
                    {
                        if (e.Name != "length") events.Add(new KeyValuePair<float, string>(e.Value.GetSingle(), e.Name));
                        else { Animator.ClipLengths[clip.Name] = e.Value.GetSingle(); ClipExit.OneShots.Add(clip.Name); }
                    }
                    Animator.ClipEvents[clip.Name] = events;
                }
        }
    }
}

// The exit transition of the missing animator controller: a one-shot clip (one with a length in
// AnimationEventsInfo) goes back, when it ends, to the state it was started from.
public class ClipExit : MonoBehaviour
{
    public static readonly HashSet<string> OneShots = new HashSet<string>();
    Animator animator;
    int home;

    void LateUpdate()
    {
        if (animator == null) animator = GetComponent<Animator>();
        AnimationInfo[] clips = animator.GetCurrentAnimationClipState(0);
        if (clips.Length == 0) return;
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        if (!OneShots.Contains(clips[0].clip.name)) home = info.nameHash;
        else if (info.normalizedTime >= 1f && home != 0) animator.Play(home, 0, 0f);
    }
}

// The physics of a thrown grenade: it flies to its target and lands on the ground there, where the
// ground's trigger (OnTriggerEnter) arms its fuse.
public class GrenadeFlight : MonoBehaviour
{
    const float FlightTime = 1f;
    Rigidbody body;
    float flying = -1f;
    Vector3 from;

    void Update()
    {
        if (body == null) body = GetComponent<Rigidbody>();
        if (body.isKinematic || !body.useGravity || transform.parent != null) { flying = -1f; return; }
        Grenade grenade = GetComponent<Grenade>();
        if (flying < 0f) { flying = 0f; from = transform.position; }
        if (flying >= FlightTime) return;
        flying += Time.deltaTime;
        transform.position = Vector3.Lerp(from, grenade.target, Mathf.Clamp01(flying / FlightTime));
        if (flying < FlightTime) return;
        GameObject ground = GameObject.Find("Ground");
        if (ground != null) gameObject.SendMessage("OnTriggerEnter", ground.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }
}

// The store prefabs: a catalogue tile (Prefabs/Store/CatalogItem for the outfit, CatalogWeapon for
// weapons) with the children CatalogItem looks up beside its icon.
public static partial class Prefabs
{
    static void RegisterStores()
    {
        Engine.RegisterAsset("Prefabs/Store/CatalogItem", () => CatalogTile("CatalogItem"));
        Engine.RegisterAsset("Prefabs/Store/CatalogWeapon", () => CatalogTile("CatalogWeapon"));
    }

    static GameObject CatalogTile(string name)
    {
        var tile = new GameObject(name);
        var icon = new GameObject("ItemIcon");
        icon.transform.parent = tile.transform;
        icon.AddComponent<UISprite>();
        icon.AddComponent<BoxCollider>();
        icon.AddComponent<UIDragScrollView>();
        CatalogItem item = icon.AddComponent<CatalogItem>();
        item.Textureinside = icon.transform;
        foreach (string child in new[] { "Label", "SaleLabel", "OwnedIcon", "AugmentGrey" })
        {
            var go = new GameObject(child);
            go.transform.parent = tile.transform;
            if (child.EndsWith("Label")) go.AddComponent<UILabel>(); else go.AddComponent<UISprite>();
        }
        item.SaleLabel = tile.transform.Find("SaleLabel").GetComponent<UILabel>();
        item.AugmentGrey = tile.transform.Find("AugmentGrey").gameObject;
        return tile;
    }
}
