/*
 * Adds a debug-menu page that shows one button per cinematic name from a fixed list filled in
 * Start. A button queues two actions: play that cutscene, then reload the scene that was current
 * when the button was clicked. Both actions use the same transition name. The page is offered only
 * while SceneManager has a current scene, because building the reload action reads that scene's
 * ID. Button order matches the order the names are added.
 */
using System;
using UnityEngine;
using WELRENIX.GameData.Serializables;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.Main;
using System.Collections.Generic;

public class DebugCinematicsWindow : DebugMenuWindow
{
    public override string Name { get { return "Cinematics"; } }

    Vector2 m_scrollPosition = Vector2.zero;

    /// <summary>
    /// Filled once in Start; ShowWindow draws a button for each entry in insertion order.
    /// </summary>
    List<string> m_cinematicNames = new List<string>();

    /// <summary>
    /// Passed to both the cutscene action and the scene reload action.
    /// </summary>
    private string m_selectedTransition = "FadeToBlackTransition";

    /// <summary>
    /// Runs once before the page is drawn; names added later would need to go here to get a button.
    /// </summary>
    private void Start()
    {
        m_cinematicNames.Add("Cinematic2");
        m_cinematicNames.Add("Cinematic3o");
        m_cinematicNames.Add("Cinematic3p");
        m_cinematicNames.Add("Cinematic4");
        m_cinematicNames.Add("Cinematic5");
        m_cinematicNames.Add("Cinematic6");
        m_cinematicNames.Add("Cinematic6o");
        m_cinematicNames.Add("Cinematic7");
        m_cinematicNames.Add("Cinematic8");
        m_cinematicNames.Add("Cinematic9");
        m_cinematicNames.Add("Cinematic10");
        m_cinematicNames.Add("CinematicBeyondPromo");
        m_cinematicNames.Add("CinematicCredits");
        m_cinematicNames.Add("CinematicGenericDeath1");
        m_cinematicNames.Add("CinematicGenericDeath2");
        m_cinematicNames.Add("CinematicGenericDeath3");
        m_cinematicNames.Add("CinematicGenericDeath4");
        m_cinematicNames.Add("CinematicGenericDeath5");
        m_cinematicNames.Add("CinematicGenericDeath6");
        m_cinematicNames.Add("CinematicGenericDeathNES");
        m_cinematicNames.Add("CinematicHiddenDeath1");
        m_cinematicNames.Add("CinematicHiddenDeath2");
        m_cinematicNames.Add("CinematicHiddenDeath3");
        m_cinematicNames.Add("CinematicHiddenDeath4");
        m_cinematicNames.Add("CinematicHiddenDeath5");
        m_cinematicNames.Add("CinematicHiddenDeath6");
        m_cinematicNames.Add("CinematicHiddenDeath7");
        m_cinematicNames.Add("CinematicHiddenDeath8");
        m_cinematicNames.Add("CinematicHiddenDeath9");
        m_cinematicNames.Add("CinematicHiddenDeath10");
        m_cinematicNames.Add("CinematicOutOfTime");
    }


    /// <summary>
    /// DoPlayCutscene dereferences CurrentScene, so the page is hidden while there is no current
    /// scene.
    /// </summary>
    public override bool IsAvailable()
    {
        return WELRENIX.Main.SceneManager.Instance.CurrentScene != null;
    }

    public override void ShowWindow(int windowID)
    {
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, new GUILayoutOption[] { GUILayout.Height(400), GUILayout.MinWidth(200) });
        {
            foreach( string cinematicName in m_cinematicNames )
            {
                // A click plays immediately through the action queue; the window stays open
                // afterwards.
                if( GUILayout.Button(cinematicName) )
                {
                    DoPlayCutscene(cinematicName);
                }
            }
        }
        GUILayout.EndScrollView();
        GUI.DragWindow();
    }

    private void DoPlayCutscene(string cinematicName)
    {
        PlayCutScene playCutsceneAction = new PlayCutScene(cinematicName, m_selectedTransition, UILoadOption.Default, true, true);
        // Captures the current scene's ID now, so after the cutscene the queue reloads the scene
        // the player was in.
        LoadScene currentSceneAction = new LoadScene(WELRENIX.Main.SceneManager.Instance.CurrentScene.ID, m_selectedTransition, UILoadOption.Default, true, true);

        // Uses the fully qualified name because the System namespace is imported, which would
        // otherwise also make System.Action match.
        List<WELRENIX.GameData.Serializables.Action> actions = new List<WELRENIX.GameData.Serializables.Action>();
        actions.Add(playCutsceneAction);
        actions.Add(currentSceneAction);

        // Both actions are posted in a single event in list order, with the cutscene first and the
        // reload second.
        EventManager.Instance.Post(new QueueActionEvent(actions));
    }
}
