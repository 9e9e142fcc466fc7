/*
 * Plays a siren sound once on start and pulses the object's alpha until the object destroys itself
 * after 7.5 seconds.
 */
using UnityEngine;
//**************************************************************
public class sirenPlaneManager : MonoBehaviour
{
    public AudioClip sirenSfx;
    //**************************************************************
    void Start()
    {
        playSfx(sirenSfx);
        Destroy(this.gameObject, 7.5f);
    }
    //**************************************************************
    private void Update()
    {
        // PingPong of Time.time/1.3 over 0.4 moves alpha from 0 to 0.4 and back once every 1.04
        // seconds of game time.
        GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, Mathf.PingPong(Time.time/1.3f, 0.4f));
    }
    //**************************************************************
    void playSfx(AudioClip _sfx)
    {
        // PlayOneShot lets the siren overlap other clips on the same source.
        GetComponent<AudioSource>().PlayOneShot(_sfx);
    }
    //**************************************************************
}//****************************************
