using UnityEngine;

/// <summary>
/// A drivable tank: its gun (the tank camera's target) and whether it is moving (a moving tank
/// kills soldiers it touches).
/// </summary>
public class Tank : MonoBehaviour
{
    public Transform MainGun;
    public bool yidongz;
}
