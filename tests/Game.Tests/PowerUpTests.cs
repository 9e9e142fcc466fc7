/*
 * Builds a battle scene with a clock, bases from the given specs, three power-up buttons and a
 * bonusManager. It fires bonuses either by tapping the buttons or by setting
 * bonusManager.bonusIdActiveState directly through Fire. The tests check which bases each bonus
 * picks, by side, by fortification or capacity tier and by selection. They also check the
 * resulting fortification, capacity, production speed and material.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Side = baseManager.baseSide;

public class PowerUpTests
{
    public PowerUpTests() { Host.Reset(); }

    // The battle scene seen from above: the clock, the three power-up buttons, bonusManager and the
    // given bases (side, fortification, capacity; an odd index makes an aerial base).
    static List<baseManager> Battle(params (Side side, int fort, int cap)[] specs)
    {
        List<baseManager> bases = new List<baseManager>();
        Host.RegisterScene("battle-c#", () =>
        {
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>().orthographic = true;
            cam.transform.position = new Vector3(0, 20, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            GameObject clock = new GameObject("clock");
            clock.AddComponent<TextMesh>();
            new GameObject("gameManager").AddComponent<gameManager>().GUIClockText = clock;
            foreach (var s in specs)
            {
                GameObject b = new GameObject("base") { tag = "Base" };
                b.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                baseManager m = b.AddComponent<baseManager>();
                m.baseAlliance = s.side; m.baseFortification = s.fort; m.baseCapacity = s.cap;
                m.baseAppliance = (baseManager.baseType)(bases.Count % 2);
                m.populationCounter = new GameObject("count");
                m.populationCounter.AddComponent<TextMesh>();
                m.populationCounter.AddComponent<MeshRenderer>();
                m.selectedUnitBubble = new GameObject("bubble");
                m.selectedUnitCounter = new GameObject("selected");
                m.selectedUnitCounter.AddComponent<TextMesh>();
                Material[] mats = new Material[6];
                for (int i = 0; i < 6; i++) mats[i] = new Material((Shader)null);
                // All four material arrays are one shared array of six, so a check against
                // capturedBaseMeterial holds whichever side's array a base uses. The asserted
                // materials fit index 2 × (fortification − 1) + appliance: level 3 on the
                // odd-index base gives 2 × 2 + 1 = 5.
                m.capturedBaseMeterial = m.enemyBaseMeterial = m.outlanderBaseMeterial = m.neutralBaseMeterial = mats;
                bases.Add(m);
            }
            GUIBtnController gui = new GameObject("GUIBtnController").AddComponent<GUIBtnController>();
            gui.GUISpecialBtns = new GameObject[3];
            gui.GUISpecialBtnBGs = new GameObject[3];
            gui.buttonsBonusID = new int[3];
            gui.buttonsActiveState = new bool[3];
            gui.iconMaterials = new Material[10];
            for (int i = 0; i < 10; i++) gui.iconMaterials[i] = new Material((Shader)null);
            for (int i = 0; i < 3; i++)
            {
                gui.GUISpecialBtns[i] = new GameObject("SpecialBtn_" + i);
                gui.GUISpecialBtns[i].transform.position = new Vector3(4 * i - 4, 1, -8);
                gui.GUISpecialBtns[i].AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                gui.GUISpecialBtns[i].AddComponent<BoxCollider>();
                gui.GUISpecialBtnBGs[i] = new GameObject("SpecialBtnBG_" + i);
            }
            GameObject bonus = new GameObject("bonusManager");
            bonus.AddComponent<AudioSource>();
            bonusManager bm = bonus.AddComponent<bonusManager>();
            bm.fortifySfx = new AudioClip("fortify", 1);
            bm.fastgrowSfx = new AudioClip("fastgrow", 1);
            bm.baseUpgradeFX = Host.MarkPrefab(new GameObject("upgradeFX"));
        });
        Host.LoadScene("battle-c#");
        Host.Step();
        return bases;
    }

    /// <summary>
    /// Fire skips the buttons: it raises the bonus's active flag by ID and runs one frame. The IDs
    /// are the saved picks minus one: saved picks 3 and 5 show as icons 2 and 4 and act like
    /// Fire(2) and Fire(4).
    /// </summary>
    static void Fire(int slot)
    {
        bonusManager.bonusIdActiveState[slot] = true;
        Host.Step();
    }

    static Material Look(Component c) => c.GetComponent<Renderer>().sharedMaterial;

    // The saved picks show as buttons; a tap fires its bonus once.
    [Fact]
    public void PickedPowerUpsShowAndFireOnce()
    {
        PlayerPrefs.SetInt("levelToLoadBonus_0", 3); // fortification level 1
        PlayerPrefs.SetInt("levelToLoadBonus_2", 5); // fast grow level 1
        var b = Battle((Side.captured, 1, 20), (Side.enemy, 1, 20));
        GUIBtnController gui = GameObject.Find("GUIBtnController").GetComponent<GUIBtnController>();
        // No levelToLoadBonus_1 is saved, so SpecialBtn_1 is not found; Find skips inactive and
        // destroyed objects alike.
        Assert.Null(GameObject.Find("SpecialBtn_1"));
        Assert.Same(gui.iconMaterials[2], Look(GameObject.Find("SpecialBtn_0").transform));
        Assert.Same(gui.iconMaterials[4], Look(GameObject.Find("SpecialBtn_2").transform));

        Host.Tap("SpecialBtn_0");
        Host.Step();
        // One tap raises the captured base from fortification 1 to 2 and dims the button to alpha
        // 0.2.
        Assert.Equal(2, b[0].baseFortification);
        Assert.Same(b[0].capturedBaseMeterial[2], Look(b[0]));
        Assert.Equal(0.2f, Look(GameObject.Find("SpecialBtn_0").transform).color.a);
        Host.Tap("SpecialBtn_0");
        Host.Step();
        AudioSource sfx = GameObject.Find("bonusManager").GetComponent<AudioSource>();
        // A second tap on the spent button plays no further sound, leaving one one-shot in total.
        Assert.Single(sfx.PlayedOneShots);

        Host.Tap("SpecialBtn_2");
        Host.Step();
        // Fast grow moves the captured base's capacity from 20 into the range 31 to 59 at
        // production speed 1.75. The enemy base keeps fortification 1 and capacity 20.
        Assert.InRange(b[0].baseCapacity, 31, 59);
        Assert.Equal(1.75f, b[0].baseProductionSpeed);
        Assert.Equal(1, b[1].baseFortification);
        Assert.Equal(20, b[1].baseCapacity);
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }

    // Fortification: level 1 bases before level 2, level 3 never picked, enemy never picked; a
    // selected base takes the bonus's level outright.
    [Fact]
    public void FortificationTiers()
    {
        var b = Battle((Side.captured, 1, 20), (Side.captured, 2, 20), (Side.captured, 3, 20), (Side.enemy, 1, 20));
        Fire(3);
        // The first Fire(3) lifts the level 1 base to 3 and leaves base 1 at 2, base 2 at 3 and
        // the enemy at 1. Only the second Fire(3) lifts base 1.
        Assert.Equal(new[] { 3, 2, 3, 1 }, b.ConvertAll(x => x.baseFortification));
        Assert.Same(b[0].capturedBaseMeterial[4], Look(b[0]));
        Fire(3);
        Assert.Equal(3, b[1].baseFortification);
        Assert.Same(b[1].capturedBaseMeterial[5], Look(b[1]));
        Fire(2);
        // With every captured base already at 3, an unselected Fire(2) changes nothing.
        Assert.Equal(new[] { 3, 3, 3, 1 }, b.ConvertAll(x => x.baseFortification));
        // Setting the static selectedBase targets that base directly, so Fire(2) then lowers it
        // from 3 to 2.
        globalTouchManager.selectedBase = b[2].gameObject;
        Fire(2);
        Assert.Equal(2, b[2].baseFortification);
        Assert.Same(b[2].capturedBaseMeterial[2], Look(b[2]));
    }

    // Fast grow: small (0-29) before mid (30-59), 60 and over only when selected; enemy untouched.
    [Fact]
    public void FastGrowTiers()
    {
        var b = Battle((Side.captured, 1, 29), (Side.captured, 1, 30), (Side.captured, 1, 60), (Side.enemy, 1, 20));
        Fire(5);
        // Fire(5) takes the 29-capacity base into the range 61 to 119 at speed 2.6, passing over
        // the base at 30.
        Assert.InRange(b[0].baseCapacity, 61, 119);
        Assert.Equal(2.6f, b[0].baseProductionSpeed);
        Assert.Equal(30, b[1].baseCapacity);
        Fire(4);
        Assert.InRange(b[1].baseCapacity, 61, 79);
        Assert.Equal(1.75f, b[1].baseProductionSpeed);
        // With base 1 now above 60 and base 2 at 60, an unselected Fire(4) finds no target, and
        // the enemy base stays at 20.
        Fire(4);
        Assert.Equal(60, b[2].baseCapacity);
        Assert.Equal(20, b[3].baseCapacity);
        globalTouchManager.selectedBase = b[2].gameObject;
        Fire(4);
        // Once selected, the 60-capacity base grows into the range 76 to 89 at speed 1.75.
        Assert.InRange(b[2].baseCapacity, 76, 89);
        Assert.Equal(1.75f, b[2].baseProductionSpeed);
    }
}
