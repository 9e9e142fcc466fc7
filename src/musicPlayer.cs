/*
 * Enables the music source only while the campaign selection, level selection or main menu scene
 * is active and the global flag allows it. In every other scene the source is disabled. The active
 * scene name is checked every frame.
 */
using UnityEngine;
//*****************************************************************************************
using UnityEngine.SceneManagement;
//*****************************************************************************************
public class musicPlayer : MonoBehaviour
{
    public static bool globalSoundPlayFlag;
    //*****************************************************************************************
    private void Awake()
    {
        // Each new instance starts with music allowed, even if the flag was set false earlier.
        globalSoundPlayFlag = true;
    }
    //*****************************************************************************************
    void Update()
    {
        if(SceneManager.GetActiveScene().name == "campaignSelection-c#"
            || SceneManager.GetActiveScene().name == "levelSelection-c#"
            || SceneManager.GetActiveScene().name == "menu-c#"){

                if(globalSoundPlayFlag == true ){
                    GetComponent<AudioSource>().enabled = true;
                }

                else { GetComponent<AudioSource>().enabled = false; }            
        }
        else{
            GetComponent<AudioSource>().enabled = false;
        }
    }
    //*****************************************************************************************
}//**************************
