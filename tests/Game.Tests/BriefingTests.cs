/*
 * Checks the mission briefing and its in-game market by building the scene with Build, seeding
 * level and bonus keys in PlayerPrefs, then tapping, holding the mouse and running the host clock.
 * The briefing reads the levelToLoad keys to fill its texts, lay out one cell per saved bonus and
 * load the level. The market panel slides in and out and prices a cart of purchased power-ups
 * against userMoney. On OK it writes the picks back and reloads the briefing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BriefingTests
{
    const string Scene = "tmpLevelLoader-c#";

    /// <summary>
    /// Each test starts from a reset host, with the builder registered and the level keys that
    /// every test reads already set.
    /// </summary>
    public BriefingTests()
    {
        Host.Reset();
        Host.RegisterScene(Scene, Build);
        PlayerPrefs.SetString("levelToLoad", "campaign_One_level_03-c#");
        PlayerPrefs.SetString("levelToLoadName", "Bridge");
        PlayerPrefs.SetString("levelToLoadDescription", "Hold the bridge");
    }

    // The briefing seen by a camera at z -10: texts, _Market, _Start, three power-up cells, the help
    // popup, and the market panel parked at x 30 (icons powerUp_01..18, slots bonus_1..3, OK, Cancel).
    static void Build()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject Make(string n, float x, float y, Transform p = null, bool box = false)
        {
            GameObject g = new GameObject(n);
            g.transform.parent = p;
            g.transform.localPosition = new Vector3(x, y, 0);
            // Every part gets its own material and a TextMesh, so Text and colour checks work on
            // any part.
            g.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            g.AddComponent<TextMesh>();
            // Parts meant to be tapped also get a box collider.
            if (box) g.AddComponent<BoxCollider>();
            return g;
        }
        // There are eighteen icons; a bonus value v shows icons[v - 1], as value 5 shows index 4
        // in the tests below.
        Material[] Icons() => Enumerable.Range(1, 18).Select(i => new Material((Shader)null) { name = "icon" + i }).ToArray();

        GameObject loader = Make("levelLoader", 0, -9);
        loader.AddComponent<AudioSource>();
        levelLoaderManager l = loader.AddComponent<levelLoaderManager>();
        l.menuClickSfx = new AudioClip("click", 0.2f);
        l.marketButton = Make("_Market", -6, 4, null, true);
        Make("_Start", 6, 4, null, true);
        l.levelTitle = Make("levelTitle", 0, 5);
        l.levelFullDescription = Make("levelFullDescription", 0, 3);
        l.levelAvailableBonusText = Make("levelAvailableBonusText", 0, 2);
        // Three cells whose x the loader overwrites according to how many bonuses are set.
        l.bonusCells = Enumerable.Range(1, 3).Select(i => Make("bonusCell_" + i, 6 + i, 0, null, true)).ToArray();
        l.bonusMaterials = Icons();
        l.bonusHelpers = Make("bonusHelpers", 0, -7);
        l.bonusHelperText = Make("bonusHelperText", 0, 0, l.bonusHelpers.transform);

        GameObject panel = l.ingameMarketPlane = Make("inGameMarket", 30, 0);
        // The panel starts at x 30, off screen, and at z -1, nearer the camera at z -10 than the
        // briefing parts at z 0.
        panel.transform.localPosition = new Vector3(30, 0, -1);
        panel.AddComponent<AudioSource>();
        inGameMarketManager m = panel.AddComponent<inGameMarketManager>();
        // Names are zero-padded, powerUp_01 to powerUp_18; the tests show that powerUp_NN can be
        // picked only when bonus_(NN-1)_is_purchased is set.
        m.selectableItems = Enumerable.Range(1, 18).Select(i => Make("powerUp_" + i.ToString("00"), i - 10, -4, panel.transform, true)).ToArray();
        m.selectableItemMaterials = Icons();
        m.mainBonusIcons = Enumerable.Range(1, 3).Select(i => Make("bonus_" + i, 2 * i - 4, -2, panel.transform, true)).ToArray();
        // Zero marks an empty slot; all three slots start empty and open.
        m.mainBonusIconsValue = new int[3];
        m.availableSlots = new[] { true, true, true };
        m.isFreeMaterial = new Material((Shader)null);
        m.ingameSelectionFrame = Make("ingameSelectionFrame", 0, 0, panel.transform);
        m.availableMoneyText = Make("availableMoneyText", 4, 3, panel.transform);
        m.selectedItemsPriceText = Make("selectedItemsPriceText", 4, 2, panel.transform);
        Make("_btnOK", 6, -2, panel.transform, true);
        Make("_btnCancel", 8, -2, panel.transform, true);
        m.selectSfx = m.deselectSfx = m.cancelSfx = m.okSfx = m.insufficientCreditSfx = new AudioClip("sfx", 0.2f);
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;
    static levelLoaderManager Loader() => GameObject.Find("levelLoader").GetComponent<levelLoaderManager>();

    // Title, description and two power-up cells at +-1.25; holding a cell shows its help; _Start loads the level.
    [Fact]
    public void BriefingShowsMissionAndStartsIt()
    {
        // Bonuses 3 and 5 fill slots 0 and 1; slot 2 is unset, so only two cells show.
        PlayerPrefs.SetInt("levelToLoadBonus_0", 3);
        PlayerPrefs.SetInt("levelToLoadBonus_1", 5);
        Host.LoadScene(Scene);
        Host.Step();
        levelLoaderManager l = Loader();
        Assert.Equal("Bridge", Text("levelTitle"));
        Assert.Equal("Hold the bridge", Text("levelFullDescription"));
        Assert.Equal(new[] { -1.25f, 1.25f }, l.bonusCells.Take(2).Select(c => c.transform.position.x));
        Assert.False(l.bonusCells[2].activeSelf);
        Assert.Same(l.bonusMaterials[4], l.bonusCells[1].GetComponent<Renderer>().sharedMaterial);

        Vector3 cell = Camera.main.WorldToScreenPoint(l.bonusCells[1].transform.position);
        // Holding the button over the second cell, in screen coordinates, shows that bonus's help,
        // and releasing hides it.
        Host.SetMouse(cell, true);
        Host.Step();
        Assert.True(l.bonusHelpers.activeSelf);
        Assert.Equal("Increase the capacity and breedFactor of your base", Text("bonusHelperText"));
        Host.SetMouse(cell, false);
        Host.Step();
        Assert.False(l.bonusHelpers.activeSelf);

        Host.Tap("_Start");
        // The level named in levelToLoad is the active scene within 2.1 s.
        Host.Run(2.1f);
        Assert.Equal("campaign_One_level_03-c#", SceneManager.GetActiveScene().name);
    }

    // Cells laid out by count: none hides the cells and their caption; three sit at -2.5, 0, 2.5. Escape goes back.
    [Fact]
    public void CellsFollowTheCountAndEscapeGoesBack()
    {
        Host.LoadScene(Scene);
        Host.Step();
        // With no bonus keys set, the caption and all cells are hidden.
        Assert.False(Loader().levelAvailableBonusText.activeSelf);
        Assert.All(Loader().bonusCells, c => Assert.False(c.activeSelf));

        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("levelToLoadBonus_" + i, 16 + i);
        Host.LoadScene(Scene);
        Host.Step();
        // Three cells sit 2.5 apart around 0, while two sit at plus and minus 1.25.
        Assert.Equal(new[] { -2.5f, 0f, 2.5f }, Loader().bonusCells.Select(c => c.transform.position.x));

        PlayerPrefs.SetString("previousLevel", "levelSelection-c#");
        // Escape loads the scene stored under previousLevel.
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("levelSelection-c#", SceneManager.GetActiveScene().name);
    }

    // _Market slides the panel in; two owned power-ups make a cart of 350; Cancel slides out and
    // empties it; OK pays, saves the picks and reloads the briefing with them.
    [Fact]
    public void MarketPaysAndSavesPicks()
    {
        PlayerPrefs.SetInt("userMoney", 1000);
        PlayerPrefs.SetInt("bonus_0_is_purchased", 1);
        PlayerPrefs.SetInt("bonus_4_is_purchased", 1);
        Host.LoadScene(Scene);
        Transform panel = GameObject.Find("inGameMarket").transform;
        Host.Tap("_Market");
        Host.Run(1);
        // After 1 s the panel has slid from x 30 to 0.
        Assert.Equal(0, panel.localPosition.x, 3);
        Host.Tap("powerUp_01");
        Host.Tap("powerUp_05");
        // The two owned power-ups total 350; the money shown is not reduced before OK.
        Assert.Equal("350", Text("selectedItemsPriceText"));
        Assert.Equal("1000", Text("availableMoneyText"));

        Host.Tap("_btnCancel");
        Host.Run(1);
        Assert.Equal(30, panel.localPosition.x, 3);
        Assert.Equal("0", Text("selectedItemsPriceText"));

        Host.Tap("_Market");
        Host.Run(1);
        Host.Tap("powerUp_01");
        Host.Tap("powerUp_05");
        Host.Tap("_btnOK");
        Host.Run(1.5f);
        // OK takes 350 from 1000 and saves the slots in order as 1, 5 and 0 for the empty one. It
        // then reloads the briefing, whose second cell now shows icons[4].
        Assert.Equal(650, PlayerPrefs.GetInt("userMoney"));
        Assert.Equal(new[] { 1, 5, 0 }, Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("levelToLoadBonus_" + i)));
        Assert.Same(Loader().bonusMaterials[4], Loader().bonusCells[1].GetComponent<Renderer>().sharedMaterial);
    }

    // OK with no pick, or a cart above the money, flashes the price and saves nothing; an unbought icon
    // cannot be picked; bonus_1 empties its slot and the cart drops; the briefing then hides the empty cell.
    [Fact]
    public void CartRefusedWithoutPickOrMoney()
    {
        PlayerPrefs.SetInt("userMoney", 300);
        PlayerPrefs.SetInt("bonus_0_is_purchased", 1);
        PlayerPrefs.SetInt("bonus_4_is_purchased", 1);
        Host.LoadScene(Scene);
        Renderer price = GameObject.Find("selectedItemsPriceText").GetComponent<Renderer>();
        Host.Tap("_Market");
        Host.Run(1);
        Host.Tap("_btnOK");
        Assert.Equal(Color.red, price.material.color);
        Host.Run(1);

        // powerUp_02 is not purchased, so its tap adds nothing and the cart stays at 350.
        Host.Tap("powerUp_02");
        Host.Tap("powerUp_01");
        Host.Tap("powerUp_05");
        Assert.Equal("350", Text("selectedItemsPriceText"));
        Host.Tap("_btnOK");
        Assert.Equal(Color.red, price.material.color);
        Host.Run(1.5f);
        // 350 exceeds the 300 held, so neither the money nor the slots are saved.
        Assert.Equal(300, PlayerPrefs.GetInt("userMoney"));
        Assert.False(PlayerPrefs.HasKey("levelToLoadBonus_1"));

        Host.Tap("bonus_1");
        // bonus_1 is the first slot and holds powerUp_01; emptying it drops the cart by 200 to
        // 150, so powerUp_05 alone costs 150.
        Assert.Equal("150", Text("selectedItemsPriceText"));
        Host.Tap("_btnOK");
        Host.Run(1.5f);
        Assert.Equal(150, PlayerPrefs.GetInt("userMoney"));
        // Paying 150 leaves 150, and slot 1 keeps its 5.
        Assert.Equal(5, PlayerPrefs.GetInt("levelToLoadBonus_1"));
        // Only the second cell shows, because cells follow slot positions and an empty slot hides
        // its cell.
        Assert.Equal(new[] { false, true, false }, Loader().bonusCells.Select(c => c.activeSelf));
    }
}
