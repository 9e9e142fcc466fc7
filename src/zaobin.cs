/*
 * Spawns soldiers at random points inside box-shaped spawn areas and keeps topping them up toward
 * the cap shangxian. Start fills the cap at once. A self-restarting coroutine then runs a round
 * roughly every 15 to 20 seconds, spawning up to the recorded gap. Each soldier may also bring a
 * flying unit and a Spawner call, and the counters for these are shared by Start and every round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class zaobin : MonoBehaviour
{
	//存储不同种类的士兵
	public GameObject[] shibin;
	//生成的地方
	public Transform[] zaodian;
	//坦克生成
	public GameObject[] spwan;
	//士兵生成类型
	public int UnitTypeIndex;

	//生成上限
	public int shangxian;
	//已生成
	public int AliveCount = 0;
	//怪物数
	public int guishu;
	public bool shou;
	//载体
	public int jishu;
	public int tankshu;

	private int zaoa;

	//偏移
	public Vector3 Offset = new Vector3(0, 0.1f, 0);

	// Use this for initialization
	void Start()
	{


		//上限数量
		for (int i = 0; i < shangxian; i++)
		{
			//生成方向
			int renw = Random.Range(0, zaodian.Length);
			//生成位置
			Vector3 spawnPos = DetectGround(zaodian[renw].position + new Vector3(
				Random.Range(-(int)zaodian[renw].localScale.x / 2, (int)zaodian[renw].localScale.x / 2),
			0, Random.Range((int)-zaodian[renw].localScale.z / 2, (int)zaodian[renw].localScale.z / 2)
				));
			GameObject sh = GameObject.Instantiate(shibin[UnitTypeIndex], spawnPos, zaodian[renw].rotation);
			sh.SetActive(true);
			//同步怪物数
			sh.GetComponent<luanjunkong>().guishu = guishu;
			AliveCount++;
			// jishu caps flying units at 2 across Start and all rounds. Each flyer uses the prefab
			// two slots after UnitTypeIndex and is placed near this spawner at height 0. Its first
			// child's feixing is pointed back at this transform.
			if (jishu < 2)
			{
				jishu++;
				GameObject fei = GameObject.Instantiate(shibin[UnitTypeIndex + 2],
					new Vector3(transform.position.x + Random.Range(-30f, 30f), 0,
					transform.position.z + Random.Range(-30f, 30f)), zaodian[Random.Range(0, zaodian.Length)].rotation);
				fei.SetActive(true);
				fei.transform.GetChild(0).GetComponent<feixing>().guishu = guishu;
				fei.transform.GetChild(0).GetComponent<feixing>().mubiao = transform;

			}

			// tankshu is both the counter and the index into spwan, so spwan needs an entry for
			// each value below 4.
			if (tankshu < 4)
			{
				spwan[tankshu].GetComponent<Spawner>().Spawn(guishu, UnitTypeIndex + 4);
				tankshu++;
			}

		}
		//开始生成
		StartCoroutine(zaobinba(Random.Range(10f, 15f), shangxian));

	}

	//协程延迟生成
	IEnumerator zaobinba(float delay, int count)
	{
		yield return new WaitForSeconds(delay);

		// count is the gap left by the last round. At 0 no soldiers spawn, but the chain still
		// schedules the next round.
		for (int i = 0; i < count; i++)
		{
			//到达上限停止  
			if (AliveCount < shangxian)
			{
				int renw = Random.Range(0, zaodian.Length);
				// The integer Random.Range excludes its maximum, so localScale.x 10 gives offsets
				// -5 to 4, and scales below 2 give offset 0.
				Vector3 spawnPos = DetectGround(zaodian[renw].position + new Vector3(
				Random.Range(-(int)zaodian[renw].localScale.x / 2, (int)zaodian[renw].localScale.x / 2),
			0, Random.Range((int)-zaodian[renw].localScale.z / 2, (int)zaodian[renw].localScale.z / 2)
					));
				GameObject sm = GameObject.Instantiate(shibin[UnitTypeIndex], spawnPos, zaodian[renw].rotation);
				sm.SetActive(true);
				sm.GetComponent<luanjunkong>().guishu = guishu;
				AliveCount++;
				if (jishu < 2)
				{
					jishu++;
					GameObject fei = GameObject.Instantiate(shibin[UnitTypeIndex + 2],
						new Vector3(transform.position.x + Random.Range(-50f, 50f), 0,
						transform.position.z + Random.Range(-50f, 50f)), zaodian[Random.Range(0, zaodian.Length)].rotation);
					fei.SetActive(true);
					fei.transform.GetChild(0).GetComponent<feixing>().guishu = guishu;
					fei.transform.GetChild(0).GetComponent<feixing>().mubiao = transform;
				}
				if (tankshu < 4)
				{
					spwan[tankshu].GetComponent<Spawner>().Spawn(guishu, UnitTypeIndex + 4);
					tankshu++;
				}

			}
			else if (AliveCount == shangxian)
			{
				// If AliveCount is above shangxian, neither branch runs and the loop just counts
				// out.
				break;

			}

		}
		yield return new WaitForSeconds(5);

		//缺口
		zaoa = shangxian - AliveCount;
		// For example, with shangxian 10 and AliveCount 7 the next round gets 3. Each round
		// schedules the next, so rounds keep repeating.
		StartCoroutine(zaobinba(Random.Range(10f, 15f), zaoa));


	}

	//画出生成区域
	void OnDrawGizmos()
	{
		for (int i = 0; i < zaodian.Length; i++)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(zaodian[i].position, 0.2f);
			// The wire cube uses localScale, the same box the spawn offsets come from.
			Gizmos.DrawWireCube(zaodian[i].position, zaodian[i].localScale);
		}



	}

	private Vector3 DetectGround(Vector3 position)
	{
		RaycastHit hitInfo;

		// Casts straight down with no distance limit. A miss returns the input position unchanged.
		if (Physics.Raycast(position, -Vector3.up, out hitInfo, float.MaxValue))
		{
			return hitInfo.point + Offset;

		}


		return position;




	}



}
