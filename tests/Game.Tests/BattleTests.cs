/*
 * Builds an endless battle through BattleScene and plays it with taps and the host clock. It
 * checks how troops are selected, sent and resolved, how enemy waves pick their sources, and how
 * the game ends and keeps its clock. Load registers a builder and then loads the scene, so the
 * returned array is filled only by that load. Tests then read base, troop and gameManager state
 * directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Side = baseManager.baseSide;
using Kind = baseManager.baseType;

// An endless battle as the scene holds it: top-down camera, touch manager, scene graph, game
// manager with its clock, enemy AI with the wave text, the Deactivator, the troop prefab, and one
// base per entry (node i + 1, at x, population = capacity) with a bent path from each ground base
// to each node in its reach. setup runs inside the builder, before Awake.
static class BattleScene
{
    /// <summary>
    /// Set by each Load to the troop prefab that every base is given, and overwritten by the next
    /// Load.
    /// </summary>
    public static GameObject troop;

    /// <summary>
    /// Each reach entry is a 1-based node ID used as bases[n - 1], so every ID must name an entry
    /// in specs or the path loop throws. setup receives the same array that Load returns.
    /// </summary>
    public static baseManager[] Load(int waves, Action<baseManager[]> setup, params (Side side, Kind kind, int pop, float x, int[] reach)[] specs)
    {
        baseManager[] bases = new baseManager[specs.Length];
        // The builder runs only when LoadScene below loads the scene, so bases stays empty until
        // then.
        Host.RegisterScene("endless-01-c#", () =>
        {
            GameObject Part(string name, GameObject parent, bool prefab = false)
            {
                GameObject p = new GameObject(name);
                if (parent != null) p.transform.SetParent(parent.transform);
                return prefab ? Host.MarkPrefab(p) : p;
            }
            // Six materials per side, named by side plus index 0 to 5, so a test can tell by
            // identity which one a base chose.
            Material[] Mats(string side) => Enumerable.Range(0, 6).Select(i => new Material((Shader)null) { name = side + i }).ToArray();

            GameObject cam = Part("Main Camera", null);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().orthographic = true;
            cam.GetComponent<Camera>().orthographicSize = 10;
            // The camera sits 20 above and looks straight down, so the x-z plane where the bases
            // lie faces it.
            cam.transform.position = new Vector3(0, 20, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);

            GameObject touch = Part("globalTouchManager", null);
            touch.tag = "GlobalTouchManager";
            touch.AddComponent<AudioSource>();
            touch.AddComponent<globalTouchManager>().selectionCircle = Part("selectionCircle", null);
            Part("sceneGraph", null).AddComponent<sceneGraph>();
            Part("gameManager", null).AddComponent<gameManager>().GUIClockText = Part("clock", null);
            GameObject.Find("clock").AddComponent<TextMesh>();
            GameObject ai = Part("enemyAI", null);
            ai.AddComponent<enemyMastermind>().numberOfWaves = waves;
            endlessManager endless = Part("endless", null).AddComponent<endlessManager>();
            endless.enemyAI = ai;
            endless.wave3dText = Part("waveText", null);
            endless.wave3dText.AddComponent<TextMesh>();
            GameObject off = Part("Deactivator", null);
            off.tag = "Deactivator";
            off.AddComponent<BoxCollider>();
            // A thin collider strip at z 6, beyond the bases at z 0 and the path bends at z 1;
            // tapping it clears the selection.
            off.transform.position = new Vector3(0, -1, 6);
            off.transform.localScale = new Vector3(30, 0.1f, 4);

            troop = Part("troop", null);
            troop.tag = "Troop";
            troopMover m = troop.AddComponent<troopMover>();
            m.troopNumberIndicator = Part("number", troop);
            m.troopNumberIndicator.AddComponent<TextMesh>();
            m.troopBody = Part("body", troop);
            m.troopBody.AddComponent<MeshRenderer>();
            m.rotationDummy = Part("dummy", troop);
            m.smokeFX = Part("smoke", troop);
            m.trailFX_L = Part("trailL", troop);
            m.trailFX_R = Part("trailR", troop);
            m.troopMaterials = Mats("troop");
            m.baseCaptureFx = Part("captureFx", null, true);
            m.retreatFX = Part("retreatFx", null);
            m.retreatFX.AddComponent<TextMesh>();
            m.retreatFX.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            m.retreatFX.AddComponent<globalTextMeshManager>();
            Host.MarkPrefab(m.retreatFX);
            Host.MarkPrefab(troop);

            // A single spy icon template is shared by all bases; the base tests count its spawned
            // copies.
            GameObject spy = Part("spyIcon", null, true);
            // Each side's six materials are shared by every base of the scene.
            Material[] neutral = Mats("neutral"), captured = Mats("captured"), enemy = Mats("enemy"), outlander = Mats("outlander");
            for (int i = 0; i < specs.Length; i++)
            {
                GameObject g = Part("base" + i, null);
                g.tag = "Base";
                g.transform.position = new Vector3(specs[i].x, 0.2f, 0);
                g.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                g.AddComponent<BoxCollider>();
                baseManager b = bases[i] = g.AddComponent<baseManager>();
                b.baseAlliance = specs[i].side;
                b.baseAppliance = specs[i].kind;
                b.nodeID = i + 1;
                b.nodesInReach = specs[i].reach;
                // Capacity and starting population both take the spec's pop, so every base begins
                // full.
                b.baseCapacity = b.baseStartingPopulation = specs[i].pop;
                b.populationCounter = Part("counter", g);
                b.populationCounter.AddComponent<TextMesh>();
                b.populationCounter.AddComponent<MeshRenderer>();
                b.capacityFullFlag = Part("full", g);
                b.selectedUnitBubble = Part("bubble", g);
                b.selectedUnitCounter = Part("selected", g);
                b.selectedUnitCounter.AddComponent<TextMesh>();
                b.troops = troop;
                b.spyIcon = spy;
                b.neutralBaseMeterial = neutral;
                b.capturedBaseMeterial = captured;
                b.enemyBaseMeterial = enemy;
                b.outlanderBaseMeterial = outlander;
            }
            // This runs after all bases exist, because each path reads its target's position.
            foreach (baseManager b in bases)
                b.pathsToNodesInReach = b.nodesInReach.Select(n =>
                {
                    GameObject path = Part("path" + b.nodeID + "-" + n, null);
                    pathManager p = path.AddComponent<pathManager>();
                    p.fromNodeID = b.nodeID;
                    p.toNodeID = n;
                    Vector3 to = bases[n - 1].transform.position;
                    // The bend sits at the midpoint, lifted by 1 in z, so a ground troop leaves
                    // the straight line; from x -4 to x 4 the bend is at (0, 0.2, 1).
                    Part("bend", path).transform.position = (b.transform.position + to) / 2 + new Vector3(0, 0, 1);
                    Part("end", path).transform.position = to;
                    // Waypoints are bend then end, in child order.
                    p.waypoints = new[] { path.transform.GetChild(0), path.transform.GetChild(1) };
                    return path;
                }).ToArray();
            // Runs last, so setup can override any value set above.
            setup?.Invoke(bases);
        });
        Host.LoadScene("endless-01-c#");
        return bases;
    }

    /// <summary>
    /// Finds troops by name prefix; an empty prefix matches every troop.
    /// </summary>
    public static troopMover[] Troops(string prefix) =>
        UnityEngine.Object.FindObjectsOfType<troopMover>().Where(t => t.name.StartsWith(prefix)).ToArray();
}

public class BattleTests
{
    public BattleTests() { Host.Reset(); }

    /// <summary>
    /// Runs 0.2 s of frames after each tap, so the tap has been handled before the next tap or
    /// check.
    /// </summary>
    static void TapAndWait(baseManager b) { Host.Tap(b.name); Host.Run(0.2f); }

    // Half, then all, then a reachable base: the troop leaves along the path with every unit.
    [Fact]
    public void TapsSendATroopAlongThePath()
    {
        baseManager[] b = BattleScene.Load(0, null,
            (Side.captured, Kind.ground, 9, -4, new[] { 2 }), (Side.enemy, Kind.ground, 30, 4, new[] { 1 }));
        // The first tap on an own base selects half of 9, rounded down to 4, and highlights the
        // reachable enemy base.
        TapAndWait(b[0]);
        Assert.True(b[0].isHalfSelected);
        Assert.Equal(4, b[0].totalSelectedUnit);
        Assert.True(b[1].isHighlighted);
        TapAndWait(b[0]);
        // The second tap on the same base selects all 9.
        Assert.Equal(9, b[0].totalSelectedUnit);
        TapAndWait(b[1]);
        // Tapping the highlighted target sends every selected unit as one troop, named by side and
        // kind, and empties the source base.
        troopMover t = Assert.Single(BattleScene.Troops("PlayerGroundTroop_"));
        Assert.Equal(9, t.troopPower);
        Assert.Equal(0, b[0].baseCurrentPopulation);
        Assert.Equal(b[0].pathsToNodesInReach[0].transform, t.pathToFollow);
        Host.Run(2);
        // A z above 0.2 shows that the troop is following the bent path rather than the straight
        // line.
        Assert.True(t.transform.position.z > 0.2f);
        Assert.False(b[0].isDoubleSelected || b[1].isHighlighted);
    }

    // Half rounds down and an empty half sends nothing; an unreachable base refuses; the
    // Deactivator clears the selection.
    [Fact]
    public void SelectionCountsAndRefusals()
    {
        baseManager[] b = BattleScene.Load(0, null,
            (Side.captured, Kind.ground, 7, -4, new[] { 2 }), (Side.enemy, Kind.ground, 30, 4, new[] { 1 }),
            (Side.captured, Kind.ground, 1, 0, new[] { 2 }));
        TapAndWait(b[0]);
        // Half of 7 rounds down to 3.
        Assert.Equal(3, b[0].totalSelectedUnit);
        TapAndWait(b[0]);
        Assert.Equal(7, b[0].totalSelectedUnit);
        Host.Tap("Deactivator");
        // The Deactivator tap clears the flags and the static selection at once, without running
        // any frames.
        Assert.False(b[0].isHalfSelected || b[0].isDoubleSelected || b[1].isHighlighted);
        Assert.Null(globalTouchManager.selectedBase);
        Host.Run(0.2f);
        TapAndWait(b[0]);
        // Node 3 is not in base 0's reach, so this tap logs the refusal and drops the selection.
        TapAndWait(b[2]);
        Assert.Contains("There is no way!", Debug.messages);
        Assert.Null(globalTouchManager.selectedBase);
        // Base 2 holds 1 unit, so its half is 0 and the tap on base 1 sends no troop.
        TapAndWait(b[2]);
        TapAndWait(b[1]);
        Host.Run(1);
        Assert.Empty(BattleScene.Troops("Player"));
        Assert.Equal(1, b[2].baseCurrentPopulation);
        TapAndWait(b[0]);
        TapAndWait(b[1]);
        // Base 0, still full at 7, sends half, which is 3, and keeps 4.
        Assert.Equal(3, Assert.Single(BattleScene.Troops("Player")).troopPower);
        Assert.Equal(4, b[0].baseCurrentPopulation);
    }

    // The enemy wave takes the last player base and the battle is lost; the wave text counts down.
    [Fact]
    public void EnemyWaveTakesThePlayerBase()
    {
        baseManager[] b = BattleScene.Load(1, null,
            (Side.captured, Kind.ground, 4, -3, new[] { 2 }), (Side.enemy, Kind.ground, 20, 3, new[] { 1 }));
        TextMesh wave = GameObject.Find("waveText").GetComponent<TextMesh>();
        Host.Run(1);
        // With one wave set, the text counts the waves still to come.
        Assert.Equal("1 Wave to go", wave.text);
        Host.Run(8);
        // By 9 s the enemy base has sent half of its 20 units, 10, along its own path to node 1.
        troopMover t = Assert.Single(BattleScene.Troops("EnemyGroundTroop_"));
        Assert.Equal(10, t.troopPower);
        Assert.Equal(b[1].pathsToNodesInReach[0].transform, t.pathToFollow);
        Assert.Equal("Final Wave", wave.text);
        Host.Run(10);
        // 10 attackers meet 4 defenders: the base turns enemy with 6 left and is renamed for its
        // new side, and the losses count one base and 4 units.
        Assert.Equal(Side.enemy, b[0].baseAlliance);
        Assert.StartsWith("__EnemyGroundBase_", b[0].name);
        Assert.Equal(6, b[0].baseCurrentPopulation);
        Assert.Equal((1, 4), (gameManager.baseLost, gameManager.unitLost));
        // The player's only base is gone, so the game finishes as a loss.
        Assert.True(gameManager.GameIsFinished);
        Assert.Equal("LOSE", gameManager.winOrLose);
    }

    // A wave sends half (rounded down) from each enemy or outlander base with more than one unit;
    // aerial troops fly straight at speed 2.
    [Fact]
    public void WaveRules()
    {
        baseManager[] b = BattleScene.Load(1, null, (Side.captured, Kind.ground, 50, -4, new[] { 2 }),
            (Side.enemy, Kind.ground, 1, 0, new[] { 1 }), (Side.outlander, Kind.aerial, 9, 4, new int[0]));
        // Only the outlander base sends: the enemy base has just 1 unit, and the player base takes
        // no part in waves.
        Host.Run(8.1f);
        troopMover t = Assert.Single(BattleScene.Troops(""));
        Assert.StartsWith("OutlanderAerialTroop_", t.name);
        Assert.Equal((4, 2f, troopMover.troopSide.outlander), (t.troopPower, t.speed, t.troopAlliance));
        // The aerial troop gets no path to follow.
        Assert.Null(t.pathToFollow);
        // The outlander's 9 units send half, 4, and it keeps 5; the enemy base keeps its 1.
        Assert.Equal((5, 1), (b[2].baseCurrentPopulation, b[1].baseCurrentPopulation));
    }

    // Taking the last enemy base wins; the clock holds at the finish; the play time is
    // added to PlayerPrefs.
    [Fact]
    public void TakingTheLastEnemyBaseWins()
    {
        // Seeds the stored total, so the check below shows that time is added rather than only
        // written.
        PlayerPrefs.SetFloat("totalGameplayTime", 100);
        baseManager[] b = BattleScene.Load(0, null,
            (Side.captured, Kind.ground, 20, -2, new[] { 2 }), (Side.enemy, Kind.ground, 3, 2, new[] { 1 }));
        TapAndWait(b[0]);
        TapAndWait(b[0]);
        // Two taps select all 20 units, and the third sends them at the 3 defenders.
        TapAndWait(b[1]);
        Assert.False(gameManager.GameIsFinished);
        Host.Run(8);
        Assert.Equal(Side.captured, b[1].baseAlliance);
        Assert.True(gameManager.GameIsFinished);
        Assert.Equal("WIN", gameManager.winOrLose);
        Assert.True(winPlane.isActiveToSlideIn);
        float finish = gameManager.gameFinishTime;
        string shown = GameObject.Find("clock").GetComponent<TextMesh>().text;
        Host.Run(5);
        // Five more seconds change neither the finish time nor the clock text.
        Assert.Equal((finish, shown), (gameManager.gameFinishTime, GameObject.Find("clock").GetComponent<TextMesh>().text));
        // The stored total must rise by about 10 s from the seeded 100.
        Assert.InRange(PlayerPrefs.GetFloat("totalGameplayTime"), 109.9f, 110.2f);
    }

    // The clock rounds up to whole seconds and pads minutes and seconds to two digits.
    [Fact]
    public void ClockFormat()
    {
        BattleScene.Load(0, null, (Side.captured, Kind.ground, 1, 0, new int[0]), (Side.enemy, Kind.ground, 1, 4, new int[0]));
        TextMesh clock = GameObject.Find("clock").GetComponent<TextMesh>();
        Host.Run(0.2f);
        // 0.2 s rounds up to one whole second.
        Assert.Equal("00 : 01", clock.text);
        Host.Run(125.3f, 0.1f);
        // 0.2 plus 125.3 is 125.5 s, which rounds up to 126 s and is shown as 2 minutes and 6
        // seconds.
        Assert.Equal("02 : 06", clock.text);
    }
}
