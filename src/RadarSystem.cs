using UnityEngine;

/// <summary>
/// Radar centred on Player: while enabled, draws EnemyMark once for each enemy unit and PlayerMark
/// for each active craft in wenzhiPlayer, at its ground offset from Player (x, z) turned back by
/// the radar's own yaw, times Scale, around Position on screen. GUI y runs down, so z is flipped
/// and what lies ahead of the view is up.
/// </summary>
public class RadarSystem : MonoBehaviour
{
    public GameObject Player;
    public GameObject[] wenzhiPlayer = new GameObject[0];
    public float Scale = 1f;
    public Texture2D EnemyMark;
    public Texture2D PlayerMark;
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
                Mark(enemies[i], EnemyMark);
            }
        }
        for (int i = 0; i < wenzhiPlayer.Length; i++)
        {
            if (wenzhiPlayer[i] != null && wenzhiPlayer[i].activeInHierarchy)
            {
                Mark(wenzhiPlayer[i], PlayerMark);
            }
        }
    }

    void Mark(GameObject unit, Texture2D mark)
    {
        Vector3 offset = Quaternion.Euler(0, -transform.eulerAngles.y, 0) * (unit.transform.position - Player.transform.position);
        float x = Position.x + offset.x * Scale;
        float y = Position.y - offset.z * Scale;
        GUI.DrawTexture(new Rect(x - MarkSize / 2, y - MarkSize / 2, MarkSize, MarkSize), mark);
    }
}
