using UnityEngine;

/// <summary>
/// A tank's death handling; only switched off while the player drives the tank.
/// </summary>
public class TankIsDead : MonoBehaviour
{
}
