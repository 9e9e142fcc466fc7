using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    public StartTests() { Host.Reset(); }

    // Job 1: the menu button loads its scene after the tap sound.
    [Fact]
    public void MenuButtonLoadsItsScene()
    {
        Host.RegisterScene("menu-c#", () =>
        {
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);
            new GameObject("menu").AddComponent<AudioSource>().gameObject.AddComponent<menuManager>();
            new GameObject("MenuButton_04").AddComponent<BoxCollider>();
        });
        Host.LoadScene("menu-c#");
        Host.Tap("MenuButton_04");
        Host.Run(1);
        Assert.Equal("market-c#", SceneManager.GetActiveScene().name);
    }
}
