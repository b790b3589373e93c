using System.IO;
using System.Linq;
using WELRENIX;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI.Windows;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using WELRENIX.Sound.Serializables;
using WELRENIX.Steam;
using WELRENIX.TransitionSystem;
using WELRENIX.Utility;
using WELRENIX.AdapterImpl;
using ResolutionSetting = WELRENIX.Settings.Serializables.ResolutionSetting;
using UnityEngine;
using WELRENIX.Input;
using uSequencerRuntime;
using SceneManager = WELRENIX.Main.SceneManager;

/// <summary>
/// Setups one-time game objects.
/// </summary>
public class GameSetup : WelrenixBase
{
	#region Properties

	/// <summary>
	/// Gets or sets a value indicating whether the ModDirectory exists.
	/// </summary>
	private bool ModDirectoryExists { get; set; }

	/// <summary>
	/// Gets or sets the ModDirectory path.
	/// </summary>
	private string ModDirectory { get; set; }
	#endregion

	#region Private Methods

	private SaveSystemAdapter m_saveAdapter;

	/// <summary>
	/// Called when __Object is being awakened.
	/// </summary>
	/// <remarks> WelrenixBase specific DoAwake</remarks>
	protected override void DoAwake()
	{
        // Debug logging is on in the editor and in development builds; background running is only
        // allowed in the editor.
        Debugger.DeepDebugger = UnityEngine.Application.isEditor || Debug.isDebugBuild;
	    UnityEngine.Application.runInBackground = UnityEngine.Application.isEditor;

		// Both subscriptions are removed again in DoDestroy, so the handler pairs must stay in
		// step.
		EventManager.Instance.Subscribe<NewGameStarting>(OnNewGameStarting);
		EventManager.Instance.Subscribe<SaveSystemInitialized>(OnSaveSystemInitialized);
        

		// Computed here and again in each event handler, so a Data folder added or removed while
		// the game runs is picked up on the next load.
		ModDirectory = Path.Combine(Application.dataPath, "Data");
		ModDirectoryExists = Directory.Exists(ModDirectory);
    }

	/// <summary>
	/// Called when initializing the object.
	/// </summary>
	/// <remarks> WelrenixBase specific DoStart</remarks>
	protected override void DoStart()
	{
		//Set our gui interface inot the gamecontroller.
		GameController.Instance.SetGuiInterface(new NguiInterface());

		StatManager.Instance.LoadStats();

		// An empty sub folder makes LoadData read from the Data folder root and from the resources
		// root.
		var checklistCollection = LoadData<ChecklistContainer>(string.Empty, "ChecklistCollection");
		var gameStats = LoadData<GameStatContainer>(string.Empty, "GameStats");
		// Settings must be initialized before InitializeResolution and InitializeSounds, which
		// read values from SettingsManager.
		StatManager.Instance.Initialize(checklistCollection, gameStats);
		SettingsContainer settingCollection = LoadData<SettingsContainer>(string.Empty, "Settings");
		SettingsManager.Instance.Initialize(settingCollection);
		MessageContainer messageCollection = LoadData<MessageContainer>(string.Empty, "DefaultStrings");
		DefaultStringGenerator.Instance.Initialize(messageCollection);
		TransitionDefinitionContainer transitionCollection = LoadData<TransitionDefinitionContainer>(string.Empty, "Transitions");
		TransitionManager.Instance.Initialize(transitionCollection);
		KeyConfig.Instance.Initialize();

		// Resolution and sounds come after the settings container is initialized because both read
		// options from it.
		InitializeResolution();
		InitializeSounds();

        gameObject.AddComponent("Steamworks");
        // Subscribed before the intro starts so that the first completed action is caught.
        EventManager.Instance.Subscribe<ActionCompletedEvent>(OnCutSceneFinished);

        var introCutscene = new PlayCutScene() { Name = "CinematicLogoIntro" };
        introCutscene.Execute(null);
    }

