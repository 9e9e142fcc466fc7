using UnityEngine;


namespace SolvoVik{
	/// <summary>
	/// The shared pool's type (WeaponSystem.Pool); nothing calls into it.
	/// </summary>
	public class ObjectPoolManager : MonoBehaviour{
	}
}
