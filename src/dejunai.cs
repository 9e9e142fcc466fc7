/*
 * Drives a NavMesh soldier through one of three modes and handles its two ways of being killed. In
 * Start, modes 1 and 3 walk the agent toward mubiao. Each frame, Update fires a volley at
 * TargetObject once the soldier is within one unit of mubiao. Mode 2 only sinks the object
 * downward. jieshou1 and jieshou are the two kill paths. Each one bumps the shared kill counter on
 * the "shiyong" object and may post a localized message to the "qinbao" text. Both set death, so
 * every later call to either method, and every later Update, does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dejunai : MonoBehaviour {

/// <summary>
/// Mode selects behaviour: 1 and 3 are walking soldiers (3 plays crouch-named clips), 2 is the
/// sinking object whose mubiao is another dejunai.
/// </summary>
public UnityEngine.AI.NavMeshAgent Agent;
public Transform mubiao;
public bool death = false;
public int Mode = 0;
public bool CanAttack = false;
public GameObject TargetObject;
/// <summary>
/// shanshan needs at least four entries. Indexes 0 and 1 are volley flashes and 2 is the prefab
/// spawned by jieshou. Index 3 is activated on death, and jieshou1 in mode 2 activates index 0.
/// </summary>
public GameObject[] shanshan;
public Transform diren;
int min = 0;
/// <summary>
/// Indexes 0 to 3 are death sounds and index 4 is the shot sound, so at least five clips are
/// needed.
/// </summary>
public AudioClip[] DeathSounds;
/// <summary>
/// zhong and ying are indexed by shiyong.dangqian, so dangqian must stay in 0..4.
/// </summary>
string[] zhong = new string[5];
string[] ying = new string[5];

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
	if (Mode==1) {
	Agent.SetDestination(mubiao.position);
	}else if (Mode==3){
	Agent.SetDestination(mubiao.position);
	GetComponent<Animator>().Play("dunzou");
	}
	}
/// <summary>
/// The slower death path plays an animation, strips tags and colliders so the unit can no longer be
/// targeted or hit, and destroys the object after 3 seconds.
/// </summary>
public void jieshou1(){
	if (death==true) {
	return;	
	}
	if (Mode==1) {

		GetComponent<Animator>().Play("Death");
		transform.tag="Untagged";
		transform.parent.tag="Untagged";
		GetComponent<SphereCollider>().enabled=false;
		transform.parent.GetComponent<CapsuleCollider>().enabled=false;
		Agent.Stop();
		// Random.Range with int arguments excludes the upper bound, so only DeathSounds[0] to [3]
		// are chosen.
		GetComponent<AudioSource>().PlayOneShot(DeathSounds[Random.Range(0,4)]);
GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+=1;
// The message only changes while the text is white. For language values other than 0 and 1 the
// text stays as it is, but shah is still started.
if (GameObject.Find("qinbao").GetComponent<Text>().color==Color.white) {
	if (PlayerPrefs.GetInt("language")==0) {
	GameObject.Find("qinbao").GetComponent<Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉士兵。";
	}else if (PlayerPrefs.GetInt("language")==1) {
	GameObject.Find("qinbao").GetComponent<Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill soldier.";
	}
	GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
	}
	shanshan[3].SetActive(true);
		Destroy(transform.parent.gameObject,3);
	}
	else if (Mode==2) {
		mubiao.GetComponent<Animator>().Play("Death_02");
		transform.tag="Untagged";
		mubiao.tag="Untagged";
		mubiao.GetComponent<SphereCollider>().enabled=false;
		transform.GetComponent<CapsuleCollider>().enabled=false;
		mubiao.GetComponent<dejunai>().Agent.Stop(); 
		GetComponent<AudioSource>().PlayOneShot(DeathSounds[Random.Range(0,4)]);
GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+=1;
if (GameObject.Find("qinbao").GetComponent<Text>().color==Color.white) {
	if (PlayerPrefs.GetInt("language")==0) {
	GameObject.Find("qinbao").GetComponent<Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉士兵。";
	}else if (PlayerPrefs.GetInt("language")==1) {
	GameObject.Find("qinbao").GetComponent<Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill soldier.";
	}
	GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
	} 
		mubiao.GetComponent<dejunai>().death=true;
		shanshan[0].SetActive(true);
		Destroy(transform.gameObject,3);
	}else if (Mode==3) {

		GetComponent<Animator>().Play("Death");
		transform.tag="Untagged";
		transform.parent.tag="Untagged";
		GetComponent<SphereCollider>().enabled=false;
		transform.parent.GetComponent<CapsuleCollider>().enabled=false;
		Agent.Stop();
		GetComponent<AudioSource>().PlayOneShot(DeathSounds[Random.Range(0,4)]);
GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+=1;
if (GameObject.Find("qinbao").GetComponent<Text>().color==Color.white) {
	if (PlayerPrefs.GetInt("language")==0) {
	GameObject.Find("qinbao").GetComponent<Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉士兵。";
	}else if (PlayerPrefs.GetInt("language")==1) {
	GameObject.Find("qinbao").GetComponent<Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill soldier.";
	}
	GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
	} 
	shanshan[3].SetActive(true);
		Destroy(transform.parent.gameObject,3);		
		}
		// This is set for every mode, including modes that match no branch, so any later call to
		// either method returns at once.
		death=true;
		}
		/// <summary>
		/// The instant kill path spawns a copy of shanshan[2] for 3 seconds and destroys the parent
		/// immediately. In mode 2 it only sets death.
		/// </summary>
		public void jieshou(){
		if (death==true) {
		return;	
		}
		if (Mode==1) {
		GameObject effect=Instantiate(shanshan[2],transform.position,transform.rotation);
		Destroy(effect,3);
GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+=1;
if (GameObject.Find("qinbao").GetComponent<Text>().color==Color.white) {
	if (PlayerPrefs.GetInt("language")==0) {
	GameObject.Find("qinbao").GetComponent<Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉士兵。";
	}else if (PlayerPrefs.GetInt("language")==1) {
	GameObject.Find("qinbao").GetComponent<Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill soldier.";
	} 
	GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
	}
		effect.SetActive(true);
		Destroy(transform.parent.gameObject);
		}else if (Mode==3) {
		GameObject effect=Instantiate(shanshan[2],transform.position,transform.rotation);
		Destroy(effect,3);
GameObject.Find("shiyong").GetComponent<shiyong>().KillCounts[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+=1;
if (GameObject.Find("qinbao").GetComponent<Text>().color==Color.white) {
	if (PlayerPrefs.GetInt("language")==0) {
	GameObject.Find("qinbao").GetComponent<Text>().text=zhong[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+"干掉士兵。";
	}else if (PlayerPrefs.GetInt("language")==1) {
	GameObject.Find("qinbao").GetComponent<Text>().text=ying[GameObject.Find("shiyong").GetComponent<shiyong>().dangqian]+" kill soldier.";
	} 
	GameObject.Find("juben").GetComponent<juben>().StartCoroutine(GameObject.Find("juben").GetComponent<juben>().shah(GameObject.Find("qinbao").GetComponent<Text>()));
	}
		effect.SetActive(true);
		Destroy(transform.parent.gameObject);
		}
		death=true;
		}
		 
		
		
		
		
	/// <summary>
	/// The flash shows for 0.1 s, then after another 0.5 s it re-arms attacking, so a volley can
	/// repeat about every 0.6 s.
	/// </summary>
	IEnumerator shunxiao(GameObject flash) {
		flash.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		flash.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		CanAttack = true; 
	}
	
	void Update () {
		// While the game is paused, no movement or firing happens.
		if (Time.timeScale==0) {
		return;	
		}
		if (death==true) {
		return;	
		}
		if (Mode==1) {
			if ((Vector3.Distance(transform.position,mubiao.position)<1)&&death==false) {
				GetComponent<Animator> ().Play ("Rifle_Idle");
				GetComponent<SphereCollider>().center=new Vector3(0.08f,1.6f,0.14f);
				Agent.Stop ();
				// Firing needs CanAttack, which starts false.
				if (CanAttack==true) {
					// The loop fires at i=0 and i=1, each shot taking one life from geise, then
					// sets CanAttack false so it breaks at i=2. Each volley therefore costs 2 life
					// and starts two shunxiao coroutines.
					for (int i=0; i<shanshan.Length; i++) {
						if (CanAttack==false) {
							break;
						} 
						StartCoroutine (shunxiao(shanshan[i]));
						GetComponent<AudioSource>().PlayOneShot(DeathSounds[4]);
						TargetObject.GetComponent<geise> ().life--;
						if (i == 1) {
							CanAttack = false;
						} 
					} 
				} 
			}
		} 
			else if (Mode == 2) { 
			// The object drops 0.01 units along its negative up axis every frame, so the speed
			// depends on the frame rate.
			transform.position+=(transform.up*-1)/100;
	} 
			else if (Mode == 3) { 
			// This follows the same volley rules as mode 1, with a crouch clip and a lower
			// collider centre.
			if ((Vector3.Distance(transform.position,mubiao.position)<1)&&death==false) {
				GetComponent<Animator> ().Play ("dunshe");
				GetComponent<SphereCollider>().center=new Vector3(0.1f,1,0.37f);
				Agent.Stop ();
				if (CanAttack==true) {
					for (int i=0; i<shanshan.Length; i++) {
						if (CanAttack==false) {
							break;
						} 
						StartCoroutine (shunxiao(shanshan[i]));
						GetComponent<AudioSource>().PlayOneShot(DeathSounds[4]);
						TargetObject.GetComponent<geise> ().life--;
						if (i == 1) {
							CanAttack = false;
						} 
					} 
				} 
			}
		}
	}
}