    /// <summary>Goes to the main menu when the cutscene has finished</summary>
    /// <param name="e"></param>
    private void OnCutSceneFinished(ActionCompletedEvent e)
    {
        // Unsubscribed at once, so only the first ActionCompletedEvent changes the scene to the
        // main menu.
        EventManager.Instance.Unsubscribe<ActionCompletedEvent>(OnCutSceneFinished);

        SceneManager.Instance.ChangeScene("MainMenu", UILoadOption.FADE, false, false, null, null);
    }

    /// <summary>
    /// Called when this object is being destroyed.
    /// </summary>
    protected override void DoDestroy()
	{
        EventManager.Instance.Unsubscribe<NewGameStarting>(OnNewGameStarting);
		EventManager.Instance.Unsubscribe<SaveSystemInitialized>(OnSaveSystemInitialized);
	}

	/// <summary>
	/// Called when a new game is being started.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	private void OnNewGameStarting(NewGameStarting e)
	{
		Debugger.LogFormat(Debugger.Severity.INFORMATION, "Starting new game in difficulty {0}, tutorial mode: {1}", e.Difficulty, e.TutorialActive.ToString().ToLower());

		// Rechecked per new game so a Data folder created after startup is still used.
		ModDirectory = Path.Combine(Application.dataPath, "Data");
		ModDirectoryExists = Directory.Exists(ModDirectory);

		// Create a new persisted data.
		PersistedData persistedData = new PersistedData();

		// Load the static data, these are loaded every new game.
		ItemInstanceContainer itemInstances = LoadData<ItemInstanceContainer>(e.Difficulty, "ItemInstances");
		GlobalStateContainer globalStates = LoadData<GlobalStateContainer>(e.Difficulty, "GlobalStates");
		SceneDataContainer scenes = LoadData<SceneDataContainer>(e.Difficulty, "SceneData");

		persistedData.Difficulty = e.Difficulty;
		persistedData.Initialize(itemInstances.ItemInstances, globalStates.GlobalStates, scenes.SavedSceneData, false);
		SaveSystem.Instance.Initialize(persistedData);
        // The tutorial flag is stored as a lowercase string, "true" or "false"; a missing global
        // state is skipped silently.
        GlobalState tutorialTrigger = SaveSystem.Instance.GetGlobalState("SG_tutorial_active");
        if (tutorialTrigger != null)
        {
        tutorialTrigger.Value = e.TutorialActive.ToString().ToLower();
        }
}

	/// <summary>
	/// Called when the save file is loaded or a new game was started.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	private void OnSaveSystemInitialized(SaveSystemInitialized e)
	{
		ModDirectory = Path.Combine(Application.dataPath, "Data");
		ModDirectoryExists = Directory.Exists(ModDirectory);

		// Runs after a load as well as after a new game, so these managers are rebuilt from the
		// data of the active difficulty.
		ScriptFunctionContainer scriptFunctionCollection = LoadData<ScriptFunctionContainer>(e.Difficulty, "FunctionCollection");
		ScriptFunctionManager.Instance.Initialize(scriptFunctionCollection);

		ItemContainer itemCollection = LoadData<ItemContainer>(e.Difficulty, "ItemCollection");
		ItemManager.Instance.Initialize(itemCollection);

		SceneContainer sceneCollection = LoadData<SceneContainer>(e.Difficulty, "RoomCollection");
		SceneManager.Instance.Initialize(sceneCollection);

		HintContainer hintCollection = LoadData<HintContainer>(e.Difficulty, "HintCollection");
		HintManager.Instance.Initialize(hintCollection);
	}

