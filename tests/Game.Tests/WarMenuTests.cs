using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The war game's loading screen and menu CAI.
public class WarMenuTests
{
    public WarMenuTests() { Host.Reset(); }

    // CAI as the scene holds it: cai[0..2], cai[7] animated panels, cai[4..5] volume bars,
    // cai[8..12] the loadout slots whi1..whi5, cai[13..18] battle buttons, cai[19] the achievement
    // text, cai[20..44] the achievement icons; wuqi are the 18 weapon images, locked ones half clear.
    static caidan Menu()
    {
        caidan c = null;
        Host.RegisterScene("CAI", () =>
        {
            new GameObject("sound").AddComponent<AudioSource>();
            c = new GameObject("caidan").AddComponent<caidan>();
            c.gameObject.AddComponent<AudioSource>();
            c.dan = new GameObject("dan");
            c.dan.AddComponent<Image>();
            c.jindutiao = new GameObject("jindutiao");
            c.jindutiao.AddComponent<Text>();
            c.jindutiao.SetActive(false);
            c.wenzi = new[] { new GameObject("t0").AddComponent<Text>(), new GameObject("t1").AddComponent<Text>() };
            c.zhong = new string[20];
            c.ying = new string[20];
            for (int i = 0; i < 20; i++) { c.zhong[i] = "z" + i; c.ying[i] = "y" + i; }
            c.wuqi = new Image[18];
            for (int i = 0; i < 18; i++)
            {
                c.wuqi[i] = new GameObject("wuqi" + i).AddComponent<Image>();
                c.wuqi[i].sprite = new Sprite { name = "s" + i };
                c.wuqi[i].color = new Color(1, 1, 1, 0.5f);
            }
            int[] first = { 0, 4, 7, 12, 15 };
            c.cai = new GameObject[45];
            for (int i = 0; i < 45; i++)
            {
                GameObject g = c.cai[i] = new GameObject(i >= 8 && i < 13 ? "whi" + (i - 7) : "cai" + i);
                if (i < 3 || i == 7) g.AddComponent<Animator>();
                else if (i == 4 || i == 5) g.AddComponent<Scrollbar>();
                else if (i >= 8 && i < 13) g.AddComponent<Image>().sprite = c.wuqi[first[i - 8]].sprite;
                else if (i >= 13 && i < 19) g.AddComponent<Button>().interactable = false;
                else if (i == 19) g.AddComponent<Text>();
                else if (i > 19) g.AddComponent<Image>();
            }
        });
        Host.LoadScene("CAI");
        Host.Step();
        return c;
    }

    // After 6 s the percentage shows, counts to 100 and CAI loads.
    [Fact]
    public void LoadingScreenCountsToHundredAndLoadsMenu()
    {
        Text bar = null;
        Host.RegisterScene("Loading", () =>
        {
            bar = new GameObject("jindutiao").AddComponent<Text>();
            bar.gameObject.SetActive(false);
            LoadingScreen l = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
            l.jindutiao = bar.gameObject;
            l.bejing = new GameObject("bejing").AddComponent<Image>();
        });
        Host.LoadScene("Loading");
        Host.Run(5.9f);
        Assert.False(bar.gameObject.activeSelf);
        Host.Run(30);
        Assert.Equal("100%", bar.text);
        Assert.Equal("CAI", SceneManager.GetActiveScene().name);
    }

    // The settings apply and save; choosing a battle counts to 100% and loads it with cj.
    [Fact]
    public void MenuSettingsApplyAndChosenBattleLoads()
    {
        caidan c = Menu();
        Assert.Equal("z1", c.wenzi[1].text);
        c.cai[4].GetComponent<Scrollbar>().value = 0.2f;
        c.beij();
        c.cai[5].GetComponent<Scrollbar>().value = 0.7f;
        c.youx();
        c.lau();
        c.ping();
        c.cao();
        Assert.Equal(0.2f, GameObject.Find("sound").GetComponent<AudioSource>().volume);
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.Equal(new[] { 0.2f, 0.7f }, new[] { PlayerPrefs.GetFloat("bei"), PlayerPrefs.GetFloat("youxi") });
        Assert.Equal("y1", c.wenzi[1].text);
        Assert.True(Screen.fullScreen);
        Assert.False(c.cai[3].activeSelf);
        Text bar = c.jindutiao.GetComponent<Text>();
        c.zairu(3);
        Host.Run(30);
        Assert.Equal("100%", bar.text);
        Assert.Equal("GAME3", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PlayerPrefs.GetInt("cj"));
    }

