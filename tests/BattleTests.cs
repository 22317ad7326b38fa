// The confrontation (issue 9): a guest game's first fight from the main menu, through the host's
// scn_LoadScene, the street and scn_Managers: choosing the enemy, the attack puzzle and its hit, the
// enemy's attack and the swipe defence, items and grenades, waves, victory, defeat and the way out.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : HostTest
{
    // A guest game from the main menu into mission 1's first fight (its opening comic skipped), up to
    // the state the battle waits in.
    void StartBattle()
    {
        Boot();
        var init = GameObject.Find("InitData").GetComponent<InitData>();
        if (init.NumberOfTutorialBlock.Count < 5) Scenes.AddTutorialBlocks(init.TypeOfTutorialBlock, init.NumberOfTutorialBlock);
        Cmd("click SignUp_Button");
        Cmd("wait 5");
        Cmd("click SkipComic");
        bool ok = Until(() => State == "Action_Arrive" && Ready("Option_Go"), 10f);
        if (!ok) System.IO.File.WriteAllLines("/tmp/h4-debug.txt", Log.Concat(new[] { "STATE " + State + " level " + Application.loadedLevelName }));
        Assert.True(ok);
    }

    // An option, block or arrow that takes touches now.
    static bool Ready(string alias)
    {
        GameObject go = GameObject.Find(alias);
        return go != null && go.transform.parent.GetComponent<Collider>().enabled;
    }

    static string State { get { return GameManager.s_current == null ? null : GameManager.s_current.m_currState; } }

    // Runs frames until the condition holds, for at most the given game time.
    static bool Until(System.Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += Engine.FrameTime) Engine.Frame();
        return done();
    }

    [Fact]
    public void Debug()
    {
        StartBattle();
        Cmd("click Option_Go");
        Assert.True(Until(() => Ready("Option_Attack"), 5f));
        Cmd("click Option_Attack");
        Cmd("wait 3");
        Cmd("click EnemyFrame1/Choose");
        Cmd("wait 4");
        Cmd("click TutoNext");
        Cmd("click TutoNext");
        Cmd("send Block6 OnDrag -200,0");
        Cmd("wait 2");
        Cmd("click Go");
        Assert.True(Until(() => State == "Action_Defend", 10f));
        Cmd("wait 3");
        foreach (OptionBox o in Object.FindObjectsOfType<OptionBox>())
            Log.Add("OPT " + o.m_eventName + " " + o.m_OptionBoxType + " collider " + o.GetComponent<Collider>().enabled + " tuto " + o.TutoDeactive);
        System.IO.File.WriteAllLines("/tmp/h4-debug.txt", Log);
    }
}
