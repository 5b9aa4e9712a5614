using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Scene
{
    static GameObject Go(string tag, float x = 0, float y = 0)
    {
        var g = new GameObject(tag) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }
    static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

    // A round played to its end: the Ending screen with stars, a bot and a canvas in the scene.
    Ending Round(bool win)
    {
        var st = new GameObject("star");
        st.SetActive(false);
        st.transform.SetParent(ez.ending.menu.transform);
        ez.ending.GStar = ez.ending.menu.AddComponent<GroupUi>();
        ez.ending.GStar.stars = new[] { st };
        ez.ending.Audio_star = ez.ending.menu.AddComponent<AudioSource>();
        ez.ending.SuperStar = ez.ending.destroy_boss = true;
        new GameObject("canvas").AddComponent<Canvas>();
        var bot = new GameObject("botroot");
        new GameObject("bot").transform.SetParent(bot.transform);
        bot.transform.GetChild(0).gameObject.AddComponent<info>().bot = true;
        var cd = new GameObject("cd").AddComponent<CountdownTimer>();
        cd.m_seconds = 12; cd.m_miliseconds = 345;
        ez.score = 100; ez.inpot[0].score = 5; ez.youwin = win;
        ez.finish("test");
        Engine.Step();
        return Object.FindObjectOfType<Ending>();
    }

    [Fact]
    public void Finish_shows_the_Ending_that_totals_awards_keeps_the_best_advances_lights_stars_and_saves()
    {
        Game();
        var e = Round(true);
        Assert.Null(Object.FindObjectOfType<Canvas>());
        Assert.Equal(0, Count("botroot"));
        Engine.Run(2f);
        Assert.Equal("You Win\nLevel 0\nTime 12:345\n12450\n", e.fin_score.text);
        Assert.Equal(new[] { 12450, 1, 12450, 12450 }, new[] { gm.money, gm.inlevel, gm.gemme, gm.lvl[0] });
        Assert.Equal(1, gm.lvl_star[0]);
        Assert.True(e.GStar.stars[0].activeSelf);
        Object.Destroy(gm.gameObject);
        Engine.Step();
        var g2 = Make<GameManager>();
        g2.gameObject.SetActive(true);
        Assert.Same(g2, GameManager.me);
        Assert.Equal(new[] { 12450, 1, 12450, 1 }, new[] { g2.money, g2.inlevel, g2.lvl[0], g2.lvl_star[0] });
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_lost_round_shows_Good_Game_and_the_best_and_Retry_replays_it_in_place_after_1_5_s()
    {
        Game();
        gm.lvl[0] = 20000;
        var unit = new GameObject("unit").AddComponent<info>();
        ez.car = new GameObject("car");
        unit.transform.SetParent(ez.car.transform);
        unit.dead = true;
        var e = Round(false);
        e.restart_level = false; e.reset_score = true;
        ez.invoke_finish = 1;
        e.Retry();
        Assert.True(ez.isfinish);
        Engine.Run(2f);
        Assert.Equal("Good Game\nLevel 0\nTime 12:345\n12450\nBest: 20000", e.fin_score.text);
        Assert.Equal(new[] { 0, 20000, 0 }, new[] { gm.inlevel, gm.lvl[0], gm.lvl_star[0] });
        Assert.False(e.GStar.stars[0].activeSelf);
        e.Retry();
        Engine.Step();
        Assert.NotNull(Object.FindObjectOfType<Canvas>());
        Assert.False(e || ez.isfinish || unit.dead);
        Assert.Equal(new[] { 0, 100 }, new[] { ez.score, (int)unit.life });
        Engine.Run(1f);
        Assert.True(ez.isfinish);
        Assert.NotNull(Object.FindObjectOfType<Ending>());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Retry_after_a_win_loads_the_next_level_and_change_scene_the_Menu_not_before_1_5_s()
    {
        Game();
        var e = Round(true);
        e.Retry(); e.change_scene();
        Assert.Null(Engine.loadedScene);
        Engine.Run(2f);
        e.Retry();
        Assert.Equal("Level1", Engine.loadedScene);
        e.change_scene();
        Assert.Equal("Menu", Engine.loadedScene);
    }

    [Fact]
    public void Timed_round_ends_by_invoke_finish_and_by_a_CountdownTimer_that_runs_out()
    {
        Game();
        ez.invoke_finish = 1;
        var cd = new GameObject("cd").AddComponent<CountdownTimer>();
        cd.m_time = 3;
        Engine.Run(0.9f);
        Assert.False(ez.isfinish);
        Engine.Run(0.2f);
        Assert.True(ez.isfinish);
        Assert.Equal(1, Count("Ending(Clone)"));
        ez.isfinish = false;
        Engine.Run(1.8f);
        Assert.False(ez.isfinish);
        Engine.Run(0.3f);
        Assert.Equal(2, Count("Ending(Clone)"));
        Assert.Equal(0, cd.m_time);
    }

    [Fact]
    public void EndCheck_switches_off_each_passed_checkpoint_and_the_last_finishes_and_End_logs_a_stay()
    {
        Game();
        var p = new GameObject("p") { tag = "Player" };
        var pc = new GameObject("pc").AddComponent<BoxCollider>();
        pc.transform.SetParent(p.transform);
        var a = Make<EndCheck>(); var b = Make<EndCheck>();
        a.gameObject.SetActive(true); b.gameObject.SetActive(true);
        Engine.Step();
        a.SendMessage("OnTriggerEnter", new GameObject().AddComponent<BoxCollider>());
        Assert.True(a.gameObject.activeSelf);
        a.SendMessage("OnTriggerEnter", pc);
        Assert.False(a.gameObject.activeSelf || ez.isfinish);
        b.SendMessage("OnTriggerEnter", pc);
        Assert.True(ez.isfinish);
        var w = new System.IO.StringWriter();
        System.Console.SetOut(w);
        new GameObject().AddComponent<End>().SendMessage("OnTriggerStay", pc);
        Assert.Contains("i'am on", w.ToString());
    }

    [Fact]
    public void AutoEvent_fires_and_spawns_at_a_tagged_spot_again_and_again_until_the_round_ends()
    {
        Game();
        Go("Respawn", 5); Go("Respawn", 9);
        var ae = Make<AutoEvent>();
        int n = 0;
        var o = new AutoEvent.Option { wait = 1, auto = new Vector2(.5f, .5f), tt = Tagg.Respawn, obj = new[] { Engine.Prefab(new GameObject("duck")) }, eve = new UnityEngine.Events.UnityEvent() };
        o.eve.AddListener(() => n++);
        ae.op.Add(o);
        ae.gameObject.SetActive(true);
        Engine.Run(1.4f);
        Assert.Equal(0, n);
        Engine.Run(0.2f);
        Assert.Equal(1, n);
        Assert.Contains(GameObject.Find("duck(Clone)").transform.position.x, new[] { 5f, 9f });
        Engine.Run(0.6f);
        Assert.Equal(2, n);
        Assert.Equal(2, Count("duck(Clone)"));
        ez.finish("x");
        Engine.Run(2f);
        Assert.Equal(2, n);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Fast_Replace_moves_to_a_tagged_spot_on_enable_wait_trigger_OnY_and_Distance()
    {
        Game();
        Go("Respawn", 1); Go("Respawn", 2, 5);
        var root = new GameObject("root");
        var f = Make<Fast_Replace>(null, root);
        f.tt = Tagg.Respawn; f.bylvl = true; gm.inlevel = 3;
        f.gameObject.SetActive(true);
        var at = new Vector3(2, 5, 0);
        Assert.Equal(at, root.transform.position);
        f.OnY = 3;
        root.transform.position = Vector3.down;
        Engine.Step();
        Assert.Equal(at, root.transform.position);
        f.OnY = 0; f.Distance = 10; ez.iam = Go("me", 2, 5);
        root.transform.position = new Vector3(30, 5, 0);
        Engine.Step();
        Assert.Equal(at, root.transform.position);
        root.transform.position = Vector3.one;
        f.SendMessage("OnTriggerEnter", root.AddComponent<BoxCollider>());
        Engine.Step();
        Assert.Equal(Vector3.one, root.transform.position);
        f.OnTrigger = true;
        f.SendMessage("OnTriggerEnter", root.GetComponent<BoxCollider>());
        Assert.Equal(at, root.transform.position);
        var spot = Go("Finish", 4);
        var g = Make<Fast_Replace>(null, root);
        g.tt = Tagg.Finish; g.Enable = g.UseRoot = false; g.destruction_spawn = true; g.wait = 1;
        var rb = g.gameObject.AddComponent<Rigidbody>();
        rb.useGravity = false; rb.velocity = Vector3.up;
        g.gameObject.SetActive(true);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(4, 0, 0), g.transform.position);
        Assert.Equal(Vector3.zero, rb.velocity);
        Assert.False(spot);
        Assert.Empty(Engine.errors);
    }
}
