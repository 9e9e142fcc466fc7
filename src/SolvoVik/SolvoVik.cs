/*
 * Holds a damage amount with its owning object, plus a shared static pool.
 */
using UnityEngine;


namespace SolvoVik{
	public struct DamagePack{
		public int Damage;
		public GameObject Owner;
	}

	public static class WeaponSystem{
		
		public static ObjectPoolManager Pool;
		
	}
}
