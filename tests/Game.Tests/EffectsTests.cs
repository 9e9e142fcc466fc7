/*
 * Builds a menu scene that holds one object for each visual effect component, loads it and steps
 * the frame loop. It checks each effect's state after one frame, after 1 s, after 5 s and after 20
 * s. Every effect object gets its renderer from the Fx helper, and the last check requires that no
 * logged message mentions an exception.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so Host.Reset runs before each one.
    /// </summary>
    public EffectsTests() { Host.Reset(); }

    static GameObject Fx(string name, Vector3 at)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        // The material starts red so that the later check, which expects resetMaterialColor to
        // turn it white, shows a real change.
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { color = Color.red };
        return go;
    }

    // The effects of the menu and battle scenes, run together from the scene's start.
    [Fact]
    public void EffectsRun()
    {
        // The scene builder fills this in only when the scene loads, which lets the test move the
        // followed object afterwards.
        GameObject target = null;
        Host.RegisterScene("menu-c#", () =>
        {
            Fx("nowLoading", Vector3.zero).AddComponent<nowLoading>();
            GameObject cloud = Host.MarkPrefab(Fx("cloud", Vector3.zero));
            cloud.AddComponent<CloudMover>();
            new GameObject("FXCreator").AddComponent<FXCreator>().cloudFX = new[] { cloud };
            Fx("scanLine", new Vector3(0, 0, -7.4f)).AddComponent<ScanLineMover>();
            Fx("spyIcon", new Vector3(2, 0, -2)).AddComponent<spyIconCircularRotator>();
            GameObject text = Fx("retreatText", new Vector3(1, 3, 1));
            text.AddComponent<TextMesh>();
            text.AddComponent<globalTextMeshManager>();
            AnimatedTextureUV uv = Fx("uv", Vector3.zero).AddComponent<AnimatedTextureUV>();
            // Four by two tiles give a texture scale of 1/4 by 1/2, which is checked as (0.25,
            // 0.5) after a second.
            uv.uvAnimationTileX = 4; uv.uvAnimationTileY = 2;
            target = new GameObject("target");
            followTarget follow = new GameObject("follower").AddComponent<followTarget>();
            follow.targetToFollow = target;
            follow.offset = new Vector3(0, 1, 0);
            new GameObject("waveCircle").AddComponent<waveCircleManager>();
            Fx("button", new Vector3(5, 0, 0)).AddComponent<fixButtonPositionOnAllResolutions>();
            new GameObject("debris").AddComponent<DestroyDelayed>().destroyTime = 2;
            Fx("tinted", Vector3.zero).AddComponent<resetMaterialColor>();
            // The wheel's RotationSpeed of 10 about y shows up in full after a single Step.
            new GameObject("wheel").AddComponent<zhuan>().RotationSpeed = new Vector3(0, 10, 0);
        });
        Host.LoadScene("menu-c#");
        Host.Step();
        Assert.Equal(10f, GameObject.Find("wheel").transform.eulerAngles.y, 3);
        Assert.Equal(Color.white, GameObject.Find("tinted").GetComponent<Renderer>().material.color);
        Assert.Equal(5.367f, GameObject.Find("button").transform.localPosition.x, 2);
        Assert.Equal(0f, GameObject.Find("nowLoading").GetComponent<Renderer>().material.color.a);

        nowLoading.canFade = true; // as a menu tap sets it
        // Moving the target after load checks that the follower tracks it: (3, 0, 3) plus the (0,
        // 1, 0) offset gives (3, 1, 3).
        target.transform.position = new Vector3(3, 0, 3);
        Host.Run(1);
        GameObject loading = GameObject.Find("nowLoading");
        Assert.Equal(7.5f, loading.transform.position.y);
        Assert.True(loading.GetComponent<Renderer>().material.color.a >= 1);
        Assert.InRange(GameObject.Find("scanLine").transform.position.z, 6.5f, 7.5f);
        Assert.Equal(1 / 3f, Vector3.Distance(GameObject.Find("spyIcon").transform.position, new Vector3(2, 0, -2)), 3);
        Assert.Equal(new Vector3(3, 1, 3), GameObject.Find("follower").transform.position);
        Assert.Equal(new Vector2(0.25f, 0.5f), GameObject.Find("uv").GetComponent<Renderer>().material.mainTextureScale);
        GameObject text = GameObject.Find("retreatText");
        Assert.Equal(" ... Killed in retreat", text.GetComponent<TextMesh>().text);
        Assert.True(text.GetComponent<TextMesh>().characterSize > 0.07f);
        Assert.NotNull(GameObject.Find("waveCircle"));
        Assert.NotNull(GameObject.Find("debris"));

        // By 5 s in total the retreat text, the wave circle and the debris (destroyTime 2) are
        // gone, though each still existed at 1 s.
        Host.Run(4);
        Assert.Null(GameObject.Find("retreatText"));
        Assert.Null(GameObject.Find("waveCircle"));
        Assert.Null(GameObject.Find("debris"));

        Host.Run(15);
        GameObject cloudFx = GameObject.Find("CloudFX");
        Assert.NotNull(cloudFx);
        // At 20 s an object named CloudFX must exist, with its x strictly inside 15 units of zero
        // on either side.
        Assert.InRange(Mathf.Abs(cloudFx.transform.position.x), 0.1f, 14.9f);
        Assert.DoesNotContain(Debug.messages, m => m.Contains("Exception"));
    }
}
