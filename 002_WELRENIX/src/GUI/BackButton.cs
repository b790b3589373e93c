/*
 * Drives a back control: each UpdateBackButton GUI message carries a scene ID, whose saved state
 * is looked up, and the control is enabled only if that state has at least one Back action. Clicks
 * and the "back" key only set a flag, and the per-frame update turns a flagged click into one
 * QueueActionEvent for the state's Back actions. It then ignores clicks for Delay seconds. After
 * posting, the control disables itself until the next update message enables it again. The message
 * and key handlers are added on awake and removed on destroy.
 */
using UnityEngine;
using WELRENIX.Input;
using WELRENIX.Sound;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;


namespace WELRENIX.GUI
{
    public class BackButton : Main.WelrenixBase
    {
		/// <summary>
		/// Set by OnClick and cleared at the end of every DoUpdate, so a click is seen for at most
		/// one frame; DoubleClicked works the same way.
		/// </summary>
		private bool Clicked { get; set; }
		private bool DoubleClicked { get; set; }
        /// <summary>
        /// Non-null with at least one Back action whenever m_disabled is false, which DoClick
        /// relies on when it posts m_currentSceneState.Back.
        /// </summary>
        protected SceneState m_currentSceneState = null;
		/// <summary>
		/// Starts true, so clicks do nothing until the first update message finds back actions.
		/// </summary>
		protected bool m_disabled = true;

        #region Methods
		private void OnBackPressed(string action, KeyCode key)
		{
			OnClick();
		}

		protected override void DoAwake()
		{
			base.DoAwake();
			// Register events
			GuiManager.Instance.AddHandler<string>(GuiMessages.UpdateBackButton, OnRoomStateChanged);
			KeyConfig.Instance.AddHandler("back", OnBackPressed);
		}

		protected override void DoDestroy()
		{
			base.DoDestroy();
			GuiManager.Instance.RemoveHandler<string>(GuiMessages.UpdateBackButton, OnRoomStateChanged);
			KeyConfig.Instance.RemoveHandler("back");
		}


		protected virtual void OnRoomStateChanged(string scene)
        {
            m_currentSceneState = GetSceneState(scene);
            if (m_currentSceneState == null || m_currentSceneState.Back==null || m_currentSceneState.Back.Actions.Count == 0)
                Disable();
            else
                Enable();
        }

        protected virtual void Enable()
        {
			m_disabled = false;
        }

        protected virtual void Disable(bool render=false)
        {
			m_disabled = true;
        }

        public virtual void OnClick()
        {
			if (Enabled) {
                Clicked = true;
            }
        }

        public virtual void OnDoubleClick()
        {
            if (Enabled)
            {
                DoubleClicked = true;
            }
        }

        protected override void DoUpdate()
        {
            // CurrentTime counts down the cooldown, and while it is above zero any click set this
            // frame is dropped, not queued. With Delay 1, a click at time 0 posts at once, and
            // clicks until about time 1 are lost.
            if (CurrentTime > 0f)
            {
                CurrentTime -= Time.deltaTime;
                if (CurrentTime <= 0f)
                {
                    CurrentTime = 0f;
                }
            }
            else if (Clicked || DoubleClicked)
            {
                DoClick();
                CurrentTime = Delay;
            }
			// Cleared every frame whether or not a click was handled.
			Clicked = DoubleClicked = false;
        }
        protected virtual void DoClick()
        {
            if (m_disabled)
                return;

            if (SoundName != "")
            {
                SoundManager.Instance.Play(SoundName);
            }
            // Disabled before posting, so a second click after the cooldown does nothing until
            // OnRoomStateChanged enables the control again.
            Disable(true);
			EventManager.Instance.Post(new QueueActionEvent(m_currentSceneState.Back, "WELRENIX_Item_BackButton", null, CommandType.Go));
        }

        protected SceneState GetSceneState(string scene)
        {
            SceneState foundState = null;
            Scene sc = Main.SceneManager.Instance.GetScene(scene);
            if (sc != null) {
                // The state comes from saved scene data, so an unknown scene or a scene with no
                // saved data gives null.
                SceneData sceneData = Main.SceneManager.Instance.GetSavedSceneData(sc.ID);
                if (sceneData != null)
                    foundState = sc.States.Find(ss => ss.ID == sceneData.StateID);
            }
            return foundState;
        }

        #endregion

        #region Properties
		public string SoundName = "";
        public float Delay = 1f;
        private float CurrentTime = 0f;
        #endregion
    }
}
