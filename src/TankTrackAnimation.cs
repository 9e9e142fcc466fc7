using UnityEngine;

/// <summary>
/// Scrolls the track texture of this object's Renderer.
/// </summary>
public class TankTrackAnimation : MonoBehaviour
{
    public Vector2 UVDirection;

    public void MoveTrack(Vector2 dir)
    {
        Material material = GetComponent<Renderer>().material;
        material.mainTextureOffset = material.mainTextureOffset + dir * Time.deltaTime;
    }
}
