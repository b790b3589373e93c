/*
 * Lazily created singleton that runs turn-based timers and per-turn scene scripts.
 * TurnCountChanged events add to a pending turn total, and UpdateCounters later applies that total
 * in one pass. Each counter then either calls its update function or, once expired, calls its
 * expire function and resets or is removed. Scripts are resolved from a live or saved item state,
 * then a scene state, then the global ScriptFunctionManager. Initialize binds the counter list to
 * save data, and GameUnloading clears all state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Save;
using UnityEngine;

namespace WELRENIX.Main
{
	public sealed class TurnManager
	{
		private static TurnManager m_instance;
		public static TurnManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new TurnManager();
				}
				return m_instance;
			}
		}

		#region Private Members
		private List<TurnCounter> m_turnCounters = new List<TurnCounter>();
		/// <summary>
		/// Turns received since the last UpdateCounters; two events with Difference 1 each make
		/// every counter lose 2 turns in one update.
		/// </summary>
		private int TurnsSinceUpdate = 0;
		private int LastRecievedTurnCount = 0;
		/// <summary>
		/// Turn count at the last scene change, compared with LastRecievedTurnCount so a scene's
		/// OnTurn does not fire before a turn has passed in that scene.
		/// </summary>
		private int LastSceneChangeTurn = 0;
		#endregion

		#region Constructor

		private TurnManager()
		{
			EventManager.Instance.Subscribe<TurnCountChanged>(OnTurnCountChanged);
			EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnSceneChangeComplete);
			EventManager.Instance.Subscribe<GameUnloading>(OnGameUnloading);
		}

		/// <summary>
		/// Finalizer that unsubscribes the three handlers the constructor added.
		/// </summary>
		~TurnManager()
		{
			EventManager.Instance.Unsubscribe<TurnCountChanged>( OnTurnCountChanged );
			EventManager.Instance.Unsubscribe<SceneChangeCompleteEvent>( OnSceneChangeComplete );
			EventManager.Instance.Unsubscribe<GameUnloading>(OnGameUnloading);
		}
		#endregion

		public  void Initialize()
		{
			// Binds to the save data's own counter list, so counters registered later are stored
			// in the save.
			m_turnCounters = SaveSystem.Instance.Data.TurnCounters;
			LastRecievedTurnCount = SaveSystem.Instance.Data.NumTurns;
			LastSceneChangeTurn = LastRecievedTurnCount;

			TurnsSinceUpdate = 0;

			Debugger.LogFormat(Debugger.Severity.Normal, "TurnManager(): {0} counters loaded from persistent data", m_turnCounters.Count);
		}

		#region Events

		private void OnTurnCountChanged(TurnCountChanged e)
		{
			LastRecievedTurnCount = e.CurrentTurnCount;
			TurnsSinceUpdate += e.Difference;
		}

		private void OnSceneChangeComplete(SceneChangeCompleteEvent e)
		{
			LastSceneChangeTurn = LastRecievedTurnCount;
		}

		void OnGameUnloading(GameUnloading e)
		{
			m_turnCounters = new List<TurnCounter>();
			LastRecievedTurnCount = 0;
			LastSceneChangeTurn = 0;
			TurnsSinceUpdate = 0;
		}
		#endregion

		/// <summary>
		/// With no pending turns, it only clears New flags, so counters registered during that time
		/// become eligible on the next real update.
		/// </summary>
		public void UpdateCounters()
		{
			if ( TurnsSinceUpdate == 0 )
			{
				foreach( TurnCounter tc in m_turnCounters)
				{
					if ( tc.New )
						tc.New = false;
				}
				return;
			}

			UpdateTurnCounters();
			// Counters are processed before the scene's OnTurn script, and the pending total is
			// cleared only after both have run.
			UpdateScene();

			TurnsSinceUpdate = 0;
		}

        public void UpdateScene()
        {
            // Nothing is queued when no turn count has arrived since the last scene change.
            if (LastRecievedTurnCount == LastSceneChangeTurn)
                return;

            Scene currentScene = SceneManager.Instance.CurrentScene;
            if (currentScene == null)
                return;

            string sceneID = SceneManager.Instance.CurrentScene.ID;
            SceneState currentSceneState = SceneManager.Instance.GetSceneCurrentState(sceneID);
            if(currentSceneState != null)
                EventManager.Instance.PostImmediately(new QueueActionEvent(currentSceneState.OnTurn, sceneID));
        }

		public void UpdateTurnCounters()
		{
			// Walking backwards lets RemoveAt drop an expired counter without skipping the one
			// after it.
			for (int i = m_turnCounters.Count - 1; i >= 0; --i)
			{
				TurnCounter currentCounter = m_turnCounters[i];

				//these got added this turn, skip
				if (currentCounter.New)
				{
					currentCounter.New = false;
					continue;
				}

				currentCounter.RemoveTurns( TurnsSinceUpdate );

				if (currentCounter.Expired)
				{
					CallScriptFunction(currentCounter.CallerID, currentCounter.ExpireFunctionID);

					// Repeating counters restart after firing; one-shot counters are removed from
					// the list.
					if ( currentCounter.Repeating )
					{
						currentCounter.Reset();
					}
					else
					{
						m_turnCounters.RemoveAt(i);
					}
				}
				else
				{
					CallScriptFunction(currentCounter.CallerID, currentCounter.UpdateFunctionID);
				}
			}
		}

		/// <summary>
		/// No duplicate check; counters with the same ID can coexist, and RemoveTurnCounter removes
		/// all of them.
		/// </summary>
		public void RegisterTurnCounter(TurnCounter counter)
		{
			m_turnCounters.Add(counter);

			Debugger.LogFormat(Debugger.Severity.Normal, "RegisterTurnCounter: Counter {0} registered.  Expires in {1} turns.", counter.ID, counter.Count);
		}

		public void RemoveTurnCounter(string counterID)
		{
			int counterRemoved = 0;
			for (int i = m_turnCounters.Count - 1; i >= 0; --i)
			{
				if ( m_turnCounters[i].ID == counterID )
				{
					m_turnCounters.RemoveAt(i);
					counterRemoved++;
				}
			}
		
			Debugger.LogFormat(Debugger.Severity.Normal, "RemoveTurnCounter: {0} counters with ID {1} found and removed.", counterRemoved, counterID);
		}

        void CallScriptFunction(string objectID, string functionID)
        {
            // A missing caller or function ID makes this a silent no-op, so a counter can leave
            // either callback blank.
            if (string.IsNullOrEmpty(objectID) || string.IsNullOrEmpty(functionID))
                return;

            ScriptFunction callback = GetCallbackFunction(objectID, functionID);
            if (callback != null)
                EventManager.Instance.PostImmediately(new QueueActionEvent(callback, objectID));
            else
                Debugger.LogFormat(Debugger.Severity.Error, "OnTurnCountChanged: ScriptFunction {0} not found!", functionID);
        }

		/// <summary>
		/// Order: the object's item state, then its scene state, then a global function with the
		/// same ID if the object has no state or no match.
		/// </summary>
		ScriptFunction GetCallbackFunction(string objectID, string functionID)
		{
			ScriptFunction returnValue = null;
			ObjectState scriptCallerState = GetItemState(objectID);

			if (scriptCallerState == null)
				scriptCallerState = GetSceneState(objectID);

			if (scriptCallerState != null)
				returnValue = scriptCallerState.ScriptFunctions.Find(cc => cc.ID == functionID);

			if (scriptCallerState == null || returnValue == null)
				returnValue = ScriptFunctionManager.Instance.GetFunction(functionID);

			return returnValue;
		}
        
		/// <summary>
		/// Registered live items are checked first; if several share the ID, the last one wins.
		/// Otherwise the state is looked up from saved instance data and static item definitions.
		/// </summary>
		ObjectState GetItemState(string uniqueID)
		{
			ObjectState callbackState = null;
			IEnumerator<WelrenixItem> itemEnumerator = GameController.Instance.GetObjects<WelrenixItem>().GetEnumerator();
			
			while(itemEnumerator.MoveNext())
			{
				WelrenixItem item = itemEnumerator.Current;
				if ( item.UniqueID == uniqueID )
				{
					callbackState = item.CurrentState;
				}
			}
			if (callbackState == null)
			{
				ItemInstance itemInstance = ItemManager.Instance.GetInstanceData( uniqueID );
				if ( itemInstance != null )
				{
					var item = ItemManager.Instance.GetItem( itemInstance.StaticID );
					if ( item != null )
						callbackState = item.States.Find( s => s.ID == itemInstance.StateID );
				}
			}

			return callbackState;
		}

		ObjectState GetSceneState(string uniqueID)
		{
			ObjectState callbackState = null;
			IEnumerator<WelrenixScene> sceneEnumerator = GameController.Instance.GetObjects<WelrenixScene>().GetEnumerator();

			while (sceneEnumerator.MoveNext())
			{
				WelrenixScene scene = sceneEnumerator.Current;
				if (scene.ID == uniqueID)
				{
					callbackState = scene.CurrentState;
				}
			}

			// Falls back to saved scene data when no live scene with this ID is registered, taking
			// the saved state ID from the static scene's state list.
			if (callbackState == null)
			{
				SceneData sceneData = SceneManager.Instance.GetSavedSceneData( uniqueID );
				if ( sceneData != null )
				{
                    var scene = SceneManager.Instance.GetScene( uniqueID );
					if ( scene != null )
						callbackState = scene.States.Find( s => s.ID == sceneData.StateID );
				}
			}
			return callbackState;
		}

		#region Accesors
		public TurnCounter GetTurnCounter(string counterID)
		{
			var returnValue = m_turnCounters.Find(tc => tc.ID == counterID);
            if (returnValue == null)
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Failed to find TurnCounter with id {0}, returning null", counterID);
                return null;
            }

            return returnValue;
		}

		/// <summary>
		/// Returns a new list of IDs in counter order, with duplicates kept.
		/// </summary>
		public List<string> CounterIDs()
		{
			return (from tc in m_turnCounters select tc.ID).ToList();
		}
	    #endregion	
	}
}
