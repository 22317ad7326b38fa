// The game's language pack, read from src/Resources through the engine's Resources (job 9).
using UnityEngine;
using Xunit;

public class LanguageTests : HostTest
{
    [Fact]
    public void EnglishPackLoadsFromResourcesAndUnknownKeysFallBack()
    {
        Engine.Reset(SaveDir);
        LanguageManager.LoadLanguage(Application.systemLanguage.ToString());

        Assert.Equal("English", LanguageManager.CurrentLanguage);
        Assert.Equal("Accept", LanguageManager.GetText("Facebook_Accept"));
        Assert.Equal("NO KEY", LanguageManager.GetText("no_such_key"));
        Assert.Equal("Battle_Dyn", LanguageManager.GetLabel("battle_hit_Evade"));
    }
}
