/*
 * Handles one key-binding row. A click on KeyBox, wired on awake, reports this box through
 * OnClicked and plays the optional click sound. ChangeKey stores a new key and shows its name,
 * while Reset only shows the Default text.
 */
using WELRENIX.Main;
using WELRENIX.Sound;
using UnityEngine;

namespace WELRENIX.GUI.Objects
{
    /// <summary>
    /// WELRENIX key change box.
    /// </summary>
    public class WelrenixKeyChangeBox : WelrenixBase
    {
        #region Vars

        public string Command = string.Empty;
        /// <summary>
        /// Reset shows this text but does not set Key.
        /// </summary>
        public string Default = string.Empty;
        public string OnClickSound = string.Empty;

        public WelrenixLabel Title = null;
        public WelrenixButton KeyBox = null;

        private Callback<WelrenixKeyChangeBox> m_onClicked;
        private KeyCode m_key;

        #endregion Vars

        #region Properties

        public Callback<WelrenixKeyChangeBox> OnClicked {
            get { return m_onClicked; }
            set { m_onClicked = value; }
        }

        public KeyCode Key {
            get { return m_key; }
            private set { m_key = value; }
        }

        #endregion Properties

        #region Base functions

        protected override void DoAwake()
        {
            base.DoAwake();
            KeyBox.OnClickHandler = KeyBoxClickHandler;
        }

        /// <summary>
        /// The callback runs before the sound, and the clip is loaded only if it is not already
        /// loaded.
        /// </summary>
        private void KeyBoxClickHandler()
        {
            OnClicked(this);
            if (!string.IsNullOrEmpty(OnClickSound))
            {
                if (!SoundManager.Instance.isClipAlreadyLoaded(OnClickSound))
					SoundManager.Instance.LoadClip(OnClickSound);

                SoundManager.Instance.Play(OnClickSound);
            }
        }

        #endregion BaseFunctions

        #region Member functions

        public void ChangeKey(KeyCode key)
        {
            Key = key;
            SetKeyBoxText(key.ToString());
        }

        /// <summary>
        /// Only the label changes, and Key keeps its last value.
        /// </summary>
        public void Reset()
        {
            SetKeyBoxText(Default);
        }

        /// <summary>
        /// Labels are cut to six characters, so KeyCode.LeftShift becomes "LeftSh" while "Space"
        /// stays whole.
        /// </summary>
        private void SetKeyBoxText(string txt)
        {
            if(txt.Length > 6)
            {
                txt = txt.Substring(0, 6);
            }

            KeyBox.Text = txt;
        }

        #endregion
    }

}
