using WELRENIX.GameData;
using UnityEngine;

namespace WELRENIX.PostProcess
{
    /// <summary>
    /// A multipurpose screen overlay that fades from a specified color to another one (Or itself).
    /// </summary>
    public class FadeToColor : IEffect
    {
        float m_fadeStartTime;

        /// <summary> Time fading will last (in seconds) </summary>
        public float FadeDuration { get; set; }

        /// <summary>
        /// The starting alpha value of the fade color to use.
        /// </summary>
        public float StartAlpha { get; set; }

        /// <summary>
        /// The target alpha of the fade color to use.
        /// </summary>
        public float TargetAlpha { get; set; }

        /// <summary> The color to use for the fade </summary>
        public Color FadeColor { get; set; }

        /// <summary> Returns whether the fade has completed or not. </summary>
        public bool isDone { get; private set; }

        public FadeToColor(Color color, float startAlpha, float targetAlpha, float duration = 1.0f)
        {
            FadeDuration = duration;
            FadeColor = color;
            StartAlpha = startAlpha;
            TargetAlpha = targetAlpha;
        }
        
        /// <summary>
        /// Called when the transition is first activated
        /// </summary>
        public virtual void Activate()
        {
            // Update measures elapsed time from this moment.
            m_fadeStartTime = Time.time;

            // An overlay left by an earlier fade is reused as is, and its alpha is set from the
            // next Update.
            if (!ScreenTexture.Instance.isReady)
            {
                ScreenTexture.Instance.CreateTexture(FadeColor);
                // Only the alpha is driven, and rgb is taken from the current GUI.color.
                ScreenTexture.Instance.CurrentColor = new Color(UnityEngine.GUI.color.r, UnityEngine.GUI.color.g, UnityEngine.GUI.color.b, StartAlpha);
                ScreenTexture.Instance.Draw = true;
            }
        }

        /// <summary>
        /// Updates the fade. Called on Update.
        /// </summary>
        public void Update()
        {
            // Mathf.Lerp clamps t to 0..1. With start 0, target 1 and duration 2, alpha is 0.25
            // after 0.5 s and exactly 1 once 2 s have passed.
            float currentAlpha = Mathf.Lerp(StartAlpha, TargetAlpha, (Time.time - m_fadeStartTime) / FadeDuration);

            ScreenTexture.Instance.CurrentColor = new Color(UnityEngine.GUI.color.r, UnityEngine.GUI.color.g, UnityEngine.GUI.color.b, currentAlpha);
            // Exact equality is reached because of the clamp once the duration has elapsed.
            if (currentAlpha == TargetAlpha)
            {
                isDone = true;
            }
        }

        /// <summary>
        /// Deactivates the transition
        /// </summary>
        public virtual void Deactivate()
        {
            if (ScreenTexture.Instance.isReady)
            {
                ScreenTexture.Instance.Draw = false;
                ScreenTexture.Instance.DestroyTexture();
            }
        }
    }

    /// <summary>
    /// Starts fully opaque black and clears to transparent.
    /// </summary>
    public class FadeFromBlack : FadeToColor
    {
        public FadeFromBlack(float duration = 1.0f)
            : base(Color.black, 1.0f, 0.0f, duration)
        {

        }
    }

    public class FadeToBlack : FadeToColor
    {
        public FadeToBlack(float duration = 1.0f)
            : base(Color.black, 0.0f, 1.0f, duration)
        {

        }

        /// <summary>
        /// The black overlay is left drawn so the screen stays covered. A later fade reuses it, and
        /// its Deactivate removes it.
        /// </summary>
        public override void Deactivate()
        {
            // Do not handle screen texture deactivation
        }
    }
}
