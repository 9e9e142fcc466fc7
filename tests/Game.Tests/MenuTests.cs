/*
 * Tests of the main menu, the mode selection and tap input, each against a fresh host: a scene is
 * registered as a builder delegate, loaded, then driven by Host.Tap, PressKey, SetMouse or
 * SetTouches, with Host.Run or Step advancing time before the asserts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Host.Reset runs before every test.
    /// </summary>
    public MenuTests() { Host.Reset(); }

    // A perspective main camera at z -10 looking at the buttons laid out along x at z 0.
    internal static void Cam()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
    }

    static void Buttons(params string[] names)
    {
        // Button i sits at x = 2i - 3, so four buttons stand at -3, -1, 1 and 3, and in a
        // two-button scene A is at -3 and B at -1.
        for (int i = 0; i < names.Length; i++)
            new GameObject(names[i]).AddComponent<BoxCollider>().transform.position = new Vector3(2 * i - 3, 0, 0);
    }

    // The tapped menu button shrinks, plays the tap sound, nowLoading fades in, and the
    // scene loads 0.5 s later, even when a paused battle left the time scale at 0.
    [Fact]
    public void MenuButtonShrinksFadesAndLoadsItsScene()
    {
        AudioClip tap = new AudioClip("menuTap", 0.3f);
        GameObject fade = null;
        Host.RegisterScene("menu-c#", () =>
        {
            Cam();
            GameObject menu = new GameObject("menu");
            menu.AddComponent<AudioSource>().playOnAwake = false;
            menu.AddComponent<menuManager>().menuTapSfx = tap;
            Buttons("MenuButton_01", "MenuButton_02", "MenuButton_03", "MenuButton_04");
            fade = new GameObject("nowLoading");
            fade.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            fade.AddComponent<nowLoading>();
        });
        // Setting the time scale to 0 before loading covers the paused-battle case named above;
        // the 0.5 s delay must still elapse for the scene to change.
        Time.timeScale = 0;
        Host.LoadScene("menu-c#");
        Host.Tap("MenuButton_01");
        Host.Run(0.2f);

        // Only the tapped button changes scale; its neighbour keeps the default scale of one.
        Assert.Equal(new Vector3(6.8f, 0.001f, 2.2f), GameObject.Find("MenuButton_01").transform.localScale);
        Assert.Equal(Vector3.one, GameObject.Find("MenuButton_02").transform.localScale);
        AudioSource source = GameObject.Find("menu").GetComponent<AudioSource>();
        Assert.True(source.clip == tap && source.isPlaying);
        Assert.Equal(7.5f, fade.transform.position.y);
        Assert.InRange(fade.GetComponent<Renderer>().material.color.a, 0.3f, 1f);
        Assert.Equal("menu-c#", SceneManager.GetActiveScene().name);

        // 0.2 s plus 0.4 s is 0.6 s, past the 0.5 s delay, while at 0.2 s the menu was still
        // active.
        Host.Run(0.4f);
        Assert.Equal("campaignSelection-c#", SceneManager.GetActiveScene().name);
    }

    static void LoadModes()
    {
        Host.RegisterScene("campaignSelection-c#", () =>
        {
            Cam();
            GameObject manager = new GameObject("campaignManager");
            manager.AddComponent<AudioSource>().playOnAwake = false;
            manager.AddComponent<campaignManager>().clickOpen = new AudioClip("clickOpen", 0.3f);
            Buttons("Btn-StoryMode", "Btn-Ground-War-Mode", "Btn-Air-War-Mode", "Btn-AIvsAI-Mode");
        });
        Host.LoadScene("campaignSelection-c#");
    }

    // A mode button loads its scene after 0.6 s; a second tap in that time is ignored.
    [Fact]
    public void ModeButtonLoadsItsSceneOnce()
    {
        LoadModes();
        Host.Tap("Btn-Air-War-Mode");
        // This second tap falls inside the 0.6 s window, so its button must stay at scale one and
        // the Air War scene must still be the one loaded.
        Host.Tap("Btn-Ground-War-Mode");

        Assert.Equal(new Vector3(3.3f, 0.001f, 3.3f), GameObject.Find("Btn-Air-War-Mode").transform.localScale);
        Assert.Equal(Vector3.one, GameObject.Find("Btn-Ground-War-Mode").transform.localScale);
        Assert.True(nowLoading.canFade);
        Assert.Equal("campaignSelection-c#", SceneManager.GetActiveScene().name);

        Host.Run(0.6f);
        Assert.Equal("campaign_One_level_02-c#", SceneManager.GetActiveScene().name);
    }

    // Escape goes back to the main menu.
    [Fact]
    public void EscapeReturnsToMenu()
    {
        LoadModes();
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("menu-c#", SceneManager.GetActiveScene().name);
    }

    // The query holds only in the frame a mouse release or touch end lands on the named object.
    [Fact]
    public void TapQueryHoldsOnlyInTheReleaseFrame()
    {
        Host.RegisterScene("s", () => { Cam(); Buttons("A", "B"); });
        Host.LoadScene("s");
        // onA is the screen point of A's centre, which is where Buttons places the first name.
        Vector3 onA = Camera.main.WorldToScreenPoint(new Vector3(-3, 0, 0));

        // A press with no release must not count, so the query is still false after this frame.
        Host.SetMouse(onA, true);
        Host.Step();
        Assert.False(InputManager.GetInput("A"));
        Host.SetMouse(onA, false);
        Host.Step();
        Assert.True(InputManager.GetInput("A"));
        Assert.False(InputManager.GetInput("B"));
        // A frame with no new release clears the query.
        Host.Step();
        Assert.False(InputManager.GetInput("A"));

        Host.SetTouches(new Touch { position = onA, phase = TouchPhase.Ended });
        Host.Step();
        Assert.True(InputManager.GetInput("A"));
        // A touch ending at (5, 5), away from A, must not report A.
        Host.SetTouches(new Touch { position = new Vector2(5, 5), phase = TouchPhase.Ended });
        Host.Step();
        Assert.False(InputManager.GetInput("A"));
    }
}
