// The host's part, as the player of a Unity build does it: builds the start scenes in code, loads
// the one named on the command line and runs frames, driven by commands on standard input:
//   tap NAME | key KEYCODE | wait SECONDS | quit
// After each command it prints the active scene and the texts that show; a wait also prints them
// after each second in which they changed.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const float Frame = 1f / 30;

    static void Main(string[] args)
    {
        Host.Reset();
        Host.RegisterScene("menu-c#", BuildMenu);
        Host.RegisterScene("Loading", BuildLoadingScreen);
        Host.LoadScene(args.Length > 0 ? args[0] : "menu-c#");
        Host.Step(Frame);
        Console.Write(shown = Shown());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap": Host.Tap(arg); break;
                case "key": Host.PressKey(Enum.Parse<KeyCode>(arg)); break;
                case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "quit": return;
                case "": continue;
                default: Console.WriteLine("unknown command: " + words[0]); continue;
            }
            Console.Write(shown = Shown());
        }
    }

    static string shown = "";

    static void Wait(float seconds)
    {
        for (; seconds > 1; seconds -= 1)
        {
            Host.Run(1, Frame);
            string now = Shown();
            if (now != shown) Console.Write(shown = now);
        }
        Host.Run(seconds, Frame);
    }

    static string Shown()
    {
        string s = "scene: " + SceneManager.GetActiveScene().name + "\n";
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) s += "  " + t.name + ": " + t.text + "\n";
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) s += "  " + t.name + ": " + t.text + "\n";
        return s;
    }

    // The strategy game's main menu, seen from above by an orthographic camera.
    static void BuildMenu()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 10;
        cam.transform.position = new Vector3(0, 20, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);

        GameObject menu = new GameObject("menuManager");
        menu.AddComponent<AudioSource>().playOnAwake = false;
        menu.AddComponent<menuManager>().menuTapSfx = new AudioClip("menuTap", 0.3f);

        for (int i = 1; i <= 4; i++)
        {
            GameObject button = new GameObject("MenuButton_0" + i);
            button.transform.position = new Vector3(0, 0, 9 - 4 * i);
            button.transform.localScale = new Vector3(7, 0.1f, 2.5f);
            button.AddComponent<BoxCollider>();
        }

        GameObject loading = new GameObject("nowLoading");
        loading.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "nowLoading" };
        loading.AddComponent<nowLoading>();

        GameObject music = Host.MarkPrefab(new GameObject("musicPlayer"));
        AudioSource source = music.AddComponent<AudioSource>();
        source.clip = new AudioClip("menuMusic", 120);
        source.loop = true;
        music.AddComponent<musicPlayer>();
        new GameObject("musicPlayerAlwaysAlive").AddComponent<musicPlayerAlwaysAlive>().musicPlayerObject = music;
    }

    // The war game's loading screen, and the music object that lives through every scene.
    static void BuildLoadingScreen()
    {
        GameObject progress = new GameObject("jindutiao");
        progress.AddComponent<Text>();
        progress.SetActive(false);
        LoadingScreen screen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
        screen.jindutiao = progress;
        screen.bejing = new GameObject("bejing").AddComponent<Image>();

        GameObject music = new GameObject("sound");
        music.AddComponent<AudioSource>();
        sound player = music.AddComponent<sound>();
        player.ksounds = new[] { new AudioClip("menuMusic", 120) };
        player.bsounds = new[] { new AudioClip("battleMusic", 120) };
        player.shenfu = new[] { new AudioClip("win", 3), new AudioClip("loss", 3) };
    }
}
