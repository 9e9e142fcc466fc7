using UnityEngine;

/// <summary>
/// Survives scene loads; musicStage tracks the pending music: 0 menu in CAI, 1 battle elsewhere,
/// 2 ending in END.
/// </summary>
public class sound : MonoBehaviour {
    public AudioClip[] ksounds;
    public AudioClip[] bsounds;
    public AudioClip[] shenfu;
    bool fanging;
    bool fanging1;
    int musicStage;
    string yuan=string.Empty;
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this.gameObject);
        // Default volumes are written once, only when "bei" is missing.
        if (!PlayerPrefs.HasKey("bei"))
        {
            PlayerPrefs.SetFloat("bei", 0.5f);
            PlayerPrefs.SetFloat("youxi",0.5f);
        }
        yuan = Application.loadedLevelName;
    }
	
	// Update is called once per frame
	void Update () {
        if (musicStage==0&&Application.loadedLevelName=="CAI")
        {
            // Each clip array must be non-empty, since Random.Range(0, 0) gives 0.
            GetComponent<AudioSource>().clip = ksounds[Random.Range(0, ksounds.Length)];
           
            GetComponent<AudioSource>().Play();
            musicStage = 1;
        }
        else if (musicStage==1&&Application.loadedLevelName!="CAI"&&Application.loadedLevelName!="END")
        {
            GetComponent<AudioSource>().clip = bsounds[Random.Range(0, bsounds.Length)];
            GetComponent<AudioSource>().Play();
            musicStage = 2;
        }
        else if (musicStage==2&&Application.loadedLevelName=="END")
        {
            // Either language's win text plays shenfu[0]; anything else plays the loss sting.
            if (PlayerPrefs.GetString("jieju")=="胜利"|| PlayerPrefs.GetString("jieju") == "Win")
            {
               GetComponent<AudioSource>().PlayOneShot(shenfu[0]);
            }
            else
            {
               
                GetComponent<AudioSource>().PlayOneShot(shenfu[1]);
            }

                GetComponent<AudioSource>().clip = ksounds[Random.Range(0, ksounds.Length)];
            GetComponent<AudioSource>().Play();
            musicStage = 0;
        }
        else if(yuan!= Application.loadedLevelName)
        {
            // Realign musicStage when the scene changes so its music starts next frame.
            if (Application.loadedLevelName == "CAI")
            {
                musicStage = 0;
            }
            else if (Application.loadedLevelName != "CAI" && Application.loadedLevelName != "END")
            {
                musicStage = 1;
            }
            else if (Application.loadedLevelName == "END")
            {
                musicStage = 2;
            }
        }
        // yuan follows the scene every frame, so the realign runs only in a scene's first frame
        // when no music started there; otherwise the music and the sting would play twice.
        yuan = Application.loadedLevelName;
	}
}
