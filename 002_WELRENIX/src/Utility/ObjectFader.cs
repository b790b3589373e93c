//  //////////////////////////////////////////////
//  ObjectFader.cs    
//  Created: 6/25/2013
//  Description: Base class for object faders.
//  //////////////////////////////////////////////



using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Base fader: subclasses supply Alpha and this class animates it over time with a coroutine.
    /// </summary>
    public abstract class ObjectFader : WelrenixBase, IFader
    {
        public delegate void FaderDelegate(IFader fader);

        public FaderDelegate FadeStarted;
        public FaderDelegate FadeEnded;
        
        /// <summary>
        /// Stays true from the moment a fade is requested, through any delay, until FadeEnded
        /// fires.
        /// </summary>
        public bool Fading { get; private set; }
        private float TargetAlpha { get; set; }

        public abstract float Alpha { get; set; }

        #region Fading
        #region Fade In
        /// <summary>
        /// Fades in the fader object.
        /// </summary>
        /// <param name="duration">The duration.</param>
        public void FadeIn(float duration)
        {
            FadeIn(duration, 0);
        }

        /// <summary>
        /// Fades in the fader object with a specified delay.
        /// </summary>
        /// <param name="duration">The duration.</param>
        public void FadeIn(float duration, float delay)
        {
            FadeTo(1f, duration, delay);
        }
        #endregion

        #region Fade Out
        /// <summary>
        /// Fades out the fader object.
        /// </summary>
        /// <param name="duration">The duration.</param>
        public void FadeOut(float duration)
        {
            FadeOut(duration, 0);
        }

        /// <summary>
        /// Fades out the fader object with a specified delay.
        /// </summary>
        /// <param name="duration">The duration.</param>
        public void FadeOut(float duration, float delay)
        {
            FadeTo(0f, duration, delay);
        }
        #endregion

        #region Fade From/To
        /// <summary>
        /// Fades from a specified alpha to a target alpha.
        /// </summary>
        /// <param name="startAlpha">The start alpha.</param>
        /// <param name="targetAlpha">The target alpha.</param>
        /// <param name="duration">The duration.</param>
        public void Fade(float startAlpha, float targetAlpha, float duration)
        {
            Fade(startAlpha, targetAlpha, duration, 0);
        }

        /// <summary>
        /// Fades to a target alpha.
        /// </summary>
        /// <param name="targetAlpha">The target alpha.</param>
        /// <param name="duration">The duration.</param>
        public void FadeTo(float targetAlpha, float duration)
        {
            FadeTo(targetAlpha, duration, 0);
        }

        /// <summary>
        /// Fades to a target alpha with a specified delay.
        /// </summary>
        /// <param name="targetAlpha">The target alpha.</param>
        /// <param name="duration">The duration.</param>
        /// <param name="delay">The delay.</param>
        public void FadeTo(float targetAlpha, float duration, float delay)
        {
            // A negative duration is read as seconds per whole alpha unit: for example, -2 when
            // going from 0.25 to 1 gives 1.5 seconds.
            if(duration < 0)
                duration = Mathf.Abs((Alpha - targetAlpha) * duration);
            Fade(Alpha, targetAlpha, duration, delay);
        }
        #endregion

        /// <summary>
        /// Fades from a start alpha to a target alpha at a specified speed.
        /// </summary>
        /// <param name="startAlpha">The start alpha.</param>
        /// <param name="targetAlpha">The target alpha.</param>
        /// <param name="duration">The duration.</param>
        public void Fade(float startAlpha, float targetAlpha, float duration, float delay)
        {
            //first clamp the start alpha and target alpha

            startAlpha = Mathf.Clamp(startAlpha, 0f, 1f);
            targetAlpha = Mathf.Clamp(targetAlpha, 0f, 1f);

            // Starting a fade cancels any fade already running on this component without raising
            // its FadeEnded.
            StopAllCoroutines();
            StartCoroutine(FadeRoutine(startAlpha, targetAlpha, duration, delay));
        }

        /// <summary>
        /// Skips the current fade.
        /// </summary>
        public void SkipFade()
        {
            if(Fading)
            {
                // Jumps straight to the end and still raises FadeEnded, so listeners behave as if
                // the fade had finished.
                StopAllCoroutines();
                Alpha = TargetAlpha;

                if(FadeEnded != null)
                    FadeEnded(this);

                Fading = false;
            }
        }

        /// <summary>
        /// Performs the fade routine.
        /// </summary>
        /// <param name="startAlpha">The start alpha.</param>
        /// <param name="targetAlpha">The target alpha.</param>
        /// <param name="duration">The duration.</param>
        /// <returns></returns>
        private IEnumerator FadeRoutine(float startAlpha, float targetAlpha, float duration, float delay)
        {
            TargetAlpha = targetAlpha;
            Fading = true;

            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }

            if(FadeStarted != null)
            {
                FadeStarted(this);
            }
            
            // A zero duration would divide by zero in the lerp, so the target is set at once.
            if(duration == 0)
            {
                Alpha = targetAlpha; 
            }
            else
            {
                float startTime = Time.time;
                Alpha = startAlpha;

                // The loop ends when Alpha reads back the target, or once the lerp factor reaches 1
                // after duration seconds, as the lerp result may differ from the target by rounding.
                float factor = 0f;
                while(Alpha != targetAlpha && factor < 1f)
                {
                    factor = (Time.time - startTime) / duration;
                    Alpha = Mathf.Lerp(startAlpha, targetAlpha, factor);
                    yield return null;
                }
            }

            if(FadeEnded != null)
            {
                FadeEnded(this);
            }

            Fading = false;
        }
        #endregion
    }
}
