using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The war game's kills and notices, match end and results, music by scene.
public class WarResultsTests
{
    public WarResultsTests() { Host.Reset(); }

    static GameObject Go(string name, params Type[] parts)
    {
        GameObject g = new GameObject(name);
        foreach (Type t in parts) g.AddComponent(t);
        return g;
    }

    // GAME1 as a battle holds it: juben, the notice qinbao, shiyong with five craft and the radar,
    // points judian0..3 held by the player (UnitTypeIndex 0) and judian4 by the enemy, and a
    // soldier of the player's ("merc", of point 4) on judian4. With war, peidi runs the battle;
    // without, the units a kill can fall on stand about.
    static shiyong Battle(bool war)
    {
        shiyong s = null;
        Host.RegisterScene("GAME1", () =>
        {
            Go("juben", typeof(juben));
            Go("qinbao", typeof(Text));
            s = Go("shiyong", typeof(shiyong)).GetComponent<shiyong>();
            s.guns = s.AllGuns = new Transform[5];
            for (int i = 0; i < 5; i++) s.guns[i] = new GameObject("craft" + i).transform;
            s.gongjus = s.gongjus1 = new Transform[0];
            s.leida = Go("leida", typeof(RadarSystem));
            Transform[] points = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                points[i] = new GameObject("judian" + i) { tag = "judian" }.transform;
                points[i].position = new Vector3(0, 0, 50 * i);
                points[i].gameObject.AddComponent<zaobin>().UnitTypeIndex = i / 4;
            }
            AudioClip[] cries = new AudioClip[9];
            for (int i = 0; i < 9; i++) cries[i] = new AudioClip("cry" + i, 1);
            luanjunkong merc = Go("merc", typeof(luanjunkong), typeof(Animator), typeof(CharacterController), typeof(CapsuleCollider),
                typeof(CharacterMotor), typeof(AudioSource)).GetComponent<luanjunkong>();
            merc.tag = "freeaibin";
            merc.transform.position = points[4].position + Vector3.right;
            merc.guishu = 4;
            merc.xuea = new GameObject("blood");
            merc.sile = cries;
            if (war)
            {
                peidi p = Go("peidi", typeof(peidi), typeof(AudioSource)).GetComponent<peidi>();
                p.judian = points;
                p.renshu = new Text[4];
                for (int i = 0; i < 4; i++) p.renshu[i] = Go("renshu" + i, typeof(Text)).GetComponent<Text>();
                p.kanbin = p.kanji = p.kantank = p.kanqian = Go("views", typeof(move), typeof(TankController), typeof(TankCamera)).transform;
                p.kanji.GetComponent<move>().aa3 = new GameObject[1];
                p.kanji.gameObject.SetActive(false);
                p.huabu = new[] { new GameObject("huabu0"), Go("huabu1", typeof(Text)) };
                p.yinxiao = cries;
                p.juming = new[] { "A", "B", "C", "D", "E", "a", "b", "c", "d", "e" };
                return;
            }
            GameObject boom = Host.MarkPrefab(new GameObject("boom"));
            Go("missile", typeof(BoxCollider));
            Go("ourTank", typeof(Tank)).GetComponent<Tank>().yidongz = true;
            feixing f = Go("plane", typeof(feixing), typeof(MeshCollider), typeof(Rigidbody), typeof(SolvoVik.WeaponController)).GetComponent<feixing>();
            f.tag = "youfei";
            f.transform.parent = new GameObject("wing").transform;
            f.Crosshair = new GameObject("cross").transform;
            PatrolPlane b = Go("bomber", typeof(PatrolPlane)).GetComponent<PatrolPlane>();
            b.Waypoints = new Vector3[3];
            b.exploio = new[] { boom };
            b.transform.position = new Vector3(60, 0, 0);
            for (int k = 0; k < 3; k++)
            {
                xintank t = Go("tank" + k, typeof(xintank), typeof(Rigidbody), typeof(TankTrackAnimation)).GetComponent<xintank>();
                t.tag = "youtank";
                t.paozhong = k;
                t.waypoints = new Vector3[3];
                t.exploio = new[] { boom };
                t.trackAnimation = t.GetComponent<TankTrackAnimation>();
                t.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                t.transform.position = new Vector3(5, 0, k);
            }
            foreach (string side in new[] { "youqian", "diqian" })
            {
                qianjin q = Go(side, typeof(qianjin)).GetComponent<qianjin>();
                q.tag = side;
                q.dongxi = new[] { boom, boom, boom };
            }
            dejunai r = Go("rifleman", typeof(dejunai), typeof(Animator), typeof(SphereCollider), typeof(AudioSource),
                typeof(UnityEngine.AI.NavMeshAgent)).GetComponent<dejunai>();
            r.transform.parent = Go("squad", typeof(CapsuleCollider)).transform;
            r.Mode = 1;
            r.Agent = r.GetComponent<UnityEngine.AI.NavMeshAgent>();
            r.mubiao = new GameObject("goal").transform;
            r.mubiao.position = new Vector3(100, 0, 0);
            r.DeathSounds = cries;
            r.shanshan = new[] { new GameObject("f0"), new GameObject("f1"), new GameObject("f2"), new GameObject("f3") };
        });
        Host.LoadScene("GAME1");
        Host.Step();
        return s;
    }

    panduan shown;

    // END as the scene holds it: the outcome text, the Next (anniu[0]) and win (anniu[1]) buttons,
    // aa1[0..4] the loadout, aa1[10..27] weapon pictures and unlock marks, aa1[28..52] the
    // achievements, aa2 the five count rows, aa3 the button labels.
    panduan End(bool load = true)
    {
        Host.RegisterScene("END", () =>
        {
            shown = Go("panduan", typeof(panduan)).GetComponent<panduan>();
            shown.pan = Go("pan", typeof(Text)).GetComponent<Text>();
            shown.anniu = new[] { new GameObject("anniu0"), new GameObject("anniu1") };
            shown.aa1 = new Image[53];
            for (int i = 0; i < 53; i++)
            {
                shown.aa1[i] = Go("aa1_" + i, typeof(Image)).GetComponent<Image>();
                shown.aa1[i].sprite = new Sprite();
                shown.aa1[i].gameObject.SetActive(i < 10);
            }
            shown.aa2 = new Text[5];
            for (int i = 0; i < 5; i++) shown.aa2[i] = Go("row" + i, typeof(Text)).GetComponent<Text>();
            shown.aa3 = new[] { new GameObject("l0").AddComponent<Text>(), new GameObject("l1").AddComponent<Text>(), new GameObject("l2").AddComponent<Text>() };
            foreach (GameObject b in shown.anniu) b.SetActive(false);
        });
        if (load) { Host.LoadScene("END"); Host.Step(); }
        return shown;
    }

    static string[] Row(Text t) => t.text.Split(' ', StringSplitOptions.RemoveEmptyEntries);

    // A plane shot down counts under the active craft; its notice shows, then clears.
    [Fact]
    public void PlaneKillCountsAndItsNoticeFlashes()
    {
        shiyong s = Battle(false);
        Host.PressKey(KeyCode.Alpha2);
        Host.Contact(GameObject.Find("plane"), GameObject.Find("missile"), true);
        Text q = GameObject.Find("qinbao").GetComponent<Text>();
        Assert.Equal(1, s.KillCounts[11]);
        Assert.Equal("突击队干掉飞机。", q.text);
        Assert.NotEqual(Color.white, q.color);
        Host.Run(3.1f);
        Assert.Equal("", q.text);
        Assert.Equal(Color.white, q.color);
    }

    // A soldier's kill counts but does not write over a notice still showing; only the latest
    // notice clears the text, so an earlier one's timer cannot cut a later one short.
    [Fact]
    public void SoldierKillsKeepAShowingNoticeAndTheLatestNoticeLasts()
    {
        PlayerPrefs.SetInt("language", 1);
        shiyong s = Battle(false);
        Text q = GameObject.Find("qinbao").GetComponent<Text>();
        Host.Contact(GameObject.Find("plane"), GameObject.Find("missile"), true);
        Host.Run(1);
        GameObject.Find("rifleman").GetComponent<dejunai>().jieshou1();
        Assert.Equal(1, s.KillCounts[0]);
        Assert.Equal("Leader kill plane.", q.text);
        GameObject.Find("tank0").GetComponent<xintank>().life = 0;
        Host.Run(2.2f);
        Assert.Equal("Leader kill tank.", q.text);
        Host.Run(1);
        Assert.Equal("", q.text);
        Host.Contact(GameObject.Find("merc"), GameObject.Find("ourTank"), false);
        Assert.Equal("Leader kill soldier.", q.text);
        Assert.Equal(2, s.KillCounts[0]);
    }

    // Each death counts once, in the active craft's place (craft 3 here) of its unit type's block:
    // soldiers 0, tanks 5, planes 10, ships 15, submarines 20; our submarine (diqian) counts nothing.
    // Every kill comes twice in one frame, as two charges set off by two soldiers pressing Y.
    [Fact]
    public void EachKillCountsOnceInItsUnitTypeSlot()
    {
        shiyong s = Battle(false);
        Host.PressKey(KeyCode.Alpha3);
        dejunai r = GameObject.Find("rifleman").GetComponent<dejunai>();
        PatrolPlane b = GameObject.Find("bomber").GetComponent<PatrolPlane>();
        for (int twice = 0; twice < 2; twice++)
        {
            Host.Contact(GameObject.Find("plane"), GameObject.Find("missile"), true);
            Host.Contact(GameObject.Find("youqian"), GameObject.Find("diqian"), false);
            Host.Contact(GameObject.Find("merc"), GameObject.Find("ourTank"), false);
            new GameObject("charge").AddComponent<SolvoVik.Damage>().Active();
            r.jieshou1();
            r.jieshou();
            b.Die();
        }
        Host.Step();
        int[] expected = new int[25];
        expected[2] = expected[12] = expected[22] = 2;
        expected[7] = expected[17] = 1;
        Assert.Equal(expected, s.KillCounts);
        Assert.Null(GameObject.Find("tank0"));
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }

    // The player's soldier takes the last enemy point in peidi's pass; jieju reads Win,
    // juben saves the counts and loads END, which shows the outcome and the counts; Replay, Back
    // and Next load their scenes.
    [Fact]
    public void TakingTheLastPointEndsTheBattleWithItsResults()
    {
        PlayerPrefs.SetInt("language", 1);
        PlayerPrefs.SetInt("cj", 1);
        End(false);
        shiyong s = Battle(true);
        s.KillCounts[7] = 3; // three tanks down by craft 3 so far
        Host.Run(0.4f);
        Assert.Equal("GAME1", SceneManager.GetActiveScene().name);
        Host.Run(0.5f);
        Assert.Equal("END", SceneManager.GetActiveScene().name);
        Assert.Equal("Win", shown.pan.text);
        Assert.Equal(new[] { "0", "3", "0", "0", "0" }, Row(shown.aa2[2]));
        Assert.Equal(1, PlayerPrefs.GetInt("chengjiu8"));
        Assert.Equal("Replay", shown.aa3[1].text);
        shown.chong();
        Host.Step();
        Assert.Equal("GAME1", SceneManager.GetActiveScene().name);
        End().fang();
        Host.Step();
        Assert.Equal("CAI", SceneManager.GetActiveScene().name);
        End().next();
        Host.Step();
        Assert.Equal("GAME2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("cj"));
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }

    // A win of battle cj unlocks tier cj+1 once (the whiN1 keys, wujieN, its marks), raises cjj to
    // cj+1 and shows Next up to battle 4; a loss or a replayed tier unlocks nothing, cjj never falls.
    [Fact]
    public void WinsUnlockEachTierOnceAndRaiseCjj()
    {
        PlayerPrefs.SetString("jieju", "失败");
        panduan p = End();
        Assert.False(p.anniu[0].activeSelf || p.anniu[1].activeSelf || PlayerPrefs.HasKey("whi11") || PlayerPrefs.HasKey("cjj"));
        int[,] whi = { { 1, 5, 8, 12, 16 }, { 2, 5, 9, 13, 16 }, { 3, 5, 10, 13, 16 }, { 3, 6, 11, 13, 16 }, { 3, 6, 11, 14, 17 }, { 3, 6, 11, 14, 17 } };
        int[][] marks = { new[] { 11, 15, 18, 26 }, new[] { 12, 19, 23 }, new[] { 13, 20 }, new[] { 16, 21 }, new[] { 24, 27 }, new int[0] };
        for (int cj = 0; cj < 6; cj++)
        {
            PlayerPrefs.SetString("jieju", cj % 2 == 0 ? "Win" : "胜利");
            PlayerPrefs.SetInt("cj", cj);
            p = End();
            for (int k = 0; k < 5; k++) Assert.Equal(whi[cj, k], PlayerPrefs.GetInt("whi" + (k + 1) + "1"));
            foreach (int m in marks[cj]) Assert.True(p.aa1[m].gameObject.activeSelf);
            Assert.Equal(cj + 1, PlayerPrefs.GetInt("cjj"));
            Assert.Equal(cj < 5, p.anniu[0].activeSelf);
            Assert.True(p.anniu[1].activeSelf);
        }
        PlayerPrefs.SetInt("cj", 0);
        p = End();
        Assert.Equal(6, PlayerPrefs.GetInt("cjj"));
        Assert.Equal(3, PlayerPrefs.GetInt("whi11"));
        Assert.False(p.aa1[11].gameObject.activeSelf);
    }

    // A count above 0 in block b, index j sets chengjiu(5b+j+1) and shows mark aa1[28+5b+j]; the
    // counts show in their rows and are cleared; a battle with cj -1 shows and clears them but
    // awards nothing. The loadout shows the saved picks.
    [Fact]
    public void KillCountsAwardAchievementsAndAreCleared()
    {
        string[] kinds = { "jun", "tank", "feiji", "qian", "ting" };
        for (int b = 0; b < 5; b++) PlayerPrefs.SetInt(kinds[b] + (4 - b), b + 1);
        PlayerPrefs.SetInt("cj", 1);
        PlayerPrefs.SetInt("whi3", 9);
        panduan p = End();
        for (int k = 1; k <= 25; k++)
        {
            bool won = k >= 5 && k <= 21 && (k - 5) % 4 == 0;
            Assert.Equal(won, PlayerPrefs.GetInt("chengjiu" + k) == 1);
            Assert.Equal(won, p.aa1[27 + k].gameObject.activeSelf);
        }
        Assert.Equal(new[] { "0", "0", "0", "0", "5" }, Row(p.aa2[0]));
        Assert.Equal(new[] { "1", "0", "0", "0", "0" }, Row(p.aa2[4]));
        Assert.Same(p.aa1[19].sprite, p.aa1[2].sprite);
        foreach (string kind in kinds)
            for (int j = 0; j < 5; j++) Assert.False(PlayerPrefs.HasKey(kind + j));
        PlayerPrefs.SetInt("jun0", 2);
        PlayerPrefs.SetInt("cj", -1);
        p = End();
        Assert.Equal(new[] { "2", "0", "0", "0", "0" }, Row(p.aa2[0]));
        Assert.False(PlayerPrefs.HasKey("chengjiu1") || PlayerPrefs.HasKey("jun0"));
    }

    static sound Music()
    {
        Host.RegisterScene("Loading", () =>
        {
            sound m = Go("sound", typeof(sound), typeof(AudioSource)).GetComponent<sound>();
            m.ksounds = new[] { new AudioClip("menu", 100) };
            m.bsounds = new[] { new AudioClip("battle", 100) };
            m.shenfu = new[] { new AudioClip("win", 3), new AudioClip("loss", 3) };
        });
        Host.LoadScene("Loading");
        Host.Step();
        return GameObject.Find("sound").GetComponent<sound>();
    }

    static string Playing(string scene)
    {
        Host.LoadScene(scene);
        Host.Run(0.1f);
        AudioSource a = GameObject.Find("sound").GetComponent<AudioSource>();
        return a.isPlaying ? a.clip.name : "";
    }

    // The music object lives through the scenes: menu music in CAI, battle music in a
    // battle, the win sting and menu music in END.
    [Fact]
    public void MusicFollowsTheScene()
    {
        AudioSource a = Music().GetComponent<AudioSource>();
        Assert.False(a.isPlaying);
        Assert.Equal("menu", Playing("CAI"));
        Assert.Equal("battle", Playing("GAME1"));
        PlayerPrefs.SetString("jieju", "胜利");
        Assert.Equal("menu", Playing("END"));
        Assert.Equal(new[] { "win" }, a.PlayedOneShots.ConvertAll(c => c.name));
    }

    // A loss plays the loss sting; a replay from END or leaving a battle for CAI still switches
    // the music to the new scene's.
    [Fact]
    public void MusicAfterALossReplayAndLeavingABattle()
    {
        AudioSource a = Music().GetComponent<AudioSource>();
        Playing("CAI");
        Playing("GAME1");
        PlayerPrefs.SetString("jieju", "Lose");
        Playing("END");
        Assert.Equal("loss", a.PlayedOneShots[0].name);
        Assert.Equal("battle", Playing("GAME1"));
        Assert.Equal("menu", Playing("CAI"));
        Assert.Equal("battle", Playing("GAME2"));
        Assert.Single(a.PlayedOneShots);
    }
}
