/*
 * Runs the main menu. Awake restores normal time scale and full volume and turns sound on. Every
 * frame, a released touch or mouse button is raycast. Hitting one of four named buttons plays a
 * tap sound, flattens the button, starts the loading fade, and loads the matching scene half a
 * second later.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
//************************************************************************************************
using UnityEngine.SceneManagement;
//************************************************************************************************
public class menuManager : MonoBehaviour
{

    public AudioClip menuTapSfx;
    //
    GameObject objectTapped;
    RaycastHit hitInfo;
    Ray ray;
    //************************************************************************************************
    void Awake()
    {
        // Time.timeScale and AudioListener.volume keep their values across scene loads, so they
        // are set back to 1 whenever the menu opens.
        Time.timeScale = 1f;
        AudioListener.volume = 1f;

        objectTapped = null;

        // Sound is switched back on every time the menu loads, replacing any stored setting.
        PlayerPrefs.SetInt("soundEnabled", 1);
    }
    //************************************************************************************************
    private void Start()
    {
        // Keeps the screen from dimming. The setting is global and stays in force after the menu
        // is left.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    //************************************************************************************************
    void Update()
    {
        inputManager();
    }
    //************************************************************************************************
    void inputManager()
    {
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else { return; }

        if (Physics.Raycast(ray, out hitInfo))
        {
            objectTapped = hitInfo.transform.gameObject;
            // Matching is by exact object name, and hits that match no case are ignored.
            switch (objectTapped.name)
            {
                case "MenuButton_01":
                    StartCoroutine(loadLevel("campaignSelection-c#"));
                    break;
                case "MenuButton_02":
                    StartCoroutine(loadLevel("skirmish-01-c#"));
                    break;
                case "MenuButton_03":
                    StartCoroutine(loadLevel("endless-01-c#"));
                    break;
                case "MenuButton_04":
                    StartCoroutine(loadLevel("market-c#"));
                    break;
            }
        }
    }
    //************************************************************************************************
    IEnumerator loadLevel(string _level)
    {
        playSfx(menuTapSfx);
        // This runs at once when the coroutine starts, before the first yield, so it scales the
        // button that was just tapped.
        objectTapped.transform.localScale = new Vector3(6.8f, 0.001f, 2.2f);

        nowLoading.canFade = true;

        // The half-second delay lets the tap sound play before LoadScene replaces this scene. A
        // second tap during it starts another load.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(_level);
    }
    //************************************************************************************************
    void playSfx(AudioClip _sfx)
    {
        GetComponent<AudioSource>().clip = _sfx;
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    //************************************************************************************************
}//*********************************
