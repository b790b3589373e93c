/*
 * Fades a window's panels in and out and tracks the window state through each transition.
 * StartShow and StartHide set the animating state, start a fade on every active panel in
 * FaderPanels, and attach a completion callback only to the first active one. When that fade ends,
 * OnFadeInComplete or OnFadeOutComplete clears the callback and calls ShowComplete or
 * HideComplete, which subclasses override to act at the end of a transition. With no panels, or no
 * active panel, the complete step runs at once.
 */
using System.Collections.Generic;
using WELRENIX.Utility;

namespace WELRENIX.GUI
{
    public class FadingWindow : GuiWindow
    {
        public List<ObjectFader> FaderPanels = new List<ObjectFader>();
        public float FadeTime = 1f;

        protected override void DoStart()
        {
            base.DoStart();

            // The window starts Hidden and every visible panel is made fully transparent, so
            // nothing shows before a show begins.
            m_state = WindowState.Hidden;
            foreach( ObjectFader panel in FaderPanels )
            {
                if (panel.gameObject.activeSelf) panel.Alpha = 0f;
            }
        }

        public override void Show()
        {
            // Only Showing is excluded, so a call made during AnimatingIn starts the fade-in
            // again.
            if(m_state != WindowState.Showing)
                StartShow();
        }

        public override void Hide()
        {
            // Only Hidden is excluded, so a call made during AnimatingOut starts the fade-out
            // again.
            if (m_state != WindowState.Hidden)
                StartHide();
        }
        
        protected virtual void StartShow()
        {
            m_state = WindowState.AnimatingIn;
            if( FaderPanels.Count > 0 )
            {
                bool firstPanelOnDelegate = false;
                foreach(ObjectFader panel in FaderPanels)
                {
                    if (panel.gameObject.activeSelf)
                    {
                        panel.FadeIn(FadeTime);
                        // Only the first active panel reports back. All panels use the same
                        // FadeTime, so its end stands for the whole set.
                        if (firstPanelOnDelegate == false)
                        {
                            firstPanelOnDelegate = true;
                            panel.FadeEnded = OnFadeInComplete;
                        }
                    }
                }
                // With no active panel no fade reports back, so the show completes at once.
                if (firstPanelOnDelegate == false)
                    ShowComplete();
            }
            else
                ShowComplete();
        }

        private void OnFadeInComplete(IFader fader)
        {
            FaderPanels[0].FadeEnded = null;    // this is safe to do since the delegate is local anyway (private method delegates are always new objects)
            m_state = WindowState.Showing;
            ShowComplete();
        }

        protected virtual void ShowComplete()
        {
            m_state = WindowState.Showing;
        }

        protected virtual void StartHide()
        {
            m_state = WindowState.AnimatingOut;
            if( FaderPanels.Count > 0 )
            {
                bool firstPanelOnDelegate = false;
                foreach(ObjectFader panel in FaderPanels)
                {
                    if (panel.gameObject.activeSelf)
                    {
                        panel.FadeOut(FadeTime);
                        if (firstPanelOnDelegate == false)
                        {
                            firstPanelOnDelegate = true;
                            panel.FadeEnded = OnFadeOutComplete;
                        }
                    }
                }
                // With no active panel no fade reports back, so the hide completes at once.
                if (firstPanelOnDelegate == false)
                    HideComplete();
            }
            else
                HideComplete();
        }

        private void OnFadeOutComplete(IFader fader)
        {
            FaderPanels[0].FadeEnded = null;    // this is safe to do since the delegate is local anyway (private method delegates are always new objects)
            HideComplete();
        }

        protected virtual void HideComplete()
        {
            m_state = WindowState.Hidden;
        }

        /// <summary>
        /// Sets every panel's alpha directly, inactive ones included, and leaves m_state unchanged.
        /// </summary>
        public virtual void SetAlpha(float val)
        {
            foreach(ObjectFader panel in FaderPanels)
            {
                panel.Alpha = val;
            }
        }
    }
}
