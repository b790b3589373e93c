using UnityEngine;
using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// An interface to be used with objects that want to have a fade effect.
    /// </summary>
    public interface IFader : IWelrenixObject
    {
        /// <summary>
        /// Setting Alpha applies instantly; the Fade methods animate it over a duration, optionally
        /// after a delay.
        /// </summary>
        float Alpha { get; set; }

        void FadeIn(float duration);
        void FadeIn(float duration, float delay);

        void FadeOut(float duration);
        void FadeOut(float duraiton, float delay);

        /// <summary>
        /// Starts from startAlpha, whereas FadeTo starts from the current Alpha.
        /// </summary>
        void Fade(float startAlpha, float targetAlpha, float duation);
        void FadeTo(float targetAlpha, float duration);
        void FadeTo(float targetAlpha, float duration, float delay);
        void Fade(float startAlpha, float targetAlpha, float duration, float delay);
    }
}
