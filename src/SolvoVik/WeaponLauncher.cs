using UnityEngine;
using UnityEngine.UI;


namespace SolvoVik{
	/// <summary>
	/// One weapon: fires Projectile from where it stands along its forward, at most once every
	/// FireInterval seconds and while Ammo lasts.
	/// </summary>
	public class WeaponLauncher : MonoBehaviour{
		public GameObject Projectile;
		public float Speed = 50f;
		public float FireInterval = 0.5f;
		public int Ammo = 100;
		public Text aa;
		
		private float nextFireTime;
		
		/// <summary>
		/// Creates the projectile at this launcher, active, with velocity Speed along the launcher's
		/// forward if it has a Rigidbody; aa, when set, then shows the ammunition left.
		/// </summary>
		public void Shoot(){
			if(Projectile == null || Ammo <= 0 || Time.time < nextFireTime){
				return;
			}
			nextFireTime = Time.time + FireInterval;
			Ammo--;
			GameObject projectile = Instantiate(Projectile, transform.position, transform.rotation);
			projectile.SetActive(true);
			Rigidbody body = projectile.GetComponent<Rigidbody>();
			if(body != null){
				body.velocity = transform.forward * Speed;
			}
			if(aa != null){
				aa.text = Ammo.ToString();
			}
		}
		
	}
}
