/*
 * Builds the level selection scene with an EpisodeSelectionManager and four ButtonStateManager
 * buttons, then taps them. The tests check the mission text, the sounds, the lock overlays, the
 * medals and the PlayerPrefs keys written for the launch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// Each test instance gets fresh clips and materials, so assertions can compare them by
    /// reference.
    /// </summary>
    readonly AudioClip open = new AudioClip("open", 0.3f), start = new AudioClip("start", 0.3f), locked = new AudioClip("lock", 0.3f);
    readonly Material medalOn = new Material((Shader)null), medalOff = new Material((Shader)null);
    AudioSource sound;
    /// <summary>
    /// These are set inside the scene builder when the scene loads, and the tests read them
    /// afterwards.
    /// </summary>
    TextMesh title, gold, best;

    public MissionTests() { Host.Reset(); }

    // The mission screen with four level buttons (gold times 120, 90, 60, 30 s), taps open after 1.2 s.
    void Load(int progress)
    {
        // The saved progress decides which buttons unlock, so it is written before the scene is
        // built.
        PlayerPrefs.SetInt("playerLevelForCampaign_1", progress);
        Host.RegisterScene("levelSelection-c#", () =>
        {
            MenuTests.Cam();
            GameObject Part(string name, Transform parent, bool collider)
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(parent, false);
                go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                if (collider) go.AddComponent<BoxCollider>();
                return go;
            }
            GameObject m = new GameObject("EpisodeSelectionManager");
            sound = m.AddComponent<AudioSource>();
            sound.playOnAwake = false;
            EpisodeSelectionManager e = m.AddComponent<EpisodeSelectionManager>();
            e.campaignID = 1;
            e.clickOpen = open; e.clickStart = start; e.clickLock = locked;
            e.selectionFrame = Part("frame", null, false);
            title = (e.missionName = new GameObject("name")).AddComponent<TextMesh>();
            gold = (e.missionGoldTimeText = new GameObject("gold")).AddComponent<TextMesh>();
            best = (e.missionYourTimeText = new GameObject("best")).AddComponent<TextMesh>();
            // The bonuses are indexed by level. Only level 2 carries any, (4, 0, 7), and launching
            // it writes them to levelToLoadBonus_0 through levelToLoadBonus_2.
            e.missionAvailableBonuses = new[] { Vector3.zero, new Vector3(4, 0, 7), Vector3.zero, Vector3.zero };
            Part("StartButton", null, true).transform.position = new Vector3(0, -3, 0);
            for (int i = 1; i <= 4; i++)
            {
                ButtonStateManager b = new GameObject("Level_" + i).AddComponent<ButtonStateManager>();
                b.transform.position = new Vector3(2 * i - 5, 0, 0);
                b.buttonIndex = i;
                b.levelName = "Mission " + i;
                b.levelGoldTime = 150 - 30 * i;
                b.buttonTextObject = Part("text", b.transform, false);
                b.buttonTextObject.GetComponent<Renderer>().enabled = false;
                b.buttonTapObject = Part("__button_0" + i, b.transform, true);
                b.lockOverlay = Part("_Lock", b.transform, true);
                b.medalTrophy = Part("medal", b.transform, false);
                b.medalOnMat = medalOn;
                b.medalOffMat = medalOff;
            }
        });
        Host.LoadScene("levelSelection-c#");
        Host.Run(1.3f);
    }

    // A tapped mission shows its name, gold time and best time; StartButton writes the
    // launch keys and loads the briefing.
    [Fact]
    public void MissionShowsItsTimesAndStartLaunchesIt()
    {
        PlayerPrefs.SetFloat("userRecord_Level_2_Campaign_1", 65.4f);
        Load(2);
        Host.Tap("__button_02");

        Assert.Equal("Mission 2 (2)", title.text);
        // The 90 s gold time shows as 01' : 30''. The 65.4 s record shows as 01' : 05'', with the
        // fraction dropped.
        Assert.Equal("Gold Time: 01' : 30''", gold.text);
        Assert.Equal("Your Time: 01' : 05''", best.text);
        Assert.Same(open, sound.clip);

        Host.Tap("StartButton");
        // After 0.6 s the tmpLevelLoader-c# scene is active. The launch keys hold the level scene
        // name, the mission name, the screen to return to and the gold time of 90.
        Host.Run(0.6f);
        Assert.Equal("tmpLevelLoader-c#", SceneManager.GetActiveScene().name);
        Assert.Equal("campaign_One_level_02-c#", PlayerPrefs.GetString("levelToLoad"));
        Assert.Equal("Mission 2", PlayerPrefs.GetString("levelToLoadName"));
        Assert.Equal("levelSelection-c#", PlayerPrefs.GetString("previousLevel"));
        Assert.Equal(90, PlayerPrefs.GetInt("tmpLevelGoldTime"));
        Assert.Equal(new[] { 4, 0, 7 }, new[] { PlayerPrefs.GetInt("levelToLoadBonus_0"), PlayerPrefs.GetInt("levelToLoadBonus_1"), PlayerPrefs.GetInt("levelToLoadBonus_2") });
    }

    // Buttons above the progress are locked (a tap meets the lock and plays its
    // sound); the medal shows only for a record over 1 s and at most the gold time, and is saved.
    [Fact]
    public void LockAndMedalFollowProgressAndRecords()
    {
        PlayerPrefs.SetFloat("userRecord_Level_1_Campaign_1", 120);
        PlayerPrefs.SetFloat("userRecord_Level_2_Campaign_1", 91);
        PlayerPrefs.SetFloat("userRecord_Level_3_Campaign_1", 1);
        PlayerPrefs.SetFloat("userRecord_Level_4_Campaign_1", 10);
        Load(3);

        Renderer Of(int level, string part) => GameObject.Find("Level_" + level).transform.Find(part).GetComponent<Renderer>();
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal(i <= 3, Of(i, "text").enabled);
            // With progress 3, levels 1 to 3 show their text and level 4 shows its lock.
            Assert.Equal(i > 3, Of(i, "_Lock").enabled);
            // Only level 1 gets the medal. Its 120 equals the gold time, 91 is over 90, 1 is not
            // over 1 s, and level 4's 10 s record is within 30 but above the progress.
            Assert.Same(i == 1 ? medalOn : medalOff, Of(i, "medal").sharedMaterial);
            Assert.Equal(i == 1 ? 1 : 0, PlayerPrefs.GetInt("haveGoldBadgeForCampaign_1_Level_" + i));
        }

        Host.Tap("__button_04");
        Assert.Same(locked, sound.clip);
        // The title stays at Select a Mission, so no mission is chosen.
        Assert.Equal("Select a Mission", title.text);
    }
}
