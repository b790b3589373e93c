using WELRENIX.Main;

namespace WELRENIX.GUI
{
    /// <summary>
    /// Base of the GUI windows. Message handlers are added on awake and removed on destroy, so a
    /// hidden window still receives the messages that show it.
    /// </summary>
    public abstract class GuiWindow : WelrenixBase
    {
        public enum WindowState
        {
            Hidden,
            AnimatingIn,
            Showing,
            AnimatingOut,
            // The names TweeningWindow uses for the shown and the animating-out state.
            IsShown = Showing,
            Hiding = AnimatingOut
        }

        protected WindowState m_state = WindowState.Hidden;

        protected override void DoAwake()
        {
            base.DoAwake();
            AddMessageHandlers();
        }

        protected override void DoDestroy()
        {
            RemoveMessageHandlers();
            base.DoDestroy();
        }

        /// <summary>
        /// Shows the window at once by activating its GameObject; animated windows override this.
        /// </summary>
        public virtual void Show()
        {
            m_state = WindowState.Showing;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the window at once by deactivating its GameObject; its handlers stay registered.
        /// </summary>
        public virtual void Hide()
        {
            m_state = WindowState.Hidden;
            gameObject.SetActive(false);
        }

        protected virtual void AddMessageHandlers()
        {
        }

        protected virtual void RemoveMessageHandlers()
        {
        }
    }
}
