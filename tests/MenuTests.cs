using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    static GameObject G(string n, GameObject p = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(n);
        if (p) g.transform.SetParent(p.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }
    static T On<T>(T c) where T : Component { c.gameObject.SetActive(true); return c; }
    static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 0.02f, a + " vs " + b); }
    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
    static void Press(bouton.Do d, bouton.Make m, string n = "x")
    {
        var b = new GameObject(n).AddComponent<bouton>();
        b.doo = d; b.by = m; b.OnPointerDown(null);
    }

    [Fact]
    public void Bouton_forwards_its_press_to_the_Menu_receivers()
    {
        Game();
        gm.perso.Add(new GameManager.stuff { name = "two", cost = 5 });
        Press(bouton.Do.Droite, bouton.Make.stringg);
        Assert.Equal(0, gm.inperso);
        var menu = On(Make<Menu>());
        Press(bouton.Do.Gauche, bouton.Make.stringg);
        Assert.Equal(1, gm.inperso);
        gm.money = 3;
        Press(bouton.Do.Buy, bouton.Make.stringg);
        Engine.Step();
        Assert.False(menu.igot);
        gm.money = 7;
        Press(bouton.Do.Buy, bouton.Make.stringg);
        Press(bouton.Do.Buy, bouton.Make.stringg);
        Engine.Step();
        Assert.True(menu.igot);
        Assert.Equal(2, gm.money);
        Press(bouton.Do.Droite, bouton.Make.stringg);
        Assert.Equal(0, gm.inperso);
        Press(bouton.Do.Boost, bouton.Make.boost);
        Press(bouton.Do.GolevelNumber, bouton.Make.intt, "1");
        Engine.Run(0.1f);
        Assert.Equal("Level1", Engine.loadedScene);
        Assert.Equal(1, ES2.Load<int>("pow"));
        Assert.Equal(1, ES2.Load<int>("inlevel"));
        Press(bouton.Do.GoToThisLevel, bouton.Make.routine, "2");
        Engine.Run(0.1f);
        Assert.Equal("Level0", Engine.loadedScene);
        Assert.Equal(2, gm.inlevel);
        Press(bouton.Do.Golevel, bouton.Make.stringg, "Shop");
        Assert.Equal("Shop", Engine.loadedScene);
        Assert.True(menu.isloading);
        Assert.Equal(9, Sonman.me.source.played);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LinkUi_masks_its_panel_groups()
    {
        GameObject a = G("a"), b = G("b"), c = G("c"), stray = G("s");
        c.SetActive(false);
        var l = Make<LinkUi>();
        l.masque = new List<LinkUi.control> { new LinkUi.control { list = new List<GameObject> { a } }, new LinkUi.control { list = new List<GameObject> { b, c } } };
        l.all = new List<GameObject> { stray };
        On(l); Engine.Step();
        l.mask_inverse(1);
        Assert.True(!b.activeSelf && c.activeSelf);
        l.mask_all();
        Assert.True(!a.activeSelf && !b.activeSelf && !c.activeSelf && stray.activeSelf);
        l.mask_active(1);
        Assert.True(!a.activeSelf && b.activeSelf && c.activeSelf);
        l.mask_hide(1);
        Assert.True(!b.activeSelf && !c.activeSelf);
    }

    [Fact]
    public void AutoHide_hides_after_its_time_and_obj_follows_igot_and_loading()
    {
        Game();
        var m = On(Make<Menu>());
        var h = Make<AutoHide>(); h.obj = G("o"); h.after = 1; On(h);
        var keep = Make<AutoHide>(); keep.obj = G("o2"); On(keep);
        Engine.Step(); Engine.Step();
        Assert.True(h.obj.activeSelf);
        gm.perso[0].cost = 1;
        Engine.Step();
        Assert.False(h.obj.activeSelf);
        gm.perso[0].cost = 0; m.isloading = true;
        Engine.Step();
        Assert.False(h.obj.activeSelf);
        Engine.Run(1);
        Assert.False(h.gameObject.activeSelf);
        Assert.True(keep.gameObject.activeSelf);
    }

    [Fact]
    public void Fast_button_hands_its_parts_to_ChangeLook_and_wires_the_buttons()
    {
        var cl = On(Make<ChangeLook>());
        var root = G("root"); var mask = G("mask", root);
        var r = G("r", root).AddComponent<MeshRenderer>(); r.sharedMaterial = new Material();
        var f = Make<fast_button>();
        f.buymask = f.gameObject.AddComponent<Button>(); f.buycolor = f.gameObject.AddComponent<Button>();
        f.slid = f.gameObject.AddComponent<Slider>(); f.slid.value = 0.5f; f.root = root;
        On(f); Engine.Step();
        Assert.Null(cl.Root);
        Engine.Step();
        Assert.Same(root, cl.Root); Assert.Same(mask, cl.mask);
        f.buycolor.onClick.Invoke();
        Assert.Equal(Color.Lerp(Color.white, Color.red, 0.5f), r.material.color);
        f.buymask.onClick.Invoke(); Engine.Step();
        Assert.True(mask == null);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Follow_takes_the_player_after_wait_and_copies_its_axes_with_eased_offset()
    {
        Game();
        ez.iam = G("p", null, 5, 2, 3);
        var f = Make<follow>(); f.transform.position = V(0, 7, 0);
        f.wait = 0.1f; f.y = false; f.move_offset = V(0, 0, -1); f.updateMode = follow.UpdateMode.FixedUpdate;
        On(f); Engine.Run(0.1f);
        Near(V(0, 7, 0), f.transform.position);
        Engine.Run(0.2f);
        Assert.True(f.transform.position.z < 3 && f.transform.position.z > 2.5f && f.transform.position.x == 5);
        Engine.Run(1);
        Near(V(5, 7, 2), f.transform.position);
        f.resest_pos();
        Assert.Null(f.target); Near(V(0, 7, 0), f.transform.position);
    }

    follow F(GameObject t, Action<follow> set)
    {
        var f = Make<follow>(); f.target = t; f.updateMode = follow.UpdateMode.Update;
        set(f); On(f); Engine.Run(0.06f);
        return f;
    }

    [Fact]
    public void Follow_clamps_places_ahead_rotates_looks_and_goes_to_its_spots()
    {
        var t = G("t", null, 10, 5, -10);
        Near(V(3, 1, -2), F(t, f => { f.min = V(-3, 0, -2); f.max = V(3, 1, 2); }).transform.position);
        Near(V(10, 1, -2), F(t, f => { f.min = V(-3, 0, -2); f.max = V(0, 1, 2); }).transform.position);
        t.transform.eulerAngles = V(0, 90, 0);
        var a = F(t, f => { f.forward = 2; f.rotat = true; f.offset_rotation = V(0, 90, 0); });
        Near(V(12, 5, -10), a.transform.position);
        Near(V(0, 0, -1), a.transform.forward);
        Func<follow, follow> still = f => { f.x = f.y = f.z = false; f.lookat = true; return f; };
        Near(V(1, 0, 0), F(t, f => still(f).transform.position = V(0, 5, -10)).transform.forward);
        var cam = G("cam", null, 0, 0, 5).AddComponent<Camera>(); cam.tag = "MainCamera";
        Near(V(0, 0, 1), F(t, f => still(f).look_camera = true).transform.forward);
        var s = F(t, f => { f.use_curve = true; f.Curve = new AnimationCurve(new Keyframe(0, 1)); f.all_see = new[] { G("s0").transform, G("s1", null, 4, 0, 0).transform }; });
        Assert.Equal(2, s.move_offset.z);
        s.go_pos(); Near(V(4, 0, 0), s.transform.position);
        s.go_pos(); Near(V(0, 0, 0), s.transform.position);
        Assert.Null(s.target);
    }
}
