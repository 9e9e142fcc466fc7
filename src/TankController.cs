using UnityEngine;

/// <summary>
/// The tank the view on this object controls; null while none is taken.
/// </summary>
public class TankController : MonoBehaviour
{
    public Tank TargetTank;
}
