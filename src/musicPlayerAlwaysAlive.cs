/*
 * Spawns one persistent copy of the music player prefab the first time any instance wakes. The
 * static flag stays true across scene loads, so returning to this scene does not spawn a second
 * copy.
 */
using UnityEngine;
//**************************************************************
public class musicPlayerAlwaysAlive : MonoBehaviour
{
    public GameObject musicPlayerObject;
    public static bool initFirstInstance = false;//flag
    //**************************************************************
    private void Awake()
    {

        if (!initFirstInstance) {

            initFirstInstance = true;

            GameObject _music = Instantiate(musicPlayerObject, transform.position, transform.rotation);
            _music.name = "musicPlayerStatic";
            DontDestroyOnLoad(_music);
        }
    }
    //**************************************************************
}//***************************************
