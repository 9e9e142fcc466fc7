using UnityEngine;
using Xunit;
using Side = baseManager.baseSide;
using Kind = baseManager.baseType;
using TSide = troopMover.troopSide;
using TKind = troopMover.troopType;

public class TroopArrivalTests
{
    public TroopArrivalTests() { Host.Reset(); }

    // A troop launched as baseManager and enemyMastermind launch one, a unit below its target.
    static void Send(baseManager to, TSide side, TKind kind, int power)
    {
        troopMover t = Object.Instantiate(BattleScene.troop, to.transform.position - Vector3.forward, Quaternion.identity).GetComponent<troopMover>();
        t.destination = to.transform;
        t.troopAlliance = side;
        t.troopAppliance = kind;
        t.troopPower = power;
        t.speed = 2;
    }

    // A troop tapped out to a neutral base in reach takes it; side, name, material and counters follow.
    [Fact]
    public void TroopTakesANeutralBase()
    {
        baseManager[] b = BattleScene.Load(0, null,
            (Side.captured, Kind.ground, 10, -3, new[] { 2 }), (Side.neutral, Kind.ground, 5, 3, new[] { 1 }),
            (Side.enemy, Kind.ground, 1, 8, new int[0]));
        Host.Tap(b[0].name);
        Host.Run(0.2f);
        Host.Tap(b[0].name);
        Host.Run(0.2f);
        Host.Tap(b[1].name);
        Host.Run(8);
        Assert.Equal(Side.captured, b[1].baseAlliance);
        Assert.StartsWith("__PlayerGroundBase_", b[1].name);
        Assert.Same(b[1].capturedBaseMeterial[0], b[1].GetComponent<Renderer>().sharedMaterial);
        Assert.Equal(5, b[1].baseCurrentPopulation);
        Assert.Equal((1, 5), (gameManager.baseCaptured, gameManager.unitDestroyed));
        Assert.Empty(BattleScene.Troops(""));
    }

    // Defence = population x fortification x 2 when troop and base kinds differ, else x 1;
    // a defence left at exactly zero holds the base; what is left is divided back.
    [Fact]
    public void DefenceMultipliers()
    {
        baseManager[] b = BattleScene.Load(0, bs => bs[5].baseFortification = 3,
            (Side.enemy, Kind.ground, 10, -8, new int[0]), (Side.enemy, Kind.ground, 10, -5, new int[0]),
            (Side.enemy, Kind.aerial, 10, -2, new int[0]), (Side.enemy, Kind.aerial, 10, 1, new int[0]),
            (Side.outlander, Kind.ground, 5, 4, new int[0]), (Side.enemy, Kind.ground, 10, 7, new int[0]),
            (Side.captured, Kind.ground, 1, 0, new int[0]));
        Send(b[0], TSide.player, TKind.ground, 15);
        Send(b[1], TSide.player, TKind.aerial, 15);
        Send(b[2], TSide.player, TKind.ground, 15);
        Send(b[3], TSide.player, TKind.aerial, 15);
        Send(b[4], TSide.enemy, TKind.ground, 5);
        Send(b[5], TSide.player, TKind.ground, 15);
        Host.Run(1);
        Assert.Equal(new[] { Side.captured, Side.enemy, Side.enemy, Side.captured, Side.outlander, Side.enemy },
            new[] { b[0].baseAlliance, b[1].baseAlliance, b[2].baseAlliance, b[3].baseAlliance, b[4].baseAlliance, b[5].baseAlliance });
        Assert.Equal(new[] { 5, 2, 2, 5, 0, 5 }, new[] { b[0].baseCurrentPopulation, b[1].baseCurrentPopulation,
            b[2].baseCurrentPopulation, b[3].baseCurrentPopulation, b[4].baseCurrentPopulation, b[5].baseCurrentPopulation });
        Assert.Same(b[3].capturedBaseMeterial[1], b[3].GetComponent<Renderer>().sharedMaterial);
        Assert.Equal((2, 10 + 8 + 8 + 10 + 5), (gameManager.baseCaptured, gameManager.unitDestroyed));
    }

    // Sending the whole garrison halves an attack that lands within 2 s (7 rounds up to 4), and shows the retreat text.
    [Fact]
    public void GoodRetreatHalvesTheAttack()
    {
        baseManager[] b = BattleScene.Load(0, null,
            (Side.captured, Kind.ground, 6, -3, new[] { 2 }), (Side.enemy, Kind.ground, 30, 3, new[] { 1 }));
        Host.Tap(b[0].name);
        Host.Run(0.2f);
        Host.Tap(b[0].name);
        Host.Run(0.2f);
        Host.Tap(b[1].name);
        Host.Step();
        Assert.True(b[0].goodRetreatBonus);
        Send(b[0], TSide.enemy, TKind.ground, 7);
        Host.Run(0.8f);
        Assert.Equal(Side.enemy, b[0].baseAlliance);
        Assert.Equal(4, b[0].baseCurrentPopulation);
        Assert.Equal((1, 1), (gameManager.successfullRetreat, gameManager.baseLost));
        Assert.Equal("4 Killed in Retreat!", GameObject.Find("RetreatText").GetComponent<TextMesh>().text);
    }

    // Own bases take ground troops on ground bases in full, aerial on aerial in full,
    // mixed pairings half, rounded up.
    [Fact]
    public void Reinforcing()
    {
        baseManager[] b = BattleScene.Load(0, null,
            (Side.captured, Kind.ground, 10, -6, new int[0]), (Side.captured, Kind.aerial, 10, -2, new int[0]),
            (Side.enemy, Kind.ground, 10, 2, new int[0]), (Side.outlander, Kind.aerial, 10, 6, new int[0]));
        Send(b[0], TSide.player, TKind.ground, 7);
        Send(b[0], TSide.player, TKind.aerial, 7);
        Send(b[1], TSide.player, TKind.ground, 7);
        Send(b[2], TSide.enemy, TKind.aerial, 7);
        Send(b[3], TSide.outlander, TKind.aerial, 7);
        Host.Run(1);
        Assert.Equal(new[] { 10 + 7 + 4, 14, 14, 17 }, new[] { b[0].baseCurrentPopulation, b[1].baseCurrentPopulation,
            b[2].baseCurrentPopulation, b[3].baseCurrentPopulation });
        Assert.Equal(0, gameManager.unitLost + gameManager.unitDestroyed);
    }
}
