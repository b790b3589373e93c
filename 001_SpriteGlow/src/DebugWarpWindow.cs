/*
 * Debug menu window that warps to a scene by its ID. It lists the transition names that
 * TransitionManager reports and lets one be picked. On "Go!" it posts a LoadScene action through
 * the event manager, carrying the chosen transition and the two skip flags. The warp is only
 * posted when SceneManager knows the typed ID, and the window is only offered while a scene is
 * current.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.TransitionSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;

public class DebugWarpWindow : DebugMenuWindow
{
    private bool m_warpSkipExitActions = false;
    private bool m_warpSkipEnterActions = false;

    private Vector2 m_scrollPosition = new Vector2();

    private string m_warpID = string.Empty;
    
    private List<string> m_transitions = new List<string>();
    /// <summary>
    /// This is the default selection, but it is highlighted only if the manager reports a
    /// transition with exactly this name.
    /// </summary>
    private string m_selectedTransition = "FadeToBlackTransition";

    public override string Name
    {
        get { return "Warp"; }
    }

    private void Start()
    {
        
    }

	public override bool IsAvailable()
	{
        return SceneManager.Instance.CurrentScene != null;
	}

    public override void ShowWindow(int windowID)
    {
        // The list is rebuilt on every ShowWindow call, and IMGUI makes that call for each GUI
        // event, so transitions registered later appear without reopening the window.
        m_transitions.Clear();
        m_transitions.AddRange(WELRENIX.TransitionSystem.TransitionManager.Instance.GetTransitionNames());

        m_warpID = GUILayout.TextField(m_warpID);
        m_warpSkipExitActions = GUILayout.Toggle(m_warpSkipExitActions, "Skip Exit Actions");
        m_warpSkipEnterActions = GUILayout.Toggle(m_warpSkipEnterActions, "Skip Enter Actions");

        if (GUILayout.Button("Go!"))
        {
            DoWarp();
        }

        GUILayout.Space(24);

        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(400), GUILayout.MinWidth(150));
        // Each button's background is set just before the button is drawn, and backup restores the
        // original colour afterwards so later controls are not tinted with SelectionColor.
        Color backup = GUI.backgroundColor;
        
        foreach (string transition in m_transitions)
        {
            Color bgColor = backup;
            if (m_selectedTransition == transition)
            {
                bgColor = DebugMenu.SelectionColor;
            }

            GUI.backgroundColor = bgColor;
            if (GUILayout.Button(transition))
            {
                m_selectedTransition = transition;
            }            
        }
        GUI.backgroundColor = backup;
        GUILayout.EndScrollView();

		// Lets the window be dragged by any area that the controls above do not take.
		GUI.DragWindow();
	}

    private void DoWarp()
    {
        // Make sure we don't warp to an invalid area
        WELRENIX.GameData.Serializables.Scene scene = SceneManager.Instance.GetScene(m_warpID);
        if (scene != null)
        {
            // The arguments are, in order, the scene ID, the transition name,
            // UILoadOption.DONT_TOUCH_IT, the skip-enter flag and then the skip-exit flag.
            WELRENIX.GameData.Serializables.LoadScene load = new WELRENIX.GameData.Serializables.LoadScene(
                m_warpID, 
                m_selectedTransition, 
                UILoadOption.DONT_TOUCH_IT,
                m_warpSkipEnterActions, m_warpSkipExitActions);
            
            // The load is wrapped in a QueueActionEvent and posted, rather than the scene being
            // loaded directly from inside the GUI code.
            QueueActionEvent inputEvent = new QueueActionEvent(load, null, null, CommandType.None);

            WELRENIX.EventSystem.EventManager.Instance.Post(inputEvent);
        }
    }
}
