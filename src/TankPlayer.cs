using UnityEngine;

/// <summary>
/// While enabled, the player drives this object's Tank: "Vertical" moves it along its forward,
/// "Horizontal" turns it about y.
/// </summary>
public class TankPlayer : MonoBehaviour
{
    public float Speed = 5f;
    public float TurnSpeed = 60f;

    void Update()
    {
        float vertical = Input.GetAxis("Vertical");
        transform.Translate(0, 0, vertical * Speed * Time.deltaTime);
        transform.Rotate(0, Input.GetAxis("Horizontal") * TurnSpeed * Time.deltaTime, 0);
        GetComponent<Tank>().yidongz = vertical != 0;
    }

    /// <summary>
    /// A tank handed back stops, so it no longer counts as moving.
    /// </summary>
    void OnDisable()
    {
        if (GetComponent<Tank>() != null)
        {
            GetComponent<Tank>().yidongz = false;
        }
    }
}
