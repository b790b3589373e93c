/*
 * Root debug overlay: the back-quote key toggles a row of buttons, one for each DebugMenuWindow on
 * the same GameObject, and the chosen panel is shown below them. On the first Update, development
 * info is loaded and m_devBuild is set by comparing the build's development value with a passcode.
 * OnGUI draws nothing while m_devBuild is false. Event handlers keep an in-game flag and turn
 * number, which OnGUI shows along with the torch use count and room light level. Subscriptions
 * made in Start are removed in OnDestroy.
 */
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Save;
using WELRENIX.Serialization;
using System;
using WELRENIX.Main;
using UnityEngine;
using CommandType = WELRENIX.Input.CommandType;

public class DebugMenu : MonoBehaviour
{
	/// <summary>
	/// Shared tints for the panels; they are static so any panel can read them without a reference
	/// to the menu.
	/// </summary>
	public static Color SelectionColor = Color.blue;
    public static Color WarningColor = Color.yellow;
    public static Color ErrorColor = Color.red;

	/// <summary>
	/// m_enableGUI is the state requested by the key. m_guiEnabled records that the menu is
	/// drawing, so OnGUI can detect the switch-off and hide the selected panel once.
	/// </summary>
	private bool m_enableGUI;
	private bool m_guiEnabled;
	private DebugMenuWindow[] m_windows;
	private DebugMenuWindow m_selectedWindow;
    private bool m_devBuild;
    private bool m_initialized;
    private bool m_inGame;
    private int m_turnNumber;

	void Start()
	{
	    // Collected once, in Start, from this GameObject, so panel components added later are not
	    // listed.
	    m_windows = GetComponents<DebugMenuWindow>();

	    // event registration
        EventManager.Instance.Subscribe<TurnCountChanged>(OnTurnCountChanged);
        EventManager.Instance.Subscribe<SaveSystemInitialized>(OnSaveSystemInitialized);
        EventManager.Instance.Subscribe<GameUnloading>(OnGameUnloading);
	}

    void OnDestroy()
    {
        // unsubcribe events
        EventManager.Instance.Unsubscribe<TurnCountChanged>(OnTurnCountChanged);
        EventManager.Instance.Unsubscribe<SaveSystemInitialized>(OnSaveSystemInitialized);
        EventManager.Instance.Unsubscribe<GameUnloading>(OnGameUnloading);
    }

    void Update()
	{
	    // Initialization takes the whole first frame, and a key press in that frame is ignored.
	    if (!m_initialized)
	    {
            SecretDevInfo secretDevInfo = GameDataLoader.LoadData<SecretDevInfo>("Data", string.Empty, "SecretDevInfo", ".xml");
	        BuildInfo buildInfo = StatManager.Instance.GetBuildInfo();
	        // If either piece of data is missing, m_devBuild stays false. Because m_initialized is
	        // set anyway, the check is not retried.
	        if (secretDevInfo != null && buildInfo != null)
	        {
	            m_devBuild = StatManager.Instance.GetBuildInfo().DevelopmentBuild == secretDevInfo.DevelopmentBuildPasscode;
	        }
            m_initialized = true;
	    }
	    else if (Input.GetKeyDown(KeyCode.BackQuote))
	    {
	        m_enableGUI = !m_enableGUI;
	    }
	}

    void OnGUI()
	{
		if (!m_guiEnabled && m_enableGUI)
		{
			m_guiEnabled = true;
		}
		if (m_guiEnabled && m_devBuild)
		{
			// On the pass that turns the menu off, the selected panel is hidden but
			// m_selectedWindow is kept, so reopening shows the same panel.
			if (!m_enableGUI)
			{
				if (m_selectedWindow != null)
				{
					m_selectedWindow.Hide();
				}
				m_guiEnabled = false;
				return;
			}

			GUILayout.Space(100.0f);

		    if (m_inGame)
		    {
                // keep track of the number of turns the player has been in the game
		        GUILayout.Label("Turn number: " + m_turnNumber);

                // keep track of how many uses of the torch the player has left
		        ItemInstance torchInstance = ItemManager.Instance.GetInstanceData("torch_1");
		        // The torch instance can be absent, and the label is then left out.
		        if (torchInstance != null)
		        {
		            GUILayout.Label("Torch: " + torchInstance.UseCount);
		        }

                // what is the current light level in the room
                GUILayout.Label("Light level: " + LightingManager.Instance.RoomLightingLevel);
		    }

            // generate windows for debugging
			Color c = GUI.backgroundColor;
			foreach(DebugMenuWindow window in m_windows)
			{
				if (m_devBuild || !window.DevBuildOnly)
				{
	                // is the specified window available to debug ... not every debugging window is always available
	                if (window.IsAvailable())
	                {
						if (m_selectedWindow == window)
						{
							GUI.backgroundColor = SelectionColor;
						}
						else
						{
							GUI.backgroundColor = c;
						}
	                    if (GUILayout.Button(window.Name))
	                    {
	                        // Every panel is hidden first so that sub-windows of the previous
	                        // panel close. Clicking the selected button a second time deselects
	                        // it.
	                        HideAllWindows();
	                        if (m_selectedWindow != window)
							{
								m_selectedWindow = window;
							}
							else
							{
								m_selectedWindow = null;
							}
	                    }
	                }
	            }
			}
			GUI.backgroundColor = c;

			// show the current window in the menu
			if (m_selectedWindow != null)
			{
				// Availability is checked again on each pass, so a panel whose condition lapses,
				// such as the scene unloading, is hidden and deselected.
				if (!m_selectedWindow.IsAvailable())
				{
					m_selectedWindow.Hide();
					m_selectedWindow = null;
				}
				else
				{
					m_selectedWindow.Show();
				}
			}
		}
	}

	private void HideAllWindows()
	{
		foreach (DebugMenuWindow window in m_windows)
		{
			window.Hide();
		}
    }

    private void DoWindowToggle(string title, ref bool show, ref Rect winRect, int winID, GUI.WindowFunction func)
    {
        show = GUILayout.Toggle(show, title);
        if (show)
        {
            winRect = GUILayout.Window(winID, winRect, func, title);
        }
    }

    private void OnTurnCountChanged(TurnCountChanged e)
    {
        UpdateTurnCount();
    }

    /// <summary>
    /// Save system initialization marks the start of play and reads the initial turn count.
    /// </summary>
    private void OnSaveSystemInitialized(SaveSystemInitialized e)
    {
        UpdateTurnCount();
        m_inGame = true;
    }

    private void OnGameUnloading(GameUnloading e)
    {
        m_turnNumber = 0;
        m_inGame = false;
    }

    /// <summary>
    /// Reads NumTurns from the save data, or falls back to 0 when no data is loaded.
    /// </summary>
    private void UpdateTurnCount()
    {
        // turn number
        PersistedData pData = SaveSystem.Instance.Data;
        if (pData != null)
        {
            m_turnNumber = pData.NumTurns;
        }
        else
        {
            m_turnNumber = 0;
        }
    }
}
