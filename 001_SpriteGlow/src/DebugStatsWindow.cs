/*
 * Debug panel that lists each game stat's ID and value from StatManager in a 400-pixel scroll
 * view, rebuilt on every GUI pass. When there are no stats, the scroll view is skipped and the
 * panel is just a drag area.
 */
using System.Collections.Generic;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using UnityEngine;

public class DebugStatsWindow : DebugMenuWindow
{
	private Vector2 m_scrollPosition;

	public override string Name
	{
		get
		{
			return "Stats";
		}
	}

	public override void ShowWindow(int windowID)
	{
		List<GameStat> list = StatManager.Instance.GetGameStats();
		if (list.Count > 0)
		{
			m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(400.0f), GUILayout.MinWidth(150.0f));
			foreach (GameStat stat in list)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(stat.ID);
				GUILayout.FlexibleSpace();
				GUILayout.Label(stat.Value.ToString());
				GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }

		GUI.DragWindow();
	}
}
