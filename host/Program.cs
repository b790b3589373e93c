// The start: does the engine's part for the first scene of the build (the persistent root with
// GameSetup and the managers it relies on) and runs the player loop until the game quits.
using System;
using System.IO;
using UnityEngine;
using WELRENIX.AdapterImpl;
using WELRENIX.Input;
using WELRENIX.Input.Keyboard;
using WELRENIX.Input.QuickSelect;
using WELRENIX.Main;
using WELRENIX.Sound;
using WELRENIX.Utility;

public static class Program
{
	/// <summary>
	/// The name of the first scene, the shell that holds the persistent root.
	/// </summary>
	public const string FirstScene = "GameShell";

	public static int Main(string[] args)
	{
		Boot(Path.Combine(AppContext.BaseDirectory, "Game_Data"));
		EngineHost.RunUntilQuit(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Points the engine at the data folder, registers the first scene and loads it.
	/// </summary>
	/// <param name="dataPath">The game's data folder (Application.dataPath).</param>
	public static void Boot(string dataPath)
	{
		EngineHost.DataPath = dataPath;
		EngineHost.RegisterScene(FirstScene, BuildGameShell);
		EngineHost.LoadFirstScene();
	}

	/// <summary>
	/// Builds the first scene: one persistent root holding the start-up object and the managers.
	/// </summary>
	private static void BuildGameShell()
	{
		GameObject root = new GameObject("GameShell");
		root.AddComponent<PersistGameObject>();
		root.AddComponent<SaveSystemAdapter>();
		root.AddComponent<KeyboardInputHandler>();
		root.AddComponent<EscHandler>();
		root.AddComponent<CommandHandler>();
		root.AddComponent<LightingManager>();
		root.AddComponent<SceneAudioManager>();
		root.AddComponent<GameTime>();
		root.AddComponent<QuickSave>();
		root.AddComponent<QuickSelectManager>();
		AddDebugMenu(root);
		root.AddComponent<GlowController>();
		root.AddComponent<RetroModeChecker>();
		root.AddComponent<GameSetup>();
	}

	/// <summary>
	/// Adds the debug menu and its windows, which it finds on its own GameObject.
	/// </summary>
	public static void AddDebugMenu(GameObject root)
	{
		root.AddComponent<DebugMenu>();
		root.AddComponent<DebugAnimationsWindow>();
		root.AddComponent<DebugChecklistsWindow>();
		root.AddComponent<DebugCinematicsWindow>();
		root.AddComponent<DebugInventoryWindow>();
		root.AddComponent<DebugItemsWindow>();
		root.AddComponent<DebugMiscWindow>();
		root.AddComponent<DebugSceneWindow>();
		root.AddComponent<DebugStatsWindow>();
		root.AddComponent<DebugSteamWindow>();
		root.AddComponent<DebugTurnCountersWindow>();
		root.AddComponent<DebugWarpWindow>();
	}
}
