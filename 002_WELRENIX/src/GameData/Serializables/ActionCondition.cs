/*
 * ActionCondition.cs
 * Data for the interaction conditionals
 */


using WELRENIX.Input;
using WELRENIX.Sound;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace WELRENIX.GameData.Serializables
{
	/// <summary>
	/// Base for conditions that combine child conditions. The XmlElement list maps each element
	/// name to the condition type it is read into, so a condition type left out of this list cannot
	/// appear as a child in data.
	/// </summary>
	public abstract class ActionConditionLogic : ActionCondition
	{
		[XmlElement("ConditionInventory", typeof(ActionConditionInventory))]
		[XmlElement("ConditionItem", typeof(ActionConditionItem))]
		[XmlElement("ConditionLight", typeof(ActionConditionLight))]
		[XmlElement("ConditionScene", typeof(ActionConditionScene))]
		[XmlElement("ConditionSetting", typeof(ActionConditionSetting))]
		[XmlElement("ConditionTurnCounter", typeof(ActionConditionTurnCounter))]
		[XmlElement("ConditionGlobal", typeof(ActionConditionGlobal))]
		[XmlElement("ConditionStat", typeof(ActionConditionStat))]
		[XmlElement("ConditionChecklist", typeof(ActionConditionChecklist))]
		[XmlElement("ConditionRandom", typeof(ActionConditionRandom))]
		[XmlElement("ConditionInteraction", typeof(ActionConditionInteraction))]
		[XmlElement("ConditionAny", typeof(ActionConditionAny))]
		[XmlElement("ConditionAll", typeof(ActionConditionAll))]
		[XmlElement("ConditionNot", typeof(ActionConditionNot))]
		public List<ActionCondition> Conditions = new List<ActionCondition>();

		protected ActionConditionLogic() { }

        /// <summary>
        /// Gathers the warnings of every child, recursing through nested logic conditions; an empty
        /// list means no child reported a problem.
        /// </summary>
        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            foreach(ActionCondition condition in Conditions)
                warnings.AddRange(condition.SanityCheck());
            return warnings;
        }



    }

    /// <summary>
    /// Tests a saved global state, either by its text value or by comparing its number with a
    /// bound.
    /// </summary>
    public class ActionConditionGlobal : ActionCondition
    {
		//<Name>x10</Name><Value>subnode1</Value>
		[XmlElement("Name")]
        public string StateID = "";
        [XmlElement("Value")]
        public string StateValue = null;
        /// <summary>
        /// Only one bound is used, and ValueLessThan wins when both are set.
        /// </summary>
        public Nullable<int> ValueLessThan = new Nullable<int>();
        public Nullable<int> ValueGreaterThan = new Nullable<int>();

        public override bool Evaluate(InteractionData interactionData)
        {
            bool result = false;
            GlobalState global = Save.SaveSystem.Instance.GetGlobalState(StateID);
            if (global != null)
            {
                bool valueResult = false;
                bool conditionResult = false;
                // A null or empty StateValue skips the text test.
                if (!string.IsNullOrEmpty(StateValue))
                {
                    if (global.Value == StateValue)
                        valueResult = true;
                }
                // The numeric test runs only when the text test did not pass. Value "5" with
                // ValueLessThan 10 gives true; value "abc" cannot be converted, so a warning is
                // logged and the result stays false.
                if (!valueResult && (ValueLessThan.HasValue || ValueGreaterThan.HasValue))
                {
                    int value = 0;
                    try
                    {
                        value = Convert.ToInt32(global.Value);
                        if (ValueLessThan.HasValue)
                            conditionResult = (value < ValueLessThan) ? true : false;
                        else if (ValueGreaterThan.HasValue)
                            conditionResult = (value > ValueGreaterThan) ? true : false;
                    }
                    catch
                    {
                        Debugger.LogFormat(Debugger.Severity.Warn, "ActionConditionGlobal::Evaluate - Less/Greater than comparison requested but value could not be converted to an integer - GlobalState {0}, Value {1}", global.ID, global.Value);
                    }
                }
                result = valueResult || conditionResult;
            }
            else
            {
                // An unknown state ID logs an error and evaluates to false.
                Debugger.LogFormat(Debugger.Severity.Error, "Invalid global state ID {0} requested in interaction conditional", StateID);
            }
            return result;
        }
        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            if (Save.SaveSystem.Instance.GetGlobalState(StateID) == null)
                warnings.Add("ConditionGlobal - GlobalState " + StateID + " not found.");
            return warnings;
        }
    }
    
    public class ActionConditionItem : ActionCondition
    {
		//<ID>TorchOnWall</ID><Primary>true</Primary><State>on</State>
		/*
		<Conditions xsi:type="ConditionItem">
            <ID></ID>
            <Primary>true</Primary>
            <State>basketball_on_floor</State>
        </Conditions>
		*/

		//Condition Example
		//<Conditions xsi:type="ConditionItem"><ID>basketball_on_floor</ID></Conditions>
		[XmlElement("ID")]
		public string ItemID = "";
        public bool Primary = false;
		//<State>basketball_on_floor</State>
		[XmlElement("State")]
		public string ItemState = null; // State cannot be an empty string, it must be null for our purposes

		//<Type>InvestigateItem</Type>  
		[XmlElement("Type")]
		public string ItemType = null;
        public Nullable<int> UseCountEqualTo = new Nullable<int>();
        public Nullable<int> UseCountLessThan = new Nullable<int>();
        public Nullable<int> UseCountGreaterThan = new Nullable<int>();

        /// <summary>
        /// Picks the item, then combines each configured test with AND; an item that exists and has
        /// no tests configured passes.
        /// </summary>
        public override bool Evaluate(InteractionData interactionData)
        {
            bool result = false;
            string itemToEvaluate = ItemID;
            // Without an ItemID the item comes from the interaction: the primary item, or the
            // secondary one when Primary is false and a secondary item is given.
            if (string.IsNullOrEmpty(itemToEvaluate))
            {
                itemToEvaluate = interactionData.PrimaryItem;
                if (!Primary && !string.IsNullOrEmpty(interactionData.SecondaryItem))
                    itemToEvaluate = interactionData.SecondaryItem;
            }

			ItemInstance instance = Main.ItemManager.Instance.GetInstanceData(itemToEvaluate);
            if (instance != null)
            {
                result = true;

                // Null means the test is not configured and leaves the result as it is.
                bool? resultItemState = null;
                bool? resultItemType = null;
                bool? resultUseCount = null;
                if (!string.IsNullOrEmpty(ItemState))
                    resultItemState = (instance.StateID == ItemState);

                if (!string.IsNullOrEmpty(ItemType))  
                {
                    ObjectState objState = Main.ItemManager.Instance.GetItemCurrentState(itemToEvaluate);
                    resultItemType = (objState != null && objState.Types.Contains(ItemType));
                }
                // The use count bounds are tried in the order equal, less, greater, and the first
                // one that holds passes. With UseCount 3, UseCountEqualTo 2 and UseCountLessThan
                // 5, equal fails and less holds, so the test passes.
                if (UseCountEqualTo.HasValue || UseCountLessThan.HasValue || UseCountGreaterThan.HasValue)
                {
                    if (UseCountEqualTo.HasValue && instance.UseCount == UseCountEqualTo && UseCountEqualTo.HasValue)
                        resultUseCount = true;
                    else if (UseCountLessThan.HasValue && instance.UseCount < UseCountLessThan && UseCountLessThan.HasValue)
                        resultUseCount = true;
                    else if (UseCountGreaterThan.HasValue && instance.UseCount > UseCountGreaterThan && UseCountGreaterThan.HasValue)
                        resultUseCount = true;
                    else
                        resultUseCount = false;
                }

                // Every test that is set must pass: state, type and use count.
                if (resultItemState != null)
                    result &= (bool)resultItemState;
                if (resultItemType != null)
                    result &= (bool)resultItemType;
                if (resultUseCount != null)
                    result &= (bool)resultUseCount;
            }
            else
            {
                // A missing instance logs an error and evaluates to false.
                Debugger.LogFormat(Debugger.Severity.Error, "Invalid ItemID {0} requested in conditional", itemToEvaluate);
            }
            return result;
        }
        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            // Conditions that take their item from the interaction are not checked here, because
            // there is no ID to look up.
            if (!string.IsNullOrEmpty(ItemID))
            {
                ItemInstance instance = Main.ItemManager.Instance.GetInstanceData(ItemID);
                if (instance == null)
                {
                    warnings.Add("ConditionItem - Item " + ItemID + " not found.");
                }
                else
                {
                    Item item = Main.ItemManager.Instance.GetItem(instance.StaticID);
                    // The state is checked against the item definition found through the
                    // instance's StaticID.
                    if (!string.IsNullOrEmpty(ItemState) && item != null && item.GetState(ItemState) == null)
                        warnings.Add("ConditionItem - ItemState " + ItemState + " not found.");
                }
            }
            return warnings;
        }
    }
    
    public class ActionConditionNot : ActionConditionLogic
    {
        /// <summary>
        /// Evaluates children in order until one is false, then negates. The result is true when
        /// any child is false, and false when all children are true or the list is empty.
        /// </summary>
        public override bool Evaluate(InteractionData interactionData)
        {
            bool result = true;
            foreach (ActionCondition condition in Conditions)
            {
                result = condition.Evaluate(interactionData);
                if (!result)
                    break;
            }

            result = !result;
            return result;
        }
    }
    public class ActionConditionAny : ActionConditionLogic
    {
        /// <summary>
        /// Stops at the first true child and returns the last child evaluated. An empty list gives
        /// true, and a list whose children are all false gives false.
        /// </summary>
        public override bool Evaluate(InteractionData interactionData)
        {
            bool result = true;
            foreach (ActionCondition condition in Conditions)
            {
                result = condition.Evaluate(interactionData);
                if (result)
                    break;
            }
            return result;
        }
    }

    public class ActionConditionAll : ActionConditionLogic
    {
        /// <summary>
        /// Stops at the first false child; an empty list gives true.
        /// </summary>
        public override bool Evaluate(InteractionData interactionData)
        {
            bool result = true;
            foreach (ActionCondition condition in Conditions)
            {
                result = condition.Evaluate(interactionData);
                if (!result)
                    break;
            }
            return result;
        }
    }
   
    public class ActionConditionScene : ActionCondition
    {
		[XmlElement("ID")]
		public string SceneID = "";
        public bool Primary = false;
        [XmlElement("State")]
        public string SceneState = null;
        public Nullable<bool> Current = new Nullable<bool>();

        /// <summary>
        /// Picks the scene ID the same way ActionConditionItem picks its item, then applies a state
        /// test and a current-scene test.
        /// </summary>
        public override bool Evaluate(InteractionData interactionData)
        {
            bool result = false;
            string currentSceneId = SceneID;
            if (string.IsNullOrEmpty(currentSceneId))
            {
                currentSceneId = interactionData.PrimaryItem;
                if (!Primary && !string.IsNullOrEmpty(interactionData.SecondaryItem))
                    currentSceneId = interactionData.SecondaryItem;
            }
            SceneData sceneData = Main.SceneManager.Instance.GetSavedSceneData(currentSceneId);
            if (sceneData != null)
            {
                bool stateResult = false;
                bool currentResult = false;
                // With SceneState null, this holds only when the saved StateID is also null.
                if (sceneData.StateID == SceneState)
                    stateResult = true;
                // Compares the current scene's ID with SceneID, not with the ID picked above, and
                // passes when that match equals Current.
                if (Current.HasValue && (Main.SceneManager.Instance.CurrentScene.ID == SceneID) == Current.Value)
                    currentResult = true;
                // When both SceneState and Current are given, both tests must hold; otherwise
                // either one passing is enough. With SceneState "open" and Current unset,
                // currentResult stays false, so the result is true only when the saved state is
                // "open".
                if (SceneState != null && Current.HasValue)
                    result = stateResult && currentResult;
                else
                    result = stateResult || currentResult;
            }
            else
            {
                // Missing saved data logs an error and gives false.
                Debugger.LogFormat(Debugger.Severity.Error, "Invalid SceneID {0} requested in conditional", currentSceneId);
            }
            return result;
        }
        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            // Scenes taken from the interaction are not checked.
            if (!string.IsNullOrEmpty(SceneID) && Main.SceneManager.Instance.GetScene(SceneID) == null)
                warnings.Add("ConditionScene - Scene " + SceneID + " not found.");
            return warnings;
        }
    }

    public class ActionConditionRandom : ActionCondition
    {
        public float Probability;
        public override bool Evaluate(InteractionData interactionData)
        {
            // Draws a value between 0 and 1. With Probability 0.25 about a quarter of evaluations
            // pass, and with Probability 0 none do.
            float random = UnityEngine.Random.Range(0f, 1f);
            return random < Probability;
        }
        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            // Values outside 0 to 1 only produce a warning; Evaluate still uses them.
            if (Probability < 0f || Probability > 1f)
                warnings.Add("ConditionRandom - Probability " + Probability +" not valid.");
            return warnings;
        }
    }
}
