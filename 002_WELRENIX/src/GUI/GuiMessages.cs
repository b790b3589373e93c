/*
 * Holds the string keys that are posted to and handled through GuiManager, with the trailing
 * comments giving the arguments each message carries. The fields are static but neither const nor
 * readonly, so code can reassign them at run time. DialogController handles the show messages for
 * new game, load, save, save-and-load, options, message box, shutdown, Esc menu, tutorial, game
 * over and skip cutscene.
 */
namespace WELRENIX.GUI
{
	/// <summary>
	/// Defines a list of strings that can be used as messages to communicate
	/// with the GUI controller.
	/// </summary>
	public class GuiMessages
	{
		// 															Parameters
		public static string HideAllWindows = "guiHideAll";			// None
		/// <summary>
		/// Carries one string argument, the text to show.
		/// </summary>
		public static string ShowDialogText = "guiShowDialogText";	// string text
		public static string ResumeGame = "guiResumeGame";			// None
		/// <summary>
		/// From here to ShowSkipCutsceneDialog, every key takes no argument except ShowMessageBox,
		/// as the column on the right records.
		/// </summary>
		public static string ShowNewGameDialog = "guiShowNewGame";	// None
		public static string ShowLoadDialog = "guiShowLoad";		// None
		public static string ShowSaveDialog = "guiShowSave";		// None
		public static string ShowSaveLoadDialog = "guiShowSaveLoad";// None
		public static string ShowOptionsDialog = "guiShowOptions";	// None
		/// <summary>
		/// DialogController answers this by starting a tutorial game, not by opening a window.
		/// </summary>
		public static string ShowTutorial = "guiShowTutorial";		// None
		/// <summary>
		/// DialogController registers this with three string parameters, and title, message and
		/// type arrive in that order at ShowMessageDialog.
		/// </summary>
		public static string ShowMessageBox = "guiShowMessage";		// string title, string message, string type
		public static string CloseDialog = "guiCloseDialog";		// Closes any dialog
		public static string Button1Pressed = "guiButton1";			// None
		public static string Button2Pressed = "guiButton2";			// None
		public static string ShowShutDownDialog = "guiShowShutDown";// None
		/// <summary>
		/// DialogController posts this from the Esc key when no cutscene or transition is running,
		/// and handles it by creating the Esc dialog.
		/// </summary>
		public static string ShowEscMenu = "guiShowEsc";			// Used by the escape key, opens the dialog or closes all GUIs
		public static string CloseGenericDialog = "guiCloseGeneric";// Closes a dialog without sending cancel or not canceled message
		public static string ShowGameOverDialog = "guiShowGameOver";// None
		public static string ShowSkipCutsceneDialog = "guiShowSkipDialog";	// None
		public static string ShowHintButton = "guiShowHintButton";	// None
		public static string ShowItemTextWindow = "guiShowItemTextWindow"; // None
		public static string HideItemTextWindow = "guiHideItemTextWindow"; // None
		/// <summary>
		/// Takes two string arguments, title then details.
		/// </summary>
		public static string ShowItemText = "guiShowItemText"; // string title, string details
		public static string ClearItemText = "guiClearItemText"; // None
		public static string MaximizeItemText = "guiMaximizeItemText"; // None
		public static string MinimizeItemText = "guiMinimizeItemText"; // None
		public static string ToggleItemTextSize = "guiToggleItemText"; // None

		// 															Parameters
		public static string NotifyPlayerInitiatedAction = "guiNotifyPlayerInitiatedAction";
		public static string RequireClickToContinue = "guiRequireClickToContinue";
		public static string NotifyKeyPressWhileBlocked = "guiNotifyKeyPressWhileBlocked";

		public static string ShowCommandsWindow = "guiShowCommands";
		/// <summary>
		/// Holds the same string as ShowOptionsDialog, so the two names act as one key wherever
		/// keys are compared by value.
		/// </summary>
		public static string ShowOptionsWindow = "guiShowOptions";
		public static string ClearCommandSelection = "guiClearCommands";
		public static string DisableCommands = "guiDisableCommands";
		public static string EnableCommands = "guiEnableCommands";

		/// <summary>
		/// Unlike most keys, these three have no gui prefix, and any new key needs a value not
		/// already used in this class.
		/// </summary>
		public static string InventoryItemAdded = "InventoryNewItem";
		public static string InventoryInitialItemAdded = "InventoryInitialItemAdded";
		public static string InventoryItemRemove = "InventoryRemoveItem";
		public static string ShowInventory = "guiShowInventory";
		public static string HideInventory = "guiHideInventory";
		public static string ForceCloseInventory = "guiForceCloseInventory";
		public static string ToggleInventory = "guiToggleInventory";
		public static string ChangeInventory = "guiChangeInventory";
		public static string ClearInventory = "guiClearInventory";
		public static string RebuildInventory = "guiRebuildInventory";
		public static string AddDefaultInventoryItems = "guiDefaultItems";
		public static string PageInventoryForward = "guiPageInventoryForward";
		public static string PageInventoryBackward = "guiPageInventoryBackward";

		public static string ShowMap = "guiShowMap";
		public static string HideMap = "guiHideMap";
		public static string ToggleMap = "guiToggleMap";
		public static string RoomChange = "guiRoomChange";
		public static string MapZoomIn = "guiMapZoomIn";
		public static string MapZoomOut = "guiMapZoomOut";
		public static string MapChangePanel = "guiChangeMapPanel";
		public static string HideCompass = "guiMapHideCompass";
		public static string ResetMapObjects = "guiMapReset";
		public static string MapHome = "guiMapHome";
		public static string ShowMapNote = "guiShowMapNote";
		public static string ResetMapPanels = "guiResetMapPanels";

		public static string EquipItem = "guiEquipItem";
		public static string UnEquipItem = "guiUnEquipItem";

		public static string EquipItemId = "guiEquipItemId";
		public static string UnEquipItemId = "guiUnEquipItemId";
		public static string AwardAchievement = "guiAwardAchievement";
		public static string ClearAllAchievements = "guiClearAllAchievements";
		public static string SetStatValue = "guiSetStatValue";
		public static string UpdateGlobalStats = "guiUpdateGlobalStats";
		public static string UpdateInterfaceItem = "guiUpdateInterfaceItem";
		public static string UpdateBackButton = "guiUpdateBackButton";
		public static string ForceShowUI = "guiForceShowUI";
		public static string ForceHideUI = "guiForceHideUI";
		public static string ForceShowUIObjectTimed = "guiForceShowUIObjectTimed";
		public static string ForceShowUIObjectStart = "guiForceShowUIObjectStart";
		public static string ForceShowUIObjectFinish = "guiForceShowUIObjectFinish";
	}

}
