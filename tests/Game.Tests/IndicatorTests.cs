/*
 * Builds a scene with a cockpit camera, a plane rolled 30° about z that carries ModernIndicator,
 * and three tagged objects. It then checks the GUI draws recorded in a frame for each NavMode and
 * with Show off.
 */
using AirStrikeKit;
using UnityEngine;
using Xunit;

// The cockpit indicator on a rolled plane, seen by the cockpit camera.
public class IndicatorTests : System.IDisposable
{
    public IndicatorTests() { Host.Reset(); }
    public void Dispose() { Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception")); }

    static ModernIndicator Cockpit(NavMode mode)
    {
        ModernIndicator hud = null;
        Host.RegisterScene("GAME1", () =>
        {
            new GameObject("cockpit") { tag = "MainCamera" }.AddComponent<Camera>();
            hud = new GameObject("plane").AddComponent<ModernIndicator>();
            hud.transform.rotation = Quaternion.Euler(0, 0, 30);
            hud.Mode = mode;
            hud.Crosshair_in = new Texture2D(32, 32);
            hud.CrosshairOffset = new Vector2(0, 20);
            hud.NavTexture = new Texture2D(16, 16);
            hud.HlineTexture = new Texture2D(200, 4);
            hud.HlineStepTexture = new Texture2D(20, 64);
            new GameObject("ahead") { tag = "youfei" }.transform.position = new Vector3(10, 5, 100);
            new GameObject("behind") { tag = "youtank" }.transform.position = new Vector3(0, 0, -50);
            new GameObject("own") { tag = "difei" }.transform.position = new Vector3(0, 0, 80);
        });
        Host.LoadScene("GAME1");
        Host.Step();
        return hud;
    }

    [Fact]
    public void CockpitDrawsCrosshairEnemyMarkersAndRolledHorizon()
    {
        ModernIndicator hud = Cockpit(NavMode.Cockpit);
        // There are four draws, in order: the crosshair, one marker for the object ahead, the
        // horizon line and the step texture.
        Assert.Equal(4, GUI.Draws.Count);
        Assert.All(GUI.Draws, d => Assert.Equal(Color.green, d.color));
        // On a 1280×720 screen, the 32-pixel crosshair is centred at (640, 360) and moved 20 down
        // by CrosshairOffset: 640 − 16 = 624 and 360 − 16 + 20 = 364.
        Assert.Equal(new Rect(624, 364, 32, 32), GUI.Draws[0].position);
        Assert.Same(hud.Crosshair_in, GUI.Draws[0].image);
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(10, 5, 100));
        // The marker centres its 16-pixel texture on the object's screen point, with y flipped
        // from bottom-up screen space to top-down GUI space.
        Assert.Equal(new Rect(p.x - 8, 720 - p.y - 8, 16, 16), GUI.Draws[1].position);
        Assert.Equal(Matrix4x4.identity, GUI.Draws[1].matrix);
        Assert.Equal(new Rect(540, 358, 200, 4), GUI.Draws[2].position);
        Assert.Same(hud.HlineStepTexture, GUI.Draws[3].image);
        // The horizon turns by the roll about the screen centre; the matrix is restored after.
        Vector3 r = GUI.Draws[2].matrix.MultiplyPoint3x4(new Vector3(740, 360, 0));
        // The line's right end, (740, 360), turned 30° about (640, 360), lands at about (726.60,
        // 410.00).
        Assert.Equal(640 + 100 * Mathf.Cos(30 * Mathf.Deg2Rad), r.x, 2);
        Assert.Equal(360 + 100 * Mathf.Sin(30 * Mathf.Deg2Rad), r.y, 2);
        Assert.Equal(Matrix4x4.identity, GUI.matrix);
    }

    [Fact]
    public void ThirdAndNoneModesAndShowOffDrawNothing()
    {
        Cockpit(NavMode.Third);
        Assert.Empty(GUI.Draws);
        Cockpit(NavMode.None);
        Assert.Empty(GUI.Draws);
        Cockpit(NavMode.Cockpit).Show = false;
        Host.Step();
        Assert.Empty(GUI.Draws);
    }
}
