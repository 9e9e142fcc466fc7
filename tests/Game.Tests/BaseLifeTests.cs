/*
 * Drives bases through a loaded battle on the host clock and checks what they show. It covers
 * population growth per side up to capacity, the disc and counter sizes that follow capacity, the
 * material chosen by fortification, and when enemy counts are visible. SpyIcons and CounterShown
 * read that state back from the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Side = baseManager.baseSide;
using Kind = baseManager.baseType;

public class BaseLifeTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the reset runs before every one.
    /// </summary>
    public BaseLifeTests() { Host.Reset(); }

    static int SpyIcons() => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("spyIcon_"));
    static bool CounterShown(baseManager b) => b.populationCounter.GetComponent<Renderer>().enabled;

    // Own, enemy and outlander bases grow at their speed up to capacity; neutral ones do not;
    // the disc and its label are sized by capacity.
    [Fact]
    public void BasesGrowToCapacity()
    {
        baseManager[] b = BattleScene.Load(0, bs =>
        {
            // Starting every base at zero makes growth measurable; the captured base keeps its
            // default speed.
            foreach (baseManager x in bs) x.baseStartingPopulation = 0;
            bs[1].baseProductionSpeed = 2;
            bs[2].baseProductionSpeed = 4;
        }, (Side.captured, Kind.ground, 12, -6, new int[0]), (Side.enemy, Kind.ground, 12, -2, new int[0]),
            (Side.outlander, Kind.aerial, 12, 2, new int[0]), (Side.neutral, Kind.ground, 80, 6, new int[0]));
        Host.Run(2);
        // After 2 s each count is within one unit of speed times time: the enemy at speed 2
        // reaches 3 to 4, and the outlander at 4 reaches 7 to 8.
        Assert.InRange(b[0].baseCurrentPopulation, 1, 2);
        Assert.InRange(b[1].baseCurrentPopulation, 3, 4);
        Assert.InRange(b[2].baseCurrentPopulation, 7, 8);
        Host.Run(20);
        // After 22 s the three growing bases stop at capacity 12, while the neutral one stays at
        // 0.
        Assert.Equal(new[] { 12, 12, 12, 0 }, new[] { b[0].baseCurrentPopulation, b[1].baseCurrentPopulation,
            b[2].baseCurrentPopulation, b[3].baseCurrentPopulation });
        Assert.Equal(1.9f, b[0].transform.localScale.x, 3);
        Assert.Equal(2.7f, b[3].transform.localScale.x, 3);
        Assert.Equal(0.36f, b[3].populationCounter.transform.localScale.x, 3);
        Assert.Equal("12", b[0].populationCounter.GetComponent<TextMesh>().text);
    }

    // Fortification picks the material; enemy counts show only under the spy (with its icon for
    // 4 s) or for 3 s after an attack.
    [Fact]
    public void MaterialAndHiddenCounters()
    {
        baseManager[] b = BattleScene.Load(0, bs => { bs[1].baseFortification = 2; bs[2].baseFortification = 3; },
            (Side.captured, Kind.ground, 5, -4, new int[0]), (Side.enemy, Kind.ground, 5, 0, new int[0]),
            (Side.outlander, Kind.aerial, 5, 4, new int[0]));
        Assert.Same(b[1].enemyBaseMeterial[2], b[1].GetComponent<Renderer>().sharedMaterial);
        // Enemy fortification 2 picks index 2, but the outlander at fortification 3 picks index 5.
        Assert.Same(b[2].outlanderBaseMeterial[5], b[2].GetComponent<Renderer>().sharedMaterial);
        Host.Step();
        Assert.True(CounterShown(b[0]));
        Assert.False(CounterShown(b[1]));
        b[1].showPopulationAfterAttack = true;
        Host.Run(1);
        Assert.True(CounterShown(b[1]));
        // At 3.5 s after the flag, past the 3 s window, the counter is hidden again.
        Host.Run(2.5f);
        Assert.False(CounterShown(b[1]));
        baseManager.showPopulationWithSpy = true;
        Host.Step();
        Assert.True(CounterShown(b[1]) && CounterShown(b[2]));
        Assert.Equal(2, SpyIcons());
        Host.Run(4.1f);
        Assert.Equal(0, SpyIcons());
    }
}
