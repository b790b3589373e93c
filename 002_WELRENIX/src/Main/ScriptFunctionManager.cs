/*
 * Holds the script functions loaded from a ScriptFunctionContainer in a lazily created single
 * instance, keyed by ID, so callers fetch them with GetFunction after Initialize has run.
 */
using System.Collections.Generic;

using UnityEngine;

namespace WELRENIX.Main
{
	using GameData.Serializables;

	public sealed class ScriptFunctionManager
	{
		private static ScriptFunctionManager m_instance = null;
		public static ScriptFunctionManager Instance
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = new ScriptFunctionManager();
				}
				return m_instance;
			}
		}
		
		public bool Initialized { get { return m_functionData != null; } }

		private Dictionary< string, ScriptFunction > m_functionData = new Dictionary< string, ScriptFunction >();

		private ScriptFunctionManager() { }

		public void Initialize( ScriptFunctionContainer data )
		{
			// Clearing first makes Initialize a full reload; a null container leaves the table
			// empty, so later lookups all miss.
			m_functionData.Clear();
			if( data == null )
			{
				Debugger.Log( Debugger.Severity.Error, "ScriptFunction data was invalid." );
				return;
			}

			foreach( ScriptFunction func in data.ScriptFunctions )
			{
				// On duplicate IDs the first entry wins and later ones are only logged.
				if( !m_functionData.ContainsKey( func.ID ) )
				{
					m_functionData.Add( func.ID, func );
				}
				else
				{
					Debugger.LogFormat( Debugger.Severity.Error, "A ScriptFunction with id {0} already exists, Check FunctionCollection.xml for duplicates.", func.ID );
				}
			}
		}

		public ScriptFunction GetFunction( string id )
		{
			if( !Initialized )
			{
				Debugger.LogFormat( Debugger.Severity.Error, "ScriptFunction data failed to initialize {0}, returning null", id );
				return null;
			}

			if( m_functionData.ContainsKey( id ) )
			{
				return m_functionData[ id ];
			}
			else
			{
				// Unknown IDs yield null, so callers must check the result.
				Debugger.LogFormat( Debugger.Severity.Warning, "Failed to find ScriptFunction with id {0}, returning null", id );
				return null;
			}
		}
	}
}