	/// <summary>
	/// Initializes the resolution depending on the settings.
	/// </summary>
	private void InitializeResolution()
	{
		// Both settings are assumed to exist; a missing key is not handled here.
		ResolutionSetting resolutionSetting = SettingsManager.Instance.GetSetting<ResolutionSetting>("Options.Resolution");
		BooleanSetting toggleFullscreenSetting = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.Fullscreen");

		// Check if the setting is supported.
		bool isValidSetting = GameResolution.IsSupportedResolution(resolutionSetting.GetSupportedAspectRatios(), resolutionSetting.Value.Width, resolutionSetting.Value.Height);

		// If the current resolution is below the lowest supported it shall be treated as invalid.
		bool isBelowLowestSupported = resolutionSetting.Value.Width < resolutionSetting.LowestSupportedResolution.Width;

		// Reset if not supported.
		if (!isValidSetting || isBelowLowestSupported)
		{
			// The reset value is saved so the next start does not fail the same check again.
			resolutionSetting.Reset();
			resolutionSetting.Save();
		}

		if (!toggleFullscreenSetting.Value)
		{
			UnityEngine.Screen.SetResolution(resolutionSetting.Value.Width, resolutionSetting.Value.Height, false);
		}
		else
		{
			UnityEngine.Screen.SetResolution(resolutionSetting.Value.Width, resolutionSetting.Value.Height, true);
		}
	}

	/// <summary>
	/// Initializes the sounds.
	/// </summary>
	private void InitializeSounds()
	{
		SoundContainer soundCollection = LoadData<SoundContainer>(string.Empty, "Sounds");

		SoundManager.Instance.Initialize(soundCollection);

		// The volume settings are applied only to clips tagged "sfx" or "music"; other clips keep
		// their own modifier.
		FloatSetting sfxSetting = SettingsManager.Instance.GetSetting<FloatSetting>("Options.SfxVolume");
		var sfx = SoundManager.Instance.GetAvailableClips(SoundManager.SearchCriteria.ALL, "sfx");
		foreach (ISoundClip clip in sfx) { clip.VolumeModifier = sfxSetting.Value; }

		FloatSetting musicSetting = SettingsManager.Instance.GetSetting<FloatSetting>("Options.MusicVolume");
		var music = SoundManager.Instance.GetAvailableClips(SoundManager.SearchCriteria.ALL, "music");
		foreach (ISoundClip clip in music) { clip.VolumeModifier = musicSetting.Value; }
	}

	/// <summary>
	/// Loads data from xml.
	/// </summary>
	/// <typeparam name="T">The type to load.</typeparam>
	/// <param name="subFolder">The sub folder.</param>
	/// <param name="xmlFile">The xml file.</param>
	/// <returns>An instance of the specified type.</returns>
	private T LoadData<T>(string subFolder, string xmlFile) where T : class, IContainer
	{
		// Check if data should be tried loaded from mod.
		if (ModDirectoryExists)
		{
			// Generate data directory paths.
			string dataDirectory = Path.Combine(ModDirectory, subFolder);
			// The mod file must be named after the resource with an .xml extension, e.g. "Sounds"
			// becomes Data/Sounds.xml.
			string xmlFileName = xmlFile + ".xml";
			string targetFile = Path.Combine(dataDirectory, xmlFileName);

			// Check if the file exists.
			if (File.Exists(targetFile))
			{
				// Try to load the file
				try
				{
					T data = GameDataLoader.LoadDataFromFile<T>(dataDirectory, xmlFileName);
					// A null result or a thrown error both fall through to the built-in resource,
					// so a bad mod file never blocks loading.
					if (data != null)
					{
						return data;
					}
				}
				catch (System.Exception)
				{
					// Construct message.
					Debugger.ShowDialog("XML Load Error.", "Unable to load xml file {0} from the mod directory, loading default xml from resources.", xmlFile);
				}
			}
		}

		// Resources have no sub folder when it is empty, so the overload without a folder is used.
		return !string.IsNullOrEmpty(subFolder)
				 ? GameDataLoader.LoadDataFromResources<T>(subFolder, xmlFile)
				 : GameDataLoader.LoadDataFromResources<T>(xmlFile);
    }
    #endregion
}
