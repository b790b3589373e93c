/*
 * Debug panel that lists turn counter IDs from TurnManager and opens a second window with the
 * selected counter's fields and a button to force it to expire. ShowWindow sets m_currentCounterID
 * and m_showCounter on a click. OnGUI then draws CounterWindow on each pass while the flag is set,
 * looking the counter up again by ID each time. If that lookup finds nothing, CounterWindow clears
 * the selection and closes itself.
 */
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using System;
using UnityEngine;

public class DebugTurnCountersWindow : DebugMenuWindow
{
	
	private bool m_showCounter;
	private Vector2 m_scrollPosition;
	private string m_currentCounterID;
	private Color m_defaultColor;
    /// <summary>
    /// x and y are replaced on each selection to dock the window at the panel's right edge. A
    /// height of 0 lets GUILayout size it to its content.
    /// </summary>
    private Rect m_counterWindowRect = new Rect(200.0f, 100.0f, 100.0f, 0.0f);

	public override string Name
	{
		get
		{
			return "TurnCounters";
		}
	}

	public void OnGUI()
	{
		if (m_showCounter)
		{
			m_counterWindowRect = GUILayout.Window(1, m_counterWindowRect, CounterWindow, m_currentCounterID);
		}
	}

	public override bool IsAvailable()
	{
		return SceneManager.Instance.CurrentScene != null;
	}

	public override void Hide()
	{
		// Only closes the counter window; m_currentCounterID is kept, so the list still highlights
		// it.
		m_showCounter = false;
	}

	public override void ShowWindow(int windowID)
	{
        Color c = GUI.backgroundColor;
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(400.0f), GUILayout.MinWidth(150.0f));
        foreach (string counterID in TurnManager.Instance.CounterIDs())
        {
            Color itemColor = c;
            // A null or empty selection never matches, so no button is highlighted before the
            // first click.
            if (!string.IsNullOrEmpty(m_currentCounterID) && counterID == m_currentCounterID)
            {
                itemColor = DebugMenu.SelectionColor;
            }
            GUI.backgroundColor = itemColor;
            if (GUILayout.Button(counterID))
            {
                // Clicking the selected counter a second time clears the selection and closes its
                // window.
                if (!string.IsNullOrEmpty(m_currentCounterID) && counterID == m_currentCounterID)
                {
                    m_currentCounterID = null;
                    m_showCounter = false;
                }
                else
                {
                    m_counterWindowRect.x = Area.x + Area.width;
                    m_counterWindowRect.y = Area.y;

                    m_currentCounterID = counterID;
                    m_showCounter = true;
                }
            }
        }
        GUI.backgroundColor = c;
        GUILayout.EndScrollView();
		GUI.DragWindow();
	}

	private void CounterWindow(int windowID)
	{
        // Fetched by ID on every pass, so the labels show live values, and a counter that has been
        // removed closes the window.
        TurnCounter turn = TurnManager.Instance.GetTurnCounter(m_currentCounterID);
        if (turn == null)
        {
            m_currentCounterID = null;
            m_showCounter = false;
            return;
        }

		GUILayout.Label("Count: " + turn.Count);
		GUILayout.Label("Repeating: " + turn.Repeating);
		GUILayout.Label("CallerID: " + turn.CallerID);
		GUILayout.Label("LinkedToUseCount: " + turn.LinkedToUseCount);
		GUILayout.Label("UpdateFunctionID: " + turn.UpdateFunctionID);
		GUILayout.Label("ExpireFunctionID: " + turn.ExpireFunctionID);

		GUILayout.Space(24.0f);

		if (GUILayout.Button("Force Expire"))
		{
			// Writes Count = 1 directly on the returned counter instead of queuing an action as
			// the other panels do.
			turn.Count = 1;
		}

		GUI.DragWindow();
	}
}
