using UnityEngine;


namespace SolvoVik{
	/// <summary>
	/// A projectile: on contact it hands Amount to the unit it touched and is removed. A remote
	/// charge: Active() sets it off where it stands.
	/// </summary>
	public class Damage : MonoBehaviour{
		public GameObject Effect;
		public float Radius = 10f;
		public int Amount = 20;
		
		void OnCollisionEnter(Collision collision){
			Hit(collision.gameObject);
		}
		
		void OnTriggerEnter(Collider other){
			Hit(other.gameObject);
		}
		
		/// <summary>
		/// An xintank loses Amount life (its Update calls Die() at 0); a dejunai (on the touched
		/// object or its model below), a PatrolPlane and a luanjunkong die through their own
		/// receivers. The projectile is removed whatever it touched.
		/// </summary>
		void Hit(GameObject target){
			xintank tank = target.GetComponent<xintank>();
			if(tank != null){
				tank.life -= Amount;
			}
			dejunai soldier = target.GetComponentInChildren<dejunai>();
			if(soldier != null){
				soldier.jieshou1();
			}
			PatrolPlane plane = target.GetComponent<PatrolPlane>();
			if(plane != null){
				plane.Die();
			}
			luanjunkong bing = target.GetComponent<luanjunkong>();
			if(bing != null){
				bing.siwei();
			}
			Destroy(gameObject);
		}
		
		/// <summary>
		/// Shows Effect here, takes all life from every enemy tank (tag "youtank") with an xintank
		/// within Radius, so it dies (Die()) once in its next Update, and removes the charge.
		/// </summary>
		public void Active(){
			if(Effect != null){
				GameObject effect = Instantiate(Effect, transform.position, transform.rotation);
				effect.SetActive(true);
			}
			GameObject[] tanks = GameObject.FindGameObjectsWithTag("youtank");
			for(int i = 0; i < tanks.Length; i++){
				xintank tank = tanks[i].GetComponent<xintank>();
				if(tank != null && Vector3.Distance(tanks[i].transform.position, transform.position) <= Radius){
					tank.life = 0;
				}
			}
			Destroy(gameObject);
		}
		
	}
}
