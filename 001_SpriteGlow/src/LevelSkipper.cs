/*
 * Debug overlay that the L key toggles on and off. While it is on, OnGUI draws a scene-name field,
 * a "Go To" button and two skip toggles at fixed screen positions. Pressing the button posts a
 * LoadScene action for the typed name, but only if SceneManager knows that name.
 */
using UnityEngine;
using WELRENIX.Save;
using WELRENIX.Main;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.GameData.Serializables;
using WELRENIX.PostProcess;

public class LevelSkipper : MonoBehaviour
{
    private const int RoomSceneOffset = 3;

    private bool m_skipExitActions = false;
    private bool m_skipEnterActions = false;
    private string m_value = string.Empty;
    
    public bool Enabled
    {
        get;
        set;
    }

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding L flips Enabled once.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Enabled = !Enabled;
        }
    }

    void OnGUI()
    {
		if (Enabled)
		{
            // The toggles sit below the button row at y 100, and the text field sits just to the
            // right of the button.
            m_skipExitActions = GUI.Toggle(new Rect(0.0f, 125.0f, 200.0f, 20.0f), m_skipExitActions, "Skip Exit Actions");
            m_skipEnterActions = GUI.Toggle(new Rect(0.0f, 145.0f, 200.0f, 20.0f), m_skipEnterActions, "Skip Enter Actions");
            m_value = GUI.TextField(new Rect(100.0f, 100.0f, 100.0f, 25.0f), m_value);
            if (GUI.Button(new Rect(0.0f, 100.0f, 100.0f, 25.0f), "Go To"))
            {
                // Make sure we don't warp to an invalid area
                WELRENIX.GameData.Serializables.Scene scene = SceneManager.Instance.GetScene(m_value);
                if (scene != null)
                {
                    // Only the name and the skip flags are set, so the transition and every other
                    // LoadScene field keep whatever the parameterless constructor gives them.
                    LoadScene load = new LoadScene();
                    load.Name = m_value;
                    load.SkipEnterActions = m_skipEnterActions;
                    load.SkipExitActions = m_skipExitActions;

                    QueueActionEvent inputEvent = new QueueActionEvent(load, null, null, CommandType.None);

                    EventManager.Instance.Post(inputEvent);
                }
            }
		}
    }
}
