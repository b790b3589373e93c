using System.Collections.Generic;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// A state of a scene: an object state plus the actions the scene runs on its own events.
    /// </summary>
    public class SceneState : ObjectState
    {
        #region Members
        /// <summary>
        /// Run by the back button (as a Go command); the button is disabled while it is empty.
        /// </summary>
        public ActionGroup Back;

        /// <summary>
        /// Run when the scene has loaded, before it unloads, and after each turn.
        /// </summary>
        public ActionGroup Enter;
        public ActionGroup Exit;
        public ActionGroup OnTurn;

        /// <summary>
        /// Run before the actions of every player command in this scene.
        /// </summary>
        public ActionGroup BeforeInteraction;
        #endregion

        #region Methods
        /// <summary>
        /// Records the owning scene and fills what the state leaves out: missing handlers and an
        /// empty audio list come from the defaults, and a missing Back loads the scene's back
        /// scene when it has one.
        /// </summary>
        public void Initialize(Scene scene, DefaultSceneState defaults)
        {
            ObjectID = scene.ID;
            if (Enter == null) Enter = defaults.Enter;
            if (Exit == null) Exit = defaults.Exit;
            if (OnTurn == null) OnTurn = defaults.OnTurn;
            if (BeforeInteraction == null) BeforeInteraction = defaults.BeforeInteraction;
            if (Audio.Count == 0) Audio = defaults.Audio;
            if (Back == null && !string.IsNullOrEmpty(scene.Back))
                Back = new ActionGroup(new List<Action> { new LoadScene(scene.Back) });
        }

        public override List<string> SanityCheck()
        {
            List<string> errors = base.SanityCheck();
            foreach (ActionGroup group in new ActionGroup[] { Back, Enter, Exit, OnTurn, BeforeInteraction })
            {
                if (group != null)
                    errors.AddRange(group.SanityCheck());
            }
            return errors;
        }
        #endregion
    }
}
