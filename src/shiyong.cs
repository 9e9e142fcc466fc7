/*
 * Manages five switchable gun slots and the radar that follows them. Start loads slots from saved
 * indices into AllGuns, activates StartGun, copies the slots into the radar's wenzhiPlayer list
 * and clears the kill counters. Update then handles the number keys and B, E, N and M, at most one
 * of these per frame. E toggles between the active gun and a nearby tool: shiGun swaps paired
 * gongjus1 and gongjus objects and sets yonging, which blocks changeGun until the tool is left.
 * qianjin reads dangqian and writes KillCounts.
 */
using UnityEngine;

public class shiyong : MonoBehaviour
{
    public Transform[] guns;
    public Transform[] gongjus;
    public Transform[] gongjus1;
    public GameObject leida;
    bool yonging;
    /// <summary>
    /// Index of the active slot, 0 to 4; qianjin adds 20 to it to find that slot's entry in
    /// KillCounts.
    /// </summary>
    public int dangqian;
    public int[] KillCounts = new int[25];
    public int StartGun;
    int ddq;
    public Transform[] AllGuns; 
    // Use this for initialization
    void Start()
    {

        // Each saved whi value is an index into AllGuns; a missing key leaves whatever the slot
        // already holds.
        if (PlayerPrefs.HasKey("whi1"))
        {
            guns[0] = AllGuns[PlayerPrefs.GetInt("whi1")];
        }
        if (PlayerPrefs.HasKey("whi2"))
        {
            guns[1] = AllGuns[PlayerPrefs.GetInt("whi2")];
        }
        if (PlayerPrefs.HasKey("whi3"))
        {
            guns[2] = AllGuns[PlayerPrefs.GetInt("whi3")];
        }
        if (PlayerPrefs.HasKey("whi4"))
        {
            guns[3] = AllGuns[PlayerPrefs.GetInt("whi4")];
        }
        if (PlayerPrefs.HasKey("whi5"))
        {
            guns[4] = AllGuns[PlayerPrefs.GetInt("whi5")];
        }

        changeGun(StartGun);
        // Assumes guns has at least as many entries as the radar's wenzhiPlayer array.
        for (int i = 0; i < leida.GetComponent<RadarSystem>().wenzhiPlayer.Length; i++)
        {
            leida.GetComponent<RadarSystem>().wenzhiPlayer[i] = guns[i].gameObject;
        }
        for (int i = 0; i < KillCounts.Length; i++)
        {
            KillCounts[i] = 0;
        }
    }

    void Update()
    {
        
            // While a tool is in use the gun is inactive, so the radar keeps pointing at the tool
            // that shiGun set.
            if (guns[dangqian].gameObject.activeSelf)
            {
                leida.GetComponent<RadarSystem>().Player = guns[dangqian].gameObject;
            }
        
        
            if (Camera.main != null)
            {
                leida.transform.rotation = Camera.main.transform.rotation;
            }
       
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            changeGun(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            changeGun(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            changeGun(2);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            changeGun(3);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            changeGun(4);
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            leida.GetComponent<RadarSystem>().enabled =!leida.GetComponent<RadarSystem>().enabled ;
            
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            if (!yonging)
            {
                shiGun(dangqian);
            }
            else
            {
                shiGun(-1);
            }
        }
        else if (Input.GetKey(KeyCode.N) && leida.GetComponent<RadarSystem>().Scale < 2.9f)
        {
            // Scale moves 0.02 per frame while the key is held; the bound is checked before each
            // step, so it can end just under 2.92 or just above 0.04.
            leida.GetComponent<RadarSystem>().Scale += 0.02f;
        }
        else if (Input.GetKey(KeyCode.M) && leida.GetComponent<RadarSystem>().Scale > 0.06f)
        {
            leida.GetComponent<RadarSystem>().Scale -= 0.02f;
        }
    }

    void shiGun(int num)
    {
        // -1 means leaving the tool: every tool pair is reset and the current gun is shown again.
        if (num == -1)
        {
            for (int i = 0; i < gongjus.Length; i++)
            {
                gongjus[i].gameObject.SetActive(false);
                gongjus1[i].gameObject.SetActive(true);
            }
            guns[dangqian].gameObject.SetActive(true);
            yonging=false;
            return;
        }
        // Any other num means entering; the lookup uses dangqian and takes the first tool within 1
        // unit of the current gun. If none is that close, nothing changes and yonging stays false.
        for (int i = 0; i < gongjus1.Length; i++)
        {
            if (Vector3.Distance(guns[dangqian].position, gongjus1[i].position) < 1)
            {
                gongjus1[i].gameObject.SetActive(false);
                gongjus[i].gameObject.SetActive(true);
                guns[dangqian].gameObject.SetActive(false);
                yonging = true;
                leida.GetComponent<RadarSystem>().Player = gongjus[i].gameObject;
                i = ddq;
                break;
               
            }
        }
    }

    void changeGun(int num)
    {
        // Switching is refused while a tool is in use, so the hidden gun stays paired with the
        // active tool.
        if (yonging)
        {
            return;
        }
        dangqian = num;
        // For example, num 2 with five slots activates slot 2 and deactivates slots 0, 1, 3 and 4.
        for (int i = 0; i < guns.Length; i++)
        {
            if (i == num)
            {
                guns[i].gameObject.SetActive(true);
            }
            else
            {
                guns[i].gameObject.SetActive(false);
            }
        }
    }
}
