/*
 * A fighter plane script with a manual mode and an automatic mode. In automatic mode, zhuan and
 * IsRandomMoving form a state machine: patrol near suibian, turn toward mubiao, fly at it, then
 * pick a random nearby point and turn back. Turning uses Crosshair as a helper: it is aimed with
 * LookAt and its yaw is compared with the plane's yaw. Die runs on any trigger contact or beyond
 * 500 units from the origin. It turns the plane into a falling physics body, stops this script and
 * its weapon, and lowers the counter of the "judian"+guishu base.
 */
using UnityEngine;
using UnityEngine.UI;

public class feixing : MonoBehaviour {
    public Transform mubiao;
    public Transform Crosshair;
	public GameObject kongjun;
    public bool zhuan;
    public bool IsRandomMoving;
    /// <summary>
    /// Is assigned while turning but not read in the shown code.
    /// </summary>
    float zhuanci=0;
    /// <summary>
    /// The patrol point. It starts at the spawn position, so a plane that already has a target
    /// starts its first turn on the first frame.
    /// </summary>
    private Vector3 suibian=Vector3.zero;
    /// <summary>
    /// Turn step in degrees per frame, +1 or -1.
    /// </summary>
    float fangx=1;
    /// <summary>
    /// Frame counter, shared by patrol timing and the turn-back time limit.
    /// </summary>
    float xunshu=0;
    public bool death;
    public int guishu;
    public float speed;
    public bool IsManual;
	public bool IsInvincible;   //无敌模式
	int kongshu=1;  //每架战斗机的空投次数
    string[] zhong = new string[5];
    string[] ying = new string[5];
    void Start()
    {
        suibian = transform.position;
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
    /// Any trigger contact with another object calls Die; invincibility is checked inside Die.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != gameObject)
        {
            Die();
        }
    }

