/*
 * Runs a Unity main menu. Start restores saved volumes, language, chosen weapons, unlocked levels,
 * weapon tints and achievement highlights from PlayerPrefs, then starts the intro fade. Button and
 * slider handlers open panels, play paired menu animations, switch language, cycle weapon slots
 * and save volumes. Loading a level is a hand-off: zairu shows the overlay and the progress text
 * and stores the level number. Update then raises a simulated percentage each frame, and at 100 it
 * starts zairucai, which loads the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class caidan : MonoBehaviour {
	public GameObject dan;
	public GameObject logo;
	public GameObject[] cai;
	public Text[] wenzi;
	public string[] zhong;
	public string[] ying;
	/// <summary>
	/// Simulated load percentage, raised by Update and capped at 100.
	/// </summary>
	int jindu;
	int levelToLoad;
	public Image[] wuqi;
	/// <summary>
	/// Cleared when progress reaches 100, so the load coroutine starts only once.
	/// </summary>
	bool tizhi=true;
	public GameObject jindutiao;

	public void fangyin(AudioClip clip){
		this.GetComponent<AudioSource> ().PlayOneShot (clip);
	}
	/// <summary>
	/// Writes an achievement description into cai[19], grouping a in blocks of five per target
	/// type. Each block maps back onto zhong/ying indices 15 to 19: a=7 gives index 16 with "tank",
	/// and a=17 also gives 16 with "ship". For a above 25, or a language other than 0 or 1, the
	/// text is left unchanged.
	/// </summary>
	public void chengjiu(int a){
		if (a<=5) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				cai [19].GetComponent<Text> ().text = "使用"+zhong[a+14]+"消灭士兵。";
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				cai [19].GetComponent<Text> ().text = "Use "+ying[a+14]+" kill soldier.";
			}
		} else if (a<=10) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				cai [19].GetComponent<Text> ().text = "使用"+zhong[a+9]+"消灭坦克。";
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				cai [19].GetComponent<Text> ().text = "Use "+ying[a+9]+" kill tank.";
			}
		} else if (a<=15) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				cai [19].GetComponent<Text> ().text = "使用"+zhong[a+4]+"消灭飞机。";
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				cai [19].GetComponent<Text> ().text = "Use "+ying[a+4]+" kill plane.";
			}
		} else if (a<=20) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				cai [19].GetComponent<Text> ().text = "使用"+zhong[a-1]+"消灭战舰。";
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				cai [19].GetComponent<Text> ().text = "Use "+ying[a-1]+" kill ship.";
			}
		}else if (a<=25) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				cai [19].GetComponent<Text> ().text = "使用"+zhong[a-6]+"消灭潜艇。";
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				cai [19].GetComponent<Text> ().text = "Use "+ying[a-6]+" kill Submarine.";
			}
		}

	}
	void Start () {
		StartCoroutine (liucheng());
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		Screen.SetResolution (1280, 720, Screen.fullScreen);
		// PlayerPrefs returns 0 for missing float keys, so on a first run both volumes start at
		// zero.
		cai[4].GetComponent<Scrollbar> ().value = PlayerPrefs.GetFloat ("bei");
		cai[5].GetComponent<Scrollbar> ().value = PlayerPrefs.GetFloat ("youxi");
		GameObject.Find ("sound").GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("bei");
		AudioListener.volume = PlayerPrefs.GetFloat ("youxi");
		for (int i = 0; i < wenzi.Length; i++) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				wenzi [i].text = zhong [i];
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				wenzi [i].text = ying [i];
			}
		}
		// Slot objects from cai[8] onward whose name was saved as a key by qietu get back the
		// sprite at the saved wuqi index.
		for (int i = 8; i < cai.Length; i++) {
			if (PlayerPrefs.HasKey (cai[i].transform.name)) {
				cai [i].GetComponent<Image> ().sprite = wuqi [PlayerPrefs.GetInt (cai [i].transform.name)].sprite;
			}
		}
		// Level buttons cai[13..18] unlock cumulatively: cjj=2 enables cai[13], cai[14] and
		// cai[15]. Because a missing key reads as 0, cai[13] is always enabled.
		for (int i = 13; i < 19; i++) {
			if (PlayerPrefs.GetInt ("cjj") >= i-13) {
				cai [i].GetComponent<Button> ().interactable = true;
			}
		}
		// Each group tints wuqi[i] black when its saved value is at least i. For example, whi21=5
		// tints wuqi[4] and wuqi[5]. Black has alpha 1, which is what qietu tests before letting a
		// slot advance to a weapon.
		for (int i = 0; i < 4; i++) {
			if (PlayerPrefs.GetInt ("whi11") >= i) {
				wuqi [i].color = Color.black;
			}
		}
		for (int i = 4; i < 7; i++) {
			if (PlayerPrefs.GetInt ("whi21") >= i) {
				wuqi [i].color = Color.black;
			}
		}
		for (int i = 7; i < 12; i++) {
			if (PlayerPrefs.GetInt ("whi31") >= i) {
				wuqi [i].color = Color.black;
			}
		}
		for (int i = 12; i < 15; i++) {
			if (PlayerPrefs.GetInt ("whi41") >= i) {
				wuqi [i].color = Color.black;
			}
		}
		for (int i = 15; i < 18; i++) {
			if (PlayerPrefs.GetInt ("whi51") >= i) {
				wuqi [i].color = Color.black;
			}
		}
		// Achievement icon cai[20] pairs with key chengjiu1, cai[21] with chengjiu2, and so on.
		for (int i = 20; i < cai.Length; i++) {
			if (PlayerPrefs.GetInt ("chengjiu"+(i-19)) == 1) {
				cai [i].GetComponent <Image>().color = Color.yellow;
			}
		}
	}
	/// <summary>
	/// Slider handler: applies the background volume to the "sound" source and saves it under the
	/// same key Start reads.
	/// </summary>
	public void beij(){
		GameObject.Find ("sound").GetComponent<AudioSource> ().volume = cai [4].GetComponent<Scrollbar> ().value;
		PlayerPrefs.SetFloat ("bei", cai [4].GetComponent<Scrollbar> ().value);
	}
	public void zhizuo(){
		cai [6].SetActive (true);
	}
	public void zhizuo1(){
		cai [6].SetActive (false);
	}
	/// <summary>
	/// Sets the global listener volume and saves it for Start to reapply.
	/// </summary>
	public void youx(){
		AudioListener.volume = cai [5].GetComponent<Scrollbar> ().value;
		PlayerPrefs.SetFloat ("youxi", cai [5].GetComponent<Scrollbar> ().value);
	}
	/// <summary>
	/// Fades the percentage text over half a second, waits one second, records the level in "cj"
	/// and loads the scene named "GAME" plus the number, so a=3 loads "GAME3".
	/// </summary>
	IEnumerator zairucai(int a){
		jindutiao.GetComponent<Text> ().CrossFadeAlpha (0, 0.5f, true);
		yield return new WaitForSeconds (1);
		PlayerPrefs.SetInt ("cj",a);
		Application.LoadLevel ("GAME"+a.ToString());
	}
	/// <summary>
	/// Intro: fades the overlay out over one second, disables it, waits another second, then plays
	/// the first menu animation.
	/// </summary>
	IEnumerator liucheng(){
		dan.GetComponent<Image> ().CrossFadeAlpha (0, 1, true);
		yield return new WaitForSeconds (1);
		dan.SetActive (false);
		yield return new WaitForSeconds (1);
		cai [0].GetComponent<Animator> ().Play ("cai1");
	}
	public void cao(){
		cai [3].SetActive (!cai [3].activeSelf);
	}
	public void caot(GameObject a){
		a.SetActive (true);
	}
	public void caof(GameObject a){
		a.SetActive (false);
	}
	/// <summary>
	/// Activating jindutiao is what makes Update start counting; the overlay fades back to opaque
	/// so the scene change happens behind it.
	/// </summary>
	public void zairu(int a){
		dan.SetActive (true);
		dan.GetComponent<Image> ().CrossFadeAlpha (1, 1, false);
		jindutiao.SetActive (true);
		levelToLoad = a;
	}

	public void ping(){
		Screen.fullScreen = !Screen.fullScreen;
	}
	/// <summary>
	/// Only flips between 0 and 1; any other stored value stays as it is. The labels are then
	/// refilled from zhong or ying.
	/// </summary>
	public void lau(){
		if (PlayerPrefs.GetInt ("language") == 1) {
			PlayerPrefs.SetInt ("language", 0);
		} else if (PlayerPrefs.GetInt ("language") == 0) {
			PlayerPrefs.SetInt ("language", 1);
		}
		for (int i = 0; i < wenzi.Length; i++) {
			if (PlayerPrefs.GetInt ("language") == 0) {
				wenzi [i].text = zhong [i];
			} else if (PlayerPrefs.GetInt ("language") == 1) {
				wenzi [i].text = ying [i];
			}
		}
	}
	/// <summary>
	/// Advances a weapon slot to the next weapon in its wuqi group, skipping weapons whose alpha is
	/// not 1, and wraps to the group's first entry. For whi1, if the sprite matches wuqi[1] and
	/// wuqi[2] has alpha 1, the slot becomes wuqi[2] and 2 is saved. If wuqi[2] is not available,
	/// the loop runs on to i==3 and wraps to wuqi[0]. The saved index is what Start reads back.
	/// </summary>
	public void qietu(Image aa){

		if (aa.transform.name == "whi1") {
			for (int i = 0; i < 4; i++) {
				if (aa.GetComponent<Image> ().sprite.name == wuqi [i].sprite.name&&i<3) {
					if (wuqi [i + 1].color.a == 1) {
						aa.GetComponent<Image> ().sprite = wuqi [i + 1].sprite;
						PlayerPrefs.SetInt (aa.transform.name, i + 1);
						break;
					}
				} else if (i == 3) {
					aa.GetComponent<Image> ().sprite = wuqi [0].sprite;
					PlayerPrefs.SetInt (aa.transform.name, 0);
					break;
				}
			}
		} else if (aa.transform.name == "whi2") {
			for (int i = 4; i < 7; i++) {
				if (aa.GetComponent<Image> ().sprite.name == wuqi [i].sprite.name&&i<6) {
					if (wuqi [i + 1].color.a == 1) {
						aa.GetComponent<Image> ().sprite = wuqi [i + 1].sprite;
						PlayerPrefs.SetInt (aa.transform.name, i + 1);
						break;
					}
				} else if (i == 6) {
					aa.GetComponent<Image> ().sprite = wuqi [4].sprite;
					PlayerPrefs.SetInt (aa.transform.name, 4);
					break;
				}
			}
		} else if (aa.transform.name == "whi3") {
			for (int i = 7; i < 12; i++) {
				if (aa.GetComponent<Image> ().sprite.name == wuqi [i].sprite.name&&i<11) {
					if (wuqi [i + 1].color.a == 1) {
						aa.GetComponent<Image> ().sprite = wuqi [i + 1].sprite;
						PlayerPrefs.SetInt (aa.transform.name, i + 1);
						break;
					}
				} else if (i == 11) {
					aa.GetComponent<Image> ().sprite = wuqi [7].sprite;
					PlayerPrefs.SetInt (aa.transform.name, 7);
					break;
				}
			}
		} else if (aa.transform.name == "whi4") {
			for (int i = 12; i < 15; i++) {
				if (aa.GetComponent<Image> ().sprite.name == wuqi [i].sprite.name&&i<14) {
					if (wuqi [i + 1].color.a == 1) {
						aa.GetComponent<Image> ().sprite = wuqi [i + 1].sprite;
						PlayerPrefs.SetInt (aa.transform.name, i + 1);
						break;
					}
				} else if (i == 14) {
					aa.GetComponent<Image> ().sprite = wuqi [12].sprite;
					PlayerPrefs.SetInt (aa.transform.name, 12);
					break;
				}
			}
		} else if (aa.transform.name == "whi5") {
			for (int i = 15; i < 18; i++) {
				if (aa.GetComponent<Image> ().sprite.name == wuqi [i].sprite.name&&i<17) {
					if (wuqi [i + 1].color.a == 1) {
						aa.GetComponent<Image> ().sprite = wuqi [i + 1].sprite;
						PlayerPrefs.SetInt (aa.transform.name, i + 1);
						break;
					}
				} else if (i == 17) {
					aa.GetComponent<Image> ().sprite = wuqi [15].sprite;
					PlayerPrefs.SetInt (aa.transform.name, 15);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each opening handler plays "cai2" on cai[0] and "cai1" on one submenu (cai[1], cai[2] or
	/// cai[7]). The fang* handlers play the "d"-suffixed clips on the same pair.
	/// </summary>
	public void cai3zai(){
		cai [0].GetComponent<Animator> ().Play ("cai2");
		cai [7].GetComponent<Animator> ().Play ("cai1");
	}
	public void cai1zai(){
		cai [0].GetComponent<Animator> ().Play ("cai2");
		cai [1].GetComponent<Animator> ().Play ("cai1");
	}
	public void fangwu(){
		cai [0].GetComponent<Animator> ().Play ("cai2d");
		cai [7].GetComponent<Animator> ().Play ("cai1d");
	}
	public void fangzai(){
		cai [0].GetComponent<Animator> ().Play ("cai2d");
		cai [1].GetComponent<Animator> ().Play ("cai1d");
	}
	public void fangshe(){
		cai [0].GetComponent<Animator> ().Play ("cai2d");
		cai [2].GetComponent<Animator> ().Play ("cai1d");
	}
	public void cai1she(){
		cai [0].GetComponent<Animator> ().Play ("cai2");
		cai [2].GetComponent<Animator> ().Play ("cai1");
	}
	public void tuichu(){
		Application.Quit ();
	}
	// Update is called once per frame
	void Update () {
		// Runs only while loading is shown and has not finished; the cursor is hidden for the
		// whole load.
		if (jindutiao.activeSelf && tizhi) {
			Cursor.visible = false;
			// The integer Range excludes the maximum, so a is 0 to 4. Only 4 maps to 1, so
			// progress gains 1 on about one frame in five, roughly 500 frames to reach 100.
			int a = UnityEngine.Random.Range (0, 5);
			if (a <= 3) {
				a = 0;
			} else if (a > 3) {
				a = 1;
			}
			jindu += a;
			if (jindu >= 100) {
				jindu = 100;
				// Without clearing this flag, every later frame would start another load
				// coroutine.
				tizhi = false;
				StartCoroutine (zairucai(levelToLoad));
			}
			jindutiao.GetComponent<Text> ().text = jindu.ToString () + "%";
		}
	}
}
