/*
 * These tests check the battle's vehicle and view handling by building a scene in Host, loading
 * it, stepping one frame, then driving it with keys, buttons and timed runs. War builds the
 * standing battle objects, Plane builds one armed plane, and Bullets counts the projectiles fired
 * so far. Each test registers its own GAME1 setup, so objects made in the setup lambda are reached
 * afterwards through captured locals.
 */
using System.Linq;
using SolvoVik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The views shiyong switches (1-5) and peidi hands a craft to; turrets and the radar.
public class VehicleTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from Host's reset state.
    /// </summary>
    public VehicleTests() { Host.Reset(); }
    /// <summary>
    /// Runs after every test, so a logged message containing "Exception" fails the test even when
    /// all its asserts passed.
    /// </summary>
    public void Dispose() { Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception")); }

    // A battle's standing objects: notices, base life, juben, the five views (cameras) that
    // shiyong switches with the radar, and peidi. Returns the views.
    internal static GameObject[] War()
    {
        new GameObject("qinbao").AddComponent<Text>();
        new GameObject("juben").AddComponent<juben>();
        geise xue = new GameObject("xue").AddComponent<geise>();
        xue.Bar = new GameObject("bar").AddComponent<Image>();
        xue.Label = new GameObject("label").AddComponent<Text>();
        xue.life = 100;
        // The array order is the order shiyong.guns gets; the tests read v[1] as the plane view
        // and v[3] as the submarine view.
        GameObject[] v = new[] { "kanbin", "kanji", "kantank", "kanqian", "kanting" }
            .Select(n => new GameObject(n) { tag = "MainCamera" }).ToArray();
        foreach (GameObject g in v) g.AddComponent<Camera>();
        // Slot 0 stays null; slot 2 carries the Text that the plane test reads as the ammo count.
        v[1].AddComponent<move>().aa3 = new[] { null, new GameObject("hud"), new GameObject("ammo") };
        v[1].GetComponent<move>().aa3[2].AddComponent<Text>();
        // Only v[2] and v[3] get tank control; the submarine test checks that v[3]'s TargetTank is
        // cleared on leaving.
        for (int i = 2; i < 4; i++) { v[i].AddComponent<TankController>(); v[i].AddComponent<TankCamera>(); }
        RadarSystem radar = new GameObject("leida").AddComponent<RadarSystem>();
        radar.EnemyMark = new Texture2D(6, 6);
        shiyong s = new GameObject("shiyong").AddComponent<shiyong>();
        s.guns = v.Select(g => g.transform).ToArray();
        s.leida = radar.gameObject;
        // Both turret lists share one empty array, so E finds no turret unless a test replaces
        // them.
        s.gongjus = s.gongjus1 = new Transform[0];
        peidi p = new GameObject("peidi").AddComponent<peidi>();
        p.gameObject.AddComponent<AudioSource>();
        p.renshu = Enumerable.Range(0, 4).Select(i => new GameObject("renshu" + i).AddComponent<Text>()).ToArray();
        p.huabu = new[] { new GameObject("huabu"), new GameObject("shoulei") };
        p.huabu[1].AddComponent<Text>();
        p.kanbin = v[0].transform; p.kanji = v[1].transform; p.kantank = v[2].transform; p.kanqian = v[3].transform;
        p.zhuande = new GameObject("zhuande").transform;
        p.yinxiao = Enumerable.Range(0, 9).Select(i => new AudioClip("cue" + i, 1)).ToArray();
        p.juming = new string[10];
        p.judian = new Transform[0];
        return v;
    }

    // A plane as zaobin makes it: a holder with the flying child, three launchers of ten rounds.
    internal static feixing Plane(string tag, Vector3 at, float yaw)
    {
        GameObject p = new GameObject(tag) { tag = tag };
        p.transform.parent = new GameObject("fei").transform;
        p.transform.position = at;
        p.transform.rotation = Quaternion.Euler(0, yaw, 0);
        p.AddComponent<Rigidbody>().isKinematic = true;
        p.AddComponent<MeshCollider>();
        feixing f = p.AddComponent<feixing>();
        f.guishu = 1;
        f.Crosshair = new GameObject("miaozhun").transform;
        // The bullet is marked as a prefab, so its copies are named "bullet(Clone)", which is what
        // Bullets counts.
        GameObject bullet = Host.MarkPrefab(new GameObject("bullet"));
        bullet.AddComponent<Rigidbody>();
        p.AddComponent<WeaponController>().WeaponLists = Enumerable.Range(0, 3).Select(i =>
        {
            WeaponLauncher l = new GameObject("gun" + i).AddComponent<WeaponLauncher>();
            // Passing false keeps the launcher's local pose, so each launcher sits at the plane's
            // origin.
            l.transform.SetParent(p.transform, false);
            l.Projectile = bullet;
            l.Ammo = 10;
            return l;
        }).ToArray();
        return f;
    }

    /// <summary>
    /// The prefab itself is named "bullet" and is not counted; only spawned copies are.
    /// </summary>
    static int Bullets() => Object.FindObjectsOfType<Rigidbody>().Count(b => b.name == "bullet(Clone)");

    [Fact]
    public void PlaneViewFliesAPlaneByHand()
    {
        feixing plane = null;
        GameObject[] v = null;
        Host.RegisterScene("GAME1", () =>
        {
            v = War();
            plane = Plane("difei", new Vector3(0, 50, 0), 0);
            plane.speed = 0.5f;
            GameObject troop = Host.MarkPrefab(new GameObject("bin"));
            troop.AddComponent<luanjunkong>();
            troop.AddComponent<Animator>();
            troop.AddComponent<CharacterController>();
            plane.kongjun = troop;
            GameObject point = new GameObject("judian1") { tag = "judian" };
            zaobin z = point.AddComponent<zaobin>();
            // AliveCount starts at 1 so the drop shows as a rise to 2.
            z.shangxian = 5;
            z.AliveCount = 1;
            z.enabled = false; // its spawning is tested on its own
        });
        Host.LoadScene("GAME1");
        // One step lets the scene's startup run before any key is pressed.
        Host.Step();
        Host.PressKey(KeyCode.Alpha2);
        Assert.True(plane.IsManual);
        Assert.Same(plane.transform, v[1].transform.parent);

        float z0 = plane.transform.position.z;
        Host.SetKey(KeyCode.A, true);
        Host.Run(0.5f);
        Host.SetKey(KeyCode.A, false);
        // Holding A for 0.5 s turns the plane 15 degrees left; eulerAngles reports -15 as 345,
        // compared to one decimal place.
        Assert.Equal(345, plane.transform.eulerAngles.y, 1);
        Assert.True(plane.transform.position.z > z0 + 5);

        Host.SetButton("Fire2", true); Host.Step();
        Host.SetButton("Fire2", false); Host.Step();
        // One Fire2 press fires one round from slot 0, leaving 10 - 1 = 9, which the ammo text
        // shows.
        Assert.Equal(1, Bullets());
        Assert.Equal("9", v[1].GetComponent<move>().aa3[2].GetComponent<Text>().text);
        // Held Fire1 fires slots 1 and 2 at their 0.5 s interval.
        Host.SetButton("Fire1", true);
        Host.Run(1);
        Host.SetButton("Fire1", false);
        // Slot 0 keeps its 9, and slots 1 and 2 each fire twice in the held second: 10 - 2 = 8.
        Assert.Equal(new[] { 9, 8, 8 }, plane.GetComponent<WeaponController>().WeaponLists.Select(l => l.Ammo));

        // One drop per plane.
        Host.PressKey(KeyCode.G);
        Host.PressKey(KeyCode.G);
        luanjunkong[] dropped = Object.FindObjectsOfType<luanjunkong>();
        Assert.Single(dropped);
        // The dropped troop takes the plane's guishu of 1, set in Plane.
        Assert.Equal(1, dropped[0].guishu);
        // The drop adds to the point's count: 1 + 1 = 2.
        Assert.Equal(2, GameObject.Find("judian1").GetComponent<zaobin>().AliveCount);

        // Leaving the view hands the plane back to its own flight.
        Host.PressKey(KeyCode.Alpha5);
        Assert.False(plane.IsManual);
        Assert.Null(v[1].transform.parent);
    }

    [Fact]
    public void SubmarineViewSteersTheTakenSubmarineAndHandsItBack()
    {
        qianjin sub = null;
        GameObject[] v = null;
        Host.RegisterScene("GAME1", () =>
        {
            v = War();
            sub = new GameObject("qian") { tag = "diqian" }.AddComponent<qianjin>();
            // dongxi[0] is the body carrying Tank and TankAI, dongxi[1] a camera holder, and
            // dongxi[2] a prefab.
            sub.dongxi = new[] { new GameObject("body"), new GameObject("cam"), Host.MarkPrefab(new GameObject("boom")) };
            sub.dongxi[0].transform.parent = sub.dongxi[1].transform.parent = sub.transform;
            sub.dongxi[0].AddComponent<Tank>();
            sub.dongxi[0].AddComponent<TankAI>();
        });
        Host.LoadScene("GAME1");
        Host.Step();
        Host.PressKey(KeyCode.Alpha4);
        Assert.True(sub.ManualControl);
        Assert.False(sub.dongxi[0].GetComponent<TankAI>().enabled);
        Host.SetKey(KeyCode.W, true);
        Host.Run(1);
        Host.SetKey(KeyCode.W, false);
        // Holding W for one second raises the submarine from y 0 to about 3.
        Assert.Equal(3, sub.transform.position.y, 1);
        Host.SetKey(KeyCode.Space, true);
        Host.Run(1);
        Host.SetKey(KeyCode.Space, false);
        // Holding Space for one second moves it from z 0 to about 6.
        Assert.Equal(6, sub.transform.position.z, 1);

        Host.PressKey(KeyCode.Alpha5);
        Assert.False(sub.ManualControl);
        Assert.True(sub.dongxi[0].GetComponent<TankAI>().enabled);
        Assert.Null(v[3].GetComponent<TankController>().TargetTank);
    }

    [Fact]
    public void TurretAndRadarKeys()
    {
        GameObject[] v = null;
        shiyong s = null;
        Host.RegisterScene("GAME1", () =>
        {
            v = War();
            s = GameObject.Find("shiyong").GetComponent<shiyong>();
            s.gongjus = new[] { new GameObject("manned").transform };
            s.gongjus[0].gameObject.SetActive(false);
            s.gongjus1 = new[] { new GameObject("idle").transform };
            // Half a metre from v[0] at the origin; E swaps this idle turret for the manned one.
            s.gongjus1[0].position = new Vector3(0, 0, 0.5f);
            new GameObject("enemyTank") { tag = "youtank" }.transform.position = new Vector3(10, 0, 20);
            new GameObject("friend") { tag = "ditank" }.transform.position = new Vector3(5, 0, 5);
            s.leida.GetComponent<RadarSystem>().wenzhiPlayer = new GameObject[5];
            s.leida.GetComponent<RadarSystem>().PlayerMark = new Texture2D(6, 6);
        });
        Host.LoadScene("GAME1");
        Host.Step();
        RadarSystem radar = s.leida.GetComponent<RadarSystem>();
        // With no other view chosen, the radar follows the first view.
        Assert.Same(v[0], radar.Player);
        // The enemy mark, then the active craft's own mark at the centre.
        Assert.Equal(new[] { (new Rect(107, 77, 6, 6), radar.EnemyMark), (new Rect(97, 97, 6, 6), radar.PlayerMark) },
            GUI.Draws.Select(d => (d.position, (Texture2D)d.image)));
        // Turned to face +x, the enemy 10 m ahead and 20 m to the left shows up and left.
        v[0].transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        // Facing +x, the enemy is 20 m to the left and 10 m ahead: x = 100 - 20 - 3 = 77, y = 100
        // - 10 - 3 = 87.
        Assert.Equal(77, GUI.Draws[0].position.x, 3);
        Assert.Equal(87, GUI.Draws[0].position.y, 3);
        v[0].transform.rotation = Quaternion.identity;

        Host.PressKey(KeyCode.B);
        Assert.False(radar.enabled);
        Assert.Empty(GUI.Draws);
        Host.PressKey(KeyCode.B);
        Host.SetKey(KeyCode.N, true);
        Host.Run(1f / 3);
        Host.SetKey(KeyCode.N, false);
        // The extra step makes the next draw use the new scale.
        Host.Step();
        // Holding N for a third of a second takes the scale from 1 to 1.2.
        Assert.Equal(1.2f, radar.Scale, 3);
        // At scale 1.2 the enemy's 10 m offset becomes 12 pixels: 100 + 12 - 3 = 109.
        Assert.Equal(109, GUI.Draws[0].position.x, 2);
        Host.SetKey(KeyCode.N, true);
        Host.Run(4);
        // Four more seconds at the same rate would give 1.2 + 2.4 = 3.6, yet the scale sits near
        // 2.9, so it stops growing there.
        Assert.InRange(radar.Scale, 2.9f, 2.921f);
        Host.SetKey(KeyCode.N, false);
        Host.SetKey(KeyCode.M, true);
        Host.Run(6);
        Host.SetKey(KeyCode.M, false);
        // Six seconds of M from about 2.9 would go well below zero, yet the scale stays near 0.05.
        Assert.InRange(radar.Scale, 0.039f, 0.0601f);

        // E mans the turret by the craft; switching waits until E leaves it.
        Host.PressKey(KeyCode.E);
        Assert.False(v[0].activeSelf || s.gongjus1[0].gameObject.activeSelf);
        Assert.True(s.gongjus[0].gameObject.activeSelf);
        Assert.Same(s.gongjus[0].gameObject, radar.Player);
        Host.PressKey(KeyCode.Alpha2);
        // While the turret is manned, pressing 2 does not bring up the plane view.
        Assert.False(v[1].activeSelf);
        Host.PressKey(KeyCode.E);
        Assert.True(v[0].activeSelf && s.gongjus1[0].gameObject.activeSelf);
        Assert.False(s.gongjus[0].gameObject.activeSelf);
        Host.PressKey(KeyCode.Alpha2);
        Assert.True(v[1].activeSelf);
        Assert.False(v[0].activeSelf);
    }
}
