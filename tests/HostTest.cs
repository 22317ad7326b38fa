// What the tests share: a fresh player on a temporary save folder, started as the host starts it,
// and the host's typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Parse;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
    // The test's folder: the save folder in it, and beside that the Parse server's folder.
    protected readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected string SaveDir;
    protected readonly System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

    protected HostTest()
    {
        SaveDir = Path.Combine(Root, "save");
        Engine.Output = Log.Add;
        FreshProcess();
    }

    static Dictionary<FieldInfo, object> initialStatics;

    // The game's static fields as a new process of the host has them: taken before the first test,
    // put back before each one (collections as fresh copies).
    static void FreshProcess()
    {
        bool first = initialStatics == null;
        if (first) initialStatics = new Dictionary<FieldInfo, object>();
        foreach (Type type in new[] { typeof(GameSettingsManager).Assembly, typeof(UICamera).Assembly }.SelectMany(a => a.GetTypes()))
        {
            if (type.IsGenericTypeDefinition || type.Namespace == "UnityEngine") continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                try
                {
                    if (first) initialStatics[f] = Copy(f.GetValue(null));
                    else if (initialStatics.ContainsKey(f)) f.SetValue(null, Copy(initialStatics[f]));
                }
                catch (TypeInitializationException) { }
            }
        }
        // The stand-in services start as a new process has them: no Facebook session, the server read anew.
        FB.Logout();
        FB.SentRequests.Clear();
        FB.TestLikedPages.Clear();
        FB.TestRequests.Clear();
        ParseStore.Reset();
        UnityEngine.Random.seed = 1;
    }

    static object Copy(object v)
    {
        if (v is Array) return ((Array)v).Clone();
        if (v is Hashtable) return new Hashtable((Hashtable)v);
        if (v != null && v.GetType().IsGenericType && (v is IList || v is IDictionary) && v.GetType().GetConstructor(new[] { v.GetType() }) == null)
        {
            object copy = Activator.CreateInstance(v.GetType());
            if (v is IList) foreach (object e in (IList)v) ((IList)copy).Add(e);
            else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy).Add(e.Key, e.Value);
            return copy;
        }
        return v;
    }

    // Boots from the first scene into the main menu, as `dotnet run --project host` does.
    protected void Boot()
    {
        Program.Start(SaveDir);
        Engine.Run(6f);
        Assert.Equal("scn_MainMenu", Application.loadedLevelName);
    }

    // A second run of the host on the same save folder.
    protected void Restart()
    {
        Engine.Quit();
        FreshProcess();
        Program.Start(SaveDir);
        Engine.Run(6f);
    }

    protected void Cmd(string line) { Program.Run(line); }

    protected static UILabel LabelAt(string path) { return GameObject.Find(path).GetComponent<UILabel>(); }

    protected void NoExceptions() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Take(3))); }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
