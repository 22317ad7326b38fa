// Story comics, the comic gallery and the credits, through the host's comic page scenes,
// scn_ComicViewer and scn_Credits.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the main menu, then either reaches a comic page through the game or loads one by
/// name with the load command; a page ends when its panels run out or on SkipComic, and where it
/// hands on depends on how it was reached.
/// </summary>
public class ComicTests : HostTest
{
    [Fact]
    public void TheFirstConfrontationsComicPlaysThroughToTheBattlesLoading()
    {
        Boot();
        // On a fresh save NEW_GAME leads straight into the first comic page, and reaching that
        // page marks comic 1 as unlocked for the gallery.
        Cmd("click NEW_GAME");
        Cmd("wait 1");
        Assert.Equal("ch1_comic1.1", Application.loadedLevelName);
        Assert.Equal("Another night in this city.", LabelAt("comic1_text1/Label").text);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedComics1"));

        // The panels run on their own: 1.5 s each, then the page turns.
        Cmd("wait 3.5");
        // After 4.5 s of game time in all, the second page is loaded and its turn is still under
        // way, since the ComicPageTurn object is still present.
        Assert.Equal("ch1_comic1.2", Application.loadedLevelName);
        Assert.True(GameObject.Find("ComicPageTurn") != null);
        Cmd("wait 0.5");
        Assert.Equal("Someone has to stop them.", LabelAt("comic1_text2/Label").text);
        Cmd("wait 3.5");
        // The second page's end hands on to the battle's loading. By then the audio group has
        // switched to battle and the page-turn object is gone.
        Assert.NotEqual("ch1_comic1.2", Application.loadedLevelName);
        Assert.Equal("battle", AudioManager.GetInstance().currentGroup);
        Assert.True(GameObject.Find("ComicPageTurn") == null);
    }

    [Fact]
    public void PanelsAdvanceAndGoBackByInputAndSkipLeavesThePage()
    {
        Boot();
        Cmd("load ch1_comic1.1");
        // The short wait lets the loaded page start before any tap is sent.
        Cmd("wait 0.1");
        Cmd("click NextPanel");
        // A step forward is seen through the first caption leaving the scene, and a step back
        // brings it again.
        Assert.True(GameObject.Find("comic1_text1") == null);
        Cmd("click BackPanel");
        Assert.True(GameObject.Find("comic1_text1") != null);

        Cmd("click SkipComic");
        Cmd("wait 0.5");
        Assert.Equal("ch1_comic1.2", Application.loadedLevelName);
        // Right after a page turn the panels wait a second, and taps are ignored.
        Cmd("click NextPanel");
        // Tapped within that second, NextPanel changes nothing, and 1.2 s later the caption
        // appears on its own.
        Assert.True(GameObject.Find("comic1_text2") == null);
        Cmd("wait 1.2");
        Assert.True(GameObject.Find("comic1_text2") != null);
        Cmd("click SkipComic");
        Cmd("wait 0.5");
        // A page loaded by name, outside the mission flow, ends in the city view once it is
        // skipped through.
        Assert.Equal("scn_Cityview", Application.loadedLevelName);
        NoExceptions();
    }

    [Theory]
    [InlineData(false, "scn_Cityview")]
    [InlineData(true, "scn_Credits")]
    public void AComicOutsideTheMissionFlowEndsInTheCreditsOnceTheLastMissionIsFinished(bool finished, string end)
    {
        Boot();
        // The key is written exactly as CityTests writes it, trailing space included. Its value
        // alone picks the comic's end scene.
        PlayerPrefs.SetInt("mission_2_FINISHED ", finished ? 1 : 0);
        Cmd("load ch1_comic1.1");
        Cmd("click SkipComic");
        Cmd("wait 0.5");
        Cmd("click SkipComic");
        Cmd("wait 0.5");
        Assert.Equal(end, Application.loadedLevelName);
        // The end scene also sets the audio group: menu for the credits and city for the city
        // view.
        Assert.Equal(finished ? "menu" : "city", AudioManager.GetInstance().currentGroup);
        NoExceptions();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheGalleryFromTheLairOpensOnlyUnlockedComicsAndTheyReturnToIt(bool seen)
    {
        // A guest save with mission 1 and the lair tutorial done; the first comic was played or not.
        Boot();
        PlayerPrefs.SetString("LocalGame", "LocalGame");
        for (int c = 0; c < 3; c++) PlayerPrefs.SetInt("mission_1_" + c, 1);
        PlayerPrefs.SetInt("tutorialpart", 5);
        PlayerPrefs.SetInt("unlockedComics1", seen ? 1 : 0);
        Restart();
        Cmd("click NEW_GAME");
        // Guest play from NEW_GAME reaches the lair, where this tutorial part shows ComicsButton.
        Cmd("wait 2");
        Cmd("click ComicsButton");
        Cmd("wait 1");
        Assert.Equal("scn_ComicViewer", Application.loadedLevelName);
        Assert.Equal("The First Night", LabelAt("comic1/Button/Label").text);
        // The lock over the button is shown exactly when the comic was never played.
        Assert.Equal(!seen, GameObject.Find("comic1/Lock") != null);

        Cmd("click comic1/Button");
        Cmd("wait 0.5");
        Assert.Equal(seen ? "ch1_comic1.1" : "scn_ComicViewer", Application.loadedLevelName);
        // A locked comic leaves the gallery loaded, so there is nothing to skip.
        if (!seen) return;
        Cmd("click SkipComic");
        Cmd("wait 0.5");
        Cmd("click SkipComic");
        Cmd("wait 0.5");
        // When it is started from the gallery, the same two skips return to the gallery rather
        // than to the city view.
        Assert.Equal("scn_ComicViewer", Application.loadedLevelName);
        NoExceptions();
    }

    [Fact]
    public void TheCreditsScrollPauseOnPressFollowADragAndLoop()
    {
        Boot();
        Cmd("load scn_Credits");
        Transform labels = GameObject.Find("Labels").transform;
        float start = labels.localPosition.y;
        Cmd("wait 1");
        // One second of scrolling raises the labels by 35 to 45 units.
        Assert.InRange(labels.localPosition.y, start + 35f, start + 45f);

        Cmd("send CreditsBox OnPress true");
        float held = labels.localPosition.y;
        Cmd("wait 1");
        // While the box is pressed the scroll stops entirely, so a further second leaves the
        // height unchanged.
        Assert.Equal(held, labels.localPosition.y);
        Cmd("send CreditsBox OnDrag 0,-30");
        // A drag moves the text by exactly its vertical delta, which is 30 units down here.
        Assert.Equal(held - 30f, labels.localPosition.y);
        Cmd("send CreditsBox OnPress false");

        // Past the top the text starts again from the bottom.
        Cmd("wait 19.5");
        // By this point the text is high enough that the next second carries it past the top.
        Assert.True(labels.localPosition.y > 380f);
        Cmd("wait 1");
        Assert.True(labels.localPosition.y < -300f);
        NoExceptions();
    }
}
