// Stand-in for the Unity engine's UI: texts, images with their alpha fades, buttons and sprites.
// Nothing is drawn; the values are kept so that they can be read.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class RectTransform : Component { }

    public class CanvasRenderer
    {
        float from = 1f, to = 1f, start, duration;
        bool unscaled;
        float Now { get { return unscaled ? Time.unscaledTime : Time.time; } }
        public void SetAlpha(float alpha) { from = to = alpha; duration = 0f; }
        public float GetAlpha() { return duration <= 0f ? to : from + (to - from) * Math.Clamp((Now - start) / duration, 0f, 1f); }
        internal void CrossFade(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha(); to = alpha; unscaled = ignoreTimeScale; start = Now; duration = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Color color = Color.white;
        public Sprite sprite;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.CrossFade(alpha, duration, ignoreTimeScale); }
    }

    public class Button : Behaviour { public bool interactable = true; }
}
