// Stand-in for the Unity engine (no part of the game): the UI components the scripts use.
// Nothing is drawn; texts, colours and fades are kept for the host to read.
using System;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        [NonSerialized] internal float alpha = 1, fromAlpha = 1, toAlpha = 1, fadeStart, fadeTime;
        [NonSerialized] internal bool unscaled;

        // The alpha of a running CrossFadeAlpha, at this moment.
        public float GetAlpha()
        {
            float now = unscaled ? Time.realtimeSinceStartup : Time.time;
            float t = fadeTime <= 0 ? 1 : Mathf.Clamp01((now - fadeStart) / fadeTime);
            return Mathf.Lerp(fromAlpha, toAlpha, t);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer r = canvasRenderer;
            float from = r.GetAlpha();
            r.unscaled = ignoreTimeScale;
            r.fromAlpha = from;
            r.toAlpha = alpha;
            r.fadeStart = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
            r.fadeTime = duration;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
