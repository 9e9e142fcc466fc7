using UnityEngine;

namespace AirStrikeKit
{
    /// <summary>
    /// Base of the cockpit indicators: the switches and crosshair they draw with, and the markers
    /// over enemy units.
    /// </summary>
    public class Indicator : MonoBehaviour
    {
        public bool Show = true;
        public NavMode Mode;
        public Texture2D Crosshair_in;
        public Vector2 CrosshairOffset;
        public Texture2D NavTexture;

        private static readonly string[] enemyTags = { "youjun", "youfei", "youtank", "youqian" };

        /// <summary>
        /// Draws NavTexture centred on each enemy unit in front of Camera.main (screen z above 0).
        /// Screen y runs up and GUI y runs down, so y is flipped.
        /// </summary>
        public void DrawNavEnemy()
        {
            if (NavTexture == null || Camera.main == null)
            {
                return;
            }

            foreach (string enemyTag in enemyTags)
            {
                foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(enemyTag))
                {
                    Vector3 point = Camera.main.WorldToScreenPoint(enemy.transform.position);
                    if (point.z > 0)
                    {
                        GUI.DrawTexture(new Rect(point.x - NavTexture.width / 2, Screen.height - point.y - NavTexture.height / 2, NavTexture.width, NavTexture.height), NavTexture);
                    }
                }
            }
        }
    }
}
