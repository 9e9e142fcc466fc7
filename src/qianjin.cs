/*
 * Moves one submarine, either by W, A, S, D and Space keys or by turning toward and then chasing
 * mubiao, and destroys it when it collides with a submarine of the opposing tag. Start fills two
 * parallel label tables that siwei indexes by the shiyong object's current slot when a youqian
 * submarine dies. siwei also spawns an effect and increments the shared kill counters. The death
 * flag is shared by Update and siwei, so a dying submarine stops moving and is processed once. In
 * automatic mode jiance and zhuan step through a turn phase, a chase phase and a reset when mubiao
 * is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class qianjin : MonoBehaviour
{
    public bool ManualControl;
    /// <summary>
    /// jiance lets the 5-second turn timer start only once per target; zhuan is true during the
    /// turn phase and false during the chase phase.
    /// </summary>
    bool jiance=true;
    bool zhuan=true;
    public bool death;
    public GameObject[] dongxi;
    public Transform mubiao;

    /// <summary>
    /// Index i in zhong and ying labels the same shiyong slot; language setting 0 picks zhong and 1
    /// picks ying.
    /// </summary>
    string[] zhong = new string[5];
    string[] ying = new string[5];
    // Use this for initialization
    void Start()
    {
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

    /// <summary>
    /// Waits 5 seconds, then ends the turn phase so that the next Update starts chasing.
    /// </summary>
    IEnumerator jianc()
    {
        yield return new WaitForSeconds(5);
        zhuan = false;
    }


    private void OnCollisionEnter(Collision collision)//我方敌方碰撞消失。
    {
        // && binds tighter than ||, so this reads as youqian hitting diqian or diqian hitting
        // youqian; hits between the same tags are ignored.
        if (tag == "youqian" && collision.transform.tag == "diqian" || tag == "diqian" && collision.transform.tag == "youqian")
        {
            siwei();
        }
    }

    void siwei()
    {
        // Stops a second collision, in the same or a later frame, from spawning the effect and
        // counting the kill twice.
        if (death)
        {
            return;
        }
        death = true;
        GameObject chu = Instantiate(dongxi[2], transform.position, transform.rotation);
        chu.SetActive(true);
        // The effect copy is removed after 3 seconds, separately from this object's own
        // destruction.
        Destroy(chu, 3f);
        if (tag == "youqian")
        {
            // The kill counters for the five slots sit at KillCounts 20 to 24; with dangqian 3
            // this increments entry 23.
            GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian + 20]++;
            // Language values other than 0 and 1 leave the text as it was, but shah is still
            // started on it.
            if (PlayerPrefs.GetInt("language") == 0)
            {
                GameObject.Find("qinbao").GetComponent<Text>().text = zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + "干掉潜艇。";
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                GameObject.Find("qinbao").GetComponent<Text>().text = ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + " kill submarine.";
            }
            GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
        }
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (death)
        {
            return;
        }
        if (ManualControl)
        {
            // The else-if chain honours one key per frame, in the order W, S, A, D, Space; W and S
            // stop at the y bounds 7 and -10.
            if (Input.GetKey(KeyCode.W) && transform.position.y < 7)
            {
                transform.Translate(transform.up * 0.1f);
            }
            else if (Input.GetKey(KeyCode.S) && transform.position.y > -10)
            {
                transform.Translate(-transform.up * 0.1f);
            }
            else if (Input.GetKey(KeyCode.A))
            {
                transform.Rotate(-transform.up * 0.1f);
            }
            else if (Input.GetKey(KeyCode.D))
            {
                transform.Rotate(transform.up * 0.1f);
            }
            else if (Input.GetKey(KeyCode.Space))
            {
                transform.Translate(0, 0, 0.2f);
            }
        }
        else if (!ManualControl)
        {
            if (mubiao != null)
            {
                if (zhuan)
                {
                    Quaternion lookRotation = Quaternion.LookRotation(mubiao.position - transform.position);
                    // Keeps the current pitch and roll and takes only the yaw toward the target,
                    // so the turn stays level.
                    lookRotation.eulerAngles = new Vector3(transform.eulerAngles.x, lookRotation.eulerAngles.y, transform.eulerAngles.z);
                    
                    // The 0.2*deltaTime factor makes the turn slow: at 60 frames per second each
                    // frame covers about 0.0033 of the remaining angle.
                    transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, 0.2f*Time.deltaTime);
                    if (jiance)
                    {
                        // Turns for 5 seconds once per target, then zhuan goes false and the chase
                        // starts. A timer still pending for a lost target would cut this turn short.
                        StopAllCoroutines();
                        StartCoroutine(jianc());
                        jiance = false;
                    }
                }
                else if (!zhuan)
                {
                    // Advances 0.2 units a frame only while farther than 150 units, then holds
                    // position while a full LookAt keeps it facing the target.
                    if (Vector3.Distance(mubiao.position, transform.position) > 150)
                    {
                        transform.Translate(0, 0, 0.2f);
                    }
                    transform.LookAt(mubiao.transform.position);
                }
            }
            else if (mubiao == null)
            {
                // Resetting both flags gives the next assigned target a fresh 5-second turn phase.
                jiance = true;
                zhuan = true;
            }
        }
    }
}
