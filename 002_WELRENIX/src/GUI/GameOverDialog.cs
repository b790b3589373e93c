/*
 * When its hide finishes it loads the main menu instead of calling the base HideComplete.
 */
using WELRENIX.Main;

namespace WELRENIX.GUI
{
    public class GameOverDialog : DialogBase
    {
        protected override void DoAwake()
        {
            base.DoAwake();
        }

        protected override void HideComplete()
        {
            WELRENIX.Main.SceneManager.Instance.LoadMainMenu();
        }
    }
}
