using System;
using UnityEngine;
using WELRENIX.Save;

namespace WELRENIX.Main
{
	/// <summary>
	/// Base class for all WelrenixObject classes. Combines the MonoBehaviour class into
	/// a single class and ensures that all have the necessary functionality.
	/// </summary>
	public abstract class WelrenixBase : MonoBehaviour, IWelrenixObject
	{
		public static T CreateInstance<T>() 
			where T : Component
		{
			// The new GameObject is named after the component's type name.
			GameObject child = new GameObject(typeof(T).ToString());
			return child.AddComponent<T>();
		}

		#region WELRENIX Object Interface Implementation
		/// <summary>
		/// The unique identifier for this WELRENIX object.
		/// </summary>
		/// <value>The ID.</value>
		public string Name 
		{ 
			// Name is the GameObject's name, so renaming the GameObject changes this value too.
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Whether or not this WELRENIX object is enabled. Controls whether Update is called.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
		#endregion WELRENIX Object Interface Implementation

		#region MonoBehaviour Overridden Methods
		/// <summary>
		/// Registering with GameController before DoAwake means subclasses are already registered
		/// when their DoAwake runs.
		/// </summary>
		private void Awake ()
		{
			// register this WELRENIX object on awake
			GameController.Instance.RegisterObject(this);

			// any logic to get things set up for this WELRENIX object
			DoAwake ();
		}
		
		// Use this for initialization.
		private void Start () 
		{
			// all objects have started so do any logic that requires all objects to be present
			DoStart ();
		}
		
		/// <summary>
		/// Executes once per frame.
		/// </summary>
		private void Update () 
		{
			// if this WELRENIX object is enabled, do any updates for this frame
			if (Enabled)
			{
				// Enabled gates only DoUpdate and DoMouseUp; the awake, start and destroy hooks
				// always run.
				DoUpdate ();
			}
		}

		/// <summary>
		/// Unregisters and cleans up this WELRENIX object.
		/// </summary>
		private void OnDestroy()
		{
			// Subclass cleanup runs while the object is still registered, the reverse of the Awake
			// order.
			DoDestroy();
			GameController.Instance.UnregisterObject (this);
		}

		void OnMouseUp()
		{
			if (Enabled)
			{
				DoMouseUp ();
			}
		}

		private bool m_enabled = true;
		#endregion // MonoBehaviour Overridden Methods

		#region Virtual Methods
		protected virtual void DoAwake()
		{
		}

		protected virtual void DoStart()
		{
		}

		protected virtual void DoUpdate()
		{
		}

		protected virtual void DoDestroy()
		{
		}

		protected virtual void DoMouseUp()
		{
		}
		#endregion // Virtual Methods
	}
}
