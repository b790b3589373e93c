/*
 * Debug panel for the current scene that shows its ID and state. Each scene state is listed as a
 * button that queues a ChangeState action keyed by the scene ID. IsAvailable requires a loaded
 * scene, and the title falls back to a notice when there is none.
 */
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using UnityEngine;
using Scene = WELRENIX.GameData.Serializables.Scene;

public class DebugSceneWindow : DebugMenuWindow
{
	public override string Name
	{
		get
		{
			return "Scene";
		}
	}

	public override string Title
	{
		get
		{
			Scene scene = SceneManager.Instance.CurrentScene;
			return scene != null ? scene.ID : "Scene Not Available";
		}
	}

	public override bool IsAvailable()
	{
		return SceneManager.Instance.CurrentScene != null;
	}

	public override void ShowWindow(int windowID)
	{
		WelrenixScene scene = GameController.Instance.GetObject<WelrenixScene>();
		Scene sceneData = SceneManager.Instance.CurrentScene;
		GUILayout.Label("ID:    " + sceneData.ID);
		GUILayout.Label("State: " + scene.CurrentState.ID);
		Color c = GUI.backgroundColor;
		foreach (SceneState state in sceneData.States)
		{
            // The highlight compares against the state of the live WelrenixScene object rather
            // than against anything in the scene data.
            if (state.ID == scene.CurrentState.ID)
			{
				GUI.backgroundColor = DebugMenu.SelectionColor;
			}
			else
			{
				GUI.backgroundColor = c;
			}
			if (GUILayout.Button(state.ID))
			{
				EventManager.Instance.Post(new QueueActionEvent(new ChangeState(sceneData.ID, state.ID, 0.5f), null, null, CommandType.Movement));
			}
		}
		GUI.backgroundColor = c;

		GUI.DragWindow();
	}
}
