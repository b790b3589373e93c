/*
 * Scene-change actions that hold the action sequence until the change finishes. Execute posts an
 * ActionDelayRequest, subscribes a handler, then asks SceneManager to change scene; the handler
 * unsubscribes itself and posts ActionCompletedEvent. LoadScene waits for TransitionCompleteEvent,
 * while PlayCutScene waits for CutsceneCompletedEvent.
 */
using System;
using System.Xml.Serialization;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which changes the current scene to the scene specified by ID.
    /// </summary>
    public class LoadScene : Action
    {
        public string Name;
        /// <summary>
        /// Resolved to an ID through GetTargetID when interaction data is present, then passed on
        /// as the transition target.
        /// </summary>
        public string Transition = string.Empty;
        public string Target = string.Empty;
        public UILoadOption UIOption = UILoadOption.Default;
        public bool SkipEnterActions = false;
        public bool SkipExitActions = false;

        public LoadScene() 
        { 
        }

        /// <summary>
        /// The transition argument defaults to null and replaces the field's initializer, so
        /// callers that name no transition pass null to ChangeScene.
        /// </summary>
        public LoadScene(string name, string transition = null, 
            UILoadOption uiOption = UILoadOption.Default, bool skipEnterActions = false, bool skipExitActions = false)
        {
            Name = name;
            Transition = transition;
            UIOption = uiOption;
            SkipEnterActions = skipEnterActions;
            SkipExitActions = skipExitActions;
        }
        
        /// <summary>
        /// Subscribing before ChangeScene lets a completion event raised during that call still
        /// reach the handler. Null interactionData skips the target lookup and leaves targetID
        /// null.
        /// </summary>
        public override void Execute(InteractionData interactionData)
        {
            EventManager.Instance.PostImmediately(new ActionDelayRequest());
            EventManager.Instance.Subscribe<TransitionCompleteEvent>(OnTransitionComplete);

            string targetID = null;
            if (interactionData != null)
                targetID = GetTargetID(interactionData, Target);
            SceneManager.Instance.ChangeScene(Name, UIOption, SkipEnterActions, SkipExitActions, transitionId:Transition, transitionTarget:targetID);
        }

        /// <summary>
        /// Removes itself on the first transition event it receives, without checking which
        /// transition finished, so each Execute yields one ActionCompletedEvent.
        /// </summary>
        private void OnTransitionComplete(TransitionCompleteEvent theEvent)
        {
            EventManager.Instance.Unsubscribe<TransitionCompleteEvent>(OnTransitionComplete);
            EventManager.Instance.PostImmediately(new ActionCompletedEvent());
        }
    }

    /// <summary>
    /// Action which plays a cutscene.
    /// </summary>
    public class PlayCutScene : LoadScene
    {
        public PlayCutScene() :
            base()
        {
        }

        /// <summary>
        /// Runs the parameterless base constructor first, then assigns every field the same way the
        /// LoadScene constructor does.
        /// </summary>
        public PlayCutScene(string name, string transition = null,
            UILoadOption uiOption = UILoadOption.Default, bool skipEnterActions = false, bool skipExitActions = false)
        {
            Name = name;
            Transition = transition;
            UIOption = uiOption;
            SkipEnterActions = skipEnterActions;
            SkipExitActions = skipExitActions;
        }

        public override void Execute(InteractionData interactionData)
        {
            EventManager.Instance.PostImmediately(new ActionDelayRequest());
            EventManager.Instance.Subscribe<CutsceneCompletedEvent>(OnCutsceneCompleted);

            string targetID = null;
            if ( interactionData != null )
                targetID = GetTargetID( interactionData, Target );
            SceneManager.Instance.ChangeScene( Name, UIOption, SkipEnterActions, SkipExitActions, transitionId: Transition, transitionTarget: targetID );
        }

        /// <summary>
        /// Unsubscribes on the first cutscene completion, so a later cutscene posts no second
        /// ActionCompletedEvent for this action.
        /// </summary>
        private void OnCutsceneCompleted( CutsceneCompletedEvent e )
        {
            EventManager.Instance.Unsubscribe<CutsceneCompletedEvent>(OnCutsceneCompleted);
            EventManager.Instance.PostImmediately( new ActionCompletedEvent() );
        }
    }
}
