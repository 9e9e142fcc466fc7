using UnityEngine;


namespace SolvoVik{
	/// <summary>
	/// A unit's weapons, fired by their slot in WeaponLists.
	/// </summary>
	public class WeaponController : MonoBehaviour{
		public WeaponLauncher[] WeaponLists = new WeaponLauncher[0];
		
		/// <summary>
		/// Fires the launcher in slot index. Does nothing while this controller is disabled (a dead
		/// plane turns it off) or when the slot is missing or empty.
		/// </summary>
		public void LaunchWeapon(int index){
			if(!enabled || index < 0 || index >= WeaponLists.Length || WeaponLists[index] == null){
				return;
			}
			WeaponLists[index].Shoot();
		}
		
	}
}
