/*
 * Runs xUnit facts that build game objects by hand, send trigger and collision messages through
 * SendMessage, step or run the engine, and then check fields, texts, sounds and scores. Ball and
 * Swarm build the shared setups for the Ballon and Fish facts. Each calls Game() first and takes
 * one Engine.Step() after everything is active, so every fact starts from a scene that has already
 * been stepped. Most facts end by asserting that Engine.errors is empty, so an error logged along
 * the way fails the fact even when every value matched.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitySteer.Behaviors;
using Xunit;

public class BallTests : Scene
{
    /// <summary>
    /// E sends a message by name to the component's object, OnTriggerEnter unless another name is
    /// given; the facts pass either a collider or a Collision that wraps one for OnCollisionEnter.
    /// </summary>
    static void E(Component a, object o, string m = "OnTriggerEnter") => a.SendMessage(m, o);
    static T N<T>() where T : Component => new GameObject().AddComponent<T>();
    /// <summary>
    /// C puts a box collider with the given tag at (x, 0, z) on a new object; with no arguments it
    /// is untagged and at the origin.
    /// </summary>
    static BoxCollider C(string tag = "Untagged", float x = 0, float z = 0)
    {
        var c = N<BoxCollider>(); c.tag = tag;
        c.transform.position = new Vector3(x, 0, z);
        return c;
    }

    Ballon Ball()
    {
        Game();
        var b = Make<Ballon>(); var g = b.gameObject;
        g.AddComponent<Rigidbody>().useGravity = false;
        b.T1 = N<Text>(); b.T2 = N<Text>();
        b.Image_But = new GameObject();
        b.Son_Hit = g.AddComponent<AudioSource>();
        b.Son_Goal = N<AudioSource>();
        b.partile = g.AddComponent<ParticleSystem>();
        // Seen from the ball's start at (1, 0, 0), b1 lies at (10, 0, 10) and b2 at (-10, 0, -10);
        // in the x–z plane these are the 45 and -135 degrees asserted at the start of the next
        // fact.
        b.b1 = C("a", 11, 10); b.b2 = C("a", -9, -10);
        b.boost = 1; b.start_boost = 1.5f;
        b.transform.position = Vector3.right;
        var s = Make<sport>(); s.ballon = b; s.gameObject.SetActive(true);
        g.SetActive(true);
        Engine.Step();
        return b;
    }

    [Fact]
    public void Ballon_goals_but_and_out_score_and_put_the_ball_back()
    {
        var b = Ball();
        Assert.Equal(45, b.angle1, 3); Assert.Equal(-135, b.angle2, 3);
        // Position and velocity both become (1, 1, 1), so the checks that follow can see them put
        // back to (1, 0, 0) and zero.
        b.transform.position = b.rig.velocity = Vector3.one;
        E(b, b.b1);
        Assert.True(b.Image_But.activeSelf);
        Assert.Equal("01", b.T1.text + b.T2.text);
        Assert.InRange(ez.score, 1000, 2499);
        Assert.True(b.transform.position == Vector3.right && b.rig.velocity == Vector3.zero);
        Engine.Run(0.52f);
        Assert.False(b.Image_But.activeSelf);
        E(b, b.b2);
        Assert.Equal("1", b.T1.text); Assert.Equal(2, b.Son_Goal.played);

        var but = C("but");
        b.follow = new GameObject();
        // Of these three follow positions, only one adds a goal sound, which takes Son_Goal.played
        // from 2 to 3.
        foreach (var z in new[] { 2f, -2f, 1.9f })
        { b.follow.transform.position = Vector3.forward * z; E(b, but); }
        Assert.Equal(3, b.Son_Goal.played);
        sport.me.controler = b.gameObject.AddComponent<Basic_anim>();
        b.transform.position = Vector3.one;
        E(b, C("out"));
        Assert.True(b.follow == null && sport.me.controler == null && b.transform.position == Vector3.right);
        E(b, but);
        Assert.Equal(but.name, ez.info); Assert.Equal(4, b.Son_Goal.played);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Ballon_passes_to_the_other_team_and_hits_steer_and_boost_it()
    {
        var b = Ball();
        var p = new[] { 0, 0, 1 }.Select(t => { var c = C(); c.gameObject.AddComponent<Basic_anim>().team = t; return c; }).ToArray();
        // Each pair is (collider hit, collider expected to be followed). p[0] and p[1] are both
        // team 0 and p[2] is team 1, so hitting p[1] while p[0] is followed keeps p[0], while p[2]
        // and then p[0] each take over.
        foreach (var (i, w) in new[] { (0, 0), (1, 0), (2, 2), (0, 0) })
        {
            E(b, p[i]);
            Assert.Same(p[w].gameObject, b.follow);
            Assert.Same(p[w].GetComponent<Basic_anim>(), sport.me.controler);
        }
        Assert.Same(sport.me.controler, sport.me.pp);
        b.Shoot(); Assert.Null(b.follow);

        b.rig.velocity = new Vector3(0, 5, 0);
        var hand = C(); hand.transform.SetParent(C("Player").transform);
        E(b, new Collision(hand), "OnCollisionEnter");
        // b2 at (-9, 0, -10) minus the reset position (1, 0, 0) gives (-10, 0, -10), so v is about
        // (-0.707, 1, -0.707).
        var v = Vector3.up + (b.b2.transform.position - Vector3.right).normalized;
        Assert.True(b.rig.velocity == v);
        Assert.Equal(1, b.Last_hit); Assert.Equal(20, b.partile.emitted);
        Engine.Step(); Engine.Step();
        // Two steps later the velocity is v times start_boost (1.5), and boost reads 1 again.
        Assert.True(b.rig.velocity == v * 1.5f); Assert.Equal(1, b.boost);

        b.rig.velocity = new Vector3(0, 5, 0);
        E(b, new Collision(C("GameController")), "OnCollisionEnter");
        Assert.Equal(2, b.Last_hit);
        // A positive dot product means the velocity has a part that points from the ball toward
        // b1.
        Assert.True(Vector3.Dot(b.rig.velocity, b.b1.transform.position - b.transform.position) > 0);
        E(b, new Collision(C()), "OnCollisionEnter");
        Assert.Equal(3, b.Son_Hit.played); Assert.Equal(40, b.partile.emitted);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void console_shows_can_move_and_target_name()
    {
        var a = N<Basic_anim>(); a.Target = new GameObject("goal").transform;
        var c = N<console>(); c.tt = N<Text>(); c.basic = a;
        Engine.Step(); Assert.Equal("Truegoal", c.tt.text);
        a.can_move = false; Engine.Step(); Assert.Equal("Falsegoal", c.tt.text);
    }

    Fish Swarm()
    {
        Game();
        ez.inpot.Add(new easy.Inpot { menu = new GameObject() });
        ez.bot = Enumerable.Range(0, 100).Select(n => Engine.Prefab(new GameObject("m" + n, typeof(MeshRenderer)))).ToArray();
        var f = Make<Fish>();
        f.tag = "Player"; f.base_steer = Engine.Prefab(new GameObject("", typeof(SteerToFollow)));
        f.base_steer.SetActive(false);
        // These limits are the end points checked below: after both axes are held for two seconds,
        // the fish sits at (3, -2, 0) for d = 1 and at (-3, 2, 0) for d = -1, because Vertical is
        // set to -d.
        f.limit_x = new Vector2(3, -3); f.limit_y = new Vector2(2, -2);
        Engine.Register("Fish", f.gameObject);
        f.gameObject.SetActive(true);
        var p = Make<PhotonManager>(); p.Rand = 99; p.gameObject.SetActive(true);
        Engine.Step();
        return Object.FindObjectOfType<Fish>();
    }

    static int Active(Fish f) => f.all.Count(g => g.activeSelf);

    [Fact]
    public void Fish_joins_pools_its_swarm_moves_and_grows_on_loot()
    {
        var f = Swarm();
        Assert.True(PhotonNetwork.inRoom && f.iam == 1 && ez.inpot[1].play && ez.inpot[1].menu.activeSelf);
        Assert.Equal(100, f.all.Count); Assert.Equal(10, Active(f)); Assert.Equal(10, f.igot);
        foreach (var s in f.all.Select(g => g.GetComponent<SteerToFollow>()))
            Assert.True(s.Target == f.transform && s.transform.GetChild(0).name == "m0(Clone)"
                && new[] { s._distance.x, s._distance.y, s._distance.z }.All(d => d >= -5 && d <= 4));
        foreach (var d in new[] { 1, -1 })
        {
            Engine.etc.SetAxis("Horizontal", d); Engine.input.SetAxis("Vertical", -d);
            Engine.Run(2); Assert.True(f.transform.position == new Vector3(3 * d, -2 * d, 0));
        }

        var loot = C("Loot");
        E(f, loot);
        Assert.Equal(11, f.igot); Assert.Equal(11, Active(f)); Assert.Equal(2, ez.score);
        Assert.Equal(8.9f, f.speed, 3);
        Assert.NotNull(GameObject.Find("One shot audio"));
        // The run times add up: the loot is inactive after 3.9 seconds and active again after 7.2
        // more.
        Engine.Run(3.9f); Assert.False(loot.gameObject.activeSelf);
        Engine.Run(7.2f); Assert.True(loot.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Fish_shrinks_on_skill_hit_and_rival_and_leaves_at_zero()
    {
        var f = Swarm();
        var skill = C("Skill");
        // The first stay leaves igot at 10; the two stays after 3.1 seconds together bring the
        // active count down to 9.
        E(f, skill, "OnTriggerStay");
        Assert.Equal(10, f.igot);
        Engine.Run(3.1f);
        E(f, skill, "OnTriggerStay"); E(f, skill, "OnTriggerStay");
        Assert.Equal(9, Active(f)); Assert.Equal(9.1f, f.speed, 3);
        Engine.Run(0.12f);
        E(f, skill, "OnTriggerStay");
        f.hit(2); f.hit(2); f.hit(1);
        Assert.Equal(7, f.igot);

        var s = new PhotonStream(true);
        // Writes with igot at 7, zeroes it, flips the stream and reads back; nothing is asserted
        // here, so only the final check on Engine.errors covers this round trip.
        f.OnPhotonSerializeView(s, default); f.igot = 0; s.Flip();
        f.OnPhotonSerializeView(s, default);

        f.photonView.ownerId = 2; f.igot = 1; f.fake_dead(); // a rival's copy here
        Assert.True(PhotonNetwork.inRoom && !ez.isfinish && f.gameObject.activeSelf);
        f.photonView.ownerId = 1; f.igot = 7;
        // A rival tagged Player at x = 5 leaves igot at 7 for half a second; once it is at x =
        // 4.9, 0.8 seconds are enough for the fish to go inactive with no active members.
        var r = C("Player", 5);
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
        Engine.Register("Physics Box", new GameObject());
        N<Demo2DJumpAndRun>();
        // Six PhotonViews are expected, one at each pairing of x = ±4.5 with y = 3.5, 4.5 and 5.5.
        PhotonNetwork.ConnectUsingSettings("1.0"); PhotonNetwork.CreateRoom(null);
        var v = Object.FindObjectsOfType<PhotonView>();
        Assert.Equal(6, v.Length);
        foreach (var x in new[] { -4.5f, 4.5f }) foreach (var y in new[] { 3.5f, 4.5f, 5.5f })
                Assert.Single(v, p => p.transform.position == new Vector3(x, y, 0));
    }
}
