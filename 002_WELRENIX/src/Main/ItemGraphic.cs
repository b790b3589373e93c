/*
 * Item graphic that shows itself through its renderer, becomes clickable through its collider and
 * layer, and forwards clicks to its parent WelrenixItem. SetAlpha is the main path. Without an
 * ObjectFader it switches visibility and clickability at once. With a fader it turns them on
 * before the fade and turns them off only when the fade ends, so a graphic fading out stays
 * visible until it finishes.
 */
using WELRENIX.Utility;
using UnityEngine;

namespace WELRENIX.Main
{
    public class ItemGraphic : MonoBehaviour
    {
        #region inspector data
        public bool ShowSelection = true;
        public string StateID;
        #endregion

        #region properties
        public WelrenixItem Parent
        {
            get;
            set;
        }

        public virtual bool isVisible
        {
            get
            {
                return renderer.enabled;
            }
            set
            {
                renderer.enabled = value;
            }
        }

        public virtual bool isClickable
        {
            get
            {
                //make sure we have a collider, otherwise we're not clickable
                if (collider == null)
                {
                    return false;
                }
                else
                {
                    return collider.enabled;
                }
            }
            set
            {
                if (collider != null)
                    collider.enabled = value;

                if (value == true)
                {
                    // A graphic already on layer 10 keeps that layer, and any other graphic moves
                    // to layer 0, Unity's Default layer.
                    if (gameObject.layer != 10)
                        gameObject.layer = 0;

                }
                else
                {
                    // Layer 2 is Unity's Ignore Raycast layer, so raycasts skip the graphic even
                    // when it has no collider.
                    gameObject.layer = 2;
                }
            }
        }
        #endregion

        /// <summary>
        /// GetComponent runs on every access, so each use in SetAlpha does a fresh lookup.
        /// </summary>
        protected ObjectFader Fader
        {
            get
            {
                return GetComponent<ObjectFader>();
            }
        }

        /// <summary>
        /// This is the best way to show/hide a graphic object. It will
        /// make sure the object is enabled/visible/clickable based on the
        /// fade values.
        /// </summary>
        /// <param name="alpha"></param>
        public virtual void SetAlpha(float alpha, float fadeDuration, bool? makeClickable = null)
        {
            bool enable = alpha > 0;

            // With no explicit choice, clickability follows visibility: an alpha of 0.2 gives
            // true, and an alpha of 0 gives false.
            if (makeClickable == null)
                makeClickable = enable;

            if (Fader == null)
            {
                isVisible = enable;
                isClickable = makeClickable.Value;
            }
            else
            {
                if (enable)
                    isVisible = true;

                if (makeClickable.Value)
                    isClickable = true;

                // The assignment replaces any earlier FadeEnded handler, so only the latest
                // SetAlpha call decides what gets switched off.
                Fader.FadeEnded = fader =>
                {
                    if (!enable)
                        isVisible = false;

                    if (!makeClickable.Value)
                        isClickable = false;
                };

                Fader.FadeTo(alpha, fadeDuration);
            }
        }

        public virtual void Enable(bool enable, float fadeDuration)
        {
            float alpha = 0.0f;
            if (enable)
                alpha = 1.0f;

            SetAlpha(alpha, fadeDuration);
        }

        public virtual void OnClick()
        {
            if (Parent != null)
            {
                Parent.OnClick();
            }
        }

        public virtual void OnDoubleClick()
        {
            if (Parent != null)
            {
                Parent.OnDoubleClick();
            }
        }
    }
}
