/*
 * Debug panel for Steam, available while the Steamworks interface exists. It shows the app ID and
 * posts GUI messages to clear all achievements or refresh global stats. It also opens the friends
 * overlay outside the editor and lists the global stat values.
 */
using System.Collections.Generic;
using ManagedSteam;
using WELRENIX.GUI;
using WELRENIX.Main;
using WELRENIX.GameData.Serializables;
using UnityEngine;

public class DebugSteamWindow : DebugMenuWindow
{
	private Vector2 m_scrollPosition;

	public override string Name
	{
		get
		{
			return "Steam";
		}
	}

	public override bool IsAvailable()
	{
		return Steamworks.SteamInterface != null;
	}

	public override void ShowWindow(int windowID)
	{
		// app ID
        GUILayout.Label("App ID = " + Steamworks.SteamInterface.AppID.ToString());

        // clear achievements
        if (GUILayout.Button("Clear ALL Achievements"))
        {
            GuiManager.Instance.Post(GuiMessages.ClearAllAchievements);
        }

		// game overlay
        if (!Application.isEditor)
        {
            if (GUILayout.Button("Show overlay"))
            {
                Steamworks.SteamInterface.Friends.ActivateGameOverlay(OverlayDialog.Friends);
            }
        }

        // global stats
        List<GameStat> stats = StatManager.Instance.GetGlobalGameStats();
        // The global stats section, including its refresh button, appears only when StatManager
        // already holds at least one global stat. With an empty list, no update can be requested
        // from this panel.
        if (stats.Count > 0)
        {
            // space
            GUILayout.Space(25.0f);

            // global stats label
            if (GUILayout.Button("Global Stats"))
            {
                GuiManager.Instance.Post(GuiMessages.UpdateGlobalStats);
            }

            // global stats
            m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(200.0f), GUILayout.MinWidth(150.0f));
            foreach (GameStat stat in stats)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(stat.ID);
                GUILayout.FlexibleSpace();
                // Shows GlobalValue, whereas the Stats panel shows each stat's local Value.
                GUILayout.Label(stat.GlobalValue.ToString());
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }

        GUI.DragWindow();
	}
}
