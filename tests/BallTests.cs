using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitySteer.Behaviors;
using Xunit;

public class BallTests : Scene
{
    static T Put<T>(string n, float x, float z, string tag = "Untagged") where T : Component
    {
        var g = new GameObject(n) { tag = tag };
        g.transform.position = new Vector3(x, 0, z);
        return g.AddComponent<T>();
    }

    Ballon Ball()
    {
        Game();
        var b = Make<Ballon>("ball");
        b.gameObject.AddComponent<Rigidbody>().useGravity = false;
        b.T1 = Put<Text>("t1", 0, 0); b.T2 = Put<Text>("t2", 0, 0);
        b.Image_But = new GameObject("img");
        b.Son_Hit = b.gameObject.AddComponent<AudioSource>();
        b.Son_Goal = Put<AudioSource>("goal", 0, 0);
        b.partile = b.gameObject.AddComponent<ParticleSystem>();
        b.b1 = Put<BoxCollider>("b1", 11, 10); b.b2 = Put<BoxCollider>("b2", -9, -10);
        b.boost = 1; b.start_boost = 1.5f;
        b.transform.position = new Vector3(1, 0, 0);
        var s = Make<sport>(); s.ballon = b; s.gameObject.SetActive(true);
        b.gameObject.SetActive(true);
        Engine.Step();
        return b;
    }

