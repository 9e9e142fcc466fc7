using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResultsTests
{
    const string Level3 = "campaign_One_level_03-c#";

    public ResultsTests() { Host.Reset(); }

    // The results panel of a battle scene, seen from above: a flat plane (y scale 0.001) whose holder
    // rises 1000 local units (1 world unit) above it when it shows, with the texts and three buttons.
    static void Results()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 10;
        cam.transform.position = new Vector3(0, 20, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        GameObject Make(string n, Transform p, float x = 0, bool box = false)
        {
            GameObject g = new GameObject(n);
            g.transform.parent = p;
            g.transform.localPosition = new Vector3(x, 0, -4);
            g.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            g.AddComponent<TextMesh>();
            if (box) g.AddComponent<BoxCollider>();
            return g;
        }
        GameObject panel = Make("winPlane", null, 0, true);
        panel.transform.localScale = new Vector3(1, 0.001f, 1);
        panel.GetComponent<BoxCollider>().size = new Vector3(20, 1, 12);
        panel.AddComponent<AudioSource>();
        winPlane w = panel.AddComponent<winPlane>();
        Transform holder = (w.holder = Make("holder", panel.transform)).transform;
        foreach (string n in new[] { "winLoseText", "unitDestroyedText", "unitLostText", "baseConqueredText", "baseLostText",
            "successfullRetreatText", "moneyCollectedText", "experienceGainedText", "battleDuration", "currentRankText", "experienceIntText", "rankIcon" })
            typeof(winPlane).GetField(n).SetValue(w, Make(n, holder));
        w.nextButton = Make("__nextLevel", holder, 6, true);
        w.reloadButton = Make("__reloadLevel", holder, 0, true);
        Make("__backToMenu", holder, -6, true);
        w.xpBar = Make("xpBar", panel.transform);
        w.xpBar.AddComponent<xpBarScaler>().arrowObject = Make("arrow", w.xpBar.transform);
        w.scanLine = Make("scanLine", panel.transform);
        w.goldBadge = Make("goldBadge", panel.transform);
        w.rankTextures = Enumerable.Range(0, 6).Select(i => new Texture2D(32, 32)).ToArray();
        w.particleFx = Host.MarkPrefab(new GameObject("badgeFx"));
        w.tapOpen = w.boomFx = new AudioClip("tap", 0.3f);
    }

    // Ends a battle in the named level scene as gameManager would (the counters, the result, the time),
    // lets the panel show, and gives back the money and experience it saved.
    static (int money, int xp) Finish(string scene, string result, float time, int captured, int lost)
    {
        int money = PlayerPrefs.GetInt("userMoney"), xp = PlayerPrefs.GetInt("userExperience");
        Host.RegisterScene(scene, Results);
        Host.LoadScene(scene);
        Host.Step();
        gameManager.winOrLose = result;
        gameManager.gameFinishTime = time;
        gameManager.baseCaptured = captured;
        gameManager.unitLost = lost;
        winPlane.isActiveToSlideIn = true;
        Host.Run(1.5f);
        return (PlayerPrefs.GetInt("userMoney") - money, PlayerPrefs.GetInt("userExperience") - xp);
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

    // GameManager ends the battle (no enemy left), the panel slides in with the counters, saves a
    // first record under the gold time, the badge, the next level, money, experience and rank; __nextLevel
    // loads the level selection.
    [Fact]
    public void WinShowsAndSavesResults()
    {
        Host.RegisterScene(Level3, () =>
        {
            Results();
            new GameObject("gameManager").AddComponent<gameManager>().GUIClockText = new GameObject("clock").AddComponent<TextMesh>().gameObject;
            new GameObject("___SceneGraph").AddComponent<sceneGraph>();
        });
        PlayerPrefs.SetInt("playerLevelForCampaign_1", 3);
        PlayerPrefs.SetInt("tmpLevelGoldTime", 60);
        PlayerPrefs.SetInt("userExperience", 3200);
        Host.LoadScene(Level3);
        gameManager.unitDestroyed = 40;
        gameManager.baseCaptured = 3;
        Host.Run(2);

        Assert.Equal(new Vector3(0, 5, 0), GameObject.Find("winPlane").transform.position);
        Assert.Equal("You Win", Text("winLoseText"));
        Assert.Equal("40", Text("unitDestroyedText"));
        Assert.Equal("3", Text("baseConqueredText"));
        Assert.Equal("00 : 01", Text("battleDuration"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("userRecord_Level_3_Campaign_1"));
        Assert.True(GameObject.Find("goldBadge").activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("playerLevelForCampaign_1"));
        int money = PlayerPrefs.GetInt("userMoney"), xp = PlayerPrefs.GetInt("userExperience");
        Assert.Equal(money.ToString(), Text("moneyCollectedText"));
        Assert.InRange(money, 488 + 300, 488 + 600);
        Assert.Equal((xp - 3200).ToString(), Text("experienceGainedText"));
        Assert.Equal(xp.ToString(), Text("experienceIntText"));
        Assert.Equal("Private [lvl 1]", Text("currentRankText"));
        winPlane w = GameObject.Find("winPlane").GetComponent<winPlane>();
        Assert.Same(w.rankTextures[1], w.rankIcon.GetComponent<Renderer>().material.mainTexture);
        Assert.Equal(xp, GameObject.Find("xpBar").GetComponent<xpBarScaler>().xp);
        Host.PressKey(KeyCode.W); // the editor's test key does nothing in the game
        Host.Run(1.5f);
        Assert.Equal((money, xp), (PlayerPrefs.GetInt("userMoney"), PlayerPrefs.GetInt("userExperience")));

        Host.Tap("__nextLevel");
        Host.Run(1.6f);
        Assert.Equal("levelSelection-c#", SceneManager.GetActiveScene().name);
    }

    // Win money (here one base taken: 30) by time: up to 60 s x2 + 220 and 600-799 xp, up to 150 s
    // x1.3 + 100 and 300-599 xp, beyond x1.05 and 100-249 xp; below 0 becomes 10-69, above 1200 becomes
    // 1125-1195; a loss pays nothing, gives 10-99 xp and hides __nextLevel. No record or gold bonus here.
    [Fact]
    public void MoneyAndExperienceFollowTheBrackets()
    {
        PlayerPrefs.SetFloat("userRecord_Level_3_Campaign_1", 1);
        (int money, int xp) r = Finish(Level3, "WIN", 60, 1, 0);
        Assert.Equal(280, r.money);
        Assert.InRange(r.xp, 600, 799);
        r = Finish(Level3, "WIN", 150, 1, 0);
        Assert.Equal(139, r.money);
        Assert.InRange(r.xp, 300, 599);
        r = Finish(Level3, "WIN", 151, 1, 0);
        Assert.Equal(31, r.money);
        Assert.InRange(r.xp, 100, 249);
        Assert.InRange(Finish(Level3, "WIN", 151, 0, 100).money, 10, 69);
        Assert.InRange(Finish(Level3, "WIN", 151, 50, 0).money, 1125, 1195);

        r = Finish(Level3, "LOSE", 30, 5, 0);
        Assert.Equal(0, r.money);
        Assert.InRange(r.xp, 10, 99);
        Assert.Equal("You Have Been Defeated !!", Text("winLoseText"));
        Assert.Null(GameObject.Find("__nextLevel"));
        Host.Tap("__reloadLevel");
        Host.Run(1.6f);
        Assert.Equal(-25, GameObject.Find("winPlane").transform.position.x);
    }

    // A first win under the gold time sets the record, pays both bonuses and shows the badge; a slower
    // replay keeps the record, pays neither and unlocks nothing new; the unlocked level stops at 10.
    [Fact]
    public void RecordGoldBadgeAndUnlockCap()
    {
        PlayerPrefs.SetInt("playerLevelForCampaign_1", 3);
        PlayerPrefs.SetInt("tmpLevelGoldTime", 100);
        Assert.InRange(Finish(Level3, "WIN", 90, 1, 0).money, 139 + 300, 139 + 598);
        Assert.Equal(90f, PlayerPrefs.GetFloat("userRecord_Level_3_Campaign_1"));
        Assert.True(GameObject.Find("goldBadge").activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("playerLevelForCampaign_1"));

        Assert.Equal(139, Finish(Level3, "WIN", 120, 1, 0).money);
        Assert.Equal(90f, PlayerPrefs.GetFloat("userRecord_Level_3_Campaign_1"));
        Assert.Null(GameObject.Find("goldBadge"));
        Assert.Equal(4, PlayerPrefs.GetInt("playerLevelForCampaign_1"));

        PlayerPrefs.SetInt("playerLevelForCampaign_1", 10);
        Finish("campaign_One_level_10-c#", "WIN", 120, 1, 0);
        Assert.Equal(10, PlayerPrefs.GetInt("playerLevelForCampaign_1"));
    }

    // Rank thresholds: 4000, 8000, 12000, 16000 and 20000 experience start ranks 1 to 5.
    [Fact]
    public void RankThresholds()
    {
        int[] exp = { 0, 3999, 4000, 7999, 8000, 12000, 15999, 16000, 19999, 20000 };
        int[] rank = { 0, 0, 1, 1, 2, 3, 3, 4, 4, 5 };
        for (int i = 0; i < exp.Length; i++)
        {
            rankManager.updateRankState(exp[i]);
            Assert.Equal(rank[i], PlayerPrefs.GetInt("rankIndex"));
        }
        Assert.Equal("General [lvl 5]", PlayerPrefs.GetString("currentRank"));
    }
}