    public void Die()
    {
        if(IsInvincible)   //无敌模式
        {
            return;
        }
        if (death)
        {
            return;
        }
        death = true; 
        // Only planes tagged "youfei" give kill credit and a message, while the base counter below
        // is lowered for every plane.
        if(tag=="youfei")
        {
            GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian+10]++;
            if(PlayerPrefs.GetInt("language") == 0)
            {
                GameObject.Find("qinbao").GetComponent<Text>().text = zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉飞机。";
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                GameObject.Find("qinbao").GetComponent<Text>().text = ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + " kill plane.";
            }
            GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
        }
        GameObject.Find("judian" + guishu).GetComponent<zaobin>().jishu--;
        Crosshair.transform.parent = transform;
        Crosshair.gameObject.SetActive(true);
        // Convex is required before the Rigidbody can become non-kinematic; the wreck then flies
        // forward at 50.
        GetComponent<MeshCollider>().convex = true;
        GetComponent<Rigidbody>().isKinematic = false;
		// Disabling this script stops Update, so the wreck is no longer steered.
		GetComponent<feixing> ().enabled = false;  
		GetComponent<SolvoVik.WeaponController>().enabled = false;
        GetComponent<Rigidbody>().velocity = transform.forward * 50;
        // Clearing the tag keeps the wreck out of any lookup by its old tag.
        tag = "Untagged"; 
        // With exactly 18 children, child 16 is moved to the scene root so the timed Destroy of
        // the parent does not remove it. The plane must have a parent for that Destroy.
        if (transform.childCount == 18)
        {
            transform.GetChild(16).parent = null;
        }
        Destroy(transform.parent.gameObject, 15);
    }


	//战斗机移动：手动操控，或在巡航点与目标之间自动飞行
    void Update () {
        if (death || Time.timeScale == 0)
        {
            return;
        }
        // In invincible mode Die returns early, so the plane keeps flying past this radius.
        if (Vector3.Distance(transform.position, Vector3.zero) > 500)
        {
            Die();
        }

        if (IsManual)
        {
            transform.Translate(0, 0, 1 * speed);
            Crosshair.transform.position = transform.position;
            // A drop needs G released, a prefab, drops left on this plane, a base still tagged
            // "judian", and AliveCount below shangxian.
            if (Input.GetKeyUp(KeyCode.G) && kongjun != null && kongshu>0 && GameObject.Find("judian"+guishu).tag=="judian" && GameObject.Find("judian" + guishu).GetComponent<zaobin>().AliveCount< GameObject.Find("judian" + guishu).GetComponent<zaobin>().shangxian)
            {
                // The prefab spawns 20 units below the plane along its local up axis. kongshu
                // starts at 1, so each plane makes one drop.
                GameObject obj =  Instantiate(kongjun, transform.position-transform.up*20, transform.rotation);
                obj.SetActive(true);
                obj.GetComponent<luanjunkong>().guishu = guishu;
                GameObject.Find("judian" + guishu).GetComponent<zaobin>().AliveCount ++ ;
                kongshu --;
            }
            // Returning here skips all of the automatic flight logic.
            return;
        }
       
        // Attack begins once the plane is within 10 units of its patrol point and has a target.
        if (mubiao!=null&&IsRandomMoving==false&&zhuan==false&&Vector3.Distance(transform.position, suibian)<10)
        {
            zhuan = true;
            IsRandomMoving = true;
            // The integer Random.Range(0, 2) returns 0 or 1: on 1 the turn direction is kept, on 0
            // it is reversed.
            if (Random.Range(0, 2) > 0)
            {
                fangx *= 1;
            }
            else
            {
                fangx *= -1;
            }
        }
        else if (IsRandomMoving==false&&zhuan==false)  //巡航点飞行
        {
            xunshu++;
            // The limit is redrawn each frame between 200 and 250. Once it is passed, suibian
            // becomes the current position, which meets the 10-unit test on the next frame.
            if (xunshu > Random.Range(200f,250f))
            {
                xunshu = 0;
                suibian = transform.position;
            }
        }
        else if (zhuan == true && IsRandomMoving == true)  //看向目标
        {
            // The target is flattened to the plane's height so only yaw is compared; the plane
            // turns 1° per frame until within 1°.
            Crosshair.LookAt(new Vector3(mubiao.position.x, transform.position.y, mubiao.position.z));
            zhuanci = Crosshair.eulerAngles.y - transform.eulerAngles.y;
            transform.Rotate(0,fangx,0);
            if (Mathf.Abs(Crosshair.eulerAngles.y - transform.eulerAngles.y) < 1)
            {
                zhuan = false;
            }
        }
        else
        {
            if (IsRandomMoving)  //飞向目标状态
            {
                // Within 50 units horizontally, the plane picks a new patrol point within ±100 on
                // X and Z at its own height.
                if (Vector3.Distance(transform.position, new Vector3( mubiao.position.x, transform.position.y, mubiao.position.z)) < 50)
                {
                    zhuan = true;
                    IsRandomMoving = false;
                    if (Random.Range(0, 2) > 0)
                    {
                        fangx *= 1;
                    }
                    else
                    {
                        fangx *= -1;
                    }
                    suibian = new Vector3(transform.position.x+ Random.Range(-100f, 100f), transform.position.y, transform.position.z + Random.Range(-100f, 100f));
                }
            }
            else if (zhuan == true && IsRandomMoving==false)  //飞回巡航点状态
            {
                Crosshair.LookAt(suibian);
                zhuanci = Crosshair.eulerAngles.y - transform.eulerAngles.y;
                transform.Rotate(0, fangx, 0);
                if (Mathf.Abs(Crosshair.eulerAngles.y - transform.eulerAngles.y) < 1)
                {
                    zhuan = false;
                    IsRandomMoving = false;
                }
                xunshu++;
                // The turn back is cut off once xunshu passes 180, even if the heading is not yet
                // aligned.
                if(xunshu > 180)
                {
                    xunshu = 0;
                    zhuan = false;
                    IsRandomMoving = false;
                }
            }
        }
        // Forward motion is per frame and is applied in every automatic state.
        transform.Translate(0, 0, 1 * speed);
        Crosshair.transform.position = transform.position;
    }
}
