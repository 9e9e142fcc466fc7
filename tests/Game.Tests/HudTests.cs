/*
 * Builds a battle scene with a top-down orthographic camera and the HUD's buttons, then taps the
 * buttons through Host. The tests check the pause state, the saved sound setting and which scene
 * each leaving button loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HudTests
{
    public HudTests() { Host.Reset(); }

    /// <summary>
    /// This is set each time the scene builder runs, so after a reload it names the newest
    /// hudManagaer.
    /// </summary>
    static hudManagaer hud;

    // A battle's HUD seen from above: its buttons, the sound button and the pause plane holding _resume.
    static void Battle()
    {
        Host.RegisterScene("battle-c#", () =>
        {
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>().orthographic = true;
            cam.transform.position = new Vector3(0, 20, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            hud = new GameObject("HUD").AddComponent<hudManagaer>();
            hud.pausePlane = new GameObject("pausePlane");
            hud.pauseHolder = new GameObject("pauseHolder");
            hud.soundBtnTextures = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
            string[] names = { "pauseBtn", "_sound", "_replay", "winReply", "_menu", "winMenu", "_back", "_resume" };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject b = new GameObject(names[i]);
                // The buttons sit 2 units apart along x, from −7 to 7 at y 1, below the camera at
                // height 20 looking straight down.
                b.transform.position = new Vector3(2 * i - 7, 1, 0);
                b.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                b.AddComponent<BoxCollider>();
                // _resume, the last name, is the only button placed under the pause plane.
                if (i == 7) b.transform.SetParent(hud.pausePlane.transform);
            }
            hud.soundButton = GameObject.Find("_sound");
        });
        Host.LoadScene("battle-c#");
        Host.Step();
    }

    static Texture SoundLook() => GameObject.Find("_sound").GetComponent<Renderer>().material.mainTexture;

    // Pause and resume by button and by Escape; a menu tap loads the menu.
    [Fact]
    public void PauseResumeAndMenu()
    {
        PlayerPrefs.SetInt("soundEnabled", 1);
        Battle();
        Host.Tap("pauseBtn");
        // Pausing drops timeScale to 0.001 and volume to 0, and one Step later the pause holder
        // sits at y 4. Resuming restores timeScale to 1 and moves the holder to y −5.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(hud.pausePlane.activeSelf);
        Host.Step();
        Assert.Equal(4f, hud.pauseHolder.transform.localPosition.y);
        Host.Tap("_resume");
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(hud.pausePlane.activeSelf);
        Assert.Equal(-5f, hud.pauseHolder.transform.localPosition.y);

        // Escape toggles the same pause, as each pair of presses shows.
        Host.PressKey(KeyCode.Escape);
        Assert.True(hud.pausePlane.activeSelf);
        Host.PressKey(KeyCode.Escape);
        Assert.False(hud.pausePlane.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Host.Tap("_menu");
        Host.Step();
        Assert.Equal("menu-c#", SceneManager.GetActiveScene().name);
    }

    // With no setting saved yet sound is on; sound off is saved, mutes the listener, shows the off icon and stays off after a replay.
    [Fact]
    public void SoundSettingIsSavedAndKept()
    {
        Battle();
        Texture2D[] looks = hud.soundBtnTextures;
        Assert.Same(looks[0], SoundLook());
        Host.Tap("_sound");
        Assert.Equal(0, PlayerPrefs.GetInt("soundEnabled"));
        Assert.True(AudioListener.pause);
        Host.Tap("_replay");
        Host.Run(0.1f);
        // The comparison uses hud rather than looks, because the replay reloads the scene and the
        // builder assigns a new hud.
        Assert.Same(hud.soundBtnTextures[1], SoundLook());
        Assert.True(AudioListener.pause);
        Assert.False(musicPlayer.globalSoundPlayFlag);
        Host.Tap("_sound");
        Assert.Equal(1, PlayerPrefs.GetInt("soundEnabled"));
        Assert.False(AudioListener.pause);
        Assert.Same(hud.soundBtnTextures[0], SoundLook());
    }

    // Each leaving button loads its scene: replays reload the battle, _back the saved previous level.
    [Fact]
    public void ButtonsLoadTheirScenes()
    {
        // _back takes its target from previousLevel, so that key is saved before any battle loads.
        PlayerPrefs.SetString("previousLevel", "levelSelection-c#");
        foreach (var (button, scene) in new[] { ("_replay", "battle-c#"), ("winReply", "battle-c#"),
            ("winMenu", "menu-c#"), ("_back", "levelSelection-c#") })
        {
            Battle();
            // Running 1 s first means a time since level load under 0.1 s can only follow a fresh
            // load, even when a scene of the same name is reloaded.
            Host.Run(1);
            Host.Tap(button);
            Host.Step();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.True(Time.timeSinceLevelLoad < 0.1f, button);
        }
    }
}
