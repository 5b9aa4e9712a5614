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
}