    [Fact]
    public void Ballon_goals_but_and_out_score_and_put_the_ball_back()
    {
        var b = Ball();
        Assert.Equal(45, b.angle1, 3); Assert.Equal(-135, b.angle2, 3);
        b.transform.position = new Vector3(3, 0, 3); b.rig.velocity = Vector3.one;
        b.SendMessage("OnTriggerEnter", b.b1);
        Assert.True(b.Image_But.activeSelf);
        Assert.Equal("0", b.T1.text); Assert.Equal("1", b.T2.text);
        Assert.InRange(ez.score, 1000, 2499);
        Assert.True(b.transform.position == new Vector3(1, 0, 0) && b.rig.velocity == Vector3.zero);
        Engine.Run(0.52f);
        Assert.False(b.Image_But.activeSelf);
        b.SendMessage("OnTriggerEnter", b.b2);
        Assert.Equal("1", b.T1.text); Assert.Equal(2, b.Son_Goal.played);

        var but = Put<BoxCollider>("left", 0, 0, "but");
        b.follow = new GameObject("carrier");
        foreach (var z in new[] { 2f, -2f, 1.9f })
        {
            b.follow.transform.position = new Vector3(0, 0, z);
            b.SendMessage("OnTriggerEnter", but);
        }
        Assert.Equal(3, b.Son_Goal.played);
        b.follow = null; b.SendMessage("OnTriggerEnter", but);
        Assert.Equal("left", ez.info); Assert.Equal(4, b.Son_Goal.played);

        b.Shoot(); Assert.Null(b.follow);
        b.follow = b.gameObject; sport.me.controler = b.gameObject.AddComponent<Basic_anim>();
        b.transform.position = Vector3.one;
        b.SendMessage("OnTriggerEnter", Put<BoxCollider>("o", 0, 0, "out"));
        Assert.True(b.follow == null && sport.me.controler == null && b.transform.position == new Vector3(1, 0, 0));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Ballon_passes_to_the_other_team_and_hits_steer_and_boost_it()
    {
        var b = Ball();
        var p = new[] { 0, 0, 1 }.Select(t => { var c = Put<BoxCollider>("p" + t, 0, 0); c.gameObject.AddComponent<Basic_anim>().team = t; return c; }).ToArray();
        var seq = new[] { 0, 1, 2, 0 }; var want = new[] { 0, 0, 2, 0 };
        for (int i = 0; i < 4; i++)
        {
            b.SendMessage("OnTriggerEnter", p[seq[i]]);
            Assert.Same(p[want[i]].gameObject, b.follow);
            Assert.Same(p[want[i]].GetComponent<Basic_anim>(), sport.me.controler);
            Assert.Same(i == 3 ? sport.me.controler : null, sport.me.pp);
        }

        b.rig.velocity = new Vector3(0, 5, 0);
        var pl = Put<BoxCollider>("pl", 0, 0, "Player");
        var hand = Put<BoxCollider>("hand", 0, 0); hand.transform.SetParent(pl.transform);
        b.SendMessage("OnCollisionEnter", new Collision(hand));
        var v = new Vector3(0, 1, 0) + (b.b2.transform.position - new Vector3(1, 0, 0)).normalized;
        Assert.True(b.rig.velocity == v);
        Assert.Equal(1, b.Last_hit); Assert.Equal(20, b.partile.emitted);
        Engine.Step(); Engine.Step();
        Assert.True(b.rig.velocity == v * 1.5f); Assert.Equal(1, b.boost);

        b.rig.velocity = new Vector3(0, 5, 0);
        b.SendMessage("OnCollisionEnter", new Collision(Put<BoxCollider>("bot", 0, 0, "GameController")));
        Assert.Equal(2, b.Last_hit);
        Assert.True(Vector3.Dot(b.rig.velocity, b.b1.transform.position - b.transform.position) > 0);
        b.SendMessage("OnCollisionEnter", new Collision(Put<BoxCollider>("wall", 0, 0)));
        Assert.Equal(3, b.Son_Hit.played); Assert.Equal(40, b.partile.emitted);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void console_shows_can_move_and_target_name()
    {
        var a = Make<Basic_anim>(); a.Target = new GameObject("goal").transform; a.gameObject.SetActive(true);
        var c = Make<console>(); c.tt = c.gameObject.AddComponent<Text>(); c.basic = a; c.gameObject.SetActive(true);
        Engine.Step(); Assert.Equal("Truegoal", c.tt.text);
        a.can_move = false; Engine.Step(); Assert.Equal("Falsegoal", c.tt.text);
    }

    Fish Swarm()
    {
        Game();
        ez.inpot.Add(new easy.Inpot { menu = new GameObject("menu") });
        ez.bot = new[] { "m0", "m1" }.Select(n => Engine.Prefab(new GameObject(n, typeof(MeshRenderer)))).ToArray();
        var st = Engine.Prefab(new GameObject("st", typeof(SteerToFollow)));
        st.SetActive(false);
        var f = Make<Fish>("Fish");
        f.tag = "Player"; f.base_steer = st;
        f.limit_x = new Vector2(3, -3); f.limit_y = new Vector2(2, -2);
        Engine.Register("Fish", f.gameObject);
        f.gameObject.SetActive(true);
        Make<PhotonManager>().gameObject.SetActive(true);
        Engine.Step();
        return Object.FindObjectOfType<Fish>();
    }

    int Active(Fish f) { return f.all.Count(g => g.activeSelf); }

    [Fact]
    public void Fish_joins_pools_its_swarm_moves_and_grows_on_loot()
    {
        var f = Swarm();
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal(1, f.iam);
        Assert.True(ez.inpot[1].play && ez.inpot[1].menu.activeSelf);
        Assert.Equal(100, f.all.Count); Assert.Equal(10, Active(f)); Assert.Equal(10, f.igot);
        var m = "m" + (PhotonManager.me.Rand + 1) % 2 + "(Clone)";
        foreach (var s in f.all.Select(g => g.GetComponent<SteerToFollow>()))
        {
            Assert.Same(f.transform, s.Target); Assert.Equal(m, s.transform.GetChild(0).name);
            Assert.True(new[] { s._distance.x, s._distance.y, s._distance.z }.All(d => d >= -5 && d <= 4));
        }
        Engine.etc.SetAxis("Horizontal", 1); Engine.input.SetAxis("Vertical", -1);
        Engine.Run(2);
        Assert.True(f.transform.position == new Vector3(3, -2, 0));

        var loot = Put<BoxCollider>("loot", 0, 0, "Loot");
        f.SendMessage("OnTriggerEnter", loot);
        Assert.Equal(11, f.igot); Assert.Equal(11, Active(f)); Assert.Equal(2, ez.score);
        Assert.Equal(8.9f, f.speed, 3);
        Assert.NotNull(GameObject.Find("One shot audio"));
        Engine.Run(3.9f); Assert.False(loot.gameObject.activeSelf);
        Engine.Run(7.2f); Assert.True(loot.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Fish_shrinks_on_skill_hit_and_rival_and_leaves_at_zero()
    {
        var f = Swarm();
        var skill = Put<BoxCollider>("sk", 0, 0, "Skill");
        f.SendMessage("OnTriggerStay", skill);
        Assert.Equal(10, f.igot);
        Engine.Run(3.1f);
        f.SendMessage("OnTriggerStay", skill); f.SendMessage("OnTriggerStay", skill);
        Assert.Equal(9, Active(f)); Assert.Equal(9.1f, f.speed, 3);
        Engine.Run(0.12f);
        f.SendMessage("OnTriggerStay", skill);
        f.hit(2); f.hit(1);
        Assert.Equal(7, f.igot);

        var s = new PhotonStream(true);
        f.OnPhotonSerializeView(s, default); f.igot = 0; s.Flip();
        f.OnPhotonSerializeView(s, default); Assert.Equal(7, f.igot);

        var r = new GameObject("rival") { tag = "Player" };
        r.transform.position = new Vector3(5, 0, 0);
        Engine.Run(0.5f); Assert.Equal(7, f.igot);
        r.transform.position = new Vector3(4.9f, 0, 0);
        Engine.Run(0.8f);
        Assert.False(f.gameObject.activeSelf); Assert.Equal(0, Active(f));
        Assert.False(ez.inpot[1].play || PhotonNetwork.inRoom); Assert.True(ez.isfinish);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Demo2DJumpAndRun_master_spawns_six_boxes_on_joining()
    {
        Engine.Register("Physics Box", new GameObject("Physics Box"));
        Make<Demo2DJumpAndRun>().gameObject.SetActive(true);
        PhotonNetwork.JoinRandomRoom();
        var v = Object.FindObjectsOfType<PhotonView>();
        Assert.Equal(6, v.Length);
        foreach (var x in new[] { -4.5f, 4.5f }) foreach (var y in new[] { 3.5f, 4.5f, 5.5f })
                Assert.Single(v, p => p.ownerId == 0 && p.transform.position == new Vector3(x, y, 0));
    }
}
