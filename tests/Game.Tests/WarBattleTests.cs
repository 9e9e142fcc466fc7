/*
 * Builds the war game's battle scene on the test host and checks what timed passes of the running
 * scene do: points change owner, planes and soldiers get targets and fire, and point 0 refills its
 * garrison. War registers a scene builder, loads it and steps once; its P, Point and Sounds
 * helpers find objects by name, so they work only after Load. The engine state is static, so each
 * test's constructor resets the host before anything is built. Tests then move units, run the
 * clock and read names, tags, texts, ammo and played clips.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The war game's battle scene as the host builds it: five capture points judian0..4 (point 0
// spawns up to cap units, with four tank spawners), peidi with the soldier, plane and tank views
// that shiyong switches with 1-3 (it starts on the plane view), juben, qinbao and English texts.
static class War
{
    /// <summary>
    /// Point positions by index: centre at the origin, then 200 m north (+z), south (-z), east (+x)
    /// and west (-x), the same order as the English names at juming[5..9]; point 3 at (200,0,0) is
    /// why a capture there reads "Gain east".
    /// </summary>
    public static readonly Vector3[] At = { Vector3.zero, new Vector3(0, 0, 200), new Vector3(0, 0, -200), new Vector3(200, 0, 0), new Vector3(-200, 0, 0) };
    public static peidi P => GameObject.Find("peidi").GetComponent<peidi>();
    public static zaobin Point(int i) => GameObject.Find("judian" + i).GetComponent<zaobin>();
    /// <summary>
    /// Clip names played one-shot on peidi's source, in play order and joined by spaces; yinxiao
    /// clips are named y0..y8, so "y5 y6" means yinxiao[5] then yinxiao[6], and no plays give "".
    /// </summary>
    public static string Sounds => string.Join(" ", P.GetComponent<AudioSource>().PlayedOneShots.Select(c => c.name));

    /// <summary>
    /// owners[i] becomes point i's UnitTypeIndex and picks its tag; only point 0 gets cap as
    /// shangxian, the rest 0. more runs last inside the builder, so the units it makes already
    /// exist when the scene loads.
    /// </summary>
    public static void Load(int[] owners, int cap, Action more = null)
    {
        // Set before the scene loads; the texts asserted below, such as "Gain east" and "centre
        // Fall behind", are the English ones.
        PlayerPrefs.SetInt("language", 1);
        Host.RegisterScene("GAME1", () =>
        {
            GameObject[] views = { View("kanbin"), View("kanji"), View("kantank") };
            views[1].AddComponent<move>().aa3 = new GameObject[1];
            views[2].AddComponent<TankController>();
            views[2].AddComponent<TankCamera>();
            shiyong sy = new GameObject("shiyong").AddComponent<shiyong>();
            sy.guns = views.Select(v => v.transform).ToArray();
            sy.leida = new GameObject("leida");
            sy.leida.AddComponent<RadarSystem>();
            sy.StartGun = 1;
            new GameObject("juben").AddComponent<juben>();
            new GameObject("qinbao").AddComponent<Text>();
            peidi p = new GameObject("peidi").AddComponent<peidi>();
            p.gameObject.AddComponent<AudioSource>();
            p.kanbin = views[0].transform; p.kanji = views[1].transform; p.kantank = views[2].transform;
            p.renshu = Enumerable.Range(0, 4).Select(i => new GameObject("renshu" + i).AddComponent<Text>()).ToArray();
            p.huabu = new[] { new GameObject("huabu0"), new GameObject("huabu1") };
            p.huabu[1].AddComponent<Text>();
            p.zhuande = new GameObject("zhuande").transform;
            p.yinxiao = Enumerable.Range(0, 9).Select(i => new AudioClip("y" + i, 1)).ToArray();
            p.juming = new[] { "中心", "北方", "南方", "东方", "西方", "centre", "north", "south", "east", "west" };
            // Templates shared by every point: soldier for owner 0, soldier for owner 1, plane for
            // owner 0, plane for owner 1; an owner-0 point is seen spawning bing0 and difei, an
            // owner-1 point bing1.
            GameObject[] shibin = { Bing("freeaibin", Vector3.zero).gameObject, Bing("youjun", Vector3.zero).gameObject, Fei("difei", Vector3.zero, 0), Fei("youfei", Vector3.zero, 0) };
            GameObject[] tanks = { Tank("ditank"), Tank("youtank") };
            // Live copies get Unity's "(Clone)" suffix, which is how the tests tell spawned units
            // from these templates.
            foreach (GameObject g in shibin.Concat(tanks)) Host.MarkPrefab(g);
            p.judian = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject d = new GameObject("judian" + i) { tag = owners[i] == 0 ? "judian" : "dudian" };
                d.transform.position = At[i];
                zaobin z = d.AddComponent<zaobin>();
                z.UnitTypeIndex = owners[i]; z.guishu = i; z.shangxian = i == 0 ? cap : 0; z.shibin = shibin;
                z.zaodian = new[] { Child(d, "zaodian").transform };
                z.zaodian[0].localScale = new Vector3(10, 1, 10);
                z.spwan = Enumerable.Range(0, 4).Select(k => Child(d, "spwan" + k)).ToArray();
                for (int k = 0; k < 4; k++)
                {
                    // Spawner k sits at local (10k, 0, 20), so point 0's four sit at x 0, 10, 20
                    // and 30, z 20; the fill test expects one tank on each.
                    z.spwan[k].transform.localPosition = new Vector3(10 * k, 0, 20);
                    // Slots 0-3 are empty; slot 4 holds tank0 (ditank), slot 5 tank1 (youtank);
                    // point 0 is seen spawning tanks named "tank0_judian0".
                    z.spwan[k].AddComponent<Spawner>().Prefabs = new GameObject[] { null, null, null, null, tanks[0], tanks[1] };
                }
                p.judian[i] = d.transform;
            }
            more?.Invoke();
        });
        Host.LoadScene("GAME1");
        Host.Step(0.25f);
    }

    // A soldier: bullet, muzzle, grenade, aim pivot, remote charge and the U/I/O rounds in zidanyukou.
    public static luanjunkong Bing(string tag, Vector3 at)
    {
        GameObject s = new GameObject(tag == "youjun" ? "bing1" : "bing0") { tag = tag };
        s.transform.position = at;
        foreach (Type t in new[] { typeof(Animator), typeof(CharacterController), typeof(CapsuleCollider), typeof(CharacterMotor), typeof(AudioSource) }) s.AddComponent(t);
        luanjunkong l = s.AddComponent<luanjunkong>();
        l.muzzle = s.AddComponent<ParticleSystem>();
        l.sile = Enumerable.Range(0, 5).Select(i => new AudioClip("si" + i, 1)).ToArray();
        l.xuea = Child(s, "xuetan");
        l.xuea.SetActive(false);
        l.zidanyukou = new[] { Prefab("zidan"), Child(s, "qiangkou"), Prefab("shoulei"), Child(s, "zhunxin"), Child(s, "yaokong"), Prefab("fan"), Prefab("re"), Prefab("gao") };
        l.zidanyukou[4].AddComponent<SolvoVik.Damage>();
        l.zidanyukou[4].SetActive(false);
        return l;
    }

    // A plane as zaobin spawns it: its first child flies (feixing) and holds three weapon slots.
    public static GameObject Fei(string tag, Vector3 at, float yaw)
    {
        // The tag goes on the child ji, not the root, so FindGameObjectsWithTag("difei") returns
        // the ji objects and their feixing is read directly.
        GameObject fei = new GameObject(tag == "difei" ? "fei0" : "fei1"), ji = Child(fei, "ji");
        fei.transform.position = at;
        fei.transform.rotation = Quaternion.Euler(0, yaw, 0);
        ji.tag = tag;
        ji.AddComponent<feixing>().Crosshair = Child(ji, "miaozhun").transform;
        SolvoVik.WeaponController w = ji.AddComponent<SolvoVik.WeaponController>();
        w.WeaponLists = Enumerable.Range(0, 3).Select(i => Child(ji, "dan" + i).AddComponent<SolvoVik.WeaponLauncher>()).ToArray();
        // Every slot fires "dan"; Fired below reads 100 - Ammo as shots taken per slot.
        foreach (SolvoVik.WeaponLauncher l in w.WeaponLists) l.Projectile = Prefab("dan");
        return fei;
    }

    static GameObject Tank(string tag)
    {
        GameObject t = new GameObject(tag == "ditank" ? "tank0" : "tank1") { tag = tag };
        t.AddComponent<Tank>().MainGun = Child(t, "pao").transform;
        t.AddComponent<TankAI>();
        t.AddComponent<TankIsDead>();
        // Off until the tank view takes the tank; the squad tests check it is switched on then and
        // off again after.
        t.AddComponent<TankPlayer>().enabled = false;
        t.AddComponent<BoxCollider>();
        return t;
    }

    static GameObject View(string name)
    {
        GameObject v = new GameObject(name) { tag = "MainCamera" };
        v.AddComponent<Camera>();
        return v;
    }

    static GameObject Prefab(string name)
    {
        // MarkPrefab hands back the object it marked, so the template can be finished inline.
        GameObject p = Host.MarkPrefab(new GameObject(name));
        p.AddComponent<Rigidbody>();
        return p;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject c = new GameObject(name);
        // worldPositionStays false keeps the child's local position at zero under its parent.
        c.transform.SetParent(parent.transform, false);
        return c;
    }
}

public class WarBattleTests
{
    public WarBattleTests() { Host.Reset(); }

    /// <summary>
    /// Half a second of game time in two quarter-second steps.
    /// </summary>
    static void Pass() => Host.Run(0.5f, 0.25f); // one peidi AI pass

    // A pass captures an unguarded point and gives both sides destinations and targets.
    [Fact]
    public void AiPassCapturesAnUnguardedPointAndAssignsTargets()
    {
        // Set inside the builder callback, read only once Load has run it.
        luanjunkong a = null, b = null;
        War.Load(new[] { 0, 0, 0, 1, 1 }, 0, () =>
        {
            // a stands 5 m from point 3; b, its only defender, is 30 m off, beyond 20 m, so the
            // point falls on the first pass.
            a = War.Bing("freeaibin", new Vector3(205, 0, 0));
            b = War.Bing("youjun", new Vector3(200, 0, 30));
        });
        Pass();
        Assert.Equal(0, War.Point(3).UnitTypeIndex);
        Assert.Equal("judian", War.Point(3).tag);
        Assert.Equal("y5", War.Sounds);
        Text qinbao = GameObject.Find("qinbao").GetComponent<Text>();
        Assert.Equal("Gain east", qinbao.text);
        Assert.Equal(Color.red, qinbao.color);
        Assert.Same(b.transform, a.dijun);
        Assert.Same(a.transform, b.dijun);
        Assert.Same(War.Point(3).transform, b.kaojin);
    }

    // A point with a defender within 20 m holds, one with none in reach falls, and a point whose
    // lone defender is far away can be taken.
    [Fact]
    public void PointIsCapturedOnlyWhenNoDefenderStandsByIt()
    {
        luanjunkong a = null, d1 = null, d2 = null;
        War.Load(new[] { 0, 0, 0, 1, 1 }, 0, () =>
        {
            // Trace: pass 2 puts a 5 m from point 3 while d2 still stands about 7 m from it, so it
            // holds; pass 3 moves d2 about 141 m away and it falls (y5); pass 4 pulls a 100 m back
            // and puts d1 5 m away, and owner 1 retakes it (y6).
            a = War.Bing("freeaibin", new Vector3(0, 0, 5));
            d1 = War.Bing("youjun", new Vector3(200, 0, 5));
            d2 = War.Bing("youjun", new Vector3(195, 0, 5));
        });
        Pass();
        a.transform.position = new Vector3(205, 0, 0);
        d1.transform.position = new Vector3(100, 0, 100);
        Pass();
        // No clip at all yet: the first two passes changed no owner.
        Assert.Equal("", War.Sounds);
        Assert.Equal(1, War.Point(3).UnitTypeIndex);
        d2.transform.position = new Vector3(100, 0, -100);
        Pass();
        Assert.Equal(0, War.Point(3).UnitTypeIndex);
        Assert.Equal("y5", War.Sounds);
        a.transform.position = new Vector3(100, 0, 0);
        d1.transform.position = new Vector3(205, 0, 0);
        Pass();
        Assert.Equal(1, War.Point(3).UnitTypeIndex);
        Assert.Equal("y5 y6", War.Sounds);
    }

    // Planes within 100 m fire their air-to-air slots (1, 2) at each other unless flown by the
    // player or aimed more than 20 degrees off, and slot 0 at an enemy unit under them; a plane
    // with nothing near holds fire.
    [Fact]
    public void PlanesFireAtPlanesInRangeAndAtUnitsBelow()
    {
        GameObject f1 = null, f2 = null, manual = null, far = null, away = null;
        War.Load(new[] { 0, 0, 0, 1, 1 }, 0, () =>
        {
            // f1 faces +z and f2 faces -z, 60 m apart nose to nose; manual sits 10 m from f2 but
            // is flown by hand; far is 400 m from f2; away faces +x, so f2 lies about 99 degrees
            // off its nose.
            f1 = War.Fei("difei", new Vector3(0, 60, 100), 0);
            f2 = War.Fei("youfei", new Vector3(0, 60, 160), 180);
            manual = War.Fei("difei", new Vector3(0, 60, 150), 0);
            far = War.Fei("youfei", new Vector3(0, 60, -300), 0);
            away = War.Fei("difei", new Vector3(10, 60, 100), 90);
            // About 60 m under f1 and away; it is youjun, so only difei planes fire slot 0 at it,
            // which is why f2 reads 0 in slot 0.
            War.Bing("youjun", new Vector3(0, 0, 95));
        });
        manual.GetComponentInChildren<feixing>().IsManual = true;
        Pass();
        string Fired(GameObject f) => string.Join(",", f.GetComponentInChildren<SolvoVik.WeaponController>().WeaponLists.Select(w => 100 - w.Ammo));
        Assert.Equal("1,1,1", Fired(f1));
        Assert.Equal("0,1,1", Fired(f2));
        Assert.Equal("0,0,0", Fired(manual));
        Assert.Equal("0,0,0", Fired(far));
        Assert.Equal("1,0,0", Fired(away));
    }

    // A soldier whose first target is gone before he fired takes the next target the pass gives him and fires at it.
    [Fact]
    public void SoldierFiresAtTheNextTargetWhenTheFirstIsGone()
    {
        luanjunkong a = null, first = null;
        War.Load(new[] { 0, 0, 0, 1, 1 }, 0, () =>
        {
            // The first target stands 10 m ahead of a.
            a = War.Bing("freeaibin", new Vector3(100, 0, 100));
            first = War.Bing("youjun", new Vector3(100, 0, 110));
        });
        Pass();
        Assert.Same(first.transform, a.dijun);
        // One quarter-second after the pass, before a has fired, the first target is destroyed.
        Host.Step(0.25f);
        UnityEngine.Object.Destroy(first.gameObject);
        Host.Run(3, 0.25f);
        // The second target is placed 10 m ahead of wherever a now stands, so it is in reach for
        // the next pass.
        War.Bing("youjun", a.transform.position + new Vector3(0, 0, 10));
        Host.Run(6, 0.25f);
        Assert.Contains(a.GetComponent<AudioSource>().PlayedOneShots, c => c.name == "si4");
    }

    // Point 0 fills to its cap of 5 soldiers of its owner's type, 2 planes and 4 tanks.
    [Fact]
    public void PointFillsToItsCapWithPlanesAndTanks()
    {
        War.Load(new[] { 0, 0, 0, 1, 1 }, 5);
        zaobin z = War.Point(0);
        Assert.Equal(5, z.AliveCount);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("freeaibin").Count(s => s.name == "bing0(Clone)" && s.GetComponent<luanjunkong>().guishu == 0));
        GameObject[] planes = GameObject.FindGameObjectsWithTag("difei");
        Assert.Equal(2, planes.Length);
        Assert.All(planes, f => Assert.Same(z.transform, f.GetComponent<feixing>().mubiao));
        GameObject[] tanks = GameObject.FindGameObjectsWithTag("ditank");
        Assert.Equal(new[] { "tank0_judian0" }, tanks.Select(t => t.name).Distinct());
        // Tank positions match the four spawners at point 0: one tank per spawner.
        Assert.Equal(z.spwan.Select(s => s.transform.position), tanks.Select(t => t.transform.position));
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }

    // Refill rounds: once the owner's soldiers are all gone a youjun soldier takes the point, the
    // next round refills it to its cap with the new owner's soldiers, and later losses are made
    // good in a later round (after a round with no gap), never beyond the cap.
    [Fact]
    public void RoundsRefillLossesWithTheOwnersSoldiers()
    {
        // The extra youjun soldier stands 8 m from point 0, within the 20 m that lets it take the
        // point once the owner's soldiers leave.
        War.Load(new[] { 0, 0, 0, 1, 1 }, 5, () => War.Bing("youjun", new Vector3(0, 0, 8)));
        zaobin z = War.Point(0);
        Pass();
        Assert.Equal(0, z.UnitTypeIndex);
        // Moving every owner soldier 600 m off leaves no defender by the point, so the next pass
        // hands it to owner 1.
        foreach (GameObject s in GameObject.FindGameObjectsWithTag("freeaibin")) s.transform.position = new Vector3(600, 0, 0);
        Pass();
        Assert.Equal(0, z.AliveCount);
        Assert.Equal(1, z.UnitTypeIndex);
        Assert.Equal("centre Fall behind", GameObject.Find("qinbao").GetComponent<Text>().text);
        Host.Run(15, 0.25f);
        GameObject[] refill = GameObject.FindGameObjectsWithTag("youjun").Where(s => s.name == "bing1(Clone)").ToArray();
        Assert.Equal(5, refill.Length);
        Assert.Equal(5, z.AliveCount);
        // Two refill soldiers are moved 600 m off without being destroyed, and the count drops
        // from 5 to 3.
        refill[0].transform.position = refill[1].transform.position = new Vector3(0, 0, 600);
        Host.Run(10, 0.25f);
        Assert.Equal(3, z.AliveCount);
        // The longer run covers a round with no gap before the round that refills the two.
        Host.Run(35, 0.25f);
        Assert.Equal(5, z.AliveCount);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("youjun").Count(s => s.name == "bing1(Clone)"));
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }
}
