/*
 * Tracks whether the QuickSlot on the same GameObject is selected. SetSelected stores the flag.
 * When the slot itself calls, it refreshes the presentation through the overridable
 * UpdatePresentation. Any other caller is forwarded to QuickSelectManager.QuickSlotSelected.
 */
using UnityEngine;
using WELRENIX.InputHandlers.Events;
using WELRENIX.Main;

namespace WELRENIX.Input.QuickSelect
{
    public class SelectionPresentationHandlerBase : WelrenixBase
    {
        public bool Selected { get; protected set; }

        private QuickSlot slot = null;

        protected override void DoAwake()
        {
            base.DoAwake();

            slot = GetComponent<QuickSlot>();

            // A missing QuickSlot is only logged, so slot stays null.
            if (slot == null)
                Debugger.Log(Debugger.Severity.Error, "SelectionPresentationHandler failed to find a QuickSlot");
        }

        public void SetSelected(WelrenixBase callingObject, bool selected)
        {
            
            Selected = selected;
            
            if(callingObject == slot)
            {
                UpdatePresentation();
            }
            else
            {
                QuickSelectManager.Instance.QuickSlotSelected(slot, Selected);
            }
        }

        protected virtual void UpdatePresentation()
        {
        }
    }
}
