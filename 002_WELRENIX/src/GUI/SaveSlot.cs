namespace WELRENIX.GUI
{
    using UnityEngine;

    using System;

    using Main;
    using Save;
    using Objects;

	using Windows;
	using Windows.Events;
	using Sound;
	using EventSystem;

    /// <summary>
    /// Used to display save information stored in a GameSave object.
    /// </summary>
    public class SaveSlot : WelrenixBase
    {
        //#############################################
        /// <summary> Handle to title, usually contains game save filename. </summary>
        public WelrenixLabel TitleLabel = null;
        /// <summary> Save game difficulty label. </summary>
        public WelrenixLabel DifficultyLabel = null;
        /// <summary> Play time for the save game. </summary>
        public WelrenixLabel PlayTimeLabel = null;
        /// <summary> Save game timestamp. </summary>
        public WelrenixLabel DateTime = null;
        /// <summary> Save game radio checkbox. </summary>
        public WelrenixCheckbox CheckBox = null;
        /// <summary> Save game thumbnail. </summary>
        public WelrenixTexture Texture = null;
        /// <summary> The audio clip to play. </summary>
        public string OnClickSound = string.Empty;
        /// <summary> The save game delete button. </summary>
        public WelrenixButton DeleteButton = null;

        //#############################################
        /// <summary> Handler invoked when this save slot is clicked. </summary>
        private Callback<SaveSlot> m_onClickHandler = null;
        /// <summary> Handler invoked when this save slot is double clicked. </summary>
        public Callback<SaveSlot> DoubleClickHandler = null;

        //#############################################
        /// <summary> Gets or sets the entry information from PersistentData/Saves. </summary>
        public GameSave SaveInfo { get; private set; }

        //#############################################
        /// <summary>
        /// Called when this save slot is clicked on.
        /// </summary>
        public void OnClick()
        {
            // Setup must have run first, because the click handler is called without a null check.
            if (Enabled)
            {
                if (!string.IsNullOrEmpty(OnClickSound))
                {
                    // The clip is loaded on the first click and released in DoDestroy.
                    if (!SoundManager.Instance.isClipAlreadyLoaded(OnClickSound))
                        SoundManager.Instance.LoadClip(OnClickSound);
                    SoundManager.Instance.Play(OnClickSound);
                }

                // The checkbox is set before the handler runs, so the handler already sees this
                // slot as selected.
                CheckBox.IsChecked = true;

                m_onClickHandler(this);
            }
        }

        //#############################################
        /// <summary>
        /// Initializes this SaveSlot with save game information and binds an event handler to receive on click events.
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="OnClickHandler">On click handler.</param>
        public void Setup(GameSave info, Callback<SaveSlot> OnClickHandler, Transform root, bool allowDeletion, string prefix = "")
        {
            SaveInfo = info;
            m_onClickHandler = OnClickHandler;
            CheckBox.RadioButtonRoot = root;

            // Without deletion the button is hidden. With it, a click opens a confirmation before
            // anything is deleted.
            if (!allowDeletion)
            {
                DisableDelete();
            }
            else
            {
                DeleteButton.OnClickHandler = OnDeleteClicked;
            }

            // A null save stands for a free slot to save into.
            if (info == null)
            {
                TitleLabel.Text = "EMPTY SLOT";
                DateTime.Text = "Choose this slot to save the current game.";
                PlayTimeLabel.Text = string.Empty;
                DifficultyLabel.Text = string.Empty;
            }
            else
            {
                if (!string.IsNullOrEmpty(prefix))
                {
                    TitleLabel.Text = string.Format("{0}: {1}", prefix, info.Location);
                }
                else
                {
                    TitleLabel.Text = info.Location;
                }

                // With no thumbnail, the slot keeps whatever texture it already shows.
                if (info.Thumbnail != null)
                {
                    Texture.Texture = info.Thumbnail;
                }

                DateTime.Text = string.Format(
                    "{0} at {1}",
                    info.Info.LastModified.ToShortDateString(),
                    info.Info.LastModified.ToLongTimeString());

                // Each part is padded to two digits: 1 h 5 min 9 s with 42 turns shows Time:
                // 01:05:09 - Turns: 42. Hours above 99 print in full.
                var hours = info.TotalPlayTime.Hours.ToString("00");
                var minutes = info.TotalPlayTime.Minutes.ToString("00");
                var seconds = info.TotalPlayTime.Seconds.ToString("00");

                this.PlayTimeLabel.Text = string.Format("Time: {0}:{1}:{2} - Turns: {3}", hours, minutes, seconds, info.Turns);

                // Any other difficulty string leaves the label text unchanged.
                switch(info.Difficulty)
                {
                    case "Easy":
                        DifficultyLabel.Text = "Apprentice";
                        break;
                    case "Medium":
                        DifficultyLabel.Text = "Journeyman";
                        break;
                    case "Hard":
                        DifficultyLabel.Text = "Master";
                        break;
                }
            }
        }

        private void OnDeleteClicked()
        {
            // Nothing is deleted here; the dialog is given OnDeleteSaveFileConfirmed as its
            // callback.
            DialogController.Instance.ShowMessageDialog(
              "DELETE GAME",
              "This saved game will be permanently deleted. Do you wish to continue?",
              "yesno",
              null,
              OnDeleteSaveFileConfirmed,
              "NO",
              "YES",
              true,
              true,
              false);
        }

        //#############################################
        /// <summary>
        /// Called when [double click].
        /// </summary>
        private void OnDoubleClick()
        {
            // Double click is optional, and no handler means no action.
            if (DoubleClickHandler != null)
                DoubleClickHandler(this);
        }

        //#############################################
        /// <summary>
        /// Called when deletion of the save file is confirmed.
        /// </summary>
        private void OnDeleteSaveFileConfirmed()
        {
            // Deletion is requested through the event system rather than performed here; this slot
            // never touches the file itself.
            EventManager.Instance.Post(new DeleteSaveFile(SaveInfo));
        }

        //#############################################
        /// <summary>
        /// Does the destroy.
        /// </summary>
        protected override void DoDestroy()
        {
            base.DoDestroy();

            TitleLabel = null;
            DifficultyLabel = null;
            PlayTimeLabel = null;
            DateTime = null;
            CheckBox = null;
            Texture = null;

            // The delete handler is cleared before the reference is dropped. DeleteButton must
            // still be set at this point, or this line throws.
            DeleteButton.OnClickHandler = null;
            DeleteButton = null;

            m_onClickHandler = null;
            SaveInfo = null;

            if (SoundManager.Instance.isClipAlreadyLoaded(OnClickSound))
                SoundManager.Instance.UnloadClip(OnClickSound);
        }

        //#############################################
        public void DisableDelete()
        {
            DeleteButton.gameObject.SetActive(false);
        }
    }
}
