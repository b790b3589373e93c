using WELRENIX.EventSystem;

namespace WELRENIX.GUI.Windows
{
    /// <summary>
    /// Posted when a new game begins, with the difficulty whose data folder is loaded.
    /// </summary>
    public class NewGameStarting : EventBase
    {
        public string Difficulty { get; private set; }
        public bool TutorialActive { get; private set; }

        public NewGameStarting(string difficulty, bool tutorialActive)
        {
            Difficulty = difficulty;
            TutorialActive = tutorialActive;
        }
    }
}
