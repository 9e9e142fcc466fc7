using UnityEngine;

/// <summary>
/// While Target is set, keeps this object Distance behind and Height above it, looking at it.
/// </summary>
public class TankCamera : MonoBehaviour
{
    public GameObject Target;
    public float Distance = 10f;
    public float Height = 5f;

    void LateUpdate()
    {
        if (Target == null)
        {
            return;
        }
        transform.position = Target.transform.position - Target.transform.forward * Distance + Vector3.up * Height;
        transform.LookAt(Target.transform.position);
    }
}
