using UnityEngine;

/// <summary>
/// A tank's own control; only switched off while the player drives the tank.
/// </summary>
public class TankAI : MonoBehaviour
{
}
