/*
 * These classes are the scripted actions read from game-data XML; each subclass of Action performs
 * one game effect through the singleton managers. Because Action carries GameDataSerializable and
 * the attribute is inherited, every subclass reaches the serializer's extra types, so the XML can
 * name them. Composite actions either run their children at once in Execute or return them from
 * ExecuteOrReturnSubActions without running them, leaving the caller to run each child with its
 * own Delay and click settings. Targets come from an explicit ID or else from the interaction's
 * primary or secondary item via GetTargetID. SanityCheck walks the same tree and collects messages
 * for IDs the managers cannot resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.GameData.Serializables;
using UnityEngine;
using WELRENIX.GUI;
using WELRENIX.Sound;


namespace WELRENIX.GameData.Serializables
{
	/// <summary>
	/// Base action, and the leaf case of the action tree: it has no children and its Execute does
	/// nothing.
	/// </summary>
	[GameDataSerializable]
	public class Action
	{
		public bool Primary = false;	// Whether this action listens for an item as primary or secondary. True is primary.
		public float Delay = 0;			// How long to wait for before executing this particular action.

		// This flag allows a chain of actions to wait for the previous action to complete before continuing
		public bool DelayUntilComplete = false;

		// This flag tells the system to pause a chain of actions to wait for user to click again before continuing
		public bool RequireClickToContinue = false;

		public virtual void Execute(InteractionData interactionData) { }			// Called to create any necessary events for the action.

		/// <summary>
		/// Leaf behaviour: runs now and returns no children. Composites override this to return
		/// their children unexecuted instead.
		/// </summary>
		public virtual List<Action> ExecuteOrReturnSubActions(InteractionData interactionData) {
			Execute(interactionData);
			return new List<Action>();
		}

		/// <summary>
		/// A leaf reports itself; composites override this to flatten their children recursively
		/// into one list.
		/// </summary>
		public virtual List<Action> ValidActions(InteractionData interactionData) {
			List<Action> actions = new List<Action>();
			actions.Add(this);
			return actions;
		}

		/// <summary>
		/// Zero or negative Delay counts as no delay.
		/// </summary>
		public virtual bool HasDelay() {
			return Delay > 0;
		}

		// This function will return the correct Item/Scene ID to use when executing the action.
		protected string GetTargetID(InteractionData interactionData, string id = null)
		{
			string targetID = id;
			// Example: with no id, PrimaryItem "door" and SecondaryItem "key", the result is "key"
			// when Primary is false and "door" when it is true. If SecondaryItem is empty, the
			// primary is used either way.
			if (string.IsNullOrEmpty(targetID))
			{
				targetID = interactionData.PrimaryItem;	// Default action on primary if not specified
				if (!Primary && !string.IsNullOrEmpty(interactionData.SecondaryItem))
					targetID = interactionData.SecondaryItem;
			}
			return targetID;
		}

		protected T GetTargetWelrenixItem<T>(string uniqueID) where T : WelrenixItem
		{
			// Linear scan of the objects GameController returns for T; the first UniqueID match
			// wins, and null means no match.
			foreach (var welrenixItem in GameController.Instance.GetObjects<T>())
			{
				if (welrenixItem.UniqueID == uniqueID) {
					return welrenixItem;
				}
			}
			return null;
		}

		protected WelrenixScene GetTargetWelrenixScene(string uniqueID)
		{
			// Scenes are matched on ID, not UniqueID.
			foreach (var welrenixScene in GameController.Instance.GetObjects<WelrenixScene>())
			{
				if (welrenixScene.ID == uniqueID) {
					return welrenixScene;
				}
			}
			return null;
		}

		/// <summary>
		/// The base reports no issues; overrides return one message per explicit ID the managers
		/// cannot resolve.
		/// </summary>
		public virtual List<string> SanityCheck() { return new List<string>(); }
	}

	public class Achievement : Action
	{
		public string Name = "";
		public string Message = "";

		public override void Execute(InteractionData interactionData)
		{
			var status = StatManager.Instance.GetAchievementStatus(Name);   // Empty string if not earned yet
			// The award and GUI messages happen only while the stored status is not exactly
			// "true". Repeating the action after the award does nothing, and Message shows only on
			// the first award.
			if (string.IsNullOrEmpty(status)  ||  status != "true") {
				StatManager.Instance.AwardAchievement(Name);

				GuiManager.Instance.Post<string>(GuiMessages.AwardAchievement, Name);
				if (!string.IsNullOrEmpty(Message))
					GuiManager.Instance.Post<string, bool>(GuiMessages.ShowItemText, Message, true);
			}
		}
	}

	public class ActionGroup : Action
	{
		/// <summary>
		/// Children appear as repeated Action elements directly inside the group, with no wrapper;
		/// a derived type is chosen through xsi:type.
		/// </summary>
		[XmlElement("Action")]
		public List<Action> Actions = new List<Action>();

		public ActionGroup() { }
		
		/// <summary>
		/// Keeps the caller's list itself, not a copy.
		/// </summary>
		public ActionGroup(List<Action> actions) {
			Actions = actions;
		}

		/// <summary>
		/// Runs every child synchronously in order, ignoring their Delay flags. A throwing child is
		/// logged by its short type name, e.g. "…Serializables.ChangeState" becomes "ChangeState",
		/// and the remaining children still run.
		/// </summary>
		public override void Execute(InteractionData interactionData) {
			foreach (var action in Actions) {
				try {
					action.Execute(interactionData);
				} catch (Exception ex) {
					string[] type = action.GetType().ToString().Split('.');
					Debugger.LogFormat(Debugger.Severity.Error, "Action {0} failed with exception: {1}", type[type.Length-1], ex.Message);
				}
			}
		}

		/// <summary>
		/// Returns a new list of the children without executing any of them, so changes to the
		/// returned list leave Actions untouched.
		/// </summary>
		public override List<Action> ExecuteOrReturnSubActions(InteractionData interactionData) {
			List<Action> returnActions = new List<Action>();
			returnActions.AddRange(Actions);
			return returnActions;
		}

		public override List<Action> ValidActions(InteractionData interactionData) {
			List<Action> validActions = new List<Action>();
			foreach (var action in Actions)
			{
				validActions.AddRange(action.ValidActions(interactionData));
			}
			return validActions;
		}


		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();
			foreach (var action in Actions)
				issueList.AddRange(action.SanityCheck());
			return issueList;
		}
	}

	public class AddInventoryItem : Action
	{
		[XmlElement("ID")]
		public string ItemID = string.Empty;

		public string Category = "default";

		public AddInventoryItem() { }
		public AddInventoryItem(string itemID, string category = "default") {
			ItemID = itemID;
			Category = category;
		}

		/// <summary>
		/// Adding requires both an instance entry and its static item definition; otherwise only an
		/// error is logged.
		/// </summary>
		public override void Execute(InteractionData interactionData) {
			string targetID = GetTargetID(interactionData, ItemID);
			var instance = ItemManager.Instance.GetInstanceData(targetID);
			var item = instance == null ? null : ItemManager.Instance.GetItem(instance.StaticID);
            if (item == null)
            {
				Debugger.LogFormat(Debugger.Severity.Error, "Failed to add inventory Item with id {0}. Make sure it is a defined item.", targetID);
			}
            else
            {
				InventoryManager.Instance.AddItem(targetID, Category);
			}
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			// Only an explicit ItemID is checked; an empty one is resolved from the interaction at
			// run time.
			if (!string.IsNullOrEmpty(ItemID) && ItemManager.Instance.GetItemFromInstanceID(ItemID) == null)
				issueList.Add("AddInventoryItem - Item " + ItemID + " not found.");

			return issueList;
		}
	}

	// Deprecated
	public class AddItem : Action
	{
		public string ID;

		/// <summary>
		/// A no-op whose SanityCheck always reports it, so any remaining use shows up in content
		/// checks.
		/// </summary>
		public override void Execute(InteractionData interactionData) {}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();
			issueList.Add("AddItem - This Action is deprecated or undefined");
			return issueList;
		}
	}

	public class AutoSave : Action
	{
		public override void Execute(InteractionData interactionData) {
			SaveSystem.Instance.PrepareToAutosave();
		}
	}

	public class AddUseCount : Action
	{
		[XmlElement("ID")]
		public string ItemID = string.Empty;
		public int Amount = 0;

		public override void Execute(InteractionData interactionData) {
			string targetID = GetTargetID(interactionData, ItemID);
			var target = ItemManager.Instance.GetInstanceData(targetID);
			if (target != null) {
				// Amount is added without bounds, so a negative Amount lowers UseCount; the
				// default of 0 leaves it unchanged.
				target.UseCount += Amount;
			}
			else {
				Debugger.LogFormat(Debugger.Severity.Error, "Attempt to change UseCount of invalid object - TargetID = {0}", targetID);
			}
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			if (!string.IsNullOrEmpty(ItemID) && ItemManager.Instance.GetInstanceData(ItemID) == null)
				issueList.Add("AddUseCount - Item " + ItemID + " not found.");
			
			return issueList;
		}
	}

	public class CallScriptFunction : Action
	{
		[XmlElement("ID")]
		public string FunctionID = "";

		public CallScriptFunction() { }
		public CallScriptFunction(string id) { FunctionID = id; }

		public override void Execute(InteractionData interactionData) {
			var function = GetScriptFunction(interactionData);
			if (function == null) {
				Debugger.LogFormat(Debugger.Severity.Error, "Failed to call ScriptFunction with id {0}. Make sure it is a defined ScriptFunction.", FunctionID);
			}
			else {
				function.Execute(interactionData);
			}
		}

		/// <summary>
		/// Hands back the function's actions unexecuted; a missing function logs an error and
		/// yields an empty list.
		/// </summary>
		public override List<Action> ExecuteOrReturnSubActions(InteractionData interactionData) {
			var returnActions = new List<Action>();

			var function = GetScriptFunction(interactionData);
			if (function == null)
				Debugger.LogFormat(Debugger.Severity.Error, "Failed to call ScriptFunction with id {0}. Make sure it is a defined ScriptFunction.", FunctionID);
			else
				returnActions.AddRange(function.Actions);

            return returnActions;
		}

		public override List<Action> ValidActions(InteractionData interactionData) {
			var function = GetScriptFunction(interactionData);
			List<Action> validActions = new List<Action>();
			if (function != null)
				validActions.AddRange(function.ValidActions(interactionData));
			else
				Debugger.LogFormat(Debugger.Severity.Error, "Failed to call ScriptFunction with id {0}. Make sure it is a defined ScriptFunction.", FunctionID);
			
			return validActions;
		}

		/// <summary>
		/// Example: with Primary false and SecondaryItem set, the secondary's current state is
		/// searched for FunctionID first. If that state is null or lacks the function,
		/// ScriptFunctionManager's global function is used, and null is returned only if both miss.
		/// </summary>
		private ScriptFunction GetScriptFunction(InteractionData interactionData) {
			ScriptFunction function = null;
			ObjectState state = null;

			// If the primary item is involved, if should check the primary's state first.
			if (Primary || string.IsNullOrEmpty(interactionData.SecondaryItem))
				state = interactionData.PrimaryCurrentState;
			// Else the secondary was involved, so check the secondary's state.
			else
				state = interactionData.SecondaryCurrentState;

			if (state != null)
				function = state.GetScriptFunction(FunctionID);
			
			// Fall back to the globally defined functions
			if (state == null || function == null)
				function = ScriptFunctionManager.Instance.GetFunction(FunctionID);
			
			return function;
		}
	}

	public class CancelActions : Action
	{
		public override void Execute(InteractionData interactionData)
		{
			EventManager.Instance.PostImmediately(new EventCancelActions());
		}
	}

	public class ChangeState : Action
	{
		    // Target state ID of the item or scene
		public string Name;
		[XmlElement("ID")]
		public string ObjectID = string.Empty;
		    // How long to fade between states
		public float FadeDuration = 0.5f;


		public ChangeState() {
		}
		public ChangeState(string objectID, string stateName, float fadeDuration = 0.5f) {
			ObjectID = objectID;
			Name = stateName;
			FadeDuration = fadeDuration;
		}


		public override void Execute(InteractionData interactionData)
		{
			string targetID = GetTargetID(interactionData, ObjectID);
			// The previous state name is captured before the change, because after a successful
			// change the stored StateID would already hold the new name.
			string prevState = GetCurrentStateName(targetID);
			bool success = ChangeTargetState(targetID, Name);

			// Error dialog here if success == false
			if (!success) {
				Debugger.ShowDialog("ChangeState Error",
					"targetID = {0}\nstateName = {1} -> {2}\nprimaryID = {3}\nsecondaryID = {4}",
					targetID, prevState, Name, interactionData.PrimaryItem, interactionData.SecondaryItem);
			}
		}

		private string GetCurrentStateName(string targetID) {
			// When it is null -- bad state was set on the object, maybe the "default" state and bad state name
			string currState = "{null}";

			// The item instance is checked first, then saved scene data; an item's StateID is
			// reported even when it is null.
			var itemData = ItemManager.Instance.GetInstanceData(targetID);
			if (itemData != null) {
				currState = itemData.StateID;
			}
			else {
				var sceneData = SceneManager.Instance.GetSavedSceneData(targetID);
				if (sceneData != null)
					currState = sceneData.StateID;
			}
			return currState;
		}

		private bool ChangeTargetState(string targetID, string stateName)
		{
			// The item path runs first. An ID that names an item whose state lookup fails still
			// falls through to the scene path.
			bool success = ChangeItemState(targetID, stateName);
			if (!success)
				success = ChangeSceneState(targetID, stateName);
			
			return success;
		}

		/// <summary>
		/// The instance, its static definition and the named state must all exist before StateID
		/// changes. The event carries a fade clamped at zero, e.g. FadeDuration -1 becomes 0.
		/// </summary>
		bool ChangeItemState(string targetID, string stateName)
		{
			bool success = false;

			var itemData = ItemManager.Instance.GetInstanceData(targetID);
			if (itemData != null)
			{
				string prevState = itemData.StateID;

				var item = ItemManager.Instance.GetItem(itemData.StaticID);
				if(item != null)
				{
					var state = item.GetState(stateName);
					if (state != null)
					{
						itemData.StateID = stateName;
						success = true;

						float fadeDur = Mathf.Max(0, FadeDuration);
						EventManager.Instance.PostImmediately(new EventObjectStateChanged(targetID, prevState, stateName, fadeDur));
					}
				}
				
			}
			return success;
		}

		bool ChangeSceneState(string targetID, string stateName)
		{
			bool success = false;

			// A live scene object applies the change itself. Otherwise the saved scene data is
			// edited directly, and no state-changed event is posted in that branch.
			var welrenixScene = GetTargetWelrenixScene(targetID);
			if (welrenixScene != null)
			{
				success = welrenixScene.ChangeState(stateName);
			}
			else {
				var sceneData = SceneManager.Instance.GetSavedSceneData(targetID);
				if (sceneData != null)
				{
					var scene = SceneManager.Instance.GetScene(targetID);
					if (scene != null)
					{
						var state = scene.GetState(stateName);
						if (state != null)
						{
							sceneData.StateID = stateName;
							success = true;
						}
					}
				}
			}

			return success;
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			// The check reports an ID only when it matches neither an item instance nor a scene.
			if (!string.IsNullOrEmpty(ObjectID) && ItemManager.Instance.GetInstanceData(ObjectID) == null
				&& SceneManager.Instance.GetScene(ObjectID) == null)

				issueList.Add("ChangeState - Item or Scene " + ObjectID + " not found.");

			return issueList;
		}
	}

	public class ChecklistCheckEntry : Action
	{
		[XmlElement("Checklist")]
		public string ListID = string.Empty;
		[XmlElement("Entry")]
		public string Entry = string.Empty;

		public override void Execute(InteractionData interactionData)
		{
			string targetID = GetTargetID(interactionData, null);
			// The target always comes from the interaction. Example: Entry "visited_#instance"
			// with target "door" checks off "visited_door".
			string entryName = Entry.Replace("#instance", targetID);

			StatManager.Instance.CheckEntryOffList(ListID, entryName, interactionData);
		}

		public override List<Action> ExecuteOrReturnSubActions(InteractionData interactionData) {
			string targetID = GetTargetID(interactionData, null);
			string entryName = Entry.Replace("#instance", targetID);
			
			// This path returns whatever CheckEntryOffList gives back; Execute above drops that
			// list.
			return StatManager.Instance.CheckEntryOffList(ListID, entryName, interactionData);
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			if (!string.IsNullOrEmpty(ListID)) {
				Checklist list = StatManager.Instance.GetChecklist(ListID);
				if (list == null)
					issueList.Add("ChecklistCheckEntry - Checklist " + ListID + " not found.");
				
				else if (!string.IsNullOrEmpty(Entry) && Entry != "#instance" && !list.Entries.Contains(Entry))
					issueList.Add("ChecklistCheckEntry - Entry " + Entry + " not found.");
			}
			
			return issueList;
		}
	}

	public class ConditionalActions : Action
	{
		public ActionConditionAll Condition = new ActionConditionAll();
		[XmlElement("ConditionMet")]
		public ActionGroup ActionsIfMet		= new ActionGroup();
		[XmlElement("ConditionFailed")]
		public ActionGroup ActionsIfFailed	= new ActionGroup();

		public override void Execute(InteractionData interactionData)
		{
			// The condition is evaluated on every call, and the chosen branch's children all run
			// immediately.
			if (Condition.Evaluate(interactionData)) {
				ActionsIfMet.Execute(interactionData);
			}
			else {
				ActionsIfFailed.Execute(interactionData);
			}
		}

		public override List<Action> ExecuteOrReturnSubActions(InteractionData interactionData) {
			var returnActions = new List<Action>();

			// The branch is chosen at this moment, so a later ValidActions call can pick the other
			// branch if the game state has changed in between.
			if (Condition.Evaluate(interactionData))
				returnActions.AddRange(ActionsIfMet.Actions);
			else
				returnActions.AddRange(ActionsIfFailed.Actions);
			
			return returnActions;
		}


		public override List<Action> ValidActions(InteractionData interactionData) {
			if (Condition.Evaluate(interactionData)) {
				return ActionsIfMet.ValidActions(interactionData);
			}
			else {
				return ActionsIfFailed.ValidActions(interactionData);
			}
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			issueList.AddRange(Condition.SanityCheck());
			issueList.AddRange(ActionsIfMet.SanityCheck());
			issueList.AddRange(ActionsIfFailed.SanityCheck());
			
			return issueList;
		}
	}

	public class ConditionalAudio : Action
	{
		[XmlElement("ID")]
		public string GlobalStateID;
		[XmlElement("Condition")]
		public List<Conditional> Conditions = new List<Conditional>();

		public override void Execute(InteractionData interactionData)
		{
			GlobalState state = SaveSystem.Instance.GetGlobalState(GlobalStateID);
			foreach (Conditional cond in Conditions) {
				// Conditions are compared with the global state's value in order; only the first
				// match runs, and later matches are skipped.
				if (cond.StateValue == state.Value) {
					cond.Behavior.Execute(interactionData);
					break;
				}
			}
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();
			// Always reported, whatever its content.
			issueList.Add("ConditionalAudio - This Action is deprecated or undefined");
			return issueList;
		}
	}

	// Deprecated
	public class Conditional
	{
		[XmlAttribute("value")]
		public string StateValue;
		[XmlElement("UpdateAudio")]
		public UpdateAudio Behavior;
	}

	public class CreateTurnCounter : Action
	{
		/// <summary>
		/// A template in which "#instance" is replaced with the resolved target ID to name the
		/// counter.
		/// </summary>
		public string ID = "#instance";
		public int Count = -1;
		public bool Repeat = false;

		public string CallerID = string.Empty;		// either item or scene
		public bool LinkUseCount = false;

		public string UpdateFunction = string.Empty;
		public string ExpireFunction = string.Empty;

		public override void Execute(InteractionData interactionData)
		{
			string targetID = GetTargetID(interactionData, CallerID);
			// Example with LinkUseCount true: Count -1 and an item UseCount of 3 give waitTime 3,
			// while Count 5 sets the item's UseCount to 5. Without a matching instance, or with
			// LinkUseCount false, waitTime stays Count.
			int waitTime = Count;
			if (LinkUseCount) {
				var item = ItemManager.Instance.GetInstanceData(targetID);
				if (item != null) {
					if (waitTime < 1)
						waitTime = item.UseCount;
					else
						item.UseCount = waitTime;
				}
			}

			// Generate the unique ID for this counter using the name template
			string uniqueID = ID.Replace("#instance", targetID);

			// With the default ID, the counter's name equals the target ID, e.g. "door".
			TurnCounter turnCounter = new TurnCounter(uniqueID, waitTime, Repeat, targetID,
				LinkUseCount, UpdateFunction, ExpireFunction);

			TurnManager.Instance.RegisterTurnCounter(turnCounter);
		}

		private int GetItemUseCount(string itemID) {
			int useCount = -1;	// Will be returned if not a valid item
			var item = ItemManager.Instance.GetInstanceData(itemID);
			if (item != null)
				useCount = item.UseCount;
			return useCount;
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			if (!string.IsNullOrEmpty(CallerID) && ItemManager.Instance.GetInstanceData(CallerID) == null
				&& SceneManager.Instance.GetScene(CallerID) == null)
				
				issueList.Add("CreateTurnCounter - Item or Scene " + CallerID + " not found.");
			
			return issueList;
		}
	}

	public class DestroyTurnCounter : Action
	{
		public string ID = "#instance";

		public override void Execute(InteractionData interactionData) {
			// Can't destroy anything anonymous (e.g. no name)
			if (!string.IsNullOrEmpty(ID)) {
				// Only the interaction target fills "#instance" here. A counter created with an
				// explicit CallerID differing from that target needs an ID naming it directly.
				string targetID = GetTargetID(interactionData, null);
				string uniqueID = ID.Replace("#instance", targetID);

				TurnManager.Instance.RemoveTurnCounter(uniqueID);
			}
		}
	}

	public class EndGame : Action
	{
		public override void Execute(InteractionData interactionData)
		{
			SceneManager.Instance.LoadMainMenu();
		}
	}

	public class EquipItem : Action
	{
		public string BodyPart;
		public string ItemName;
		[XmlElement("ID")]
		public string ItemID = string.Empty;

		public override void Execute(InteractionData interactionData)
		{
			string targetID = GetTargetID(interactionData, ItemID);

			// Title Screen for image popup
			GuiManager.Instance.Post<string, float>(GuiMessages.ForceShowUIObjectTimed, "thyself", 5f);
			// This event uses Post, while the other actions in this file use PostImmediately.
			EventManager.Instance.Post(new EventItemEquip(targetID, BodyPart, ItemName));
		}

		public override List<string> SanityCheck() {
			List<string> issueList = new List<string>();

			if (!string.IsNullOrEmpty(ItemID) && ItemManager.Instance.GetInstanceData(ItemID) == null)
				issueList.Add("EquipItem - Item " + ItemID + " not found.");
			
			return issueList;
		}
	}
	
	public class FadeSceneAudio : Action
	{
		public float Volume = 0;
		public float FadeDuration = 1;

		public override void Execute(InteractionData interactionData)
		{
			// The defaults pass a multiplier of 0 over a duration of 1.
			SceneAudioManager.Instance.SetVolumeMultiplier(Volume, FadeDuration);
		}
	}
}
