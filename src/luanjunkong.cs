/*
 * Drives one soldier, either as an AI that patrols, advances on and shoots at a target, or under
 * direct keyboard and mouse control. Each frame Update picks one branch: manual control while
 * caokong is set, a patrol walk while dijun is null, and a combat cycle once dijun has been
 * assigned. The coroutines waitbool, waitshe and waittime flip shared boolean flags after random
 * delays, and Update reads those flags to choose its next step. siwei ends the soldier once,
 * updates counters on the scene objects shiyong and the judian matching guishu, and disables the
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using AirStrikeKit;
using SolvoVik;
using UnityEngine;
using UnityEngine.UI;

public class luanjunkong : MonoBehaviour
{
    /// <summary>
    /// Both the AI throws in waitshe and the manual G throws use this count, and nothing in this
    /// class adds to it.
    /// </summary>
    public int shoulei = 3; //手雷数量
    bool ziyou = true;
    /// <summary>
    /// wait and wait1 pace the patrol: the soldier walks while wait is true, and wait1 makes sure a
    /// pause starts only once per stop.
    /// </summary>
    bool wait = true;
    bool wait1 = true;
    /// <summary>
    /// sheji, sheji1, sheji2 and jiejin gate the combat cycle in Update: a step clears its flag
    /// when it starts, and waitshe sets it again after a delay, so only one timed step is pending
    /// at a time.
    /// </summary>
    bool sheji = true;
    bool sheji1 = true;
    bool sheji2 = true;
    bool jiejin = true;
    /// <summary>
    /// This is the patrol destination. It starts at the spawn point, so the first patrol frame
    /// counts it as reached and picks a new one.
    /// </summary>
    Vector3 tar = Vector3.zero;
    /// <summary>
    /// This is a per-frame step multiplier (0.05 × speed units per frame, not scaled by frame
    /// time). A value of exactly 3 also enables the PlayerPrefs settings read in Start.
    /// </summary>
    public float speed = 1;
    /// <summary>
    /// When false, the AI still turns and shoots but stays in place instead of walking.
    /// </summary>
    public bool daiming = true;
    Animator animator;
    private int dongzuo;
    /// <summary>
    /// The F and L keys toggle caokong and daiming only when xun is 1.
    /// </summary>
    public int xun; //巡逻
    GameObject aa;
    public bool caokong;
    public bool death; //死亡
    /// <summary>
    /// dige is set once the soldier closes within 15 units. It allows firing out to 25 units and
    /// keeps Fire1 on after each shot.
    /// </summary>
    bool dige;
    /// <summary>
    /// yici records that combat happened, so the patrol branch resets the combat flags exactly once
    /// after dijun clears.
    /// </summary>
    bool yici;
    public ParticleSystem muzzle ;
    public GameObject xuea; //血滩
    /// <summary>
    /// Indices 0 to 3 are death sounds picked at random, and index 4 is the gunshot.
    /// </summary>
    public AudioClip[] sile; //死了
    public GameObject[] zidanyukou; //子弹预制体
    public Transform dijun; //发现的敌军对象
    public Transform kaojin; //靠近的对象
    bool keshe = true;
    int fang = 1; //放弹量
    /// <summary>
    /// siwei indexes zhong and ying with shiyong.dangqian, so dangqian must stay within 0 to 4.
    /// </summary>
    string[] zhong = new string[5] { "指挥官", "突击队", "敢死队", "爆破手", "狙击手" };
    string[] ying = new string[5] { "Leader", "shock", "Brave", "Blaster", "aim" };

    /// <summary>
    /// This holds the position at the start of Update. After a Move call, an unchanged position
    /// means the soldier is blocked, and it turns 1 degree.
    /// </summary>
    Vector3 yidong = Vector3.zero; //判断士兵停下不动
    /// <summary>
    /// It grows by 1 each frame while G is held, caps at 40, and becomes the forward speed of the
    /// thrown grenade.
    /// </summary>
    public int dalis; //手雷投掷力度
    /// <summary>
    /// siwei appends this to "judian" to find that base's zaobin and decrement its AliveCount.
    /// </summary>
    public int guishu; //军队对象属于哪个军队

    void Start()
    {
        animator = GetComponent<Animator>();
        tar = transform.position;
        // This is an exact float comparison, so only a soldier whose speed is set to exactly 3
        // reads the settings below.
        if (speed == 3) //特种兵
        {
            // A zong of 1 or more enables the key toggles. A value of 2 also starts the soldier
            // under manual control, and 3 starts it standing still.
            if (PlayerPrefs.GetInt("zong") >= 1)
            {
                xun = 1;
                if (PlayerPrefs.GetInt("zong") == 2)
                {
                    caokong = true;
                }
                else if (PlayerPrefs.GetInt("zong") == 3)
                {
                    daiming = false;
                }
            }

            // Each den1 case reads .transform straight from the Find result, so the named object
            // must exist in the scene when Start runs. kaojin then pulls patrol targets toward
            // that object.
            if (PlayerPrefs.GetInt("den1") == 1) //死亡追击同伴
            {
                kaojin = GameObject.Find(PlayerPrefs.GetString("dend")).transform;
            }
            else if (PlayerPrefs.GetInt("den1") == 2) //死亡攻击敌军
            {
                kaojin = GameObject.Find(PlayerPrefs.GetString("atta")).transform;
            }
            else if (PlayerPrefs.GetInt("den1") == 3) //派兵攻击目标
            {
                kaojin = GameObject.Find("peidi").GetComponent<peidi>().kanbin.transform.parent;
            }
        }

    }

    /// <summary>
    /// Contact with a Tank whose yidongz flag is set kills the soldier through siwei.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        //碰撞履带车
        if (collision.transform.GetComponent<Tank>() != null && collision.transform.GetComponent<Tank>().yidongz)
        {
            siwei();
        }
    }


    IEnumerator waitbool()
    {
        // This is the manual fire cooldown: keshe returns after a random 0.1 to 1 s, so held fire
        // shoots at random intervals rather than every frame.
        yield return new WaitForSeconds(Random.Range(0.1f, 1f));
        if (death)
        {
            yield break;
        }
        keshe = true;
    }

    /// <summary>
    /// 过多久与死亡、判断与敌军的距离产生子弹飞行状态
    /// </summary>
    IEnumerator waitshe(int a, float miao)
    {
        // Parameter a selects the step. 0 fires one shot after a short random delay, 1 ends an
        // approach leg, and 2 ends a close-range wait. miao is the further delay before the flags
        // change.
        if (death)
        {
            yield break;
        }
        if (a == 0)
        {
            yield return new WaitForSeconds(Random.Range(0.1f, 1f));
            if (death)
            {
                yield break;
            }
            if (dijun != null)
            {
                if (Vector3.Distance(dijun.position, transform.position) < 50)
                {
                    animator.SetBool("Fire1", true);
                    muzzle.Play();
                    GameObject bullet = Instantiate(zidanyukou[0], zidanyukou[1].transform);
                    // The direction is the vector to dijun plus dijun's up vector plus a
                    // whole-number sideways offset from -3 to 2 along this soldier's right,
                    // normalized and scaled to 50, so shots scatter around the target.
                    bullet.GetComponent<Rigidbody>().velocity = (((dijun.position - bullet.transform.position)+ (dijun.transform.up+Random.Range(-3, 3)*transform.right))).normalized * 50;
                    bullet.transform.parent = null;
                    Destroy(bullet, 3f);
                    GetComponent<AudioSource>().PlayOneShot(sile[4]);
                }
                // The int form of Random.Range excludes the top, giving 0 to 9. Values 6 to 9
                // throw, which is a 40 percent chance when in range with grenades left.
                int grenadeRoll = Random.Range(0, 10);
                if (Vector3.Distance(dijun.position, transform.position) < 50 && shoulei > 0 && grenadeRoll > 5)
                {
                    GameObject dan = Instantiate(zidanyukou[2], transform.position + transform.forward + transform.up,
                       transform.rotation);
                    // The throw speed is a random 10 to 39 forward plus 10 upward.
                    dan.GetComponent<Rigidbody>().velocity = dan.transform.forward * Random.Range(10, 40) + dan.transform.up * 10;
                    shoulei--;
                }
            }
        }
        yield return new WaitForSeconds(miao);
        // If the soldier died or lost dijun during the wait, the flags stay as they are, and the
        // patrol branch later resets them because yici is set.
        if (death || dijun == null)
        {
            yield break; ;
        }
        if (a == 0)
        {
            // After a shot all three flags are set, so the next Update returns to the
            // distance-checking branch.
            sheji = true;
            jiejin = true;
            sheji1 = true;
            if (!dige)
            {
                // While dige is set the fire animation stays on, because the soldier stays in
                // close-range firing.
                animator.SetBool("Fire1", false);
            }
        }
        else if (a == 1 && !dige)
        {
            // An approach leg ends by clearing sheji, so the next frames use the stand-and-shoot
            // branch. The hand-off is skipped if dige became true meanwhile, because close-range
            // firing has already taken over.
            jiejin = false;
            sheji = false;
            sheji1 = true;
        }
        else if (a == 2)
        {
            // This is the same hand-off for a close-range wait, and it also re-arms sheji2 for the
            // next distance check.
            jiejin = false;
            sheji = false;
            sheji1 = true;
            sheji2 = true;
        }
    }
    /// <summary>
    /// 时间停止
    /// </summary>
    IEnumerator waittime(int a, float miao)
    {
        // A value of 0 ends a walk by clearing wait, so Update pauses the soldier. A value of 1
        // ends a pause, resumes walking and schedules another stop after 3 s. The cycle is: walk 4
        // to 10 s, pause 1 to 6 s, walk 3 s, pause again.
        yield return new WaitForSeconds(miao);
        if (death)
        {
            yield break;
        }
        if (a == 0)
        {
            wait = false;
            wait1 = true;
        }
        else if (a == 1)
        {
            wait = true;
            wait1 = true;
            StartCoroutine(waittime(0, 3));
        }
    }

    public void siwei()
    {
        // The death flag guards against a second call (tank contact, leaving the map and other
        // callers), so kill counts and the AliveCount total drop only once.
        if (death)
            return;
        death = true;
        // The kill is credited to KillCounts at the dangqian index, the same index used for the
        // name lookup below.
        GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]++;
        // A message is written only when the base's UnitTypeIndex is 1 and qinbao's text is white.
        // Language 0 uses zhong, 1 uses ying, and any other value leaves the text unchanged.
        if (GameObject.Find("judian" + guishu).GetComponent<zaobin>().UnitTypeIndex == 1 && GameObject.Find("qinbao").GetComponent<Text>().color == Color.white)
        {
            if (PlayerPrefs.GetInt("language") == 0)
            {
                GameObject.Find("qinbao").GetComponent<Text>().text = zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + "干掉士兵。";
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                GameObject.Find("qinbao").GetComponent<Text>().text = ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian] + " kill soldier.";
            }
            // The coroutine is started on juben rather than here, so it keeps running after this
            // object is destroyed 15 s later.
            GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
        }

        dalis = 0;
        GameObject.Find("judian" + guishu).GetComponent<zaobin>().AliveCount--;
        // The int range is 1 to 4, which selects one of the Death1 to Death4 bools.
        int deathIndex = Random.Range(1, 5);
        animator.SetFloat("Vertical", 0f);
        animator.SetBool("Fire1", false);
        animator.SetBool("Death" + deathIndex, true);
        // Movement, collision and this script are switched off, so the body stays where it fell
        // and Update stops running.
        GetComponent<CharacterController>().enabled = false;
        GetComponent<CapsuleCollider>().enabled = false;
        GetComponent<CharacterMotor>().enabled = false;
        GetComponent<luanjunkong>().enabled = false;
        xuea.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(sile[Random.Range(0, 4)]);
        // Clearing the tag means tag-based lookups no longer match the body.
        tag = "Untagged";
        // With exactly five children, the fifth is detached so that it is not destroyed along with
        // the body.
        if (transform.childCount == 5)
        {
            transform.GetChild(4).parent = null;
        }
        Destroy(gameObject, 15f);
    }

    void Update()
    {
        if (death)
        {
            return;
        }
        // All logic is skipped while timeScale is 0. Nothing here uses deltaTime, so every speed
        // in this class is per frame.
        if (Time.timeScale == 0)
        {
            return;
        }
        // Any soldier farther than 490 units from the world origin is killed.
        if (Vector3.Distance(transform.position, Vector3.zero) > 490)
        {
            siwei();
            return;
        }
        yidong = transform.position;

        if (xun == 1)
        {
            // GetKeyUp makes each press toggle once. F toggles manual control and sets daiming; L
            // toggles daiming and leaves manual control.
            if (Input.GetKeyUp(KeyCode.F))
            {
                caokong = !caokong;
                daiming = true;
            }
            else if (Input.GetKeyUp(KeyCode.L))
            {
                daiming = !daiming;
                caokong = false;
            }

        }
        if (caokong)
        {
            // Facing copies zidanyukou[3] every frame, so that object's rotation steers the
            // soldier.
            transform.rotation = zidanyukou[3].transform.rotation;

            animator.SetFloat("Vertical", 0);
            if (Input.GetMouseButton(0))
            {
                animator.SetBool("Fire1", true);
                if (keshe)
                {
                    StartCoroutine(waitbool());
                    keshe = false;
                    muzzle.Play();
                    GameObject bullet = Instantiate(zidanyukou[0], zidanyukou[1].transform);
                    Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)); //打出一条射线
                    RaycastHit hit;
                    // The bullet aims at the raycast hit only when the main camera is parented to
                    // this soldier. Otherwise it flies along the camera's forward.
                    if (Physics.Raycast(ray, out hit, 2000f) && Camera.main.transform.parent == transform)
                    {
                        bullet.GetComponent<Rigidbody>().velocity = (hit.point - bullet.transform.position).normalized * 50;
                    }
                    else
                    {
                        bullet.GetComponent<Rigidbody>().velocity = Camera.main.transform.forward * 50;
                    }
                    bullet.transform.parent = null;
                    Destroy(bullet, 3f);
                    GetComponent<AudioSource>().PlayOneShot(sile[4]);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                animator.SetBool("Fire1", false);
            }
            if (Input.GetKey(KeyCode.G) && shoulei > 0)
            {
                dalis++;
                if (dalis > 40)
                {
                    dalis = 40;
                }
            }
            else if (Input.GetKeyUp(KeyCode.G) && shoulei > 0 && dalis > 0)
            {
                // On release the grenade leaves at dalis forward plus 10 up. At 60 frames per
                // second, two thirds of a second of holding already reaches the cap of 40.
                shoulei--;
                GameObject dan = Instantiate(zidanyukou[2], transform.position + transform.forward + transform.up,
                    transform.rotation);
                dan.GetComponent<Rigidbody>().velocity = dan.transform.forward * dalis + dan.transform.up * 10;
                dalis = 0;
            }
            else if (Input.GetKeyUp(KeyCode.Y)) //遥控反坦克
            {
                zidanyukou[4].SetActive(true);
                zidanyukou[4].GetComponent<Damage>().Active();
            }
            else if (Input.GetKeyUp(KeyCode.U) && fang > 0) //反装甲弹
            {
                Instantiate(zidanyukou[5], transform.position + transform.forward + transform.up,
                    transform.rotation);
                fang--;
            }
            else if (Input.GetKeyUp(KeyCode.I) && fang > 0) //热焰弹
            {
                GameObject dan = Instantiate(zidanyukou[6], transform.position + transform.forward + transform.up,
                    transform.rotation);
                dan.transform.Rotate(-90, 0, 0);
                fang--;
            }
            else if (Input.GetKeyUp(KeyCode.O) && fang > 0) //高爆弹
            {
                Instantiate(zidanyukou[7], transform.position + transform.forward + transform.up,
                    zidanyukou[7].transform.rotation);
                fang--;
            }
            ////前进
            if (Input.GetAxis("Vertical") != 0)
            {
                // Moving backward uses half speed. Sideways movement below ignores speed and runs
                // only when there is no forward or backward input.
                if (Input.GetAxis("Vertical") > 0)
                {
                    GetComponent<CharacterController>().Move(transform.forward * Input.GetAxis("Vertical") * 0.05f * speed);
                }
                else if (Input.GetAxis("Vertical") < 0)
                {
                    GetComponent<CharacterController>().Move(transform.forward * Input.GetAxis("Vertical") * 0.05f * speed / 2);
                }
                animator.SetFloat("Vertical", Input.GetAxis("Vertical"));

                animator.SetFloat("Horizontal", 0);
            }

            //左右
            else if (Input.GetAxis("Horizontal") != 0)
            {
                GetComponent<CharacterController>().Move(transform.right * Input.GetAxis("Horizontal") * 0.05f);
                animator.SetFloat("Horizontal", Input.GetAxis("Horizontal"));

                animator.SetFloat("Vertical", 0);

            }
            else if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
            {
                animator.SetFloat("Horizontal", 0);
                animator.SetFloat("Vertical", 0);

            }
        }
        else if (ziyou)
        {

            if (dijun == null)
            {
                // This runs once after combat: it clears the combat flags and sends the soldier
                // toward a fresh random point.
                if (yici)
                {
                    wait = true;
                    wait1 = true;
                    dijun = null;
                    animator.SetFloat("Vertical", 0f);
                    // Each quadrant offsets x and z by 20 to 30 units at the same height, so the
                    // new target lies about 28 to 42 units away diagonally.
                    int quadrant = Random.Range(0, 4);
                    if (quadrant == 0)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                    }
                    else if (quadrant == 1)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                    }
                    else if (quadrant == 2)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                    }
                    else if (quadrant == 3)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                    }
                    transform.LookAt(tar);
                    dige = false;
                    sheji2 = true;
                    sheji = true;
                    sheji1 = true;
                    jiejin = true;
                    yici = false;
                }

                // A new destination is chosen within 5 units of tar, or when tar lies more than 50
                // units from kaojin on the ground plane.
                if (Vector3.Distance(tar, transform.position) < 5 || kaojin != null && Vector3.Distance(tar, new Vector3(kaojin.position.x, transform.position.y, kaojin.position.z)) > 50)
                {
                    // kaojin is dropped when it is a judian whose current shibin name appears in
                    // this soldier's name, unless den1 is 1.
                    if (kaojin != null && kaojin.name.Contains("judian") && PlayerPrefs.GetInt("den1") != 1 && name.Contains(kaojin.GetComponent<zaobin>().shibin[kaojin.GetComponent<zaobin>().UnitTypeIndex].name))
                    {
                        kaojin = null;
                    }
                    if (kaojin == null)
                    {
                        int quadrant = Random.Range(0, 4);
                        if (quadrant == 0)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                        }
                        else if (quadrant == 1)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                        }
                        else if (quadrant == 2)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                        }
                        else if (quadrant == 3)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                        }
                    }
                    else if (kaojin != null)
                    {
                        // With kaojin set, the target is a random point up to 20 units from it on
                        // x and z, so soldiers gather around it.
                        tar = new Vector3(kaojin.position.x + Random.Range(-20f, 20f), transform.position.y, kaojin.position.z + Random.Range(-20f, 20f));
                    }
                    transform.LookAt(tar);
                    // This starts the 4 to 10 s walking limit. When it ends, wait becomes false
                    // and the pause branch below takes over.
                    StartCoroutine(waittime(0, Random.Range(4f, 10f)));
                }
                else if (Vector3.Distance(tar, transform.position) >= 5 && wait)
                {

                    if (daiming)
                    {
                        // The soldier moves 0.05 × speed each frame, which at speed 1 and 60
                        // frames per second is 3 units per second.
                        GetComponent<CharacterController>().Move(transform.forward * 0.05f * speed);

                        animator.SetFloat("Vertical", 1);
                        // A zero distance from the frame-start position means the controller could
                        // not move, so the soldier turns 1 degree per frame until it gets free.
                        if (Vector3.Distance(yidong, transform.position) == 0)
                        {
                            transform.Rotate(0, 1, 0);
                        }
                    }
                    else if (!daiming)
                    {
                        animator.SetFloat("Vertical", 0);
                    }
                }
                else if (!wait && wait1)
                {
                    animator.SetFloat("Vertical", 0);
                    // wait1 is cleared so that only one pause coroutine starts for this stop.
                    wait1 = false;
                    StartCoroutine(waittime(1, Random.Range(1f, 6f)));
                }

            }
            else if (dijun != null && !sheji) //遇到敌军
            {
                // In the stand-and-shoot step the soldier faces dijun on the horizontal plane, and
                // sheji1 lets only one waitshe(0) shot be pending.
                animator.SetFloat("Vertical", 0f);
                transform.LookAt(new Vector3(dijun.position.x, transform.position.y, dijun.position.z));
                yici = true;
                if (sheji1)
                {
                    StartCoroutine(waitshe(0, 1f));
                    sheji1 = false;
                }

                // If dijun is another soldier that has died, combat ends at once with the same
                // reset used after combat.
                if (dijun.GetComponent<luanjunkong>() != null && dijun.GetComponent<luanjunkong>().death)
                {
                    wait = true;
                    wait1 = true;
                    dijun = null;
                    animator.SetFloat("Vertical", 0f);
                    int quadrant = Random.Range(0, 4);
                    if (quadrant == 0)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                    }
                    else if (quadrant == 1)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                    }
                    else if (quadrant == 2)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                    }
                    else if (quadrant == 3)
                    {
                        tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                    }
                    transform.LookAt(tar);
                    dige = false;
                    sheji2 = true;
                    sheji = true;
                    sheji1 = true;
                    jiejin = true;
                }
            }
            else if (dijun != null && jiejin) //与军队的距离(具体开火动作)
            {
                // Distance picks the step: within 15 the soldier stops and sets dige, within 25 it
                // keeps firing only if dige is already set, and beyond 15 it advances. At 20 units
                // with dige false, for example, the soldier advances.
                yici = true;
                if (Vector3.Distance(dijun.position, transform.position) <= 15 && sheji2)
                {
                    StartCoroutine(waitshe(2, Random.Range(1f, 2f)));
                    animator.SetFloat("Vertical", 0f);
                    dige = true;
                    sheji2 = false;
                    animator.SetBool("Fire1", true);
                }
                else if (Vector3.Distance(dijun.position, transform.position) <= 25 && dige && sheji2)
                {
                    StartCoroutine(waitshe(2, Random.Range(1f, 2f)));

                    animator.SetFloat("Vertical", 0f);
                    sheji2 = false;
                    animator.SetBool("Fire1", true);
                }
                else if (Vector3.Distance(dijun.position, transform.position) > 15 && sheji2)
                {
                    // Inside 30 units the soldier faces the enemy directly. Beyond 30, each new
                    // leg heads for a point up to 30 units off on each axis, so distant approaches
                    // wander.
                    if (Vector3.Distance(dijun.position, transform.position) <= 30)
                    {
                        transform.LookAt(new Vector3(dijun.position.x, transform.position.y, dijun.position.z));
                    }
                    if (sheji1)
                    {
                        if (Vector3.Distance(dijun.position, transform.position) > 30)
                        {
                            transform.LookAt(new Vector3(dijun.position.x + Random.Range(-30f, 30f), transform.position.y, dijun.position.z + Random.Range(-30f, 30f)));
                        }
                        // The approach leg lasts 4 to 10 s. waitshe(1) then switches to
                        // stand-and-shoot unless dige has been set.
                        StartCoroutine(waitshe(1, Random.Range(4f, 10f)));
                        sheji1 = false;
                    }
                    if (daiming)
                    {
                        GetComponent<CharacterController>().Move(transform.forward * 0.05f * speed);

                        if (Vector3.Distance(yidong, transform.position) == 0)
                        {
                            transform.Rotate(0, 1, 0);
                        }
                        animator.SetFloat("Vertical", 1);
                    }
                    else if (!daiming)
                    {
                        animator.SetFloat("Vertical", 0);
                    }
                    // While advancing, Fire1 and dige are cleared, so the 25-unit check requires a
                    // fresh approach within 15.
                    animator.SetBool("Fire1", false);
                    dige = false;
                    if (dijun.GetComponent<luanjunkong>() != null && dijun.GetComponent<luanjunkong>().death)
                    {
                        wait = true;
                        wait1 = true;
                        dijun = null;
                        animator.SetFloat("Vertical", 0f);
                        int quadrant = Random.Range(0, 4);
                        if (quadrant == 0)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                        }
                        else if (quadrant == 1)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(20f, 30f));
                        }
                        else if (quadrant == 2)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(20f, 30f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                        }
                        else if (quadrant == 3)
                        {
                            tar = new Vector3(transform.position.x + Random.Range(-30f, -20f), transform.position.y, transform.position.z + Random.Range(-30f, -20f));
                        }
                        transform.LookAt(tar);
                        dige = false;
                        sheji2 = true;
                        sheji = true;
                        sheji1 = true;
                        jiejin = true;
                    }
                }
            }
            else if (Vector3.Distance(yidong, transform.position) == 0 && !sheji2) //阻挡士兵
            {
                sheji2 = true;
            }
        }
    }


}
