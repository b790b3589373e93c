/*
 * Changes an item's alpha and clickability in two places: its stored ItemInstance data and, when
 * found, its live WelrenixSceneItem, which is given both old and new alpha for the fade.
 * SetItemAlpha is the shared path that HideItem and ShowItem call with fixed alphas. SanityCheck
 * checks the ID and that Value lies from 0 to 1.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which changes the alpha of an item specified by ID.
    /// </summary>
    public class SetAlpha : Action
    {
        /// <summary>
        /// ID of the item whose alpha is set.
        /// </summary>
        [XmlElement("ID")]
        public string ItemID = string.Empty;
        public float Value = 1.0f;
        public float FadeDuration = -0.5f;
        /// <summary>
        /// Null makes clickability follow the new alpha; true or false overrides it.
        /// </summary>
        public Boolean? Clickable = null;

        public SetAlpha() { }

        public override void Execute( InteractionData interactionData )
        {
            SetItemAlpha(interactionData, Value, FadeDuration);
        }

        /// <summary>
        /// Resolves the target, settles clickability, then updates instance data before the scene
        /// object. The old alpha is read before the write so the scene item can fade from it.
        /// Example: Clickable unset and alpha 0.4 to 0 gives clickable false; Clickable true with
        /// alpha 0 stays clickable.
        /// </summary>
        protected void SetItemAlpha(InteractionData interactionData, float newAlpha, float fadeDuration)
        {
            string targetID = GetTargetID(interactionData, ItemID);
            
            WelrenixItem welrenixItem = GetTargetWelrenixItem<WelrenixSceneItem>(targetID);

            // If no Clickable state is provided, we base the decision on Alpha
            Boolean newClickableState = false;
            if ( !Clickable.HasValue)
            {
                newClickableState = newAlpha > 0.0f;
            }
            else
            {
                newClickableState = Clickable.Value;
            }

            // A target without instance data, such as a scene, is logged and left alone.
            ItemInstance itemInstance = ItemManager.Instance.GetInstanceData(targetID);
            if (itemInstance == null)
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Attempt to change Alpha of invalid object - TargetID = {0}", targetID);
                return;
            }
            float oldAlpha = itemInstance.Alpha;
            itemInstance.Alpha = newAlpha;
            itemInstance.Clickable = newClickableState;

            // A target with instance data but no live scene object still has its stored alpha and
            // clickability changed.
            if (welrenixItem != null)
            {
                welrenixItem.SetAlpha( oldAlpha, newAlpha, fadeDuration, newClickableState );
            }
        }

        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (!String.IsNullOrEmpty(ItemID))
            {
                if (ItemManager.Instance.GetInstanceData(ItemID) == null)
                    problemStrings.Add("SetAlpha - Item " + ItemID + " not found.");
            }

            if ( Value < 0.0f || Value > 1.0f )
                problemStrings.Add("SetAlpha - Alpha Value " + Value + " not valid.");

            return problemStrings;
        }
    }   
}
