/*
 * Draws a green cockpit head-up display with Unity's immediate-mode GUI while Show is set: a
 * centred crosshair, the enemy navigation marks, and a horizon line and pitch-ladder strip that
 * turn with the object's roll. The Third and None modes draw nothing here.
 */
using UnityEngine;

namespace AirStrikeKit
{
    public class ModernIndicator : Indicator
    {
        public Texture2D HlineTexture;
        public Texture2D HlineStepTexture;

        void OnGUI()
        {
            if (Show)
            {
                GUI.color = Color.green;
                switch (Mode)
                {
                    case NavMode.Cockpit:
                        if (Crosshair_in)
                            GUI.DrawTexture(new Rect(Screen.width / 2 - Crosshair_in.width / 2 + CrosshairOffset.x, Screen.height / 2 - Crosshair_in.height / 2 + CrosshairOffset.y, Crosshair_in.width, Crosshair_in.height), Crosshair_in);

                        DrawNavEnemy();

                        // The matrix is saved so that the roll rotation touches only the horizon
                        // textures and can be undone at the end.
                        Matrix4x4 gui = GUI.matrix;
                        // The ladder is a 400-pixel strip whose texture coordinates start at
                        // altitude times 0.01 and span 5 texture heights, so at y = 250 it starts
                        // 2.5 repeats in and scrolls as height changes.
                        GUIUtility.RotateAroundPivot(gameObject.transform.rotation.eulerAngles.z, new Vector2(Screen.width / 2, Screen.height / 2));

                        //Horizontal ling
                        if (HlineTexture)
                            GUI.DrawTexture(new Rect(Screen.width / 2 - HlineTexture.width / 2, Screen.height / 2 - HlineTexture.height / 2, HlineTexture.width, HlineTexture.height), HlineTexture);

                        //Horizontal Step
                        if (HlineStepTexture)
                            GUI.DrawTextureWithTexCoords(new Rect(Screen.width / 2 - HlineStepTexture.width / 2, Screen.height / 2 - 200, HlineStepTexture.width, 400), HlineStepTexture, new Rect(1, gameObject.transform.position.y * 0.01f, 1, 5));

                        // Restoring the matrix keeps any GUI drawn after this point from being
                        // rotated.
                        GUI.matrix = gui;
                        GUI.skin.label.alignment = TextAnchor.UpperLeft;
                        break;
                    case NavMode.Third:
                        break;
                    case NavMode.None:
                        break;
                }
            }
        }
    }
}
