/*
 * Drives one enemy unit whose kind is set by paozhong: 0 is a tank patrolling the waypoints, 1 a
 * ship and 2 a submarine that travel to waypoint 1 and fire on a timer. Every shot cuts the xue
 * object's life by 5 to 9 after a delay, and Die records the kill, shows a message and spawns an
 * explosion.
 */
using UnityEngine;
using System.Collections;

public class xintank : MonoBehaviour {
	public	int	life=100;			//生命值
	public	int	speed=1;				//速度
	public	Vector3[]	waypoints;				//点 1起点 2终点
	public	float	juli=1f;					//距离
	private	bool	huan;					//换板
	public	GameObject[]	exploio;			//1爆炸 2水花
	private	bool	daoda=true;				//开板
	private	int	juben;					//剧本
	/// <summary>
	/// Index of the waypoint being driven to; wei indexes the segment's start point, and together
	/// they set the tank's heading.
	/// </summary>
	private	int	duiwei=1;					//对位
	private string[] zhong=new string[5];
	private string[] ying =new string[5];
	private bool daoda1;
	public TankTrackAnimation trackAnimation; 
	private int wei=0;
	public	int	paozhong;				//炮种 0主炮1导弹2深水
	private	bool	death;					//死亡
	// Use this for initialization
	void Start () {
		
		zhong[0]="指挥官";
		zhong[1]="突击队";
		zhong[2]="敢死队";
		zhong[3]="爆破手";
		zhong[4]="狙击手";
		
		ying[0]="Leader";
		ying[1]="shock";
		ying[2]="Brave";
		ying[3]="Blaster";
		ying[4]="aim";
	}
	

	
	/// <summary>
	/// Only a tank uses this: it fires slot 0 one second after reaching waypoint 1, and daoda turns
	/// true again one second later so patrolling resumes.
	/// </summary>
	IEnumerator	kaipao(){					//第一波攻击
		yield	return	new	WaitForSeconds(1f);
		if(paozhong==0){
			GetComponent<SolvoVik.WeaponController>().LaunchWeapon(0);		
			StartCoroutine(shanhai(3f));
		}
		yield	return	new	WaitForSeconds(1f);
		daoda=true;
	}
	
	/// <summary>
	/// Fires, then restarts itself every four seconds; ships pick a random slot 0 to 8, submarines
	/// use slot 0.
	/// </summary>
	IEnumerator	kaipao2(){					//持续攻击
		if(death)yield	break;
		if(paozhong==1){
			GetComponent<SolvoVik.WeaponController>().LaunchWeapon(Random.Range(0,9));		//武器系统
		}
		else if(paozhong==2){
			GetComponent<SolvoVik.WeaponController>().LaunchWeapon(0);		//武器系统
		}
		StartCoroutine(shanhai(4f));
		yield	return	new	WaitForSeconds(4f);
		StartCoroutine(kaipao2());
	}
	
	public void Die(){
		
		if(paozhong==0){
			// The counter slot is shifted by dangqian plus 5 for tanks, 15 for ships and 20 for
			// submarines; dangqian also indexes the five name entries.
			GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian+5]++;
			// Language 0 gives the Chinese names, 1 the English; any other value leaves the text
			// as it was.
			if(PlayerPrefs.GetInt("language")==0){
			GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉坦克。";
			}else if(PlayerPrefs.GetInt("language")==1){
				GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill tank.";
			}
		GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>()));
		}
		else if(paozhong==1){
			GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian+15]++;
			if(PlayerPrefs.GetInt("language")==0){
			GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉战舰。";
			}else if(PlayerPrefs.GetInt("language")==1){
				GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill ship.";
			}
			GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>()));
		}
		else if(paozhong==2){
			GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian+20]++;
			if(PlayerPrefs.GetInt("language")==0){
			GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉潜艇。";
			}else if(PlayerPrefs.GetInt("language")==1){
				GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill submarine.";
			}
		GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<UnityEngine.UI.Text>()));
		}
		
		// Set before the object is destroyed, so Update and kaipao2 do nothing more.
		death=true;
		GameObject	fj=Instantiate(exploio[0],transform.position,	transform.rotation);	//爆炸特效
		fj.SetActive(true);
		Destroy(fj,3f);		//摧毁
		Destroy(gameObject);
	}
	
	IEnumerator	shanhai(float	delay){
		yield	return	new	WaitForSeconds(delay);
		GameObject.Find("xue").GetComponent<geise>().life-=Random.Range(5,10);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale==0)
			return;
		
		if(death)
			return;
		
		if(life<=0){
			Die();	//死亡
			return;
		}
		if(life<=80&&paozhong==0){
			exploio[1].SetActive(true);
		}

		if(paozhong==0){
			if(daoda){
				GetComponent<Rigidbody>().velocity =(waypoints[duiwei]-waypoints[wei]).normalized;
	trackAnimation.MoveTrack(trackAnimation.UVDirection);
				// Reaching a point advances wei and picks the next target, looping 0 to 1 to 2 to
				// 1 to 0: first arrival at 1 gives wei 1, target 2; at 2, wei 2, target 1; at 1
				// again, wei 3, target 0, and daoda1 then resets wei to 1; at 0, wei and duiwei
				// return to 0 and 1.
				if(Vector3.Distance(transform.position, waypoints[duiwei])<0.3f){
					daoda=false;
					daoda1=true;
					wei++;
				
					if(duiwei==1){		//开板
						StartCoroutine(kaipao());
					}else{
						daoda=true;
					}
					if(duiwei==0){
						wei=0;
						duiwei=1;
					}else if(wei==1){	//换板
						duiwei=2;
					}else if(wei==2){	//换板
						duiwei=1;
					}else if(wei>2){	//换板
						duiwei=0;
					}
				}
			}else if(daoda1){
				if(wei>2){
					wei=1;
				}
				daoda1=false;
			}
		}else if(paozhong==1){
			if(Vector3.Distance(transform.position, waypoints[1])>juli){
				GetComponent<Rigidbody>().velocity =(waypoints[1]-waypoints[0]).normalized*speed;
			}else if(!daoda1){
				// Ship and submarine stop once within juli of waypoint 1, become kinematic and
				// start kaipao2 once, guarded by daoda1.
				GetComponent<Rigidbody>().isKinematic=true;
				StartCoroutine(kaipao2());	//开始战斗
				daoda1=true;
			}else if(daoda1){
				
				// After that, a ship also launches a random weapon slot every frame.
				GetComponent<SolvoVik.WeaponController>().LaunchWeapon(Random.Range(0,9));		//武器系统
			}
		}else if(paozhong==2){
			if(Vector3.Distance(transform.position, waypoints[1])>juli){
				GetComponent<Rigidbody>().velocity =(waypoints[1]-waypoints[0]).normalized*speed;
			}else if(!daoda1){
				GetComponent<Rigidbody>().isKinematic=true;
				StartCoroutine(kaipao2());	//开始战斗
				daoda1=true;
			}
		}
	}
}
