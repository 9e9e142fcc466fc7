/*
 * Builds battle scenes with enemy vehicles, a patrol bomber, an infantryman and a
 * player-controlled soldier, then runs them for set times. The tests check shots fired through
 * launcher Ammo, the base life held by geise on xue, kill counts on shiyong and the notice text on
 * qinbao. Arm, Xin, Bomber and Dibing build the units. Each scene builder calls VehicleTests.War
 * first and then adds its own units. Dispose fails any test whose run logged a message containing
 * an exception.
 */
using System.Linq;
using SolvoVik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Enemy tanks, ships, submarines, the patrol bomber and infantry fire at the base, whose
// life bar (geise on "xue") falls and changes colour.
public class EnemyTests : System.IDisposable
{
    public EnemyTests() { Host.Reset(); }
    /// <summary>
    /// xUnit calls Dispose after each test, so this check covers everything that test ran.
    /// </summary>
    public void Dispose() { Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception")); }

    /// <summary>
    /// This is looked up afresh on every use, because each test loads its own scene.
    /// </summary>
    static geise Xue => GameObject.Find("xue").GetComponent<geise>();

    // One launcher whose shells carry woxian, as a unit's weapon.
    static WeaponLauncher Arm(GameObject unit)
    {
        // Each unit gets its own shell and launcher. Starting Ammo at 10 lets the tests count
        // shots, with 9 meaning one shot.
        GameObject shell = Host.MarkPrefab(new GameObject("shell"));
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<woxian>();
        WeaponLauncher l = new GameObject("launcher").AddComponent<WeaponLauncher>();
        l.transform.SetParent(unit.transform, false);
        l.Projectile = shell;
        l.Ammo = 10;
        unit.AddComponent<WeaponController>().WeaponLists = new[] { l };
        return l;
    }

    internal static xintank Xin(int kind, params Vector3[] waypoints)
    {
        GameObject t = new GameObject("xintank") { tag = "youtank" };
        // The unit starts on its first waypoint, so the route given by the caller also sets the
        // spawn point.
        t.transform.position = waypoints[0];
        t.AddComponent<Rigidbody>();
        xintank x = t.AddComponent<xintank>();
        // The tests below use kind 0 for tanks, and kinds 1 and 2 for the ship and the submarine.
        x.paozhong = kind;
        x.waypoints = waypoints;
        // The first entry is marked as a prefab; the second is a plain scene object.
        x.exploio = new[] { Host.MarkPrefab(new GameObject("boom")), new GameObject("smoke") };
        GameObject track = new GameObject("track");
        track.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        x.trackAnimation = track.AddComponent<TankTrackAnimation>();
        // The patrol test expects the track's texture y offset to be above 5 after 7.5 s.
        x.trackAnimation.UVDirection = Vector2.up;
        Arm(t);
        return x;
    }

    [Fact]
    public void TankPatrolsItsRouteFiresAtPointOneAndTheBaseLifeFalls()
    {
        xintank tank = null;
        Host.RegisterScene("GAME1", () =>
        {
            VehicleTests.War();
            tank = Xin(0, Vector3.zero, new Vector3(0, 0, 3), new Vector3(0, 0, 8));
        });
        Host.LoadScene("GAME1");
        // On the route 0, 3, 8 along z, by 7.5 s the tank has fired once (Ammo 10 to 9) and the
        // base life is between 91 and 95, shown as life plus "%" in yellow.
        Host.Run(7.5f);
        WeaponLauncher gun = tank.GetComponent<WeaponController>().WeaponLists[0];
        Assert.Equal(9, gun.Ammo);
        Assert.InRange(Xue.life, 91, 95);
        Assert.Equal(Xue.life + "%", Xue.Label.text);
        Assert.Equal(Color.yellow, Xue.Bar.color);
        Assert.True(tank.trackAnimation.GetComponent<Renderer>().sharedMaterial.mainTextureOffset.y > 5);

        // Out to point 2 and back: it fires again at point 1 only, turns at point 0 and heads out.
        Host.Run(9);
        Assert.Equal(8, gun.Ammo);
        // At 16.5 s in total the gun has fired twice, and the tank is back below z = 2 and moving
        // toward +z again.
        Assert.True(tank.transform.position.z < 2 && tank.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.InRange(Xue.life, 82, 90);
    }

    [Fact]
    public void GeiseColourBands()
    {
        Host.RegisterScene("GAME1", () => VehicleTests.War());
        Host.LoadScene("GAME1");
        // The rows mark the band edges: 100 is green, 99 down to 30 is yellow and 29 is red. 150
        // stays yellow with its own number, and −4 reads 0% in red.
        foreach (var (life, colour, text) in new[] { (100, Color.green, "100%"), (99, Color.yellow, "99%"),
            (30, Color.yellow, "30%"), (29, Color.red, "29%"), (150, Color.yellow, "150%"), (-4, Color.red, "0%") })
        {
            Xue.life = life;
            Host.Step();
            Assert.Equal(colour, Xue.Bar.color);
            Assert.Equal(colour, Xue.Label.color);
            Assert.Equal(text, Xue.Label.text);
        }
    }

    [Fact]
    public void ShipsAndSubmarinesSailInAnchorAndFire()
    {
        xintank ship = null, sub = null;
        Host.RegisterScene("GAME1", () =>
        {
            VehicleTests.War();
            ship = Xin(1, Vector3.zero, new Vector3(0, 0, 5));
            sub = Xin(2, new Vector3(20, 0, 0), new Vector3(20, 0, 5));
            // At speed 2 both reach about z = 4 of their 5 m route within 3 s.
            ship.speed = sub.speed = 2;
        });
        Host.LoadScene("GAME1");
        Host.Run(3);
        foreach (xintank x in new[] { ship, sub })
        {
            Assert.True(x.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(4, x.transform.position.z, 0);
            Assert.True(x.GetComponent<WeaponController>().WeaponLists[0].Ammo < 10);
        }
        // Both have fired, yet the base is still at 100 after 3 s; the hits land in the next 3.5 s
        // and take 10 to 18 life.
        Assert.Equal(100, Xue.life);
        // woxian holds the shells (launched at 50) to 10.
        Assert.All(Object.FindObjectsOfType<woxian>(), s => Assert.Equal(10, s.GetComponent<Rigidbody>().velocity.magnitude, 3));
        Host.Run(3.5f);
        Assert.InRange(Xue.life, 82, 90);
    }

    static PatrolPlane Bomber()
    {
        PatrolPlane plane = new GameObject("bomber").AddComponent<PatrolPlane>();
        // The plane starts 1 m above the last waypoint, which sits at height 50.
        plane.transform.position = new Vector3(0, 51, 0);
        plane.Waypoints = new[] { new Vector3(0, 60, 0), new Vector3(0, 60, 10), new Vector3(0, 50, 0) };
        plane.xingzou = 1000;
        GameObject bomb = new GameObject("bomb");
        bomb.AddComponent<MeshCollider>();
        plane.exploio = new[] { Host.MarkPrefab(new GameObject("boom")), bomb };
        Arm(plane.gameObject);
        return plane;
    }

    [Fact]
    public void PatrolBomberDropsItsBombThenFires()
    {
        PatrolPlane plane = null;
        GameObject bomb = null;
        Host.RegisterScene("GAME1", () =>
        {
            VehicleTests.War();
            plane = Bomber();
            bomb = plane.exploio[1];
        });
        Host.LoadScene("GAME1");
        // After 0.5 s the bomb, the second exploio entry, has a convex MeshCollider and a
        // Rigidbody moving at (0, 0, 30), and the launcher has fired once.
        Host.Run(0.5f);
        Assert.True(bomb.GetComponent<MeshCollider>().convex);
        Assert.Equal(new Vector3(0, 0, 30), bomb.GetComponent<Rigidbody>().velocity);
        Assert.Equal(9, plane.GetComponent<WeaponController>().WeaponLists[0].Ammo);
        Host.Run(4);
        Assert.InRange(Xue.life, 91, 95);
    }

    // An infantryman as the scene holds him: dejunai on the model under the body with the
    // CapsuleCollider, walking (mode 1) to a post 7 m out to fire at the base.
    static dejunai Dibing()
    {
        GameObject body = new GameObject("dibing");
        body.AddComponent<CapsuleCollider>();
        dejunai d = new GameObject("soldier").AddComponent<dejunai>();
        // dejunai sits on a child of the body, so shots have to touch the parent body, which holds
        // the CapsuleCollider, as the shots test does.
        d.transform.parent = body.transform;
        d.Agent = d.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        d.gameObject.AddComponent<Animator>();
        d.gameObject.AddComponent<SphereCollider>();
        d.gameObject.AddComponent<AudioSource>();
        d.Mode = 1;
        d.CanAttack = true;
        d.mubiao = new GameObject("post").transform;
        d.mubiao.position = new Vector3(0, 0, 7);
        d.TargetObject = GameObject.Find("xue");
        d.shanshan = Enumerable.Range(0, 4).Select(i => new GameObject("flash" + i)).ToArray();
        // There are five clips, and the volley test expects every shot to play the last one,
        // DeathSounds[4].
        d.DeathSounds = Enumerable.Range(0, 5).Select(i => new AudioClip("s" + i, 1)).ToArray();
        return d;
    }

    [Fact]
    public void InfantryWalkUpAndFireTwoShotVolleys()
    {
        dejunai d = null;
        Host.RegisterScene("GAME1", () =>
        {
            VehicleTests.War();
            d = Dibing();
        });
        Host.LoadScene("GAME1");
        Host.Run(4);
        // After 4 s he stands within 1 m of the post, stopped, in Rifle_Idle.
        Assert.True(Vector3.Distance(d.transform.position, d.mubiao.position) < 1);
        Assert.True(d.Agent.isStopped);
        Assert.True(d.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Rifle_Idle"));
        var shots = d.GetComponent<AudioSource>().PlayedOneShots;
        Assert.All(shots, c => Assert.Same(d.DeathSounds[4], c));
        // Shots come in pairs, four to eight of them in 4 s, and each one takes exactly one life
        // from 100.
        Assert.Equal(0, shots.Count % 2);
        Assert.InRange(shots.Count, 4, 8);
        Assert.Equal(100 - shots.Count, Xue.life);
    }

    // Y sets off the controlled soldier's remote charge, killing enemy tanks within its radius.
    [Fact]
    public void ChargeSetOffByYKillsEnemyTanksInItsRadius()
    {
        xintank near = null, far = null;
        GameObject charge = null;
        Host.RegisterScene("GAME1", () =>
        {
            VehicleTests.War();
            GameObject bin = new GameObject("bin");
            bin.AddComponent<Animator>();
            bin.AddComponent<CharacterController>();
            luanjunkong l = bin.AddComponent<luanjunkong>();
            l.caokong = true;
            // Only slots 3 and 4 are filled. Slot 4 is the inactive charge, parented to the
            // soldier, and it carries a Damage whose Effect is the blast prefab.
            l.zidanyukou = new GameObject[8];
            l.zidanyukou[3] = new GameObject("pivot");
            charge = l.zidanyukou[4] = new GameObject("charge");
            charge.transform.parent = bin.transform;
            charge.SetActive(false);
            charge.AddComponent<Damage>().Effect = Host.MarkPrefab(new GameObject("blast"));
            near = Xin(0, new Vector3(5, 0, 0), new Vector3(5, 0, 3), new Vector3(5, 0, 8));
            far = Xin(0, new Vector3(30, 0, 0), new Vector3(30, 0, 3), new Vector3(30, 0, 8));
        });
        Host.LoadScene("GAME1");
        // One step lets the scene start before the key press.
        Host.Step();
        Host.PressKey(KeyCode.Y);
        // Unity's overloaded == reports destroyed objects as null. This shows that the near tank
        // (5 m away) and the charge were destroyed, while the tank 30 m away survives.
        Assert.True(near == null && charge == null);
        Assert.False(far == null);
        Assert.NotNull(GameObject.Find("blast(Clone)"));
        // The kill is counted at KillCounts index 5, the tank slot, with the matching notice.
        Assert.Equal(1, GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[5]);
        Assert.Equal("指挥官干掉坦克。", GameObject.Find("qinbao").GetComponent<Text>().text);
    }

    // A launcher's shots (SolvoVik.Damage) hurt what they touch: infantry and the bomber
    // die at the first hit, a tank loses 20 life a hit and dies once at 0; each kill counts with
    // its notice. A shot that touches anything else is only removed.
    [Fact]
    public void ShotsKillInfantryTanksAndTheBomber()
    {
        xintank tank = null;
        dejunai d = null;
        PatrolPlane plane = null;
        WeaponLauncher gun = null;
        Host.RegisterScene("GAME1", () =>
        {
            VehicleTests.War();
            tank = Xin(0, new Vector3(30, 0, 0), new Vector3(30, 0, 3), new Vector3(30, 0, 8));
            d = Dibing();
            plane = Bomber();
            new GameObject("rock").AddComponent<BoxCollider>();
            gun = new GameObject("gun").AddComponent<WeaponLauncher>();
            // FireInterval 0 lets every Shoot call fire at once.
            gun.FireInterval = 0;
            gun.Projectile = Host.MarkPrefab(new GameObject("dan"));
            gun.Projectile.AddComponent<Rigidbody>();
            gun.Projectile.AddComponent<Damage>();
        });
        Host.LoadScene("GAME1");
        int[] kills = GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts;
        Text qinbao = GameObject.Find("qinbao").GetComponent<Text>();
        GameObject Hit(GameObject target, bool trigger = false)
        {
            gun.Shoot();
            GameObject shot = GameObject.Find("dan(Clone)");
            // Renaming the clone stops the next Find for dan(Clone) from returning an earlier shot
            // that is still in the scene.
            shot.name = "shot";
            Host.Contact(shot, target, trigger);
            return shot;
        }

        GameObject miss = Hit(GameObject.Find("rock"), true);
        Host.Step();
        Assert.True(miss == null);
        Hit(d.transform.parent.gameObject);
        Host.Step();
        Assert.Equal(1, kills[0]);
        Assert.Equal("指挥官干掉士兵。", qinbao.text);
        Hit(tank.gameObject);
        Host.Step();
        // Starting from 100, one 20-point hit leaves 80; the three more hits below leave 20.
        Assert.Equal(80, tank.life);
        for (int i = 0; i < 3; i++) { Hit(tank.gameObject); Host.Step(); }
        // These two hits in one frame take the tank from 20 past 0, yet KillCounts[5] rises only
        // to 1.
        Hit(tank.gameObject);
        Hit(tank.gameObject);
        Host.Step();
        Assert.True(tank == null);
        Assert.Equal(1, kills[5]);
        Assert.Equal("指挥官干掉坦克。", qinbao.text);
        Hit(plane.gameObject);
        Host.Step();
        Assert.True(plane == null);
        // Infantry, tank and plane kills land at indices 0, 5 and 10 of KillCounts.
        Assert.Equal(1, kills[10]);
        Assert.Equal("指挥官干掉飞机。", qinbao.text);
    }
}
