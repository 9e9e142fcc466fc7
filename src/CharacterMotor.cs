using UnityEngine;

/// <summary>
/// A soldier's motor; only switched off when the soldier dies.
/// </summary>
public class CharacterMotor : MonoBehaviour
{
}
