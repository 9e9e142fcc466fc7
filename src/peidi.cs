/*
 * Runs a two-sided battle of soldiers, planes, tanks and units tagged diqian and youqian, found by
 * tag. A coroutine repeats every 0.5 seconds: it aims and fires plane weapons, updates the guard
 * flags on the capture points (judian), moves points between sides and assigns soldier targets.
 * Each unpaused frame, Update refreshes the HUD texts, ends the match when one side owns five
 * points and turns keys into orders for the dijun soldiers. Orders are shared through the
 * PlayerPrefs keys zong, den1, den2 and att2. The huan flags take over or release a unit when a
 * view object is switched on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Components are fetched with GetComponent at each use, so every point needs zaobin, every soldier
/// luanjunkong, every plane feixing and a SolvoVik.WeaponController with at least three weapon
/// lists, and this object an AudioSource.
/// </summary>
public class peidi : MonoBehaviour
{
    /// <summary>
    /// Refilled from the "youjun" tag in Start and on every coroutine pass, so any Inspector
    /// assignment is replaced; this side owns points with UnitTypeIndex 1 and its AI overwrites
    /// kaojin on each pass.
    /// </summary>
    public GameObject[] youjun;
    /// <summary>
    /// The player's side, found by the "freeaibin" tag; it owns points with UnitTypeIndex 0, and
    /// the soldier view and all key orders act on these soldiers.
    /// </summary>
    public GameObject[] dijun;
    /// <summary>
    /// Planes on the dijun side; the plane view kanji attaches to a random living one, and they
    /// fire at youjun soldiers and youtank tanks within 20 m horizontally.
    /// </summary>
    public GameObject[] difei;
    /// <summary>
    /// Planes on the youjun side; they duel difei planes and fire at dijun soldiers and ditank
    /// tanks within 20 m horizontally.
    /// </summary>
    public GameObject[] youfei;
    /// <summary>
    /// Tanks on the dijun side; kantank switches a random one from TankAI to TankPlayer while that
    /// view is active.
    /// </summary>
    public GameObject[] ditank;
    public GameObject[] youtank;
    /// <summary>
    /// Units carrying qianjin; kanqian drives the Tank held in dongxi[0] of a random one.
    /// </summary>
    public GameObject[] diqian;
    public GameObject[] youqian;
    /// <summary>
    /// Capture points in index order; the win and lose checks compare the owned count with 5, and
    /// the point names in juming and in the K order cover indices 0 to 4.
    /// </summary>
    public Transform[] judian;
    /// <summary>
    /// Index of the nearest candidate in the current search; it is reset to 0 first, so it still
    /// reads 0 when nothing qualified, which is why zuixiao is checked against its start value
    /// before nawei is used.
    /// </summary>
    private int nawei;
    /// <summary>
    /// [0] shows living dijun, [1] the soldier target or order, [2] the soldier state, and [3]
    /// living youjun.
    /// </summary>
    public Text[] renshu;
    /// <summary>
    /// Soldier view: it is parented to the controlled soldier, and all key orders run only while it
    /// is active.
    /// </summary>
    public Transform kanbin;
    /// <summary>
    /// Plane view; its move component's aa3[0] holds the plane it is attached to.
    /// </summary>
    public Transform kanji;
    /// <summary>
    /// Tank view; its TankController and TankCamera point at the taken-over ditank.
    /// </summary>
    public Transform kantank;
    /// <summary>
    /// View for the qianjin units; it may be left unassigned, since Update checks it for null.
    /// </summary>
    public Transform kanqian;
    /// <summary>
    /// [0] is shown only while the soldier view is on; [1] must carry a Text that shows the
    /// controlled soldier's shoulei count or, while G is held, a dalis percentage.
    /// </summary>
    public GameObject[] huabu;
    /// <summary>
    /// Its rotation is set to the soldier's rotation each time the soldier view attaches or
    /// switches.
    /// </summary>
    public Transform zhuande;
    /// <summary>
    /// Clips by index: 0 together mode, 1 H order, 2 attack order, 3 defend order, 4 stop state, 5
    /// point gained, 6 point lost, 7 free mode, 8 G released.
    /// </summary>
    public AudioClip[] yinxiao;
    /// <summary>
    /// Point names: index i is used when language is 0 and i + 5 when it is 1, so five points need
    /// at least ten entries.
    /// </summary>
    public string[] juming;
    /// <summary>
    /// Set once the match is decided; Update then returns at its first line every frame, while the
    /// coroutine keeps running.
    /// </summary>
    private bool ting;
    private int count;
    /// <summary>
    /// Reset to 0 before each side's loop in the guard pass.
    /// </summary>
    private int farCount;
    /// <summary>
    /// Index in dijun of the soldier the soldier view last attached to.
    /// </summary>
    private int jilu;
    /// <summary>
    /// True while the soldier view is off and waits for its take-over step. It starts false, so on
    /// the first frame with the view off the release branch runs, sets zong to 0 and hides
    /// huabu[0].
    /// </summary>
    private bool huan;
    /// <summary>
    /// Same role as huan for the plane view.
    /// </summary>
    private bool huan1;
    /// <summary>
    /// Same role as huan for the tank view.
    /// </summary>
    private bool huan2;
    /// <summary>
    /// Same role as huan for the kanqian view.
    /// </summary>
    private bool huan3;
    /// <summary>
    /// Scratch minimum distance. The searches start it at 1000 (points) or 50 (enemies), which acts
    /// both as the search radius and as the "nothing found" marker.
    /// </summary>
    private float zuixiao = 100;
    /// <summary>
    /// Side offset of the soldier camera, -1 or 1; T flips it, and the close view uses half of it.
    /// </summary>
    private float shijao = -1;
    private bool yici=true;
    /// <summary>
    /// Close-view flag toggled by V; while it is set, Update also sets the Animator bool Fire1 on
    /// the controlled soldier every frame.
    /// </summary>
    private bool yichen;
    /// <summary>
    /// Resets the order keys, because PlayerPrefs keeps values across runs and a previous match's
    /// orders would otherwise show and steer soldiers.
    /// </summary>
    void Start()
    {
        PlayerPrefs.DeleteKey("den");
        PlayerPrefs.DeleteKey("den1");
        // -1 makes the first K press pick the lowest-index own point, since that search takes the
        // first index greater than the stored one; att2 below works the same way for J.
        PlayerPrefs.SetInt("den2", -1);
        PlayerPrefs.DeleteKey("att");
        PlayerPrefs.SetInt("att2", -1);
        // zong 0 means the soldier view is off; Update writes 1, 2 or 3 as the soldier mode
        // changes.
        PlayerPrefs.SetInt("zong", 0);
        // The first AI pass runs 0.5 s from now; the tag searches below fill the arrays so Update
        // has data on the frames before that.
        StartCoroutine(waittime());
        if (PlayerPrefs.GetInt("language") == 0)
        {
            renshu[1].text = "士兵目标: 等待命令";
        }
        else if (PlayerPrefs.GetInt("language") == 1)
        {
            renshu[1].text = "Soldier:wait";
        }
        // FindGameObjectsWithTag returns only active objects, so units that are inactive at this
        // moment are left out until the next search.
        dijun = GameObject.FindGameObjectsWithTag("freeaibin");
        youjun = GameObject.FindGameObjectsWithTag("youjun");
        difei = GameObject.FindGameObjectsWithTag("difei");
        youfei = GameObject.FindGameObjectsWithTag("youfei");
        ditank = GameObject.FindGameObjectsWithTag("ditank");
        youtank = GameObject.FindGameObjectsWithTag("youtank");
        diqian= GameObject.FindGameObjectsWithTag("diqian");
        youqian = GameObject.FindGameObjectsWithTag("youqian");


    }
    /// <summary>
    /// Each pass refreshes the unit arrays, runs plane duels, clears guard flags, runs plane ground
    /// attacks, then the dijun and youjun soldier passes, and finally starts itself again. The
    /// guard flags are cleared before the soldier passes, so each point's shou is rebuilt from the
    /// soldiers standing on it in this pass before any capture is tested.
    /// </summary>
    IEnumerator waittime()
    {
        yield return new WaitForSeconds(0.5f);
        // These searches pick up units spawned or removed since the last pass; Update uses the
        // same arrays until the next refresh.
        dijun = GameObject.FindGameObjectsWithTag("freeaibin");
        youjun = GameObject.FindGameObjectsWithTag("youjun");
        difei = GameObject.FindGameObjectsWithTag("difei");
        youfei = GameObject.FindGameObjectsWithTag("youfei");
        ditank = GameObject.FindGameObjectsWithTag("ditank");
        youtank = GameObject.FindGameObjectsWithTag("youtank");
        diqian= GameObject.FindGameObjectsWithTag("diqian");
        youqian = GameObject.FindGameObjectsWithTag("youqian");
        // Every difei is paired with every youfei, so a plane with several living opponents in
        // range may call Shoot several times in one pass.
        for (int i = 0; i < difei.Length; i++)
            {
                for (int ii = 0; ii < youfei.Length; ii++)
                {
                    // Death is read from feixing on both planes, so a pair in which one plane is
                    // dead is skipped.
                    if (!difei[i].GetComponent<feixing>().death && !youfei[ii].GetComponent<feixing>().death)//两个都没死亡
                    {
                        if (Vector3.Distance(difei[i].transform.position, youfei[ii].transform.position) < 100f)//还在100米之内
                        {
                            // Crosshair is pointed at the opponent. Its yaw, compared with the
                            // plane's own yaw below, gives the aiming error.
                            difei[i].GetComponent<feixing>().Crosshair.LookAt(youfei[ii].transform.position);
                            youfei[ii].GetComponent<feixing>().Crosshair.LookAt(difei[i].transform.position);
                            // Fires only when the yaw difference is under 20 degrees and this
                            // plane's IsManual flag is off. The difference is taken the short way round,
                            // so headings on either side of 0/360 (for example 355 and 5) are 10 apart.
                            if (Mathf.Abs(Mathf.DeltaAngle(difei[i].GetComponent<feixing>().Crosshair.eulerAngles.y, difei[i].transform.eulerAngles.y)) < 20 && !difei[i].GetComponent<feixing>().IsManual)//如果对准方向向正负20度
                            {
                                // Weapon lists 1 and 2 both fire together; list 0 is kept for
                                // ground targets further down.
                                difei[i].GetComponent<SolvoVik.WeaponController>().WeaponLists[1].Shoot();
                                difei[i].GetComponent<SolvoVik.WeaponController>().WeaponLists[2].Shoot();

                            }
                            // This is the same 20-degree test as for difei, but without the
                            // IsManual condition.
                            if (Mathf.Abs(Mathf.DeltaAngle(youfei[ii].GetComponent<feixing>().Crosshair.eulerAngles.y, youfei[ii].transform.eulerAngles.y)) < 20 )//如果对准方向向正负20度
                            {
                                youfei[ii].GetComponent<SolvoVik.WeaponController>().WeaponLists[1].Shoot();
                                youfei[ii].GetComponent<SolvoVik.WeaponController>().WeaponLists[2].Shoot();

                            }
                        }
                    }
                }
            }
      
      // Guard pass: a point's shou is cleared when its owning side has no units or all of them are
      // more than 20 m away; the soldier passes below set it back when a living owner stands
      // within 20 m.
      for (int i = 0; i < judian.Length; i++)
        {
            // UnitTypeIndex on a point is its owner: 0 for the dijun side, 1 for the youjun side. A side
            // with no units at all cannot guard its points.
            if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 0)
            {
                // With an empty array the farCount loops below never run, so this check alone
                // clears the flag in that case.
                if (dijun.Length == 0)
                {
                    judian[i].GetComponent<zaobin>().shou = false;
                }
            }
            else if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 1)
            {
                if (youjun.Length == 0)
                {
                    judian[i].GetComponent<zaobin>().shou = false;
                }
            }
            // farCount counts the owning side's soldiers that are more than 20 m from this point.
            // When all of them are that far away the guard flag clears.
            farCount = 0;
            // There is no death check here, so dead soldiers still in the array count. For
            // example, with three youjun all 25 m away, farCount reaches 3 on the last one and
            // shou clears; if one stands 10 m away, it only reaches 2 and shou is left unchanged.
            for (int ii = 0; ii < youjun.Length; ii++)
            {
                if (Vector3.Distance(youjun[ii].transform.position, judian[i].transform.position) > 20 && judian[i].GetComponent<zaobin>().UnitTypeIndex == 1)
                {
                    farCount = farCount + 1;
                    if (farCount == youjun.Length)
                    {
                        judian[i].GetComponent<zaobin>().shou = false;
                    }
                }
            }
            farCount = 0;
            // Mirror of the loop above for dijun-owned points.
            for (int ii = 0; ii < dijun.Length; ii++)
            {
                if (Vector3.Distance(dijun[ii].transform.position, judian[i].transform.position) > 20 && judian[i].GetComponent<zaobin>().UnitTypeIndex == 0)
                {
                    farCount = farCount + 1;
                    if (farCount == dijun.Length)
                    {
                        judian[i].GetComponent<zaobin>().shou = false;
                    }
                }
            }
        }

        // Ground attack: each target's x and z are paired with the plane's own y, so only the
        // horizontal distance counts. For example, a plane 80 m up and 12 m to the side of a
        // soldier gets 12 < 20 and fires.
        for (int i = 0; i < youfei.Length; i++)
        {
            for (int ii = 0; ii < dijun.Length; ii++)
            {
                if (!youfei[i].GetComponent<feixing>().death)
                {
                    if (Vector3.Distance(new Vector3(dijun[ii].transform.position.x, youfei[i].transform.position.y, dijun[ii].transform.position.z), youfei[i].transform.position) < 20)
                    {
                        youfei[i].GetComponent<SolvoVik.WeaponController>().WeaponLists[0].Shoot();
                        // The break limits each plane to one weapon 0 shot against soldiers per
                        // pass; the tank loop below can add one more.
                        break;
                    }
                }

            }
            for (int ii = 0; ii < ditank.Length; ii++)
            {

                // A dead plane fires at neither soldiers nor tanks.
                if (!youfei[i].GetComponent<feixing>().death && Vector3.Distance(new Vector3(ditank[ii].transform.position.x, youfei[i].transform.position.y, ditank[ii].transform.position.z), youfei[i].transform.position) < 20)
                {
                    youfei[i].GetComponent<SolvoVik.WeaponController>().WeaponLists[0].Shoot();
                    break;
                }

            }
        }

        // Same ground attack for difei planes against youjun soldiers and youtank tanks.
        for (int i = 0; i < difei.Length; i++)
        {
            for (int ii = 0; ii < youjun.Length; ii++)
            {
                if (!difei[i].GetComponent<feixing>().death)
                {
                    if (Vector3.Distance(new Vector3(youjun[ii].transform.position.x, difei[i].transform.position.y, youjun[ii].transform.position.z), difei[i].transform.position) < 20)
                    {
                        difei[i].GetComponent<SolvoVik.WeaponController>().WeaponLists[0].Shoot();
                        break;
                    }
                }

            }
            for (int ii = 0; ii < youtank.Length; ii++)
            {

                if (!difei[i].GetComponent<feixing>().death && Vector3.Distance(new Vector3(youtank[ii].transform.position.x, difei[i].transform.position.y, youtank[ii].transform.position.z), difei[i].transform.position) < 20)
                {
                    difei[i].GetComponent<SolvoVik.WeaponController>().WeaponLists[0].Shoot();
                    break;
                }

            }
        }

        // Dijun soldier pass: for each living soldier, guard own points, capture undefended enemy
        // points within 20 m, aim at the nearest enemy point, then pick the nearest enemy soldier
        // or tank within 50 m.
        for (int i = 0; i < dijun.Length; i++)
        {
            if (!dijun[i].GetComponent<luanjunkong>().death)
            {
                // 1000 is the search radius for enemy points and also marks that none was found.
                zuixiao = 1000;
                nawei = 0;
                for (int ii = 0; ii < judian.Length; ii++)
                {
                    // A living owner within 20 m sets shou, which blocks the other side's capture
                    // test for this point.
                    if (judian[ii].GetComponent<zaobin>().UnitTypeIndex == 0)
                    {
                        if (Vector3.Distance(dijun[i].transform.position, judian[ii].transform.position) <= 20)
                        {
                            judian[ii].GetComponent<zaobin>().shou = true;
                        }

                    }
                    else if (judian[ii].GetComponent<zaobin>().UnitTypeIndex == 1)
                    {
                        // Tracks the nearest youjun-owned point under 1000 m; ties keep the lower
                        // index.
                        if (Vector3.Distance(dijun[i].transform.position, judian[ii].transform.position) < 1000)
                        {
                            if (Vector3.Distance(dijun[i].transform.position, judian[ii].transform.position) < zuixiao)
                            {
                                zuixiao = Vector3.Distance(dijun[i].transform.position, judian[ii].transform.position);
                                nawei = ii;
                            }
                        }
                        // A capture needs the soldier within 20 m and the point's shou false,
                        // meaning no youjun soldier kept it guarded in this pass.
                        if (Vector3.Distance(dijun[i].transform.position, judian[ii].transform.position) <= 20)
                        {
                            if (!judian[ii].GetComponent<zaobin>().shou)
                            {
                                // Ownership flips at once, so soldiers handled later in this same
                                // pass, including the youjun pass below, already see the new
                                // owner.
                                judian[ii].GetComponent<zaobin>().UnitTypeIndex = 0;
                                judian[ii].tag = "judian";
                                // Played once per capture on this object's AudioSource.
                                GetComponent<AudioSource>().PlayOneShot(yinxiao[5]);
                                // Only indices 0 to 4 have a message; a point past index 4 changes
                                // owner with qinbao keeping its old text, although shah below
                                // still runs.
                                if (ii == 0)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "占领" + juming[ii];
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "Gain " + juming[ii+5];
                                    }
                                }
                                else if (ii == 1)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "占领" + juming[ii];
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "Gain " + juming[ii + 5];
                                    }
                                }
                                else if (ii == 2)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "占领" + juming[ii];
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "Gain " + juming[ii + 5];
                                    }
                                }
                                else if (ii == 3)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "占领" + juming[ii];
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "Gain " + juming[ii + 5];
                                    }
                                }
                                else if (ii == 4)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "占领" + juming[ii];
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = "Gain " + juming[ii + 5];
                                    }
                                }
                                // Starts shah on the juben component itself, so the coroutine runs
                                // on that object; juben and qinbao are looked up by name on every
                                // capture.
                                GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
                            }
                        }
                    }
                }
                // The nearest point must still be youjun-owned. If this soldier just captured it
                // in the loop above, its owner is now 0 and no target is set.
                if (judian[nawei].GetComponent<zaobin>().UnitTypeIndex == 1)
                {
                    if (zuixiao != 1000)
                    {
                        // Only an empty kaojin is filled, so a point or soldier set by the J, K or
                        // H orders stays in place until F or L clears it.
                        if (dijun[i].GetComponent<luanjunkong>().kaojin == null)
                        {
                            dijun[i].GetComponent<luanjunkong>().kaojin = judian[nawei];
                        }
                    }
                }

                // 50 is the radius for enemy soldiers and also marks that none was found.
                zuixiao = 50;
                nawei = 0;
                for (int ii = 0; ii < youjun.Length; ii++)
                {
                    if (!youjun[ii].GetComponent<luanjunkong>().death)
                    {
                        if (Vector3.Distance(dijun[i].transform.position, youjun[ii].transform.position) < 50)
                        {
                            if (Vector3.Distance(dijun[i].transform.position, youjun[ii].transform.position) < zuixiao)
                            {
                                zuixiao = Vector3.Distance(dijun[i].transform.position, youjun[ii].transform.position);
                                nawei = ii;
                            }
                        }

                    }
                }
                // The check guards the youjun[nawei] index, since nawei defaults to 0 even when
                // the array is empty.
                if (youjun.Length != 0)
                {
                    if (!youjun[nawei].GetComponent<luanjunkong>().death)
                    {
                        if (zuixiao != 50)
                        {
                            dijun[i].GetComponent<luanjunkong>().dijun = youjun[nawei].transform;
                        }
                    }
                }
                // Tanks are compared against zuixiao, which is the nearest soldier's distance or
                // still 50, so a tank wins only if it is closer. For example, with a soldier at 30
                // m and a tank at 25 m the tank becomes the target; with the tank at 35 m the
                // soldier stays. Tanks are not checked for death.
                for (int ii = 0; ii < youtank.Length; ii++)
                {
                    if (Vector3.Distance(dijun[i].transform.position, youtank[ii].transform.position) < zuixiao)
                    {
                        zuixiao = Vector3.Distance(dijun[i].transform.position, youtank[ii].transform.position);
                        dijun[i].GetComponent<luanjunkong>().dijun = youtank[ii].transform;
                    }
                }
            }
        }

        // Youjun soldier pass, mirroring the dijun pass with owner 1, tag "dudian" and clip 6. One
        // difference: kaojin is written on every pass rather than only when empty.
        for (int i = 0; i < youjun.Length; i++)
        {
            if (!youjun[i].GetComponent<luanjunkong>().death)
            {
                zuixiao = 1000;
                nawei = 0;
                for (int ii = 0; ii < judian.Length; ii++)
                {
                    if (judian[ii].GetComponent<zaobin>().UnitTypeIndex == 1)
                    {
                        if (Vector3.Distance(youjun[i].transform.position, judian[ii].transform.position) <= 20)
                        {
                            judian[ii].GetComponent<zaobin>().shou = true;
                        }
                    }
                    else if (judian[ii].GetComponent<zaobin>().UnitTypeIndex == 0)
                    {
                        if (Vector3.Distance(youjun[i].transform.position, judian[ii].transform.position) < 1000)
                        {
                            if (Vector3.Distance(youjun[i].transform.position, judian[ii].transform.position) < zuixiao)
                            {
                                zuixiao = Vector3.Distance(youjun[i].transform.position, judian[ii].transform.position);
                                nawei = ii;
                            }
                        }
                        if (Vector3.Distance(youjun[i].transform.position, judian[ii].transform.position) <= 20)
                        {
                            if (!judian[ii].GetComponent<zaobin>().shou)
                            {
                                judian[ii].GetComponent<zaobin>().UnitTypeIndex = 1;
                                // The tag is set with ownership, so other code that searches
                                // points by tag sees the flip at once.
                                judian[ii].tag = "dudian";
                                GetComponent<AudioSource>().PlayOneShot(yinxiao[6]);
                                if (ii == 0)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        // The message names the lost point; index i for language 0
                                        // and i + 5 for language 1, as in the capture branch
                                        // above.
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii] + "被占领";
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii+5] + " Fall behind";
                                    }
                                }
                                else if (ii == 1)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii] + "被占领";
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii + 5] + " Fall behind";
                                    }
                                }
                                else if (ii == 2)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii] + "被占领";
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii + 5] + " Fall behind";
                                    }
                                }
                                else if (ii == 3)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii] + "被占领";
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii + 5] + " Fall behind";
                                    }
                                }
                                else if (ii == 4)
                                {
                                    if (PlayerPrefs.GetInt("language") == 0)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii] + "被占领";
                                    }
                                    else if (PlayerPrefs.GetInt("language") == 1)
                                    {
                                        GameObject.Find("qinbao").GetComponent<Text>().text = juming[ii + 5] + " Fall behind";
                                    }
                                }
                                GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
                            }
                        }

                    }
                }

                // Overwrites kaojin on each pass, so a youjun soldier keeps turning toward
                // whichever dijun point is currently nearest.
                if (judian[nawei].GetComponent<zaobin>().UnitTypeIndex == 0)
                {
                    if (zuixiao != 1000)
                    {
                        youjun[i].GetComponent<luanjunkong>().kaojin = judian[nawei];
                    }
                }


                zuixiao = 50;
                nawei = 0;
                for (int ii = 0; ii < dijun.Length; ii++)
                {
                    if (!dijun[ii].GetComponent<luanjunkong>().death)
                    {
                        if (Vector3.Distance(dijun[ii].transform.position, youjun[i].transform.position) < 50)
                        {
                            if (Vector3.Distance(dijun[ii].transform.position, youjun[i].transform.position) < zuixiao)
                            {
                                zuixiao = Vector3.Distance(dijun[ii].transform.position, youjun[i].transform.position);
                                nawei = ii;
                            }
                        }
                    }
                }
                // The check guards the dijun[nawei] index, as in the dijun pass.
                if (dijun.Length != 0)
                {
                    if (!dijun[nawei].GetComponent<luanjunkong>().death)
                    {
                        if (zuixiao != 50)
                        {
                            youjun[i].GetComponent<luanjunkong>().dijun = dijun[nawei].transform;
                        }
                    }
                }
                // Same closest-wins comparison as in the dijun pass, against ditank.
                for (int ii = 0; ii < ditank.Length; ii++)
                {
                    if (Vector3.Distance(youjun[i].transform.position, ditank[ii].transform.position) < zuixiao)
                    {
                        zuixiao = Vector3.Distance(youjun[i].transform.position, ditank[ii].transform.position);
                        youjun[i].GetComponent<luanjunkong>().dijun = ditank[ii].transform;
                    }
                }
            }
        }
        // Starting the next pass as this one ends gives a steady 0.5 s cycle, with one pass
        // running at a time.
        StartCoroutine(waittime());
    }




    /// <summary>
    /// Each frame: HUD counts, soldier mode detection, win and lose checks, at most one key order
    /// through the else-if chain, then take-over or release for the four views. Early returns on
    /// empty arrays skip every step after them for that frame.
    /// </summary>
    void Update()
    {
        // timeScale 0 is treated as paused, so no orders or view changes happen while the game is
        // stopped.
        if (ting || Time.timeScale == 0)
        {
            return;
        }
        // count starts each frame at 0 because every use below resets it afterwards.
        for (int i = 0; i < dijun.Length; i++)
        {
            if (!dijun[i].GetComponent<luanjunkong>().death)
            {
                // count is reused as a scratch counter all through Update and reset to 0 between
                // uses.
                count = count + 1;
            }
        }
        if (PlayerPrefs.GetInt("language") == 0)
        {
            renshu[0].text = count.ToString() + "  佣兵";
        }
        else if (PlayerPrefs.GetInt("language") == 1)
        {
            renshu[0].text = count.ToString() + "  Soldier";
        }
        // Mode detection: more than one controlled soldier means together mode (zong 2); a living
        // soldier with neither caokong nor daiming means stop (zong 3); otherwise free mode (zong
        // 1).
        count = 0;
        // Counts the soldiers under direct control (caokong). If any living uncontrolled soldier
        // is not in daiming, count becomes -1 and the status shows "stop". The -1 skips both status
        // branches below.
        for (int i = 0; i < dijun.Length; i++)
        {
            if (!dijun[i].GetComponent<luanjunkong>().death)
            {
                if (dijun[i].GetComponent<luanjunkong>().caokong)
                {
                    count = count + 1;
                }
                else
                {
                    if (!dijun[i].GetComponent<luanjunkong>().daiming)
                    {
                        if (PlayerPrefs.GetInt("language") == 0)
                        {
                            renshu[1].text = "士兵目标: 原地待命";
                        }
                        else if (PlayerPrefs.GetInt("language") == 1)
                        {
                            renshu[1].text = "Soldier:stop";
                        }
                        // -1 fails both count tests below, so the stop text stays and neither mode
                        // branch runs this frame.
                        count = -1;
                        // The clip plays only on the frame zong changes to 3, because zong is
                        // compared before it is written.
                        if (PlayerPrefs.GetInt("zong") != 3)
                        {
                            GetComponent<AudioSource>().PlayOneShot(yinxiao[4]);
                        }
                        PlayerPrefs.SetInt("zong", 3);
                        break;
                    }
                }
            }
        }
        // More than one soldier under caokong means the soldiers act together.
        if (count > 1)
        {
            // The clip plays only when entering together mode, because zong is read before it is
            // set.
            if (PlayerPrefs.GetInt("zong") != 2)
            {
                GetComponent<AudioSource>().PlayOneShot(yinxiao[0]);
            }
            PlayerPrefs.SetInt("zong", 2);
            if (PlayerPrefs.GetInt("language") == 0)
            {
                renshu[2].text = "士兵状态:全军统一";
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                renshu[2].text = "Soldier:together";
            }

            if (PlayerPrefs.GetInt("language") == 0)
            {
                renshu[1].text = "士兵目标: 跟随命令";
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                renshu[1].text = "Soldier:follow";
            }
        }
        else if (count >= 0 && count <= 1 && dijun.Length > 1)
        {

            // Free mode needs 0 or 1 controlled soldiers and more than one soldier in the array;
            // with one or none, neither branch runs and zong and the texts stay as they were.
            if (PlayerPrefs.GetInt("language") == 0)
            {
                renshu[2].text = "士兵状态:自由行动";
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                renshu[2].text = "Soldier:free";
            }
            if (PlayerPrefs.GetInt("language") == 0)
            {
                // den1 picks the target text: 0 wait, 1 defend the point named in den, 2 attack
                // the point named in att, 3 focus on the controlled soldier.
                if (PlayerPrefs.GetInt("den1") == 0)
                {
                    renshu[1].text = "士兵目标: 等待命令";
                }
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                if (PlayerPrefs.GetInt("den1") == 0)
                {
                    renshu[1].text = "Soldier:wait";
                }
            }
            if (PlayerPrefs.GetInt("language") == 0)
            {
                if (PlayerPrefs.GetInt("den1") == 2)
                {
                    renshu[1].text = "士兵目标:攻击" + PlayerPrefs.GetString("att");
                }
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                if (PlayerPrefs.GetInt("den1") == 2)
                {
                    renshu[1].text = "attack target:" + PlayerPrefs.GetString("att");
                }
            }
            if (PlayerPrefs.GetInt("language") == 0)
            {
                if (PlayerPrefs.GetInt("den1") == 1)
                {
                    renshu[1].text = "士兵目标:保护" + PlayerPrefs.GetString("den");
                }
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                if (PlayerPrefs.GetInt("den1") == 1)
                {
                    renshu[1].text = "defence target:" + PlayerPrefs.GetString("den");
                }
            }
            if (PlayerPrefs.GetInt("language") == 0)
            {
                if (PlayerPrefs.GetInt("den1") == 3)
                {
                    renshu[1].text = "士兵目标:集中军力";
                }
            }
            else if (PlayerPrefs.GetInt("language") == 1)
            {
                if (PlayerPrefs.GetInt("den1") == 3)
                {
                    renshu[1].text = "defence target:focus force";
                }
            }
            // Free mode is zong 1, the value that the F, L, J, K and H orders require.
            if (PlayerPrefs.GetInt("zong") != 1)
            {
                GetComponent<AudioSource>().PlayOneShot(yinxiao[7]);
            }
            PlayerPrefs.SetInt("zong", 1);
        }
        // Counts youjun-owned points; five means the player has lost.
        count = 0;
        for (int i = 0; i < judian.Length; i++)
        {
            if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 1)
            {
                count = count + 1;
            }
        }
        // A fixed 5, so this means "all points" only when judian holds exactly five entries.
        if (count == 5)
        {
            if (!ting)
            {
                if (PlayerPrefs.GetInt("language") == 0)
                {
                    PlayerPrefs.SetString("jieju", "失败");
                }
                else if (PlayerPrefs.GetInt("language") == 1)
                {
                    PlayerPrefs.SetString("jieju", "Lose");
                }
                // juben.end is set once, guarded by ting, and then juben handles the end of the
                // match.
                GameObject.Find("juben").GetComponent<juben>().end = true;
                // Setting ting makes the win check below skip, so the lose result stands if both
                // counts could be 5.
                ting = true;
            }
        }
        count = 0;
        for (int i = 0; i < youjun.Length; i++)
        {
            if (!youjun[i].GetComponent<luanjunkong>().death)
            {
                count = count + 1;
            }
        }
        if (PlayerPrefs.GetInt("language") == 0)
        {
            renshu[3].text = "蓝军  " + count.ToString();
        }
        else if (PlayerPrefs.GetInt("language") == 1)
        {
            renshu[3].text = "blue  " + count.ToString();
        }
        count = 0;
        for (int i = 0; i < judian.Length; i++)
        {
            if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 0)
            {
                count = count + 1;
            }
        }
        // Same test for dijun-owned points, giving the win result.
        if (count == 5)
        {
            if (!ting)
            {
                if (PlayerPrefs.GetInt("language") == 0)
                {
                    PlayerPrefs.SetString("jieju", "胜利");
                }
                else if (PlayerPrefs.GetInt("language") == 1)
                {
                    PlayerPrefs.SetString("jieju", "Win");
                }
                GameObject.Find("juben").GetComponent<juben>().end = true;
                ting = true;
            }
        }
        count = 0;
        // Q switches control to another random living soldier; a single else-if chain means only
        // one key order is handled per frame.
        if (kanbin.gameObject.activeSelf && Input.GetKeyUp(KeyCode.Q))
        {
            if (dijun.Length == 0)
            {
                return;
            }
            // Up to 100 random draws. With only the current soldier alive, every draw fails the
            // "different soldier" test and nothing changes.
            for (int i = 0; i < 100; i++)
            {
                int ii = Random.Range(0, dijun.Length);
                if (kanbin.transform.parent != null)
                {
                    if (!dijun[ii].GetComponent<luanjunkong>().death && dijun[ii].transform != kanbin.transform.parent)
                    {
                        // The old soldier is released in free mode, or when it is not daiming;
                        // otherwise it keeps caokong and stays in the controlled group.
                        if (PlayerPrefs.GetInt("zong") == 1 || !kanbin.transform.parent.GetComponent<luanjunkong>().daiming)
                        {
                            kanbin.transform.parent.GetComponent<luanjunkong>().caokong = false; //放弃订的
                        }
                        // xun 1 on the released soldier and 0 on the new one matches how the
                        // soldier view's take-over sets them for all soldiers.
                        kanbin.transform.parent.GetComponent<luanjunkong>().xun = 1;
                        jilu = ii;
                        dijun[jilu].GetComponent<luanjunkong>().caokong = true; //绑定新的
                        dijun[jilu].GetComponent<luanjunkong>().xun = 0;

                        // huabu[1] shows the new soldier's shoulei count.
                        huabu[1].GetComponent<Text>().text = dijun[jilu].GetComponent<luanjunkong>().shoulei.ToString();
                        kanbin.transform.parent = dijun[jilu].transform;
                        if (!yichen)
                        {
                            // Far view offset: shijao to the side, 2 up, 1.8 behind; the close
                            // view uses half the side offset, 1.5 up and 0.05 behind.
                            kanbin.transform.localPosition = new Vector3(shijao, 2f, -1.8f);
                        }
                        else if (yichen)
                        {
                            kanbin.transform.localPosition = new Vector3(shijao * 0.5f, 1.5f, -0.05f);
                        }
                        kanbin.transform.localRotation = new Quaternion(0, 0, 0, 0);
                        // zhuande copies the soldier's rotation so it starts aligned with the new
                        // body.
                        zhuande.rotation = dijun[jilu].transform.rotation;
                        break;
                    }
                }
                else
                {
                    // With no current parent, any living soldier is accepted.
                    if (kanbin.transform.parent == null && !dijun[ii].GetComponent<luanjunkong>().death)
                    {
                        jilu = ii;
                        dijun[jilu].GetComponent<luanjunkong>().caokong = true; //绑定新的
                        dijun[jilu].GetComponent<luanjunkong>().xun = 0;
                        huabu[1].GetComponent<Text>().text = dijun[jilu].GetComponent<luanjunkong>().shoulei.ToString();
                        kanbin.transform.parent = dijun[jilu].transform;
                        if (!yichen)
                        {
                            kanbin.transform.localPosition = new Vector3(shijao, 2f, -1.8f);
                        }
                        else if (yichen)
                        {
                            kanbin.transform.localPosition = new Vector3(shijao * 0.5f, 1.5f, -0.05f);
                        }
                        kanbin.transform.localRotation = new Quaternion(0, 0, 0, 0);
                        zhuande.rotation = dijun[jilu].transform.rotation;
                        break;
                    }
                }

            }
        }
        else if (kanbin.gameObject.activeSelf && (Input.GetKeyUp(KeyCode.F) || Input.GetKeyUp(KeyCode.L)) && PlayerPrefs.GetInt("zong") == 1)
        {
            // F or L, only in free mode, cancels an attack, defend or focus order: den1 goes to 0
            // and every living soldier's kaojin is cleared, so the AI passes can assign points
            // again.
            if (PlayerPrefs.GetInt("den1") == 1 || PlayerPrefs.GetInt("den1") == 2 || PlayerPrefs.GetInt("den1") == 3)
            {
                PlayerPrefs.SetInt("den1", 0);
                for (int i = 0; i < dijun.Length; i++)
                {
                    if (!dijun[i].GetComponent<luanjunkong>().death)
                    {
                        dijun[i].GetComponent<luanjunkong>().kaojin = null;
                    }
                }
                // This return also skips the view take-over and release steps for this frame.
                return;
            }
        }
        else  if (kanbin.gameObject.activeSelf && Input.GetKeyUp(KeyCode.T))
        {
            // The early return also skips the view handling below when there are no soldiers.
            if (dijun.Length == 0)
            {
                return;
            }
            if (!yichen)
            {
                // Mirrors the camera to the other shoulder, keeping the current view's height and
                // depth.
                kanbin.transform.localPosition = new Vector3(kanbin.transform.localPosition.x * -1f, 2f, -1.8f);
            }
            else if (yichen)
            {
                kanbin.transform.localPosition = new Vector3(kanbin.transform.localPosition.x * -1f, 1.5f, -0.05f);
            }
            // shijao is flipped too, so later attachments and V toggles use the new side.
            shijao = shijao * (-1);
        }
        else if ( kanbin.gameObject.activeSelf && Input.GetKeyUp(KeyCode.V))
        {
            if (dijun.Length == 0)
            {
                return;
            }
            // Switches between far and close views and places the camera at once from shijao.
            yichen = !yichen;
            if (!yichen)
            {
                kanbin.transform.localPosition = new Vector3(shijao, 2f, -1.8f);
            }
            else if (yichen)
            {
                kanbin.transform.localPosition = new Vector3(shijao * 0.5f, 1.5f, -0.05f);
            }
        }
        else if (kanbin.gameObject.activeSelf && Input.GetKeyUp(KeyCode.J) && PlayerPrefs.GetInt("zong") == 1)
        {
            // J cycles the attack order through youjun-owned points. It takes the first such index
            // above att2; when att2 is the last index, it wraps to the lowest enemy point other
            // than att2. For example, with enemies at 0 and 3 and att2 at 1, it picks 3; with att2
            // at 4, it picks 0.
            if (dijun.Length == 0)
            {
                return;
            }
            for (int i = 0; i < judian.Length; i++)
            {
                // When att2 is not the last index and no enemy point lies above it, no branch
                // matches and att2 keeps its value.
                if (PlayerPrefs.GetInt("att2") == judian.Length - 1)
                {
                    if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 1)
                    {
                        if (i != PlayerPrefs.GetInt("att2"))
                        {
                            // att holds the display name shown in the order text; atta holds the
                            // point object's name.
                            string attackName = string.Empty;
                            if (i == 0)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i+5];
                                }
                            }
                            else if (i == 1)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 2)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 3)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 4)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }

                            // All three keys are written together so the text, the object name and
                            // the index stay in step.
                            PlayerPrefs.SetString("att", attackName);
                            PlayerPrefs.SetString("atta", judian[i].name);
                            PlayerPrefs.SetInt("att2", i);
                            break;
                        }
                    }
                }
                else
                {
                    if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 1)
                    {
                        // Strictly greater, so the current target is skipped and the next enemy
                        // point in index order is chosen.
                        if (i > PlayerPrefs.GetInt("att2"))
                        {
                            string attackName = string.Empty;
                            if (i == 0)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 1)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 2)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 3)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            else if (i == 4)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    attackName = juming[i];
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    attackName = juming[i + 5];
                                }
                            }
                            PlayerPrefs.SetString("att", attackName);
                            PlayerPrefs.SetString("atta", judian[i].name);
                            PlayerPrefs.SetInt("att2", i);
                            break;
                        }
                    }
                }

            }
            // Every living soldier is sent to the chosen point; kaojin set here is kept by the
            // dijun AI pass, since it only fills an empty kaojin.
            for (int i = 0; i < dijun.Length; i++)
            {
                if (!dijun[i].GetComponent<luanjunkong>().death)
                {
                    dijun[i].GetComponent<luanjunkong>().kaojin = judian[PlayerPrefs.GetInt("att2")].transform;
                }
            }
            // The clip plays only when the order changes to attack, not on repeated J presses.
            if (PlayerPrefs.GetInt("den1")!=2)
            {
                GetComponent<AudioSource>().PlayOneShot(yinxiao[2]);
            }
            PlayerPrefs.SetInt("den1", 2);
        }
        else if (kanbin.gameObject.activeSelf && Input.GetKeyUp(KeyCode.K) && PlayerPrefs.GetInt("zong") == 1)
        {
            // K cycles the defend order through dijun-owned points with the same next-index and
            // wrap rules as J, storing the index in den2 and the names in den and dend.
            if (dijun.Length == 0)
            {
                return;
            }
            for (int i = 0; i < judian.Length; i++)
            {
                if (PlayerPrefs.GetInt("den2") == judian.Length - 1)
                {
                    if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 0)
                    {
                        if (i != PlayerPrefs.GetInt("den2"))
                        {
                            string defendName = string.Empty;
                            if (i == 0)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    // Defend names are written out per index rather than taken
                                    // from juming; only indices 0 to 4 get a name, and any other
                                    // index stores an empty one.
                                    defendName = "中心据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "middle place.";
                                }
                            }
                            else if (i == 1)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "北方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "north place.";
                                }
                            }
                            else if (i == 2)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "南方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "south place.";
                                }
                            }
                            else if (i == 3)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "东方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "east place.";
                                }
                            }
                            else if (i == 4)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "西方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "west place.";
                                }
                            }
                            PlayerPrefs.SetString("den", defendName);
                            PlayerPrefs.SetString("dend", judian[i].name);
                            PlayerPrefs.SetInt("den2", i);
                            break;
                        }
                    }
                }
                else
                {
                    if (judian[i].GetComponent<zaobin>().UnitTypeIndex == 0)
                    {
                        if (i > PlayerPrefs.GetInt("den2"))
                        {
                            string defendName = string.Empty;
                            if (i == 0)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "中心据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "middle place.";
                                }
                            }
                            else if (i == 1)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "北方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "north place.";
                                }
                            }
                            else if (i == 2)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "南方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "south place.";
                                }
                            }
                            else if (i == 3)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "东方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "east place.";
                                }
                            }
                            else if (i == 4)
                            {
                                if (PlayerPrefs.GetInt("language") == 0)
                                {
                                    defendName = "西方据点。";
                                }
                                else if (PlayerPrefs.GetInt("language") == 1)
                                {
                                    defendName = "west place.";
                                }
                            }
                            PlayerPrefs.SetString("den", defendName);
                            PlayerPrefs.SetString("dend", judian[i].name);
                            PlayerPrefs.SetInt("den2", i);
                            break;
                        }
                    }
                }
            }
            // Every living soldier is sent to the chosen own point.
            for (int i = 0; i < dijun.Length; i++)
            {
                if (!dijun[i].GetComponent<luanjunkong>().death)
                {
                    dijun[i].GetComponent<luanjunkong>().kaojin = judian[PlayerPrefs.GetInt("den2")].transform;
                }
            }
            // The clip plays only when the order changes to defend.
            if (PlayerPrefs.GetInt("den1") != 1)
            {
                GetComponent<AudioSource>().PlayOneShot(yinxiao[3]);
            }
            PlayerPrefs.SetInt("den1", 1);
        }
        else if(kanbin.gameObject.activeSelf && Input.GetKey(KeyCode.H) && PlayerPrefs.GetInt("zong") == 1)
        {
            // H uses GetKey, so this runs on every frame the key is held, sending every living
            // soldier to the currently controlled soldier.
            for (int i = 0; i < dijun.Length; i++)
            {
                if (!dijun[i].GetComponent<luanjunkong>().death)
                {
                    // The controlled soldier is read from kanbin's parent, so the camera must be
                    // attached to a soldier while H is held.
                    if (!kanbin.transform.parent.GetComponent<luanjunkong>().death)
                    {
                        dijun[i].GetComponent<luanjunkong>().kaojin = kanbin.transform.parent; //目标位置
                    }
                    // den1 becomes 3 on the first living soldier, so the clip plays once per
                    // change to focus mode.
                    if (PlayerPrefs.GetInt("den1") != 3)
                    {
                        GetComponent<AudioSource>().PlayOneShot(yinxiao[1]);
                    }
                    PlayerPrefs.SetInt("den1", 3);
                }
            }
        }
        else if (kanbin.gameObject.activeSelf && Input.GetKey(KeyCode.G))
        {
            // G held shows the controlled soldier's dalis as a percentage of 40, rounded down. For
            // example, dalis 13 gives 13 / 40 * 100 = 32.5, shown as "32%".
            if (dijun.Length == 0)
            {
                return;
            }
            // Requires an attached, living soldier with dalis above 0 and at least one shoulei.
            if (kanbin.transform.parent != null && !kanbin.transform.parent.GetComponent<luanjunkong>().death && kanbin.transform.parent.GetComponent<luanjunkong>().dalis > 0 && kanbin.transform.parent.GetComponent<luanjunkong>().shoulei > 0)
            {
                huabu[1].GetComponent<Text>().text = Mathf.Floor(kanbin.transform.parent.GetComponent<luanjunkong>().dalis / 40f * 100).ToString() + "%";
            }
        }
        else if (kanbin.gameObject.activeSelf && Input.GetKeyUp(KeyCode.G))
        {
            // GetKey is false on the frame the key is released, so this GetKeyUp branch is reached
            // then.
            if (dijun.Length == 0)
            {
                return;
            }
            if (kanbin.transform.parent != null && !kanbin.transform.parent.GetComponent<luanjunkong>().death)
            {
                if (kanbin.transform.parent.GetComponent<luanjunkong>().shoulei > 0)
                {
                    GetComponent<AudioSource>().PlayOneShot(yinxiao[8]);
                    // Plays clip 8 and shows one less than the current shoulei count.
                    huabu[1].GetComponent<Text>().text = (kanbin.transform.parent.GetComponent<luanjunkong>().shoulei - 1).ToString();
                }
            }
        }
        // Plane view on: attach to a random living difei. huan1 turns false only after an
        // attachment succeeds, so the search repeats on later frames until one works.
        if (kanji.gameObject.activeSelf && huan1)
        {
            if (difei.Length == 0)
            {
                // This return skips the tank, soldier and kanqian view steps for this frame as
                // well.
                return;
            }
            for (int ii = 0; ii < difei.Length; ii++)
            {
                // The loop index is replaced with a random draw, so how many draws happen depends
                // on the values drawn. For example, with three planes, a draw of 2 that hits a
                // dead plane moves the index to 3 and ends the loop.
                ii = Random.Range(0, difei.Length);
                if (!difei[ii].GetComponent<feixing>().death)
                {
                    // aa3[0] gives the plane view's move component the plane to act on.
                    kanji.GetComponent<move>().aa3[0] = difei[ii];
                    kanji.transform.parent = difei[ii].transform;
                    kanji.transform.localPosition = new Vector3(0, 1.2f, 0.9f);
                    kanji.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    huan1 = false;
                    break;
                }
            }

        }
        else if (!kanji.gameObject.activeSelf && !huan1)
        {
            // Plane view off: detach and clear aa3[0] so the view no longer follows the plane.
            kanji.transform.parent = null;
            kanji.GetComponent<move>().aa3[0] = null;
            huan1 = true;
        }
        // Tank view on: take over a random non-null ditank by switching off TankAI and TankIsDead
        // and switching on TankPlayer, then point the controller and camera at it.
        if (kantank.gameObject.activeSelf && huan2)
        {
            // This return skips the soldier and kanqian view steps for this frame.
            if (ditank.Length == 0)
            {
                return;
            }
            for (int ii = 0; ii < ditank.Length; ii++)
            {
                ii = Random.Range(0, ditank.Length);
                if (ditank[ii] != null)
                {
                    ditank[ii].GetComponent<TankAI>().enabled = false;
                    ditank[ii].GetComponent<TankIsDead>().enabled = false;
                    ditank[ii].GetComponent<TankPlayer>().enabled = true;
                    kantank.GetComponent<TankController>().TargetTank = ditank[ii].GetComponent<Tank>();
                    // The camera follows the tank's MainGun object rather than the tank root.
                    kantank.GetComponent<TankCamera>().Target = ditank[ii].GetComponent<Tank>().MainGun.gameObject;
                    huan2 = false;
                    break;
                }
            }

        }
        else if (!kantank.gameObject.activeSelf && !huan2)
        {
            // Tank view off: give the tank back to TankAI and TankIsDead and clear both
            // references. The null check covers the first frame, when nothing has been taken over.
            if (kantank.GetComponent<TankController>().TargetTank != null)
            {
                kantank.GetComponent<TankController>().TargetTank.GetComponent<TankAI>().enabled = true;
                kantank.GetComponent<TankController>().TargetTank.GetComponent<TankIsDead>().enabled = true;
                kantank.GetComponent<TankController>().TargetTank.GetComponent<TankPlayer>().enabled = false;
                kantank.GetComponent<TankCamera>().Target = null;
                kantank.GetComponent<TankController>().TargetTank = null;
            }
            huan2 = true;
        }

        // Soldier view on: attach to a random living soldier and mark it controlled, set xun to 1
        // for the others, show huabu[0] and enter free mode.
        if (kanbin.gameObject.activeSelf && huan)
        {
            if (dijun.Length == 0)
            {
                // This return skips the kanqian view and the close-view animation steps for this
                // frame.
                return;
            }
            for (int i = 0; i < 100; i++)
            {
                // Up to 100 draws. If every draw hits a dead soldier, jilu keeps the last draw and
                // the steps after the loop use that index.
                jilu = Random.Range(0, dijun.Length);
                if (!dijun[jilu].GetComponent<luanjunkong>().death)
                {
                    kanbin.transform.parent = dijun[jilu].transform;
                    if (!yichen)
                    {
                        kanbin.transform.localPosition = new Vector3(shijao, 2f, -1.8f);
                    }
                    else if (yichen)
                    {
                        kanbin.transform.localPosition = new Vector3(shijao * 0.5f, 1.5f, -0.05f);

                    }
                    kanbin.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    zhuande.rotation = dijun[jilu].transform.rotation;
                    dijun[jilu].GetComponent<luanjunkong>().caokong = true; //绑定新的
                    break;
                }
            }
            // All living soldiers get xun 1 first, and then the controlled one is set back to 0.
            for (int i = 0; i < dijun.Length; i++)
            {
                if (!dijun[i].GetComponent<luanjunkong>().death)
                {
                    dijun[i].GetComponent<luanjunkong>().xun = 1;
                }
            }
            dijun[jilu].GetComponent<luanjunkong>().xun = 0;
            huabu[0].SetActive(true);
            huabu[1].GetComponent<Text>().text = dijun[jilu].GetComponent<luanjunkong>().shoulei.ToString();
            huan = false;
            // Entering the view always starts in free mode, so J, K, H, F and L become available
            // at once.
            PlayerPrefs.SetInt("zong", 1);

        }
        else if (!kanbin.gameObject.activeSelf && !huan)
        {
            // Soldier view off: zong 0 disables the mode-gated orders. Every living soldier loses
            // caokong and gets xun 0, and huabu[0] is hidden.
            PlayerPrefs.SetInt("zong", 0);
            for (int i = 0; i < dijun.Length; i++)
            {
                if (!dijun[i].GetComponent<luanjunkong>().death)
                {
                    dijun[i].GetComponent<luanjunkong>().caokong = false; //放弃订的
                    dijun[i].GetComponent<luanjunkong>().xun = 0;
                }
            }
            huabu[0].SetActive(false);
            huan = true;
        }
        // kanqian is optional; the rest of this block runs only when it is assigned.
        if (kanqian != null)
        {
            // Take-over of a random non-null diqian unit, with the same random-index loop as the
            // plane and tank views.
            if (kanqian.gameObject.activeSelf && huan3)
            {
                // This return skips the close-view animation step for this frame.
                if (diqian.Length == 0)
                {
                    return;
                }
                for (int ii = 0; ii < diqian.Length; ii++)
                {
                    ii = Random.Range(0, diqian.Length);
                    if (diqian[ii] != null)
                    {
                        // dongxi[0] holds the Tank and TankAI, and dongxi[1] is the camera target.
                        // ManualControl on qianjin marks the unit as player-driven until release.
                        diqian[ii].GetComponent<qianjin>().dongxi[0].GetComponent<TankAI>().enabled = false;
                        diqian[ii].GetComponent<qianjin>().ManualControl = true;
                        kanqian.GetComponent<TankController>().TargetTank = diqian[ii].GetComponent<qianjin>().dongxi[0].GetComponent<Tank>();
                        kanqian.GetComponent<TankCamera>().Target = diqian[ii].GetComponent<qianjin>().dongxi[1];
                        huan3 = false;
                        break;
                    }
                }

            }
            else if (!kanqian.gameObject.activeSelf && !huan3)
            {
                if (kanqian.GetComponent<TankController>().TargetTank != null)
                {
                    // The Tank is a child of the qianjin object, so its parent carries the
                    // ManualControl flag that is cleared here before TankAI is switched back on.
                    kanqian.GetComponent<TankController>().TargetTank.gameObject.transform.parent.GetComponent<qianjin>().ManualControl = false;
                    kanqian.GetComponent<TankController>().TargetTank.GetComponent<TankAI>().enabled = true;
                    kanqian.GetComponent<TankCamera>().Target = null;
                    kanqian.GetComponent<TankController>().TargetTank = null;
                }
                huan3 = true;
            }
        }
        // In close view, Fire1 is set to true on the controlled soldier's Animator every frame; it
        // is not set false anywhere in this script.
        if (yichen && kanbin.gameObject.activeSelf && kanbin.transform.parent != null)
        {
            if (dijun.Length == 0)
            {
                return;
            }
            if (!kanbin.transform.parent.GetComponent<luanjunkong>().death)
            {
                     kanbin.transform.parent.GetComponent<Animator>().SetBool("Fire1", true);
            }
        }


    }
}