    // On entry the menu restores the volumes, the language, the battles unlocked by cjj, the
    // achievements won (cai[20+k] for chengjiu(k+1)) and the saved loadout picks.
    [Fact]
    public void MenuStartRestoresSavedState()
    {
        PlayerPrefs.SetFloat("bei", 0.2f);
        PlayerPrefs.SetFloat("youxi", 0.7f);
        PlayerPrefs.SetInt("language", 1);
        PlayerPrefs.SetInt("cjj", 2);
        PlayerPrefs.SetInt("chengjiu3", 1);
        PlayerPrefs.SetInt("whi2", 5);
        caidan c = Menu();
        Assert.Equal(0.7f, c.cai[5].GetComponent<Scrollbar>().value);
        Assert.Equal(0.2f, GameObject.Find("sound").GetComponent<AudioSource>().volume);
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.Equal("y0", c.wenzi[0].text);
        for (int i = 13; i < 19; i++) Assert.Equal(i <= 15, c.cai[i].GetComponent<Button>().interactable);
        Assert.Equal(Color.yellow, c.cai[22].GetComponent<Image>().color);
        Assert.NotEqual(Color.yellow, c.cai[21].GetComponent<Image>().color);
        Assert.Same(c.wuqi[5].sprite, c.cai[9].GetComponent<Image>().sprite);
    }

    // Each slot cycles through the unlocked weapons of its own range (whi11..whi51 unlock up to
    // an absolute wuqi index) and back to its first, saving the pick under the slot's name.
    [Fact]
    public void LoadoutSlotsCycleThroughTheirUnlockedWeapons()
    {
        int[] unlocked = { 3, 6, 11, 13, 16 };
        for (int s = 0; s < 5; s++) PlayerPrefs.SetInt("whi" + (s + 1) + "1", unlocked[s]);
        caidan c = Menu();
        int[][] picks = { new[] { 1, 2, 3, 0 }, new[] { 5, 6, 4 }, new[] { 8, 9, 10, 11, 7 }, new[] { 13, 12 }, new[] { 16, 15 } };
        for (int s = 0; s < 5; s++)
        {
            Image slot = c.cai[8 + s].GetComponent<Image>();
            foreach (int w in picks[s])
            {
                c.qietu(slot);
                Assert.Same(c.wuqi[w].sprite, slot.sprite);
                Assert.Equal(w, PlayerPrefs.GetInt("whi" + (s + 1)));
            }
        }
    }

    // Achievement k names the unit (zhong/ying 15..19) by its place in its block of five:
    // 1-5 soldier, 6-10 tank, 11-15 plane, 16-20 ship, 21-25 submarine; above 25 nothing changes.
    [Fact]
    public void AchievementTextPerIndexRange()
    {
        caidan c = Menu();
        Text t = c.cai[19].GetComponent<Text>();
        c.chengjiu(7);
        Assert.Equal("使用z16消灭坦克。", t.text);
        PlayerPrefs.SetInt("language", 1);
        string[] kinds = { "soldier", "tank", "plane", "ship", "Submarine" };
        foreach (int a in new[] { 1, 5, 6, 10, 11, 15, 16, 20, 21, 25 })
        {
            c.chengjiu(a);
            Assert.Equal("Use y" + (15 + (a - 1) % 5) + " kill " + kinds[(a - 1) / 5] + ".", t.text);
        }
        c.chengjiu(26);
        Assert.Equal("Use y19 kill Submarine.", t.text);
    }
}
