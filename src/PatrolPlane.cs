/*
 * A scripted plane moves along its local down axis every frame and, at intervals set by xingzou,
 * turns. Near Waypoints[2] it runs staged behaviour driven by juben: it first launches exploio[1]
 * as a physics body, then fires weapon slot 0 and, after a delay, lowers the life of the geise on
 * "xue". Die credits a kill through shiyong, posts a localized message to the "qinbao" text,
 * spawns exploio[0] for 3 seconds and destroys the plane. After the first Die, the death flag
 * makes both Die and Update return at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PatrolPlane : MonoBehaviour {
    public Vector3[] Waypoints;
    bool huan;
    public GameObject[] exploio;
    /// <summary>
    /// Stage value: 0 means exploio[1] has not been released, 1 means it was just released, 2 means
    /// the firing stage.
    /// </summary>
    int juben;
    bool death;
    int leiji;
    public int xingzou;
    /// <summary>
    /// Is true when no damage coroutine is pending, so only one shanhai runs at a time.
    /// </summary>
    bool yici=true;
    string[] zhong = new string[5];
    string[] ying = new string[5];
    // Use this for initialization
    void Start () {
        zhong[0] = "指挥官";
        zhong[1] = "突击队";
        zhong[2] = "敢死队";
        zhong[3] = "爆破手";
        zhong[4] = "狙击手";
        ying[0] = "Leader";
        ying[1] = "shock";
        ying[2] = "Brave";
        ying[3] = "Blaster";
        ying[4] = "aim";
    }
	
	public void Die()
    {
        if (death)
        {
            return;
        }
        // Plane kills are counted at index dangqian+10, and dangqian also indexes the five-entry
        // label arrays, so it must be 0–4.
        GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian+10]++;
        if (PlayerPrefs.GetInt("language") == 0)
        {
            GameObject.Find("qinbao").GetComponent<Text>().text = zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + "干掉飞机。";
        }
        else if (PlayerPrefs.GetInt("language") == 1)
        {
            GameObject.Find("qinbao").GetComponent<Text>().text = ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + " kill plane.";
        }
        // The coroutine is started on the juben component, so it keeps running after this plane is
        // destroyed.
        GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
        GameObject obj = Instantiate(exploio[0], transform.position,transform.rotation);
        obj.SetActive(true);
        Destroy(obj, 3);
        // Destroy only takes effect at the end of the frame, so this flag makes any later call in
        // the same frame return.
        death = true;
        Destroy(gameObject);
    }

	
	//延时后扣除生命值
	IEnumerator shanhai(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The integer Random.Range excludes its upper bound, so 5 to 9 points are removed.
        GameObject.Find("xue").GetComponent<geise>().life-= Random.Range(5,10);
        yici = true;
    }

    // Update is called once per frame
    void Update () {
        if (Time.timeScale == 0)
        {
            return;
        }
        if (death)
        {
            return;
        }
        transform.Translate(0, -0.2f, 0);
        leiji++;
        // With xingzou=300, the plane turns 1° per frame for leiji 300 through 481 (182 frames),
        // then the count restarts from 0. Every turn also forces juben to 2, which skips the
        // release stage.
        if (leiji>=xingzou)
        {
            transform.Rotate(0, 0,1);
            juben = 2;
            if (leiji >= xingzou+181)
            {
                leiji = 0;
            }
        }
        
        if (Vector3.Distance(Waypoints[2], transform.position) < 1.2f)
        {
            // The MeshCollider has to be convex before a non-kinematic Rigidbody is added, and the
            // convex check also stops a second release.
            if (juben == 0 && exploio[1] != null&& exploio[1].GetComponent<MeshCollider>().convex==false)
            {
                juben++;
                exploio[1].GetComponent<MeshCollider>().convex = true;
                exploio[1].AddComponent<Rigidbody>();
                exploio[1].GetComponent<Rigidbody>().velocity = (Waypoints[1] - Waypoints[0]).normalized * 30;
            }
            else if( exploio[1] == null ||( exploio[1] != null && exploio[1].GetComponent<MeshCollider>().convex && juben != 2))
            {
                // Is reached once exploio[1] is gone or already released.
                juben = 2;
            }
            else if (juben == 2)
            {
                // Fires on every frame in range, but damage lands at most once per 4-second wait.
                GetComponent<SolvoVik.WeaponController>().LaunchWeapon(0);
                if (yici)
                {
                    StartCoroutine(shanhai(4));
                }
                yici = false;
            }
        }
	}
}
