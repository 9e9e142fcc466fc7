using UnityEngine;


namespace SolvoVik{
	/// <summary>
	/// A remote charge: Active() sets it off where it stands.
	/// </summary>
	public class Damage : MonoBehaviour{
		public GameObject Effect;
		public float Radius = 10f;
		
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
