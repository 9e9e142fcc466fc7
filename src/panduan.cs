/*
 * Builds the end-of-battle results screen from values saved in PlayerPrefs and offers buttons to
 * go back, replay or move on. Start reads the stored result and, on a win, records progress and
 * reveals unlock images keyed to the current stage number "cj". It then copies the five groups of
 * per-battle counters into the aa array, flags achievements for any non-zero counter, and deletes
 * those counters. Finally it fills the score rows and the button labels for the chosen language.
 * The button handlers fang, chong and next load scenes, with next advancing "cj" before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class panduan : MonoBehaviour
{
    public Text pan;
    public GameObject[] anniu;
    public Image[] aa1;
    public int[] aa = new int[25];
    public Text[] aa2;
    public Text[] aa3;
    // Start is called before the first frame update
    void Start()
    {
        // The cursor is freed and shown so the result buttons can be clicked with the mouse.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        pan.text = PlayerPrefs.GetString("jieju");
        // Both stored forms of a win, the Chinese one and "Win", count the same, so the check
        // works whichever language wrote the result.
        if (PlayerPrefs.GetString("jieju") == "胜利" || PlayerPrefs.GetString("jieju") == "Win")
        {
            anniu[1].SetActive(true);
        }
        if (PlayerPrefs.GetString("jieju") == "胜利" || PlayerPrefs.GetString("jieju") == "Win")
        {
            // A stage of -1 skips all unlocking and progress tracking, so such a battle records
            // nothing here.
            if (PlayerPrefs.GetInt("cj") != -1)
            {
                int nextCj = PlayerPrefs.GetInt("cj");
                nextCj++;
                // Each stage's rewards are granted once: the matching "wujie" flag is set to "jie"
                // in the same branch, so a repeat win of that stage falls through every case.
                if (nextCj == 1 && PlayerPrefs.GetString("wujie1") != "jie")
                {
                    PlayerPrefs.SetInt("whi11", 1);
                    PlayerPrefs.SetInt("whi21", 5);
                    PlayerPrefs.SetInt("whi31", 8);
                    PlayerPrefs.SetInt("whi41", 12);
                    PlayerPrefs.SetInt("whi51", 16);
                    PlayerPrefs.SetString("wujie1", "jie");
                    aa1[11].gameObject.SetActive(true);
                    aa1[15].gameObject.SetActive(true);
                    aa1[18].gameObject.SetActive(true);
                    aa1[26].gameObject.SetActive(true);
                }
                else if (nextCj == 2 && PlayerPrefs.GetString("wujie2") != "jie")
                {
                    PlayerPrefs.SetInt("whi11", 2);
                    PlayerPrefs.SetInt("whi21", 5);
                    PlayerPrefs.SetInt("whi31", 9);
                    PlayerPrefs.SetInt("whi41", 13);
                    PlayerPrefs.SetInt("whi51", 16);
                    PlayerPrefs.SetString("wujie2", "jie");
                    aa1[12].gameObject.SetActive(true);
                    aa1[19].gameObject.SetActive(true);
                    aa1[23].gameObject.SetActive(true); 
                }
                else if (nextCj == 3 && PlayerPrefs.GetString("wujie3") != "jie")
                {
                    PlayerPrefs.SetInt("whi11", 3);
                    PlayerPrefs.SetInt("whi21", 5);
                    PlayerPrefs.SetInt("whi31", 10);
                    PlayerPrefs.SetInt("whi41", 13);
                    PlayerPrefs.SetInt("whi51", 16);
                    PlayerPrefs.SetString("wujie3", "jie");
                    aa1[13].gameObject.SetActive(true);
                    aa1[20].gameObject.SetActive(true); 
                }
                else if (nextCj == 4 && PlayerPrefs.GetString("wujie4") != "jie")
                {
                    PlayerPrefs.SetInt("whi21", 6);
                    PlayerPrefs.SetInt("whi31", 11);
                    PlayerPrefs.SetInt("whi41", 13);
                    PlayerPrefs.SetInt("whi51", 16);
                    PlayerPrefs.SetString("wujie4", "jie");
                    aa1[16].gameObject.SetActive(true);
                    aa1[21].gameObject.SetActive(true);
                }
                else if (nextCj == 5 && PlayerPrefs.GetString("wujie5") != "jie")
                {
                    PlayerPrefs.SetInt("whi41", 14);
                    PlayerPrefs.SetInt("whi51", 17);
                    PlayerPrefs.SetString("wujie5", "jie"); 
                    aa1[24].gameObject.SetActive(true);
                    aa1[27].gameObject.SetActive(true);
                }
                // nextCj is cj+1, so cj values 0 to 4 show the next-battle button. Any higher value,
                // or a cj of -1, leaves it hidden.
                if (nextCj < 6 && PlayerPrefs.GetInt("cj") != -1)
                {
                    anniu[0].SetActive(true);
                }
                // Keeps "cjj" as the furthest stage reached; for example, cj 2 and cjj 2 give cjj
                // 3, while replaying an earlier stage with cj 1 and cjj 3 leaves it at 3.
                if (PlayerPrefs.GetInt("cj") >= PlayerPrefs.GetInt("cjj"))
                {
                    PlayerPrefs.SetInt("cjj", nextCj);
                }
            }
        }
        for (int i = 0; i < 5; i++)
        {
            // Each saved value picks a sprite ten slots further on, so "whi1" set to 3 shows the
            // sprite of aa1[13] in slot 0.
            if (PlayerPrefs.HasKey("whi"+(i + 1)))
            {
                aa1[i].GetComponent<Image>().sprite = aa1[PlayerPrefs.GetInt("whi"+(i + 1))+10].sprite;
            }
        }
        // aa holds five groups of five counters in order: jun at 0-4, tank at 5-9, feiji at 10-14,
        // qian at 15-19, ting at 20-24.
        for (int j = 0; j < 5; j++)
        {
            aa[j] = PlayerPrefs.GetInt("jun"+j);
            aa[j+5] = PlayerPrefs.GetInt("tank"+j);
            aa[j+10] = PlayerPrefs.GetInt("feiji"+j);
            aa[j+15] = PlayerPrefs.GetInt("qian"+j);
            aa[j+20] = PlayerPrefs.GetInt("ting"+j);
            // Any non-zero counter sets one of 25 achievement flags and shows its image; for
            // example, tank2 above zero sets "chengjiu8" and shows aa1[35].
            if (PlayerPrefs.GetInt("cj") >= 0)
            {
                if (PlayerPrefs.GetInt("jun" + j) > 0)
                {
                    PlayerPrefs.SetInt("chengjiu"+(j+1), 1);
                    aa1[28 + j].gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("tank" + j) > 0)
                {
                    PlayerPrefs.SetInt("chengjiu"+(j+6), 1);
                    aa1[33 + j].gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("feiji" + j) > 0)
                {
                    PlayerPrefs.SetInt("chengjiu"+(j+11), 1);
                    aa1[38 + j].gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("qian" + j) > 0)
                {
                    PlayerPrefs.SetInt("chengjiu"+(j+16), 1);
                    aa1[43 + j].gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("ting" + j) > 0)
                {
                    PlayerPrefs.SetInt("chengjiu"+(j+21), 1);
                    aa1[48 + j].gameObject.SetActive(true);
                }
            }
        }
        // The counters are deleted only after they are copied into aa, so this screen still shows
        // them while the next battle starts from the default zero.
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.DeleteKey("jun" + i); 
            PlayerPrefs.DeleteKey("tank" + i);
            PlayerPrefs.DeleteKey("feiji" + i);
            PlayerPrefs.DeleteKey("qian" + i);
            PlayerPrefs.DeleteKey("ting" + i);
        }
        for (int a = 0; a < 5; a++)
        {
            // Row a lines up entry a of every group, giving one column per unit type.
            aa2[a].text = aa[a].ToString() + "               " + aa[a + 5].ToString() + "              " + aa[a + 10].ToString() + "            " + aa[a + 15].ToString()+ "              " + aa[a + 20].ToString();
        }
        // A language value other than 0 or 1 leaves the labels as they are.
        if (PlayerPrefs.GetInt("language")==0)
        {
            aa3[0].text = "转移战场";
            aa3[1].text = "重新作战";
            aa3[2].text = "返回阵地";
        }else if(PlayerPrefs.GetInt("language")==1)
        {
            aa3[0].text = "Next";
            aa3[1].text = "Replay";
            aa3[2].text = "Back";
        }
    }
    public void fang()
    {
        Application.LoadLevel("CAI");
    }
    public void chong()
    {
        // Reloads the scene of the current stage, named "GAME" plus the number in "cj".
        Application.LoadLevel("GAME"+PlayerPrefs.GetInt("cj"));
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Saves the advanced stage before loading so that chong and this screen later see the new
    /// "cj".
    /// </summary>
    public void next()
    {
        int cj = PlayerPrefs.GetInt("cj");
        cj++;
        PlayerPrefs.SetInt("cj", cj);
        Application.LoadLevel("GAME"+cj.ToString());
    }
}
