/*
 * A dialog with a skip button, shown during a cutscene. Pressing the button hides the dialog and
 * posts SkipCutscene. A CutsceneCompletedEvent also hides it. On destroy it posts
 * SkipCutsceneButtonHidden and drops its subscription.
 */
using System;
using WELRENIX.Input;
using WELRENIX.GUI.Objects;
using WELRENIX.EventSystem;
using WELRENIX.Main;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.GUI.Windows.Events;

namespace WELRENIX.GUI
{
    public class SkipCutsceneDialog : DialogBase
    {
        public WelrenixButton SkipButton = null;

        protected override void DoAwake()
        {
            base.DoAwake();

            SkipButton.OnClickHandler = OnSkip;

            EventManager.Instance.Subscribe<CutsceneCompletedEvent>(OnCutsceneComplete);
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
            // DialogBase destroys the dialog when its hide completes, so this event follows both
            // the skip path and the completion path.
            EventManager.Instance.Post(new SkipCutsceneButtonHidden());
            EventManager.Instance.Unsubscribe<CutsceneCompletedEvent>(OnCutsceneComplete);
        }

        private void OnSkip()
        {
            Hide();
            EventManager.Instance.Post(new SkipCutscene());
        }

        private void OnCutsceneComplete(CutsceneCompletedEvent theEvent)
        {
            Hide();
        }
    }
}
