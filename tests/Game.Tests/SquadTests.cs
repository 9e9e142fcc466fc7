using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SquadTests
{
    public SquadTests() { Host.Reset(); }

    // A key pressed and released, and the frame after, when peidi reads what the soldiers did.
    static void Press(KeyCode k) { Host.PressKey(k); Host.Step(); }

    static luanjunkong[] Squad(int[] owners, int n)
    {
        luanjunkong[] s = new luanjunkong[n];
        War.Load(owners, 0, () => { for (int i = 0; i < n; i++) s[i] = War.Bing("freeaibin", new Vector3(50 + 10 * i, 0, 50)); });
        Press(KeyCode.Alpha1);
        return s;
    }

    // The soldier view takes the soldier, who walks on the axis, fires on the mouse and
    // throws a grenade at the charge built up while G is held.
    [Fact]
    public void SoldierViewTakesASoldierWhoMovesFiresAndThrows()
    {
        luanjunkong a = Squad(new[] { 0, 0, 0, 1, 1 }, 1)[0];
        peidi p = War.P;
        Assert.Same(a.transform, p.kanbin.parent);
        Assert.True(a.caokong);
        Assert.True(p.huabu[0].activeSelf);
        Text count = p.huabu[1].GetComponent<Text>();
        Assert.Equal("3", count.text);
        Vector3 from = a.transform.position;
        Host.SetAxis("Vertical", 1);
        Host.Run(1);
        Host.SetAxis("Vertical", 0);
        Assert.Equal(1.5f, Vector3.Distance(from, a.transform.position), 1);
        Host.SetMouse(new Vector3(640, 360), true);
        Host.Step();
        Host.SetMouse(new Vector3(640, 360), false);
        Host.Step();
        Assert.Equal(50, GameObject.Find("zidan(Clone)").GetComponent<Rigidbody>().velocity.magnitude, 1);
        Host.SetKey(KeyCode.G, true);
        Host.Run(2);
        Assert.Equal("100%", count.text);
        Host.SetKey(KeyCode.G, false);
        Host.Step();
        Assert.Equal(2, a.shoulei);
        Assert.Equal("2", count.text);
        Assert.Equal(a.transform.forward * 40 + Vector3.up * 10, GameObject.Find("shoulei(Clone)").GetComponent<Rigidbody>().velocity);
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }

    // The squad mode labels and cues: F puts the followers under control too (together), again
    // frees them; L puts them on hold (stop), again lets them go.
    [Fact]
    public void FAndLSwitchTheSquadModeLabels()
    {
        Squad(new[] { 0, 0, 0, 1, 1 }, 3);
        peidi p = War.P;
        p.GetComponent<AudioSource>().PlayedOneShots.Clear();
        void Is(int zong, string mode, string order)
        {
            Assert.Equal(zong, PlayerPrefs.GetInt("zong"));
            Assert.Equal(mode, p.renshu[2].text);
            Assert.Equal(order, p.renshu[1].text);
        }
        Is(1, "Soldier:free", "Soldier:wait");
        Press(KeyCode.F);
        Is(2, "Soldier:together", "Soldier:follow");
        Press(KeyCode.F);
        Is(1, "Soldier:free", "Soldier:wait");
        Press(KeyCode.L);
        Is(3, "Soldier:free", "Soldier:stop");
        Press(KeyCode.L);
        Is(1, "Soldier:free", "Soldier:wait");
        Assert.Equal("y0 y7 y4 y7", War.Sounds);
    }

    // J steps the attack order through youjun's points, staying on the last one it can reach; K the
    // defend order through the player's; H gathers on the controlled soldier. Every soldier is
    // sent to the order's point.
    [Fact]
    public void JKAndHStepTheOrdersThroughThePoints()
    {
        luanjunkong[] s = Squad(new[] { 1, 1, 0, 0, 0 }, 2);
        peidi p = War.P;
        void Order(KeyCode k, string label, Transform to)
        {
            Press(k);
            Assert.Equal(label, p.renshu[1].text);
            Assert.All(s, b => Assert.Same(to, b.kaojin));
        }
        Order(KeyCode.J, "attack target:centre", p.judian[0]);
        Order(KeyCode.J, "attack target:north", p.judian[1]);
        Order(KeyCode.J, "attack target:north", p.judian[1]);
        Order(KeyCode.K, "defence target:south place.", p.judian[2]);
        Order(KeyCode.K, "defence target:east place.", p.judian[3]);
        Order(KeyCode.K, "defence target:west place.", p.judian[4]);
        Order(KeyCode.K, "defence target:south place.", p.judian[2]);
        Order(KeyCode.H, "defence target:focus force", p.kanbin.parent);
        Assert.EndsWith("y2 y3 y1", War.Sounds);
    }

    // Q hands control to another soldier (the old one follows); T mirrors the camera to the
    // other shoulder, V moves it in close; both carry over to the next soldier.
    [Fact]
    public void QSwitchesTheSoldierAndTVMoveTheCamera()
    {
        luanjunkong[] s = Squad(new[] { 0, 0, 0, 1, 1 }, 2);
        Transform cam = War.P.kanbin;
        luanjunkong first = cam.parent.GetComponent<luanjunkong>(), other = s.Single(b => b != first);
        Assert.Equal(new Vector3(-1, 2, -1.8f), cam.localPosition);
        Press(KeyCode.Q);
        Assert.Same(other.transform, cam.parent);
        Assert.True(other.caokong && !first.caokong);
        Assert.Equal((1, 0), (first.xun, other.xun));
        Press(KeyCode.T);
        Assert.Equal(new Vector3(1, 2, -1.8f), cam.localPosition);
        Press(KeyCode.V);
        Assert.Equal(new Vector3(0.5f, 1.5f, -0.05f), cam.localPosition);
        Press(KeyCode.Q);
        Assert.Same(first.transform, cam.parent);
        Assert.Equal(new Vector3(0.5f, 1.5f, -0.05f), cam.localPosition);
    }

    // Grenades run out after three; the soldier has one special round (U, I or O).
    [Fact]
    public void OrdnanceRunsOut()
    {
        luanjunkong a = Squad(new[] { 0, 0, 0, 1, 1 }, 1)[0];
        for (int i = 0; i < 4; i++)
        {
            Host.SetKey(KeyCode.G, true);
            Host.Step();
            Press(KeyCode.G);
        }
        Assert.Equal(0, a.shoulei);
        Assert.Equal(3, Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "shoulei(Clone)"));
        Press(KeyCode.U);
        Press(KeyCode.I);
        Press(KeyCode.O);
        Assert.NotNull(GameObject.Find("fan(Clone)"));
        Assert.Null(GameObject.Find("re(Clone)"));
        Assert.Null(GameObject.Find("gao(Clone)"));
    }

    // The tank view takes a spawned tank (AI and death handling off, player control on,
    // camera on its gun); a still tank harms no one; driven on the axis it moves and kills a
    // soldier it touches, once; closing the view hands it back.
    [Fact]
    public void TankViewDrivesASpawnedTankThatRunsOverASoldierOnce()
    {
        War.Load(new[] { 0, 0, 0, 1, 1 }, 1);
        Host.Run(0.5f, 0.25f);
        GameObject t = GameObject.Find("tank0_judian0"), soldier = GameObject.Find("bing0(Clone)");
        Tank tank = t.GetComponent<Tank>();
        Host.Contact(t, soldier, false);
        Assert.False(soldier.GetComponent<luanjunkong>().death);
        Press(KeyCode.Alpha3);
        Transform view = War.P.kantank;
        Assert.Same(tank, view.GetComponent<TankController>().TargetTank);
        Assert.Same(tank.MainGun.gameObject, view.GetComponent<TankCamera>().Target);
        Assert.False(t.GetComponent<TankAI>().enabled || t.GetComponent<TankIsDead>().enabled);
        Assert.True(t.GetComponent<TankPlayer>().enabled);
        Vector3 from = t.transform.position;
        Host.SetAxis("Vertical", 1);
        Host.Run(1);
        Assert.True(tank.yidongz);
        Assert.Equal(5, Vector3.Distance(from, t.transform.position), 1);
        Assert.Equal(tank.MainGun.position - t.transform.forward * 10 + Vector3.up * 5, view.position);
        Host.Contact(t, soldier, false);
        Host.Contact(t, soldier, false);
        Assert.True(soldier.GetComponent<luanjunkong>().death);
        Assert.Equal(0, War.Point(0).AliveCount);
        Assert.Equal(1, GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts.Sum());
        Press(KeyCode.Alpha1);
        Assert.Null(view.GetComponent<TankController>().TargetTank);
        Assert.Null(view.GetComponent<TankCamera>().Target);
        Assert.True(t.GetComponent<TankAI>().enabled && t.GetComponent<TankIsDead>().enabled);
        Assert.False(t.GetComponent<TankPlayer>().enabled || tank.yidongz);
        from = t.transform.position;
        Host.Run(1);
        Assert.Equal(from, t.transform.position);
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }
}
