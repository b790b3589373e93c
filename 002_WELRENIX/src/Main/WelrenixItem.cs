/*
 * Binds a scene object to its saved record and static definition, looked up by UniqueID in
 * DoAwake, and keeps its current state in step with them. State changes come through ChangeState
 * directly or through EventObjectStateChanged events, write the new state ID back to the saved
 * data and notify child ItemStateChangedListener components. Clicks are recorded as flags and
 * turned into selection or double-click events once per DoUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using WELRENIX.GameData;
using WELRENIX.Utility;
using WELRENIX.Save;
using WELRENIX.Input;
using WELRENIX.EventSystem;
using WELRENIX.Sound;

using WELRENIX.GameData.Serializables;

namespace WELRENIX.Main
{
	public class WelrenixItem : WelrenixBase, ICanHasState
	{
		private bool m_selected = false;
		public string UniqueID;

		public ItemInstance SavedData { get; protected set; }
		public Item StaticData { get; protected set; }

		private ItemState m_currentState;
		public ItemState CurrentState
		{
			get { return m_currentState; }
			// Null is ignored and leaves the state unchanged; otherwise the ID is copied into
			// SavedData first, so SavedData must already be loaded.
			protected set
			{
				if(value != null)
				{
					SavedData.StateID = value.ID;
					m_currentState = value;
				}
			}
		}

		// Get selected
		public virtual bool isSelected
		{
			get { return m_selected; }
			// Set selected
			set
			{
				// Assigning always runs OnItemSelected, even when the value is unchanged.
				m_selected = value;
				OnItemSelected( m_selected );
			}
		}
		public virtual bool inInventory { get; set; }
		private List< ItemStateChangedListener > m_stateChangedListeners = new List< ItemStateChangedListener >();

		private bool Clicked { get; set; }
		private bool DoubleClicked { get; set; }

		protected override void DoAwake()
		{
			m_stateChangedListeners = GetComponentsInChildren< ItemStateChangedListener >().ToList() ;

			if( string.IsNullOrEmpty( UniqueID ) )
			{
				Debugger.LogFormat( Debugger.Severity.Error, "UniqueID for WelrenixItem {0} was not initialized", Name );
			}
			else
			{
				SavedData = SaveSystem.Instance.GetSavedItemData( UniqueID );
				if( SavedData != null )
				{
					StaticData = ItemManager.Instance.GetItem( SavedData.StaticID );
					// The subscription is made only when saved data exists; DoDestroy unsubscribes
					// in every case.
					EventManager.Instance.Subscribe< EventObjectStateChanged >( OnObjectStateChanged );
				}
				else
				{
					Debugger.LogFormat( Debugger.Severity.Error, "No ItemInstance with unique ID {0} found.", UniqueID );
				}
			}
		}

		protected override void DoStart()
		{
			if( SavedData == null )
			{
				Debugger.LogFormat( Debugger.Severity.Log, "Hiding object with id {0}.", UniqueID );
				Enabled = false;
			}
			else
			{
				// Applies the saved state with zero duration, so the starting look appears without
				// a transition.
				bool stateChanged = ChangeState( SavedData.StateID, 0.0f );
				if( !stateChanged )
				{
					Debugger.LogFormat( Debugger.Severity.Error, "Invalid starting state for item {0}. '{1}' is not a valid or supported state.", UniqueID, SavedData.StateID );
				}
			}
		}

		protected override void DoDestroy()
		{
			EventManager.Instance.Unsubscribe< EventObjectStateChanged >( OnObjectStateChanged );
			m_stateChangedListeners.Clear();
		}

		protected virtual void OnItemSelected( bool selected )
		{
			if( selected )
			{
				ISoundClip clip = SoundManager.Instance.GetOrLoadClip( "click" );
				if( clip != null )
				{
					clip.PlayOneShot();
				}
			}
		}

		protected void OnObjectStateChanged( EventObjectStateChanged e )
		{
			// Events reach every subscribed item; each one reacts only to its own ID.
			if( e.ObjectID == UniqueID )
				ChangeState( e.NewState, e.Duration );
		}

		public virtual void SetAlpha( float oldAlpha, float newAlpha, float fadeDuration, bool makeClickable )
		{
			// Only the on/off outcome matters here: any newAlpha above 0 enables the item, 0 or
			// below disables it.
			if( newAlpha <= 0.0f )
				Enabled = false;
			else
				Enabled = true;
		}

		public virtual void Remove()
		{
			Enabled = false;
		}

		public virtual bool ChangeState( string id, float duration = 0.5f )
		{
			bool retVal = false;

			ItemState newState = StaticData.States.Find( s => s.ID == id );
			if( newState != null )
			{
				ItemState oldState = CurrentState;
				CurrentState = newState;

				retVal = true;

				// Listeners run after CurrentState is updated and receive both states; oldState is
				// null on the first change.
				m_stateChangedListeners.ForEach( c => c.OnStateChanged( oldState, this.CurrentState ) );
			}
			else
			{
				Debugger.LogFormat( Debugger.Severity.Error, "WelrenixItem::ChangeState - Item was told to change to state with id {0}, but it was not found.", id );
			}

			return retVal;
		}

		public virtual void OnClick()
		{
			if( Enabled )
			{
				Clicked = true;
			}
		}

		public virtual void OnDoubleClick()
		{
			if( Enabled )
			{
				DoubleClicked = true;
			}
		}

		protected override void DoUpdate()
		{
			// A click recorded in the same frame as a double click becomes a double-click event; a
			// double-click flag without a click flag posts nothing.
			if( Clicked )
			{
				if( !DoubleClicked )
					DoClick();
				else
					DoDoubleClick();
			}

			// Both flags reset every frame, so at most one event is posted per frame.
			Clicked = DoubleClicked = false;
		}

		protected virtual void DoClick()
		{
			EventManager.Instance.Post( new ItemSelectedEvent( this ) );
		}

		protected virtual void DoDoubleClick()
		{
			EventManager.Instance.Post( new ItemDoubleClickedEvent( this ) );
		}

		#region ICanHasState implementation
		public string GetUniqueID()
		{
			return UniqueID;
		}

		public ObjectState GetCurrentState()
		{
			return CurrentState;
		}
		#endregion ICanHasState implementation
	}
}
