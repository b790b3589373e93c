/*
 * Adds a debug-menu page that lists StatManager's checklist names as buttons. Clicking one selects
 * it and opens a second window showing how many entries are checked, followed by each checked
 * entry. The selection is a name string, with String.Empty meaning none. Progress is fetched again
 * every time the second window is drawn.
 */
using System;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.GameData.Serializables;

public class DebugChecklistsWindow : DebugMenuWindow
{
    /// <summary>
    /// Compared against each listed name for highlighting, and used as the second window's title.
    /// </summary>
    private string m_currentChecklist = String.Empty;
    private bool m_showChecklist = false;
    private Rect m_checklistWindowRect = new Rect(200, 100f, 100f, 0f);
    private Vector2 m_scrollPosition = Vector2.zero;
    private Vector2 m_scrollPosition2 = Vector2.zero;

    public override string Name { get { return "Checklists"; } }

    public void OnGUI()
    {
        // Hide resets this flag together with the selected name.
        if (m_showChecklist)
        {
            m_checklistWindowRect = GUILayout.Window(1, m_checklistWindowRect, ChecklistWindow, m_currentChecklist);
        }
    }

    public override void Hide()
    {
        m_showChecklist = false;
        m_currentChecklist = String.Empty;
    }

    public override void ShowWindow(int windowID)
    {
        Color bgColor = GUI.backgroundColor;
        // Saves the global tint first so it can be restored after the per-button colouring.
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, new GUILayoutOption[] { GUILayout.Height(400), GUILayout.MinWidth(200) });
        {
            var checklistNames = StatManager.Instance.GetChecklistNames();
            foreach (var checklistName in checklistNames)
            {
                Color newColor = bgColor;
                if (m_currentChecklist == checklistName)
                {
                    newColor = DebugMenu.SelectionColor;
                }

                GUI.backgroundColor = newColor;
                if (GUILayout.Button(checklistName))
                {
                    // Opens the detail window beside the right edge of this page, aligned to its
                    // top.
                    m_checklistWindowRect.x = Area.x + Area.width;
                    m_checklistWindowRect.y = Area.y;

                    m_currentChecklist = checklistName;
                    m_showChecklist = true;
                }
            }

        }
        GUI.backgroundColor = bgColor;
        GUILayout.EndScrollView();
        GUI.DragWindow();
    }

    private void ChecklistWindow(int windowID)
    {
        // Queried on every GUI pass, so the counts track changes to progress while the window is
        // open.
        ChecklistProgress progress = StatManager.Instance.GetChecklistProgress(m_currentChecklist);

        // A null progress is shown as zero checked entries, and no scroll list is drawn.
        if (progress == null)
        {
            GUILayout.Label("Checked: 0");
        }
        else
        {
            // For example, three checked entries produce "Checked: 3" followed by three labels in
            // the scroll view below.
            GUILayout.Label("Checked: " + progress.CheckedEntries.Count);

            m_scrollPosition2 = GUILayout.BeginScrollView(m_scrollPosition2, new GUILayoutOption[] { GUILayout.Height(400), GUILayout.MinWidth(150) });
            {
                foreach (string checkedEntry in progress.CheckedEntries)
                {
                    GUILayout.Label(checkedEntry);
                }
            }
            GUILayout.EndScrollView();
        }
        // Called last so the labels above do not block dragging; the whole window is the drag
        // area.
        GUI.DragWindow();
    }
}
