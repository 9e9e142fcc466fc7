using UnityEngine;

/// <summary>
/// Radar centred on Player: while enabled, draws EnemyMark once for each enemy unit at its ground
/// offset from Player (x, z) times Scale, around Position on screen. GUI y runs down, so z is
/// flipped and ahead (+z) is up.
/// </summary>
public class RadarSystem : MonoBehaviour
{
    public GameObject Player;
    public GameObject[] wenzhiPlayer = new GameObject[0];
    public float Scale = 1f;
    public Texture2D EnemyMark;
    public Vector2 Position = new Vector2(100, 100);
    public float MarkSize = 6f;

    private static readonly string[] enemyTags = { "youjun", "youfei", "youtank", "youqian" };

    void OnGUI()
    {
        if (Player == null || EnemyMark == null)
        {
            return;
        }
        foreach (string enemyTag in enemyTags)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag(enemyTag);
            for (int i = 0; i < enemies.Length; i++)
            {
                float x = Position.x + (enemies[i].transform.position.x - Player.transform.position.x) * Scale;
                float y = Position.y - (enemies[i].transform.position.z - Player.transform.position.z) * Scale;
                GUI.DrawTexture(new Rect(x - MarkSize / 2, y - MarkSize / 2, MarkSize, MarkSize), EnemyMark);
            }
        }
    }
}
