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
        try { DebugRun(); }
        finally { System.IO.File.WriteAllLines("/tmp/h4-debug.txt", Log.Concat(new[] { "STATE " + State })); }
    }

    void DebugRun()
    {
        StartBattle();
        string last = null;
        for (int step = 0; step < 400 && Application.loadedLevelName == Scenes.Environment; step++)
        {
            if (step % 20 == 0) { Log.Add("step " + step + " ts " + Time.timeScale + " energy " + GameManager.s_current.m_panelsManager.m_CurrentEnergy); var sw = new System.IO.StringWriter(); var old = System.Console.Out; System.Console.SetOut(sw); Program.Show(""); System.Console.SetOut(old); Log.Add(sw.ToString()); var pm = GameManager.s_current.m_panelsManager; Log.Add("enemyWin " + pm.m_EnemyWindow.activeSelf + " atkWin " + pm.m_AttackWindow.activeSelf + " active " + GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies.Count + " joining " + GameManager.s_current.m_BattleActions.m_enemiesManager.m_joiningEnemies.Count); }
            if (State != last) { last = State; Log.Add("== " + State + " t=" + Time.time + " hp " + Player.CurrentHealth + " enemy " + string.Join(",", Object.FindObjectsOfType<GameEnemy>().Select(e => e.name + ":" + e.GetComponent<NVCharacterBehaviour>().m_health))); }
            if (GameObject.Find("TutoNext") != null) Cmd("click TutoNext");
            else if (GameObject.Find("SwipeDefense/TutoExp") != null) Cmd("click SwipeDefense/TutoExp");
            else if (GameObject.Find("Arrow") != null)
            {
                Vector3 up = GameObject.Find("Arrow").transform.parent.up;
                Cmd("send Arrow OnDrag " + up.x * 100 + "," + up.y * 100);
            }
            else if (GameObject.Find("EnemyFrame1/Choose") != null) Cmd("click EnemyFrame1/Choose");
            else if (GameObject.Find("ChooseAttack/Go") != null)
            {
                var hinted = Object.FindObjectsOfType<WeaponInfoPuzzle>().Where(b => b.m_SpriteDragTuto.activeSelf).FirstOrDefault();
                var block = Object.FindObjectsOfType<WeaponInfoPuzzle>().Where(b => b.m_PointsUse != 0 && b.gameObject.activeInHierarchy && b.m_uiDrag.enabled).FirstOrDefault();
                if (hinted != null) Cmd("send Block" + hinted.PosInRow + " OnDrag " + (hinted.m_SpriteDragTuto.transform.localScale.x > 0 ? "-200,0" : "100,0"));
                else if (block != null && !Object.FindObjectOfType<ChooseAttackPuzzle>().isTuto) Cmd("send Block" + block.PosInRow + " OnDrag -200,0");
                else Cmd("click ChooseAttack/Go");
            }
            else foreach (string o in new[] { "Option_Attack", "Option_Go", "Option_Exit" }) if (Ready(o)) { Cmd("click " + o); break; }
            Cmd("wait 0.5");
        }
        Log.Add("END level " + Application.loadedLevelName + " hp " + Player.CurrentHealth);
    }
}
