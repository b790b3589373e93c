/*
 * Keeps ten hotkey bindings, each pairing an item's static ID with one of its state IDs, and turns
 * number-key presses into item selection plus the Use command. Initialize reads the bindings from
 * the save data for a loaded or new game and clears the live QuickSlot links. QuickSlot objects
 * then link themselves back through ValidateQuickSlot as they start. Holding Control, or Down
 * Arrow in the editor, makes a key press bind the selected QuickSlot instead of using it. State
 * changes and inventory removals clear a binding once no item with that ID and state is left, and
 * a state change can move the binding onto the new state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WELRENIX.Save;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.GameData;
using WELRENIX.Input.QuickSelect.Events;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;

namespace WELRENIX.Input.QuickSelect {
    /// <summary>
    /// OnKeyPressed returns early while m_quickSlots is null, but the other methods index the slot
    /// lists without that check, so they rely on Initialize having run for the current game.
    /// </summary>
    public class QuickSelectManager : WelrenixBase
    {
        /// <summary>
        /// Parallel lists indexed by slot number: entry i holds the bound item's static ID and
        /// state ID, and empty strings mark an unbound slot.
        /// </summary>
        private List<string> m_quickSlotIds = null;
        private List<string> m_quickSlotStateIds = null;
        /// <summary>
        /// Live QuickSlot object for each index, or null. These links are not saved, so a binding
        /// can exist with no object until ValidateQuickSlot or an assignment links one.
        /// </summary>
        private List<QuickSlot> m_quickSlots = null;
        /// <summary>
        /// The QuickSlot last reported as selected through QuickSlotSelected; Control plus a number
        /// key binds this one.
        /// </summary>
        private QuickSlot m_selectedSlot = null;

        private static QuickSelectManager m_instance;
        public static QuickSelectManager Instance
        {
            get { return m_instance; }
            private set { m_instance = value; }
        }

        protected override void DoAwake()
        {
            base.DoAwake();
            // A second instance destroys only itself as a component, and neither overwrites
            // Instance nor subscribes below.
            if( m_instance != null ) {
                Destroy(this);
                return;
            }

            Instance = this;

            // Both a loaded game and a new game run Initialize, so the slot lists are rebuilt for
            // each.
            EventManager.Instance.Subscribe<GameLoaded>(Initialize);
            EventManager.Instance.Subscribe<EventNewGameStarted>(Initialize);
            EventManager.Instance.Subscribe<EventObjectStateChanged>( OnObjectStateChanged );

            GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.InventoryItemRemove, OnRemoveInventoryItem);

            // All twenty actions share one handler, which ignores the action name and takes the
            // slot index from the digit in the pressed KeyCode.
            KeyConfig.Instance.AddHandler( "quick1a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick2a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick3a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick4a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick5a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick6a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick7a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick8a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick9a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick0a", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick1b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick2b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick3b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick4b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick5b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick6b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick7b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick8b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick9b", OnKeyPressed );
            KeyConfig.Instance.AddHandler( "quick0b", OnKeyPressed );
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
            // A second instance subscribed nothing, so it must not remove the handlers by name.
            if( m_instance != this ) return;
            EventManager.Instance.Unsubscribe<GameLoaded>(Initialize);
            EventManager.Instance.Unsubscribe<EventNewGameStarted>(Initialize);
            EventManager.Instance.Unsubscribe<EventObjectStateChanged>( OnObjectStateChanged );
            GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.InventoryItemRemove, OnRemoveInventoryItem);

            KeyConfig.Instance.RemoveHandler( "quick1a" );
            KeyConfig.Instance.RemoveHandler( "quick2a" );
            KeyConfig.Instance.RemoveHandler( "quick3a" );
            KeyConfig.Instance.RemoveHandler( "quick4a" );
            KeyConfig.Instance.RemoveHandler( "quick5a" );
            KeyConfig.Instance.RemoveHandler( "quick6a" );
            KeyConfig.Instance.RemoveHandler( "quick7a" );
            KeyConfig.Instance.RemoveHandler( "quick8a" );
            KeyConfig.Instance.RemoveHandler( "quick9a" );
            KeyConfig.Instance.RemoveHandler( "quick0a" );
            KeyConfig.Instance.RemoveHandler( "quick1b" );
            KeyConfig.Instance.RemoveHandler( "quick2b" );
            KeyConfig.Instance.RemoveHandler( "quick3b" );
            KeyConfig.Instance.RemoveHandler( "quick4b" );
            KeyConfig.Instance.RemoveHandler( "quick5b" );
            KeyConfig.Instance.RemoveHandler( "quick6b" );
            KeyConfig.Instance.RemoveHandler( "quick7b" );
            KeyConfig.Instance.RemoveHandler( "quick8b" );
            KeyConfig.Instance.RemoveHandler( "quick9b" );
            KeyConfig.Instance.RemoveHandler( "quick0b" );
        }

        /// <summary>
        /// A missing or empty ID list counts as a fresh save: ten empty bindings are created and
        /// written back to the save data. A non-empty loaded ID list is used together with its
        /// state list as stored, and both are read by the same index.
        /// </summary>
        private void Initialize( EventBase e ) {
            m_quickSlotIds = SaveSystem.Instance.Data.QuickSlotIDs;
            m_quickSlotStateIds = SaveSystem.Instance.Data.QuickSlotStates;

            if ( m_quickSlotIds == null || m_quickSlotIds.Count == 0 ) {
                m_quickSlotIds = new List<string>();
                m_quickSlotStateIds = new List<string>();

                for ( int i = 0; i < 10; ++i ) {
                    m_quickSlotStateIds.Add( "" );
                    m_quickSlotIds.Add( "" );
                }

                SaveSystem.Instance.Data.QuickSlotIDs = m_quickSlotIds;
                SaveSystem.Instance.Data.QuickSlotStates = m_quickSlotStateIds;
            }

            // Object links always restart as ten nulls, even for loaded bindings; each QuickSlot
            // relinks itself from its DoStart through ValidateQuickSlot.
            m_quickSlots = new List<QuickSlot>();
            for ( int i = 0; i < 10; ++i ) {
                m_quickSlots.Add( null );
            }
        }

        /// <summary>
        /// Example: slot 3 holds (X, A) and the last X in state A changes to state B. Slot 3 is
        /// cleared, and if no slot holds (X, B), slot 3 is bound to it at the end of the frame. If
        /// another X in state A is still in the inventory, slot 3 keeps its binding.
        /// </summary>
        private void OnObjectStateChanged( EventObjectStateChanged e ) {
            // first see if we're removing a key from the quick slot...
            Item item = ItemManager.Instance.GetItemFromInstanceID( e.ObjectID );
            if ( item != null ) {
                string staticID = item.ID;
                int key = GetKeyForItem(staticID, e.OldState);
                if( KeyValid( key ) ) {

                    // check to see if there are any other of this item in the inventory of the same state
                    InventoryItem temp = InventoryManager.Instance.GetNextStackableItem(staticID, e.OldState);
                    if( temp == null ) {
                        ResetQuickSelect(key);

                        // and now see if the newStateID is empty, and fill (but only a single frame late, becaues it might not exist right now)
                        int newKey = GetKeyForItem(staticID, e.NewState);
                        if( !KeyValid( newKey ) ) {
                            // The old key is reused, so the binding stays on the same number.
                            StartCoroutine( WaitAFrameAndSetQuickSlot( key, staticID, e.NewState ) );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds key to the pair and links every QuickSlot whose item matches it. Each match shows
        /// the number, but with several matches only the last one found stays in m_quickSlots.
        /// </summary>
        private IEnumerator WaitAFrameAndSetQuickSlot( int key, string staticID, string stateID ) {
            yield return new WaitForEndOfFrame();  // because of the way the objects gets destroyed, we have to wait a bit to pick it up.

            // A key that the player bound in the meantime keeps that binding.
            if( !string.IsNullOrEmpty( m_quickSlotIds[key] ) ) yield break;

            m_quickSlotIds[key] = staticID;
            m_quickSlotStateIds[key] = stateID;

            foreach( QuickSlot slot in GameController.Instance.GetObjects<QuickSlot>() ) {
                if( slot.Item.StaticData.ID == staticID && slot.Item.CurrentState.ID == stateID ) {
                    m_quickSlots[key] = slot;
                    slot.SetSlotNumber( key );
                }
            }
        }

        private bool KeyValid( int key ) {
            return ( key >= 0 && key < m_quickSlotIds.Count );
        }

        /// <summary>
        /// Returns the first slot index bound to this exact static ID and state pair, or -1, which
        /// KeyValid rejects; the same item in another state does not match.
        /// </summary>
        private int GetKeyForItem( string staticID, string stateID ) {
            for (int i = 0; i < m_quickSlotIds.Count; ++i) {
                if( m_quickSlotIds[i] == staticID && m_quickSlotStateIds[i] == stateID ) return i;
            }
            return -1;
        }

        /// <summary>
        /// Unbinds one slot by hiding the number on its linked QuickSlot, if there is one, and
        /// emptying both IDs; key must be a valid index.
        /// </summary>
        public void ResetQuickSelect(int key)
        {
            if (m_quickSlots != null && m_quickSlots[key] != null) {
                m_quickSlots[key].SetSlotNumber(-1);
            }
            m_quickSlotIds[key] = string.Empty;
            m_quickSlotStateIds[key] = string.Empty;
            m_quickSlots[key] = null;
        }

        /// <summary>
        /// Called by each QuickSlot as it starts. It links the slot to the first binding for its
        /// item's ID and state and takes that link from any earlier QuickSlot, hiding the earlier
        /// slot's number. A slot with no matching binding stays unlinked and its number stays
        /// hidden.
        /// </summary>
        public void ValidateQuickSlot( QuickSlot slot ) {
            string id = slot.Item.StaticData.ID;
            string state = slot.Item.CurrentState.ID;
            for (int i = 0; i < m_quickSlotIds.Count; ++i) {
                if( m_quickSlotIds[i] == id && m_quickSlotStateIds[i] == state ) {
                    if ( m_quickSlots[i] != null ) m_quickSlots[i].SetSlotNumber( -1 );
                    m_quickSlots[i] = slot;
                    m_quickSlots[i].SetSlotNumber( i );

                    break;
                }
            }
        }

        private void OnKeyPressed( string action, KeyCode keyPressed )
        {
            if ( m_quickSlots == null ) return;

            // The digit is read from the KeyCode name: in "Alpha7" it sits at position 5 and in
            // "Keypad7" at position 6, and both give slot 7.
            char numChar = '0';
            if ( keyPressed.ToString().Contains("Alpha") )
            {
                numChar = keyPressed.ToString()[5];
            }
            else
            {
                numChar = keyPressed.ToString()[6];
            }
            int key = (int) char.GetNumericValue( numChar );

            // Control held, or Down Arrow held while running in the editor, turns the press into
            // an assignment instead of a use.
            bool assigning = false;
            if ( Application.isEditor && UnityEngine.Input.GetKey( KeyCode.DownArrow ) )
            {
                assigning = true;
            }
            else if ( UnityEngine.Input.GetKey( KeyCode.LeftControl ) || UnityEngine.Input.GetKey( KeyCode.RightControl ) )
            {
                assigning = true;
            }

            // Pressing with nothing selected, or on a slot that already holds the selected item's
            // ID and state, just clears that slot, so the same combination toggles a binding off.
            if ( assigning )
            {
                // assign current item to that slot
                if ( m_selectedSlot == null || ( m_quickSlotIds[key] == m_selectedSlot.Item.StaticData.ID && m_quickSlotStateIds[key] == m_selectedSlot.Item.CurrentState.ID ) ) {
                    ResetQuickSelect(key);
                }
                else {
                    ResetQuickSelect(key);

                    // Any other slot holding the same ID and state is cleared first, so an item
                    // state is bound to at most one key.
                    for (int i = 0; i < m_quickSlotIds.Count; ++i) {
                        if( m_quickSlotIds[i] == m_selectedSlot.Item.StaticData.ID && m_quickSlotStateIds[i] == m_selectedSlot.Item.CurrentState.ID ) {
                            ResetQuickSelect(i);
                        }
                    }

                    m_quickSlotIds[key] = m_selectedSlot.Item.StaticData.ID;
                    m_quickSlotStateIds[key] = m_selectedSlot.Item.CurrentState.ID;
                    m_quickSlots[key] = m_selectedSlot;

                    m_selectedSlot.SetSlotNumber(key);

                    EventManager.Instance.Post(new NewQuickSelect( key, m_selectedSlot.Item.StaticData.ID, m_selectedSlot.Item.CurrentState.ID ));
                }
            }
            else
            {
                // A linked QuickSlot is used directly. ItemSelectedEvent is skipped when that slot
                // is already selected, and Use is posted either way.
                if ( m_quickSlots[key] != null )
                {
                    // use the item
                    GuiManager.Instance.Post<bool>(GuiMessages.ClearCommandSelection, true);
                    if( m_selectedSlot != m_quickSlots[key] ) EventManager.Instance.Post( new ItemSelectedEvent( m_quickSlots[key].Item ) );
                    EventManager.Instance.Post( new CommandSelectedEvent( Input.CommandType.Use, true ) );
                }
                else if ( !string.IsNullOrEmpty( m_quickSlotIds[key] ) )
                {
                    // see if we still have an item of this type
                    InventoryItem temp = InventoryManager.Instance.GetNextStackableItem(m_quickSlotIds[key], m_quickSlotStateIds[key]);
                    // This branch handles a binding with no linked QuickSlot. temp is a stackable
                    // inventory item with the bound ID and state, and when none is left the
                    // binding is dropped and nothing is used.
                    if (temp == null) {
                        ResetQuickSelect(key);
                        return;
                    }

                    GuiManager.Instance.Post<bool>(GuiMessages.ClearCommandSelection, true);
                    // The item is selected by temp's UniqueID unless the current selection already
                    // has the bound ID and state.
                    if( m_selectedSlot == null || m_selectedSlot.Item.StaticData.ID != m_quickSlotIds[key] || m_quickSlotStateIds[key] != m_selectedSlot.Item.CurrentState.ID ) EventManager.Instance.Post( new ItemSelectedEvent( temp.UniqueID ) );
                    EventManager.Instance.Post( new CommandSelectedEvent( Input.CommandType.Use, true ) );
                }
            }
        }

        /// <summary>
        /// A deselect clears the selection only when it comes from the selected slot, so a late
        /// deselect from an older slot leaves a newer selection in place.
        /// </summary>
        public void QuickSlotSelected( QuickSlot slot, bool selected ) {
            if ( selected ) m_selectedSlot = slot;
            else if ( m_selectedSlot == slot ) m_selectedSlot = null;
        }

        /// <summary>
        /// Only the first slot bound to the removed item's ID and state is looked at. It is cleared
        /// only when no stackable item of that pair remains, so a stack that loses one item still
        /// backs the key.
        /// </summary>
        private void OnRemoveInventoryItem(InventoryItem removedItem)
        {
            for (int i = 0; i < m_quickSlotIds.Count; ++i) {
                string staticID = removedItem.GetStaticID();
                if( m_quickSlotIds[i] == staticID && m_quickSlotStateIds[i] == removedItem.CurrentStateId ) {

                    // check to see if there are any other of this item in the inventory of the same state
                    InventoryItem temp = InventoryManager.Instance.GetNextStackableItem(staticID, removedItem.CurrentStateId);
                    if( temp == null ) ResetQuickSelect(i);

                    return;
                }
            }
        }
    }
}
