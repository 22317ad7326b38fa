// What the tests share: a fresh player on a temporary save folder, started as the host starts it,
// and the host's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected readonly System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

    protected HostTest()
    {
        Engine.Output = Log.Add;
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
        Program.Start(SaveDir);
        Engine.Run(6f);
    }

    protected void Cmd(string line) { Program.Run(line); }

    protected static UILabel LabelAt(string path) { return GameObject.Find(path).GetComponent<UILabel>(); }

    protected void NoExceptions() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Take(3))); }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
